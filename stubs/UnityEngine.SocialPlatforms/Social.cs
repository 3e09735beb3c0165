// Stand-in for Unity's social API: Social.Active is the platform a plug-in activates; the local user signs in through it.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Signed in");
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Active stays null until it is set here, so localUser throws; Unity falls back to a
        /// default platform instead.
        /// </summary>
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }
    }
}
