/*
 * One carousel slot holding a background ring and two ring views, only one of which is active. The
 * unlocked view serves playable packages; otherwise the locked view is shown, and its button opens
 * a purchase window. For a locked package the unlocked view is still prepared with a zero count,
 * so a completed purchase only has to swap which view is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.Purchasing;

public class PackageRingContainer : MonoBehaviour
{
    public PackageRingBkg m_ring;
    public PackageRing m_packageRingLocked;
    public PackageRingUnlocked m_packageRingUnlocked;
    private UnityAction<PackageRingContainer> m_onPlayPressed;

    private string m_iapProductID;

    public void Initialize(IParentReceiveAllInputFirst parent, bool bUnlocked, int nCompleted, int nTotalLevels, int nLvlNo, int nPackgeLvls, int nRequiredToUnlock,
        Sprite sp, Color col, UnityAction<PackageRingContainer> onPlayPressed, string strIAPID)
    {
        m_ring.Initialize(sp, col);
        m_onPlayPressed = onPlayPressed;
        string completedText;
        if (bUnlocked)
        {
            // The unlocked text is the highlighted level count over the package's end level
            // number. The completion fraction is nCompleted over the package's level count; for
            // example, 5 of 20 fills a quarter.
            completedText = "<color=#FFDE01>" + nTotalLevels + "</color>/" + nLvlNo;
            m_packageRingUnlocked.Initialize(parent, completedText, (float)nCompleted / (float)nPackgeLvls, OnPlayPressed);
            m_packageRingLocked.gameObject.SetActive(false);
            m_packageRingUnlocked.gameObject.SetActive(true);
        }
        else
        {
            // The product ID is stored only for locked packages, where the buy window needs it.
            m_iapProductID = strIAPID;
            completedText = nTotalLevels + "/" + nRequiredToUnlock;
            m_packageRingLocked.Initialize(parent, completedText, 0, OnBuyPressed);
            m_packageRingUnlocked.PrepareForUnlock("<color=#FFDE01>0</color>/" + nPackgeLvls,OnPlayPressed);
            m_packageRingLocked.gameObject.SetActive(true);
            m_packageRingUnlocked.gameObject.SetActive(false);
        }
    }

    public void AnimateIntoView()
    {
        m_ring.AnimateIntoView();
    }

    public void ResetViewAnim()
    {
        m_ring.ResetViewAnim();
    }

    private void OnPlayPressed()
    {
        m_onPlayPressed(this);
    }

    private void OnBuyPressed()
    {
        Debug.Log("ON BUT PRESSED " + m_iapProductID);
        WindowFactory.CreateAndShowUnlockPackWindow(m_iapProductID, OnPurchaseComplete, OnPurchaseFailed);
    }

    public void OnPurchaseComplete(Product product)
    {
        GameManager.GetInstance().OnPurchaseComplete(product);
        m_packageRingLocked.gameObject.SetActive(false);
        m_packageRingUnlocked.gameObject.SetActive(true);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        GameManager.GetInstance().OnPurchaseFailed(product, reason);
    }
}
