/*
 * Sends ad calls to the first ready service in its list and passes their show, close and reward
 * callbacks on through its own. With an ad rate of N above 1 only every Nth interstitial request
 * is shown.
 */
using System.Collections.Generic;
using UnityEngine.Events;

public class MainAdsService : IAdService
{
    /// <summary>
    /// Services in priority order: the show calls try them front to back and stop at the first one
    /// that shows an ad.
    /// </summary>
    List<IAdService> m_lstServices;
    int m_nAdRate;
    /// <summary>
    /// Counts every ShowIntestitialAd call, whether or not an ad is shown; together with the ad
    /// rate it decides which requests may show.
    /// </summary>
    int m_nInterstitialRequests;

    public UnityAction m_onAdShow { get; set; }
    public UnityAction m_onAdClose { get; set; }
    public UnityAction m_onRewardedFinish { get; set; }

    /// <summary>
    /// Subscribes to each service's callbacks, so whichever service shows an ad, this object's own
    /// callbacks fire. The list is kept by reference, and services added to it later are not
    /// subscribed.
    /// </summary>
    public MainAdsService(List<IAdService> lstServices)
    {
        m_lstServices = lstServices;
        foreach (IAdService service in m_lstServices)
        {
            service.m_onAdShow += OnAdShow;
            service.m_onAdClose += OnAdClose;
            service.m_onRewardedFinish += OnRewardedFinish;
        }
    }

    void OnAdShow()
    {
        if (m_onAdShow != null) m_onAdShow();
    }

    void OnAdClose()
    {
        if (m_onAdClose != null) m_onAdClose();
    }

    void OnRewardedFinish()
    {
        if (m_onRewardedFinish != null) m_onRewardedFinish();
    }

    public void Initialize(string[] parameters, bool bUserConsent)
    {
        foreach (IAdService service in m_lstServices)
        {
            service.Initialize(parameters, bUserConsent);
        }
    }

    public bool ShowIntestitialAd()
    {
        m_nInterstitialRequests++;
        // With an ad rate of 3, requests 1 and 2 return false and request 3 may show. A rate of 0
        // or 1 lets every request through. A skipped request still counts.
        if (m_nAdRate > 1 && m_nInterstitialRequests % m_nAdRate != 0) return false;
        foreach (IAdService service in m_lstServices)
        {
            // Readiness is checked first, so a service with nothing loaded is passed over for the
            // next one.
            if (service.IsInterstialAdReady() && service.ShowIntestitialAd()) return true;
        }
        return false;
    }

    public bool ShowRewardedVideo()
    {
        foreach (IAdService service in m_lstServices)
        {
            if (service.IsRewardedVideoReady() && service.ShowRewardedVideo()) return true;
        }
        return false;
    }

    public void HideRewardedVideo()
    {
        foreach (IAdService service in m_lstServices)
        {
            service.HideRewardedVideo();
        }
    }

    public bool IsInterstialAdReady()
    {
        foreach (IAdService service in m_lstServices)
        {
            if (service.IsInterstialAdReady()) return true;
        }
        return false;
    }

    public bool IsRewardedVideoReady()
    {
        foreach (IAdService service in m_lstServices)
        {
            if (service.IsRewardedVideoReady()) return true;
        }
        return false;
    }

    public void SetAdRate(float fAdRate)
    {
        // The rate is truncated toward zero, so 2.9 becomes 2.
        m_nAdRate = (int)fAdRate;
    }
}
