/// <summary>
/// Holds the Play Games leaderboard ID for the star players board.
/// </summary>
public static class GPGSIds {
	public const string leaderboard_star_players = "LEADERBOARD_ID_PLACEHOLDER";
}
