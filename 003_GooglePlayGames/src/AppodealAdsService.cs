/*
 * Ad service over Appodeal: interstitials and rewarded videos, with the Appodeal listeners turned
 * into the IAdService callbacks. The app key is the iOS one on iOS, else the Android one.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine.Events;

public class AppodealAdsService : IAdService, IInterstitialAdListener, IRewardedVideoAdListener
{
    string m_strAppKey;

    public UnityAction m_onAdShow { get; set; }
    public UnityAction m_onAdClose { get; set; }
    public UnityAction m_onRewardedFinish { get; set; }

    public AppodealAdsService(string androidAppKey, string iosAppKey)
    {
#if UNITY_IOS
        m_strAppKey = iosAppKey;
#else
        m_strAppKey = androidAppKey;
#endif
    }

    public void Initialize(string[] parameters, bool bUserConsent)
    {
        foreach (string strNetwork in parameters)
        {
            Appodeal.disableNetwork(strNetwork);
        }
        Appodeal.setInterstitialCallbacks(this);
        Appodeal.setRewardedVideoCallbacks(this);
        Appodeal.initialize(m_strAppKey, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO, bUserConsent);
    }

    public bool ShowIntestitialAd()
    {
        return Appodeal.show(Appodeal.INTERSTITIAL);
    }

    public bool ShowRewardedVideo()
    {
        return Appodeal.show(Appodeal.REWARDED_VIDEO);
    }

    public void HideRewardedVideo()
    {
        Appodeal.hide(Appodeal.REWARDED_VIDEO);
    }

    public bool IsInterstialAdReady()
    {
        return Appodeal.isLoaded(Appodeal.INTERSTITIAL);
    }

    public bool IsRewardedVideoReady()
    {
        return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
    }

    public void SetAdRate(float fAdRate)
    {
    }

    public void onInterstitialShown()
    {
        Call(m_onAdShow);
    }

    public void onInterstitialClosed()
    {
        Call(m_onAdClose);
    }

    public void onRewardedVideoShown()
    {
        Call(m_onAdShow);
    }

    public void onRewardedVideoFinished(double amount, string name)
    {
        Call(m_onRewardedFinish);
    }

    public void onRewardedVideoClosed(bool finished)
    {
        Call(m_onAdClose);
    }

    static void Call(UnityAction action)
    {
        if (action != null) action();
    }
}
