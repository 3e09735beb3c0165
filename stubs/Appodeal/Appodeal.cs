// Stand-in for the Appodeal ads SDK: ads are loaded once it is initialized; a shown ad reports shown, then (rewarded: finished, then) closed on later frames.
using System;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialShown();
        void onInterstitialClosed();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 2;

        static int s_nAdTypes;
        static IInterstitialAdListener s_interstitialListener;
        static IRewardedVideoAdListener s_rewardedListener;

        public static void initialize(string appKey, int adTypes, bool hasConsent)
        {
            s_nAdTypes = adTypes;
            Debug.Log("Appodeal initialized: key " + appKey + ", ad types " + adTypes + ", consent " + hasConsent);
        }

        public static void disableNetwork(string network)
        {
            Debug.Log("Appodeal network disabled: " + network);
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            s_interstitialListener = listener;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            s_rewardedListener = listener;
        }

        public static bool isLoaded(int adTypes)
        {
            // Any ad type passed to initialize counts as loaded at once: after initialize with 1,
            // isLoaded(1) is true and isLoaded(2) false. The real SDK reports true only once an ad
            // has been cached.
            return (s_nAdTypes & adTypes) == adTypes;
        }

        public static bool show(int adTypes)
        {
            Debug.Log("Appodeal show " + (adTypes == INTERSTITIAL ? "interstitial" : "rewarded video"));
            if (!isLoaded(adTypes))
            {
                return false;
            }
            if (adTypes == INTERSTITIAL)
            {
                IInterstitialAdListener listener = s_interstitialListener;
                StandIn.Post(new Action[] { listener.onInterstitialShown, listener.onInterstitialClosed });
            }
            else
            {
                IRewardedVideoAdListener listener = s_rewardedListener;
                StandIn.Post(new Action[] { listener.onRewardedVideoShown, delegate { listener.onRewardedVideoFinished(1, "reward"); }, delegate { listener.onRewardedVideoClosed(true); } });
            }
            return true;
        }

        /// <summary>
        /// This only logs, where the real SDK takes a shown banner of these types off the screen.
        /// </summary>
        public static void hide(int adTypes)
        {
            Debug.Log("Appodeal hide " + adTypes);
        }
    }
}
