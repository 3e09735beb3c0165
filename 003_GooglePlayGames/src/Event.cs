/*
 * Holds the analytics event names as string constants, grouped by feature;
 * IAnalyticsService.ReportEvent takes such a name as its first argument.
 */
using UnityEngine;

public static class Event {
	//General
	public const string APP_START = "appStart";
	public const string GAMEPLAY_FINISHED = "gameplayFinished";
	public const string GAMEPLAY_START = "gameplayStart"; 
	public const string ITEM_BUY_CLICKED = "itemBuyClicked";
	public const string ITEM_BOUGHT = "itemBought";
	public const string SHARE_CLICKED = "shareClicked";
	
	public const string CROSS_SELL_SHOWN = "crossSellShown";
	public const string CROSS_SELL_CLICKED = "crossSellClicked";

	/// <summary>
	/// Two distinct names, one for the attempt to show an ad and one for an interstitial that
	/// appeared.
	/// </summary>
	public const string TRY_SHOW_AD = "tryShowAD";
	public const string INTERSTITIAL_SHOWN = "interstitialShown";

	public const string IAP_WINDOW_SHOWN = "iapWindowShown";
	public const string IAP_WINDOW_CLOSED = "iapWindowClosed";
	public const string IAP_WINDOW_NEVER_CLICKED = "iapWindowNeverClicked";

	public const string RATE_MESSAGE_SHOWN = "rateMessageShown";
	public const string RATE_MESSAGE_GIVE5_CLICKED = "rateMessageGive5Clicked";
	public const string RATE_MESSAGE_NOTNOW_CLICKED = "rateMessageNowNowClicked";
	public const string RATE_MESSAGE_NEVER_CLICKED = "rateMessageNeverClicked";

	public const string NOTIFICATION_CLICKED = "notificationClicked";

	public const string REWARDED_LEVEL_BANNER_SHOWN = "rewardedLevelBannerShown";
	public const string REWARDED_LEVEL_PLAYED = "rewardedLevelPlayed";

	/// <summary>
	/// Separate names for a shown video and a completed one, so a started video can be told apart
	/// from a finished one.
	/// </summary>
	public const string REWARDED_VIDEO_SHOWN = "rewardedVideoShown";
	public const string REWARDED_VIDEO_COMPLETED = "rewardedVideoCompleted";

	public const string FACEBOOK_ICON_CLICKED = "facebookIconClicked";
	public const string INSTAGRAM_ICON_CLICKED = "instagramIconClicked";
	public const string DEEP_LINK_SOURCE_OPEN = "deepLinkSourceOpened";
	public const string UA_SOURCE_SET = "uaSourceSet";

	public const string LEVEL_STATISTICS_MEASUREMENT = "levelStatisticsMeasurement";

	public const string HINTS_BUTTON_CLICKED = "hintsButtonClicked";
	public const string HINTS_BUTTON_YES_CLICKED = "hintsButtonYesClicked";
	public const string HINTS_BUTTON_NO_CLICKED = "hintsButtonNoClicked";

	public const string MULTIPLE_DEVICES_DETECTED = "multipleDevicesDetected";

	public const string LEADERBOARDS_BUTTON_CLICKED = "leaderboardsAnalyticsClicked";

	public const string LEVEL_CONFIGURATION_SET = "levelConfigurationSet";

    public const string HINT_REWARD_PUZZLE_SOLUTION = "rewardPuzzleSolution";
    public const string HINT_REWARD_PUZZLE_NO = "rewardPuzzleNo";
    public const string HINT_REWARD_PUZZLE_COMPLETED = "rewardPuzzleCompleted";
}
