/*
 * Base view for a package ring. Initialize derives an anchor offset from the button's position and
 * passes it, with the button width, to the constellation, then sets the completion text and wires
 * the button's press callback and parent. IsLocked returns true unless overridden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.Purchasing;

public class PackageRing : MonoBehaviour
{
    public Constelation m_constelation;
    public ButtonOnPressCallParent m_button;
    public Text m_completeText;

	public virtual void Initialize(IParentReceiveAllInputFirst parent, string completedText, float fCompletionProcentage, UnityAction onPlayPressed)
    {
        RectTransform buttonRect = m_button.GetComponent<RectTransform>();
        RectTransform rect = GetComponent<RectTransform>();
        // Each axis is 0.5 plus the button's anchored offset divided by half this rect's size; a
        // button 50 right of center in a 200-wide rect gives 1.
        Vector2 anchorOffset = new Vector2(0.5f + buttonRect.anchoredPosition.x / (rect.rect.size.x * 0.5f),
            0.5f + buttonRect.anchoredPosition.y / (rect.rect.size.y * 0.5f));
        m_constelation.Initialize(anchorOffset, buttonRect.rect.size.x);
        m_completeText.text = completedText;
        m_button.Initialize(onPlayPressed);
        m_button.m_parent = parent;
        m_button.m_bPlayPressedAnim = false;
    }

    public virtual bool IsLocked()
    {
        return true;
    }
}
