/// <summary>
/// Opens the leaderboard UI behind a loading window when clicked, and on an authentication error
/// hides the loading window and shows an error message.
/// </summary>
public class LeaderboardButton : GameMenuButton
{
    void OnAuthenticateError()
    {
        WindowManager.HideWindow<LoadingWindow>();
        WindowFactory.CreateAndShowMessageWindow("ERROR_MSG", true, false, null, null);
        // Removes itself so one error shows one message per click.
        GameManager.GetInstance().m_socialService.m_onAuthenticateError -= OnAuthenticateError;
    }

    protected override void OnClick()
    {
        base.OnClick();
        WindowFactory.CreateAndShowLoadingWindow();
        GameManager.GetInstance().m_socialService.m_onAuthenticateError += OnAuthenticateError;
        GameManager.GetInstance().m_socialService.ShowLeaderboardUI();
        MainAnalyticsService.StaticReportEvent("leaderboardsAnalyticsClicked");
    }

	void OnDestroy()
    {
        GameManager.GetInstance().m_socialService.m_onAuthenticateError -= OnAuthenticateError;
    }
}
