/*
 * Offers one in-app product. Initialize stores the purchase callbacks and, when the unlock button
 * carries an IAPButton, sets its product id. Pressing unlock shows a loading window and hides this
 * one, and the public purchase methods forward results to the stored callbacks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class UnlockPackageWindow : WindowBasic
{
    public ButtonText m_unlockButton;
    public ButtonText m_closeButton;

    UnityAction<Product> m_onPurchaseCompleted;
    UnityAction<Product, PurchaseFailureReason> m_onPurchaseFailed;

    public void Initialize(string iapProductID, UnityAction<Product> onPurchaseCompleted, UnityAction<Product, PurchaseFailureReason> onPurchaseFailed)
    {
        m_unlockButton.Initialize(OnUnlockPressed);
        m_closeButton.Initialize(OnClosePressed);
        m_onPurchaseCompleted = onPurchaseCompleted;
        m_onPurchaseFailed = onPurchaseFailed;
        IAPButton iAPButton = m_unlockButton.GetComponent<IAPButton>();
        if (iAPButton) { iAPButton.productId = iapProductID; }
    }

    void OnUnlockPressed()
    {
        WindowFactory.CreateAndShowLoadingWindow();
        Hide();
    }

    void OnClosePressed()
    {
        Hide();
    }

    public void OnPurchaseComplete(Product product)
    {
        m_onPurchaseCompleted(product);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        m_onPurchaseFailed(product, reason);
        // A failure hides the window after running the callback, while OnPurchaseComplete does not
        // hide it.
        Hide();
    }
}
