/*
 * Rating prompt. Rate hides the window, calls FacebookService.OnGameRated and opens the store URL
 * that InfinityUtils builds from the Google bundle ID. Like never, it clears m_bRateEnabled in the
 * save and sends an analytics event, while maybe only closes the window.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class RateGameWindow : WindowBasic
{
    public Text m_rateText;
    public ButtonText m_rateButton;
    public ButtonText m_maybeButton;
    public ButtonText m_NoButton;

    public const string GOOGLE_BUNDLE_ID = "YOUR_GOOGLE_BUNDLE_ID";
    public const string APPLE_BUNDLE_ID = "YOUR_APPLE_APP_ID";

    public void Initialize()
    {
        m_rateButton.Initialize(RateGame);
        m_maybeButton.Initialize(MaybeRate);
        m_NoButton.Initialize(NoRate);
    }

    void RateGame()
    {
        Hide();
        FacebookService.OnGameRated();

        GameManager.GetInstance().m_save.m_bRateEnabled = false;
        MainAnalyticsService.StaticReportEvent("rateMessageGive5Clicked");
        Application.OpenURL(InfinityUtils.GetStoreURL(GOOGLE_BUNDLE_ID));
    }

    void MaybeRate()
    {
        Hide();
    }

    void NoRate()
    {
        Hide();
        GameManager.GetInstance().m_save.m_bRateEnabled = false;
        MainAnalyticsService.StaticReportEvent("rateMessageNeverClicked");
    }
}
