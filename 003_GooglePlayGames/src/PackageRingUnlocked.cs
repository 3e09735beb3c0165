/*
 * Unlocked ring variant that shows completion as an image fill amount and reports itself as not
 * locked. PrepareForUnlock sets an empty fill, the text and the press callback without running the
 * base setup, so a locked package's hidden view is ready if a purchase unlocks it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.Purchasing;

public class PackageRingUnlocked : PackageRing
{
    public Image m_completionImage;

	public override void Initialize(IParentReceiveAllInputFirst parent, string completedText, float fCompletionProcentage, UnityAction onPlayPressed)
    {
        base.Initialize(parent, completedText, fCompletionProcentage, onPlayPressed);
        m_completionImage.fillAmount = fCompletionProcentage;
    }

    public void PrepareForUnlock(string completedText, UnityAction onPlayPressed)
    {
        m_completionImage.fillAmount = 0;
        m_completeText.text = completedText;
        m_button.Initialize(onPlayPressed);
        m_button.m_bPlayPressedAnim = false;
    }

    public override bool IsLocked()
    {
        return false;
    }
}
