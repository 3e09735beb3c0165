/*
 * Shows a difficulty level as a row of points whose circles fade in or out over 0.125 seconds;
 * Initialize lights the first nDificulty points and HideAll fades them all out.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class DificultyPoint : MonoBehaviour
{
	public Image m_bkg;
	public Image m_circle;
	
	public void Activate(bool bActivate)
	{
		// Killing any running fade first lets a new call replace a fade still in progress.
		m_circle.DOKill();
		m_circle.DOFade(bActivate ? 1.0f : 0.0f, 0.125f);
	}
}

public class DifilicultyIndicator : MonoBehaviour
{
	public DificultyPoint[] m_dificultyPoints = new DificultyPoint[10];
	
	public void Initialize(int nDificulty)
	{
		for(int i = 0; i < m_dificultyPoints.Length; ++i)
		{
			m_dificultyPoints[i].Activate(i < nDificulty);
		}
	}
	
	public void HideAll()
	{
		for(int i = 0; i < m_dificultyPoints.Length; ++i)
		{
			m_dificultyPoints[i].Activate(false);
		}
	}
}
