/*
 * Names the parameter keys attached to analytics events, such as the level, item, cross-sell
 * target, notification, playtime or ad source. As with the event names, only the string values
 * reach analytics.
 */
using UnityEngine;

public static class EventParameter {
	public const string CURRENT_LEVEL_ID = "currentLevelID";
	public const string ITEM_TYPE = "itemType";

	public const string CROSS_SELL_IMG = "crossSellIMG";
	public const string CROSS_SELL_BUNDLE_ID = "crossSellBundleID";
	public const string CROSS_SELL_SOURCE = "crossSellSource";

	public const string NOTIFICATION_ID = "notificationID";
	public const string NOTIFICATION_TIME = "userHour";

	public const string IAP_WINDOW_ORIGIN = "iapWindowOrigin";

	public const string REWARDED_LEVEL_ID = "rewardedLevelID";

	public const string FACEBOOK_OPEN_MODE = "facebookOpenMode";
	public const string INSTAGRAM_OPEN_MODE = "instagramOpenMode";
	public const string DEEP_LINK_ORIGIN = "deepLinkOrigin";

	public const string LEVEL_PLAYTIME = "levelPlaytime";

	public const string DEVICE_COUNT = "deviceCount";

	public const string IS_ONLINE = "isOnline";

	public const string SOUND_MODE = "soundMode";

	public const string SHOW_AD_SOURCE = "showAdSource";

	public const string PUZZLE_NAME = "puzzleName";
}
