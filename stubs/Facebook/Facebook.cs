// Stand-in for the Facebook SDK: Init succeeds, the deferred app link is StandIn.s_strDeferredAppLink, app events are printed.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result);

    public interface IAppLinkResult
    {
        string TargetUrl { get; }
    }

    public static class AppEventName
    {
        public const string AchievedLevel = "fb_mobile_level_achieved";
        public const string Rated = "fb_mobile_rate";
    }

    public static class FB
    {
        class AppLinkResult : IAppLinkResult
        {
            public string TargetUrl { get; set; }
        }

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("Facebook initialized");
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook app activated");
        }

        public static void LogAppEvent(string logEvent, Dictionary<string, object> parameters = null)
        {
            StandIn.LogEvent("Facebook app event " + logEvent, parameters);
        }

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                // Only TargetUrl is set, where the SDK's result also carries Url, Ref, Extras and
                // an error.
                AppLinkResult result = new AppLinkResult();
                result.TargetUrl = StandIn.s_strDeferredAppLink;
                callback(result);
            }
        }
    }
}
