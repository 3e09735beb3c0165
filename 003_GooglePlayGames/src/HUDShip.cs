/*
 * Drives the ship's exhaust flame in the HUD. Initialize stores the travel duration and hides the
 * flame, and StartMovingAnim shows it and plays a DOTween sequence on its X scale. StopMovingAnim
 * kills that sequence and hides the flame again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HUDShip : MonoBehaviour
{
    public RectTransform m_actualShip;
    public Image m_shipExhaust;
    private Transform m_exhaustTransform;
    private float m_fMoveDuration;

    private Sequence m_exhaustSequence;

    public void Initialize(float fMoveDuration)
    {
        m_fMoveDuration = fMoveDuration;
        m_exhaustTransform = m_shipExhaust.GetComponent<Transform>();
        m_shipExhaust.gameObject.SetActive(false);
    }

    public float GetActualShipSizeX()
    {
        return m_actualShip.rect.size.x;
    }

    public void StartMovingAnim()
    {
        m_shipExhaust.gameObject.SetActive(true);
        m_exhaustTransform.localScale = Vector3.one;
        // The steps scale with the duration: for 2 s the flame grows to 1.1 in 0.4 s, holds for
        // 1.6 s, then shrinks to zero over 0.6 s.
        m_exhaustSequence = DOTween.Sequence();
        m_exhaustSequence.Append(m_exhaustTransform.DOScaleX(1.1f, m_fMoveDuration * 0.2f));
        m_exhaustSequence.AppendInterval(m_fMoveDuration * 0.8f);
        m_exhaustSequence.Append(m_exhaustTransform.DOScaleX(0.0f, m_fMoveDuration * 0.3f));
    }

    public void StopMovingAnim()
    {
        if (m_exhaustSequence != null)
        {
            m_exhaustSequence.Kill();
            m_exhaustSequence = null;
        }
        m_shipExhaust.gameObject.SetActive(false);
    }
}
