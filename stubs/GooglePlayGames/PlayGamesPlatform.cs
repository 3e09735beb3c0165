// Stand-in for Play Games: signs in at once, keeps each leaderboard's best reported score and prints them on ShowLeaderboardUI.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform s_instance;
        LocalUser m_localUser = new LocalUser();
        Dictionary<string, long> m_scores = new Dictionary<string, long>();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new PlayGamesPlatform();
                }
                return s_instance;
            }
        }

        public ILocalUser localUser
        {
            get { return m_localUser; }
        }

        /// <summary>
        /// The configuration is ignored.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Debug.Log("Play Games initialized");
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void SignOut()
        {
            m_localUser.authenticated = false;
            Debug.Log("Play Games signed out");
        }

        /// <summary>
        /// The callback runs before ReportScore returns and is false when not signed in, where Play
        /// Games answers after its servers do. Only a higher score replaces the kept best: 120 then
        /// 90 keeps 120.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long nBest;
            bool bSignedIn = m_localUser.authenticated;
            if (bSignedIn && (!m_scores.TryGetValue(board, out nBest) || score > nBest))
            {
                m_scores[board] = score;
            }
            callback(bSignedIn);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards: " + m_scores.Count);
            foreach (KeyValuePair<string, long> pair in m_scores)
            {
                Debug.Log("Leaderboard " + pair.Key + ": " + pair.Value);
            }
        }
    }
}
