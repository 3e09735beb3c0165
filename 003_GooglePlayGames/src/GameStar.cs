/*
 * Drives the central star image. Initialize sets its base scale and hides the glow, GoToLitState
 * swaps to the lit sprite, shows the glow and punches the scale, and GoToUnliState restores the
 * unlit sprite and base scale. FadeOut fades both the star and the glow. Awake must have run
 * before any of these, because it caches the Image and Transform they use.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameStar : MonoBehaviour
{
	private Image m_image;
	//inspector data
	public Image m_glow;
	
	private Transform m_transform;
	
	private float m_startScale;

	public void Initialize(float fScale)
	{
		// A scale of zero is treated as unset and replaced with 1.
		if(fScale == 0.0f)
		{
			fScale = 1.0f;
		}

		m_startScale = fScale;
		
		m_image.GetComponent<RectTransform>().localScale = new Vector3(fScale, fScale, fScale);

		m_glow.gameObject.SetActive(false);
	}
		
	private void Awake()
	{
		m_image = GetComponent<Image>();
		m_transform = GetComponent<Transform>();
	}
	
	public void GoToLitState()
	{
		m_image.sprite = GameRingFactory.GetInstance().m_ringConfigContainer.m_starLitSprite;

		m_glow.gameObject.SetActive(true);
		
		m_transform.DOKill();
		m_transform.DOPunchScale(new Vector3(m_startScale, m_startScale, m_startScale), 
									InfinityUtils.STAR_GLOW_DURATION_FLOAT, 1, 0.5f);
	}
	
	public void GoToUnliState()
	{
		m_glow.gameObject.SetActive(false);
		
		m_transform.DOKill();
		// Killing the punch and resetting the scale keeps an interrupted punch from leaving the
		// star at an in-between size.
		m_transform.localScale = new Vector3(m_startScale, m_startScale, m_startScale);
		
		m_image.sprite = GameRingFactory.GetInstance().m_ringConfigContainer.m_starUnlitSprite;
	}
	
	public void FadeOut(float duration, DG.Tweening.Ease ease, bool instantenous = false)
	{
		m_image.DOKill();
		
		if(instantenous)
		{
			var color = m_image.color;
			color.a = 0.0f;
			m_image.color = color;
			// The glow takes the star's RGB as well as the zero alpha.
			m_glow.color = color;
		}
		else
		{
			m_image.DOFade(0.0f, duration).SetEase(ease);
			m_glow.DOFade(0.0f, duration).SetEase(ease);
		}
	}
}
