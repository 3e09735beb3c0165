// Leaderboard id's
public static class SocialServicesConfig
{
    public static string LEADERBOARD_ID_ANDROID = "ANDROID_LEADERBOARD_ID_PLACEHOLDER";
    public static string LEADERBOARD_ID_IOS     = "IOS_LEADERBOARD_ID_PLACEHOLDER";

    /// <summary>
    /// Returns the Android leaderboard ID on every platform; LEADERBOARD_ID_IOS is not read here.
    /// </summary>
    public static string GetLeaderboardID()
    {      
        return LEADERBOARD_ID_ANDROID;
    }
}
