/*
 * Signs the player in to Google Play Games through Unity's Social API and reports or shows
 * leaderboard scores. The constructor configures and activates the Play Games platform, so
 * Social.localUser and Social.Active route to it; it must be constructed before any other call.
 * Results come back asynchronously through OnAuthenticate and OnReportScore, which fire the public
 * UnityAction hooks. ShowLeaderboardUI can defer itself until a sign-in finishes.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;

public class SocialServices
{
    public bool authenticated
    {
        get
        {
            // Read live on every access, so it reflects sign-in changes made elsewhere.
            return Social.localUser.authenticated;
        }
    }

    // Called on Constructor
    public SocialServices()
    {
        Debug.Log("Social Services constructed");

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();

        PlayGamesPlatform.InitializeInstance(config);

        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
    }

    private bool m_bShowLeaderboardAfterAuth;
    private string m_strLeaderboardID;
    public UnityAction m_onAuthenticateSuccess;
    public UnityAction m_onSignOut;
    public UnityAction m_onReportScoreSuccess;
    public UnityAction m_onAuthenticateError;

    // Signs user in on Social Services
    public void Authenticate()
    {
        Debug.Log("Social Services, authenticated: " + authenticated);
        if (authenticated == false)
        {
            // An exception thrown synchronously by Authenticate goes to the same error hook as a
            // failed callback.
            try
            {
                Social.localUser.Authenticate(this.OnAuthenticate);
            }
            catch (Exception e)
            {
                Debug.LogError("GPG error: " + e.Message);
                if (m_onAuthenticateError != null)
                {
                    m_onAuthenticateError();
                }
            }
            
        }
    }

    // Signs user out of Social Services
    public void SignOut()
    {
        Debug.Log("Social Services SignOut()");
        // The sign-out hook fires only when a signed-in user was actually signed out.
        if ((PlayGamesPlatform.Instance != null) && (authenticated == true))
        {
            PlayGamesPlatform.Instance.SignOut();
            if (m_onSignOut != null)
            {
                m_onSignOut();
            }
        }
    }

    // Reports score to leaderboard
    public void ReportScore(long score, string leaderboardID)
    {
        Debug.Log("Social Services ReportScore(), authenticated: " + authenticated);
        // While the player is signed out, the score is dropped, not queued.
        if (authenticated)
        {
            Social.Active.ReportScore(score, leaderboardID, OnReportScore);
        }
    }

    // Shows leaderboard
    public void ShowLeaderboardUI()
    {
        Debug.Log("Social Services ShowLeaderboardUI(), authenticated: " + authenticated);
        if (authenticated)
        {
            Social.Active.ShowLeaderboardUI();
        }
        else
        {
            // Remembers the request so OnAuthenticate opens the leaderboard once sign-in succeeds.
            m_bShowLeaderboardAfterAuth = true;
            Authenticate();
        }
    }

    private void OnAuthenticate(bool success)
    {
        Debug.Log("Social Services OnAuthenticate(" + success + ")");
        if (success)
        {
            if (m_onAuthenticateSuccess != null)
            {
                m_onAuthenticateSuccess();
            }

            if (m_bShowLeaderboardAfterAuth)
            {
                ShowLeaderboardUI();
            }
        }
        else
        {
            if (m_onAuthenticateError != null)
            {
                m_onAuthenticateError();
            }
        }
        // Cleared after every result, so a failed sign-in does not open the leaderboard on a later
        // success.
        m_bShowLeaderboardAfterAuth = false;
    }

    private void OnReportScore(bool success)
    {
        Debug.Log("Social Services OnReportScore(" + success + ")");

        // A failed report fires no hook.
        if (success)
        {
            if (m_onReportScoreSuccess != null)
            {
                m_onReportScoreSuccess();
            }
        }
    }
}
