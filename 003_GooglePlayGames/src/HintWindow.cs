/*
 * Offers a rewarded video in exchange for a hint. The watch button shows the video when the ad
 * service has one ready and subscribes to its finish and close events; otherwise it hides the
 * window, runs the close callback and opens an error message. Whichever event fires first
 * unsubscribes both handlers and hides the window. It then runs the watch callback for a finished
 * video or the close callback for a closed one.
 */
using UnityEngine;
using UnityEngine.Events;

public class HintWindow : WindowBasic
{
    public ButtonText m_watchButton;
    public ButtonBase m_closeButton;

    UnityAction m_onWatch;
    UnityAction m_onClose;

    IAdService m_adsService;

    public void Initialize(UnityAction onWatch, UnityAction onClose)
    {
        m_onWatch = onWatch;
        m_onClose = onClose;
       

        m_watchButton.Initialize(OnWatch);
        m_closeButton.Initialize(OnClose);

        m_adsService = GameManager.GetInstance().m_adsService;
        Debug.Log("HintWindow opened");
    }

    void OnClose()
    {
        MainAnalyticsService.StaticReportEvent("hintsButtonNoClicked");
        Hide();
        m_onClose();
    }

    void OnWatch()
    {
        MainAnalyticsService.StaticReportEvent("hintsButtonYesClicked");

        // When no video is ready the close callback runs, so the caller sees the same outcome as
        // pressing close, apart from the analytics event.
        if (m_adsService.IsRewardedVideoReady())
        {
            m_adsService.ShowRewardedVideo();
            m_adsService.m_onRewardedFinish += OnRewardVideoCompleted;
            m_adsService.m_onAdClose += OnRewardVideoClosed;

            MainAnalyticsService.StaticReportEvent("rewardedVideoShown");
        }
        else
        {
            Hide();
            m_onClose();
            WindowFactory.CreateAndShowMessageWindow("ERROR_MSG", true, false, null);
        }
    }

    void OnRewardVideoClosed()
    {
        Debug.Log("OnRewardVideoClosed closeee");
        m_adsService.m_onRewardedFinish -= OnRewardVideoCompleted;
        m_adsService.m_onAdClose -= OnRewardVideoClosed;
        Hide();
        m_onClose();
    }

    void OnRewardVideoCompleted()
    {
        Debug.Log("OnRewardVideoCompleted closeee");
        MainAnalyticsService.StaticReportEvent("rewardedVideoCompleted");
        m_adsService.m_onRewardedFinish -= OnRewardVideoCompleted;
        m_adsService.m_onAdClose -= OnRewardVideoClosed;
        Hide();
        m_onWatch();
    }
}
