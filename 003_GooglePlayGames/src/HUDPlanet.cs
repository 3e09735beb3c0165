/*
 * Shows the destination planet with a distance readout in AU that counts down one step while the
 * planet slides left, plus a blinking signal indicator. Initialize picks the sprite, positions the
 * planet and computes the start and end distances. StartMoveAnim then starts the per-frame
 * interpolation in Update and restarts the signal coroutine. Update drives both the text and the x
 * position from one timer, so both finish together after fMoveDuration seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HUDPlanet : MonoBehaviour
{
	public Sprite[] m_planetSprites;
	public Image m_actualPlanetImage;
	public Text m_distanceText;
	public float m_fStartDistance;
	public RectTransform m_planetTransform;
	public Image[] m_signal;
	private IEnumerator m_signalAnim;
	private float m_fPaceDistance;
	private float m_fEndDisplayDistance;
	private float m_fStartDisplayDistance;
	private bool m_bDoingAnimation;
	private float m_fTimer;
	private float m_fMoveDuration;
	private float m_xStartAnchPosition;

	public void Initialize(int nPlanet, float fDistance, int nStep, float fMoveDuration, float xPlanet)
	{
		// The modulo wraps planet numbers past the sprite count; for example, planet 7 with 5
		// sprites uses sprite 2.
		this.m_actualPlanetImage.sprite = this.m_planetSprites[nPlanet % this.m_planetSprites.Length];
		this.m_actualPlanetImage.SetNativeSize();
		this.m_fMoveDuration = fMoveDuration;
		this.m_fPaceDistance = fDistance;
		Vector3 anchoredPosition = this.m_planetTransform.anchoredPosition;
		// The chained assignment sets the x and also stores it as the slide origin that Update
		// uses.
		this.m_xStartAnchPosition = (anchoredPosition.x = xPlanet);
		this.m_planetTransform.anchoredPosition = anchoredPosition;
		// The start distance is split into ten steps. With m_fStartDistance 10 and nStep 3, the
		// display starts at 3AU and ends at 2AU.
		float fDistancePerStep = this.m_fStartDistance / 10f;
		this.m_fStartDisplayDistance = fDistancePerStep * nStep;
		this.m_distanceText.text = this.m_fStartDisplayDistance + "AU";
		this.m_fEndDisplayDistance = fDistancePerStep * (nStep - 1);
		this.m_bDoingAnimation = false;
	}

	public float GetPlanetSize()
	{
		return this.m_planetTransform.rect.size.x;
	}

	public void StartMoveAnim()
	{
		this.m_bDoingAnimation = true;
		this.m_fTimer = 0f;
		if (this.m_signalAnim != null)
		{
			base.StopCoroutine(this.m_signalAnim);
		}
		this.m_signalAnim = this.SignalAnim();
		base.StartCoroutine(this.m_signalAnim);
	}

	/// <summary>
	/// Cycles m_signal through four on/off patterns held for 0.15s, 0.15s, 0.15s and 0.4s, until
	/// stopped. m_signal needs at least three images.
	/// </summary>
	private IEnumerator SignalAnim()
	{
		while (true)
		{
			this.m_signal[0].enabled = false;
			this.m_signal[1].enabled = true;
			this.m_signal[2].enabled = true;
			yield return new WaitForSeconds(0.15f);
			this.m_signal[0].enabled = true;
			this.m_signal[1].enabled = true;
			this.m_signal[2].enabled = true;
			yield return new WaitForSeconds(0.15f);
			this.m_signal[0].enabled = true;
			this.m_signal[1].enabled = false;
			this.m_signal[2].enabled = true;
			yield return new WaitForSeconds(0.15f);
			this.m_signal[0].enabled = true;
			this.m_signal[1].enabled = false;
			this.m_signal[2].enabled = false;
			yield return new WaitForSeconds(0.4f);
		}
	}

	private void Update()
	{
		if (this.m_bDoingAnimation)
		{
			this.m_fTimer += Time.deltaTime;
			// This is the rate per second. In the example above, with a 1s duration, the display
			// at 0.5s is 3 + (-1)(0.5) = 2.5.
			float fDisplayDistance = (this.m_fEndDisplayDistance - this.m_fStartDisplayDistance) / this.m_fMoveDuration;
			fDisplayDistance = this.m_fStartDisplayDistance + fDisplayDistance * this.m_fTimer;
			if (this.m_fTimer >= this.m_fMoveDuration)
			{
				// Clamping the timer lands the text exactly on the end value and the planet
				// exactly m_fPaceDistance left of its origin.
				this.m_fTimer = this.m_fMoveDuration;
				fDisplayDistance = this.m_fEndDisplayDistance;
				this.m_bDoingAnimation = false;
			}
			// Rounds to two decimals, so 2.456 becomes 2.46.
			this.m_distanceText.text = Mathf.Round(fDisplayDistance * 100f) / 100f + "AU";
			Vector3 anchoredPosition = this.m_planetTransform.anchoredPosition;
			anchoredPosition.x = this.m_xStartAnchPosition - this.m_fPaceDistance * this.m_fTimer / this.m_fMoveDuration;
			this.m_planetTransform.anchoredPosition = anchoredPosition;
		}
	}
}
