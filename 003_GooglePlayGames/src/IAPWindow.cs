/*
 * Purchase offer window that keeps the origin string passed to Initialize and sends it with each
 * analytics event: shown, closed through the maybe button, or never clicked. Purchase results are
 * forwarded unchanged to the GameManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class IAPWindow : WindowBasic
{
    public Text m_rateText;
    public ButtonText[] m_iapButtons;

    public ButtonText m_maybeButton;
    public ButtonText m_NoButton;

    string m_strOrigin;
    public void Initialize(string origin)
    { 
        m_strOrigin = origin;
        foreach(ButtonText button in m_iapButtons)
        {
            // Product buttons are given a null handler; purchase outcomes are handled by the
            // public OnPurchaseComplete and OnPurchaseFailed below.
            button.Initialize(null);
        }

        m_maybeButton.Initialize(MaybeRate);
        m_NoButton.Initialize(NoRate);
    }

    protected override void OnShow()
    {
        MainAnalyticsService.StaticReportEvent("iapWindowShown", "iapWindowOrigin", m_strOrigin);
    }

    public void OnPurchaseComplete(Product product)
    {
        GameManager.GetInstance().OnPurchaseComplete(product);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        GameManager.GetInstance().OnPurchaseFailed(product, reason);
    }

    void MaybeRate()
    {
        MainAnalyticsService.StaticReportEvent("iapWindowClosed", "iapWindowOrigin", m_strOrigin);
        Hide();
    }

    void NoRate()
    {
        // The never button turns off m_bIAPEnabled in the save, while the maybe button only closes
        // the window and leaves it set.
        GameManager.GetInstance().m_save.m_bIAPEnabled = false;
        MainAnalyticsService.StaticReportEvent("iapWindowNeverClicked", "iapWindowOrigin", m_strOrigin);
        Hide();
    }
}
