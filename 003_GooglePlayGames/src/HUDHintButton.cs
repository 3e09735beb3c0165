/*
 * Hint button that shows the free-hint count, swaps its sprite when hints are switched on or off,
 * and plays a looping pulse after an idle delay to draw attention. Initialize subscribes to
 * hint-state, hint-reward and remote-config changes. It reads the remote settings before the first
 * StartCTAAnim, so the delay and enable flag come from config. StartCTAAnim calls StopCTAAnim
 * before anything else, and Hide and SetSprite also cancel the wait or pulse, resetting the scale.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HUDHintButton : ButtonBase
{
	public Sprite m_hintOn;
	public Sprite m_hintOff;
	public Text m_freeHintsAvailable;
	private Image m_hintImage;
	private Sequence m_ctaSequence;
	private IEnumerator m_startCTA;
	private bool m_bHintOn;
	/// <summary>
	/// These values are passed to RemoteConfig as fallbacks. The delay is in seconds.
	/// </summary>
	public bool m_bHintsAnimEnabled = true;
	public float m_fPlayHintsAnimAfter = 10f;

	public override void Initialize(UnityAction onclick)
	{
		base.Initialize(onclick);
		this.m_bHintOn = false;
		this.m_hintImage = base.GetComponent<Image>();
		HintModel.RegisterOnHintsEnabled(new UnityAction<bool>(this.SetSprite));
		GameManager.GetInstance().m_hintRewardController.OnHintsRewarded(this.CheckFreeHints);
		this.CheckFreeHints();
		this.OnRemoteConfigFetched();
		this.StartCTAAnim();
		RemoteConfig.m_onChange += this.OnRemoteConfigFetched;
	}

	public override void Hide()
	{
		base.Hide();
		this.StopCTAAnim();
	}

	public override void Show()
	{
		base.Show();
		this.StartCTAAnim();
	}

	private void StopCTAAnim()
	{
		if (this.m_startCTA != null)
		{
			base.StopCoroutine(this.m_startCTA);
			this.m_startCTA = null;
		}
		if (this.m_ctaSequence != null)
		{
			this.m_ctaSequence.Kill(false);
			// Killing the pulse mid-way would leave the button scaled, so the scale is snapped
			// back to 1.
			this.m_transform.localScale = Vector3.one;
			this.m_ctaSequence = null;
		}
	}

	public void StartCTAAnim()
	{
		this.StopCTAAnim();
		if (this.m_bHintsAnimEnabled)
		{
			this.m_startCTA = this.AnimateCTA();
			base.StartCoroutine(this.m_startCTA);
		}
	}

	private IEnumerator AnimateCTA()
	{
		yield return new WaitForSeconds(this.m_fPlayHintsAnimAfter);
		// If hints were turned on during the wait, no pulse is created.
		if (!this.m_bHintOn)
		{
			this.m_transform.localScale = Vector3.one;
			this.m_transform.DOKill(false);
			// Each loop grows to 1.42x in 0.15s, settles back to 1x in 0.21s with overshoot, then
			// idles for 3s. That is about 3.36s per cycle, repeating until killed (-1 loops).
			this.m_ctaSequence = DOTween.Sequence();
			this.m_ctaSequence.Append(this.m_transform.DOScale(1.42f, 0.15f));
			this.m_ctaSequence.Append(this.m_transform.DOScale(1f, 0.21f).SetEase(Ease.OutBack));
			this.m_ctaSequence.AppendInterval(3f);
			this.m_ctaSequence.SetLoops(-1);
		}
	}

	private void OnRemoteConfigFetched()
	{
		this.m_bHintsAnimEnabled = RemoteConfig.GetBool("hintsAnimEnabled", this.m_bHintsAnimEnabled);
		this.m_fPlayHintsAnimAfter = RemoteConfig.GetFloat("playHintsAnimAfter", this.m_fPlayHintsAnimAfter);
	}

	private void OnDestroy()
	{
		// A new delegate built from the same method and instance compares equal, so this removes
		// the one registered in Initialize.
		HintModel.UnregisterOnHintsEnabled(new UnityAction<bool>(this.SetSprite));
		RemoteConfig.m_onChange -= this.OnRemoteConfigFetched;
	}

	private void CheckFreeHints()
	{
		int hintsAvailable = GameManager.GetInstance().m_save.GetHintsAvailable();
		if (hintsAvailable > 0)
		{
			this.m_freeHintsAvailable.gameObject.SetActive(true);
			// With 3 hints the label reads x3; at zero or below it is hidden.
			this.m_freeHintsAvailable.text = "x" + hintsAvailable;
		}
		else
		{
			this.m_freeHintsAvailable.gameObject.SetActive(false);
		}
	}

	private void SetSprite(bool bOn)
	{
		this.CheckFreeHints();
		this.m_bHintOn = bOn;
		if (bOn)
		{
			this.m_hintImage.sprite = this.m_hintOn;
			this.StopCTAAnim();
		}
		else
		{
			this.m_hintImage.sprite = this.m_hintOff;
			this.StopCTAAnim();
		}
	}
}
