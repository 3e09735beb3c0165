/*
 * Declares popup gravity and leaderboard time spans for Play Games.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The values match Android's android.view.Gravity constants; IClientImpl.SetGravityForPopups
    /// takes this type.
    /// </summary>
    public enum Gravity
    {
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1,
    }
    /// <summary>
    /// Time span for leaderboards.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Daily leaderboard scores.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Weekly leaderboard scores.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// All-time leaderboard scores (default).
        /// </summary>
        AllTime = 3
    }
}
