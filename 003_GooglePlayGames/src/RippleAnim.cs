/*
 * Plays the win ripples from a pool of WIN_RIPPLES_NO randomly rotated copies of a prefab.
 * StartAnim reveals them one after another, each scaling to m_fMaxRippleScale while fading out.
 * Initialize must be called before StartAnim does anything; it builds the pool and cancels a
 * running animation. m_coroutine holds the running Execute, so a restart can stop it and put every
 * ripple back to hidden, prefab colour and start scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RippleAnim : MonoBehaviour
{
	public Image m_ripplePrefab;
	public float m_fMaxRippleScale;
	
	private List<Image> m_ripples = new List<Image>();
	private float m_fStartScale;
	
	private IEnumerator m_coroutine;
	
	private bool m_bInitialized = false;
	
	public void Initialize()
	{
		m_bInitialized = true;
		
		m_fStartScale = m_ripplePrefab.GetComponent<RectTransform>().localScale.x;
		
		// The pool is filled only while it holds fewer than WIN_RIPPLES_NO ripples, so later
		// Initialize calls reuse the existing ones.
		if(m_ripples.Count < InfinityUtils.WIN_RIPPLES_NO)
		{
			for(int i = 0; i < InfinityUtils.WIN_RIPPLES_NO; ++i)
			{
				Image ripple = Instantiate(m_ripplePrefab);
				ripple.transform.SetParent(transform);
				RectTransform rectTransform =  ripple.GetComponent<RectTransform>();
				
				rectTransform.Rotate(0.0f, 0.0f, Random.Range(0.0f, 360.0f));
				rectTransform.anchoredPosition = new Vector3(0.0f, 0.0f, 0.0f);
				rectTransform.localScale = new Vector3(m_fStartScale, m_fStartScale, m_fStartScale);
				
				ripple.gameObject.SetActive(false);
				
				m_ripples.Add(ripple);
			}
		}
		
		if(m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
			ResetAllRipples();
		}
	}
	
	public void StartAnim(float fDelay)
	{
		if(!m_bInitialized)
		{
			return;
		}

		// The sound plays at once, before the fDelay wait inside Execute.
		GameManager.GetInstance().m_soundService.PlayWinSound();
		
		if(m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
			ResetAllRipples();
		}
		
		m_coroutine = Execute(fDelay);
		StartCoroutine(m_coroutine);
	}
	
	private void ResetAllRipples()
	{
		for(int i = 0; i < m_ripples.Count; ++i)
		{
			m_ripples[i].gameObject.SetActive(false);
			// Restoring the prefab colour brings back the alpha that the fade removed.
			m_ripples[i].color = m_ripplePrefab.color;
			m_ripples[i].GetComponent<Transform>().localScale = new Vector3(m_fStartScale, m_fStartScale, m_fStartScale);
		}
	}
	
	private IEnumerator Execute(float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		
		for(int i = 0; i < m_ripples.Count; ++i)
		{
			m_ripples[i].gameObject.SetActive(true);
			
			m_ripples[i].GetComponent<Transform>().DOScale(m_fMaxRippleScale, InfinityUtils.WIN_RIPPLES_DURATION);
			m_ripples[i].DOFade(0.0f, InfinityUtils.WIN_RIPPLES_DURATION);
			
			// Staggers the starts, so ripple i begins i times WIN_RIPPLES_SPEED after the delay.
			yield return new WaitForSeconds(InfinityUtils.WIN_RIPPLES_SPEED);
		}

		yield return new WaitForSeconds(1.1f);
		
		ResetAllRipples();
		// Cleared so the next StartAnim or Initialize skips stopping and resetting.
		m_coroutine = null;
	}
}
