/*
 * Locked ring variant: after the base setup, it stores the IAPButton component found on the ring's
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.Purchasing;

public class PackageRingLocked : PackageRing
{
    private IAPButton m_iapButton;

    public override void Initialize(IParentReceiveAllInputFirst parent, string completedText, float fCompletionProcentage, UnityAction onPlayPressed)
    {
        base.Initialize(parent, completedText, fCompletionProcentage, onPlayPressed);
        m_iapButton = m_button.GetComponent<IAPButton>();
    }
}
