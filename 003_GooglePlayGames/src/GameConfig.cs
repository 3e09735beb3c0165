/*
 * Holds tunable game settings in a ScriptableObject asset, some of which remote config can
 * override at runtime, plus static layout values derived from the canvas. OnGameStarted fills the
 * static canvas size, scale, effective resolution and ring section angles from a RectTransform, so
 * code reading those statics needs it called first. Initialize subscribes to remote config
 * changes. Each change reloads level thresholds, the ad rate and feature flags, then passes the ad
 * rate to the game manager's ads service.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "GameConfig", menuName = "SylaNia/GameConfig")]
public class GameConfig : ScriptableObject
{
    public int m_nHintFreeMaxLevel;
    public int m_nAdFreeMaxLevel = 10;
    public int m_nRateWindowLevel;
    public int m_nAdRate;
    public int m_nCurrentPackageContainer;

    public bool m_bIapWindowEnabled;
    public int m_nIAPWindowFreeLevel;

    public bool m_adsOnFocusRegained = true;
    public bool m_bEnableTooltip;
    public int m_nNoOfRingSections;

    public bool m_bIsEditor;
    public float m_fSnapThresh;
    public float m_fLockThresh;

    public static float s_flyingObjSpeed = 7f;
    public float m_fSectionFill = 0.95f;

    public float m_fConnectionHeight = 10f;
    public Color m_connectionMadeColor;
    public Color m_connectionColor;

    public static Vector2 s_resolution;
    public static float s_fSectionAngle;
    public static float s_fCutRotateRatio = 9.000002f;
    public static float s_ratioThreshold = 0.5625f;
    public static bool s_bLoadLevelEditor;
    public static Vector2 s_canvasScale;
    public static Vector2 s_canvasSize;
    public static float s_fHalfSectionAngle;
    public Vector2 m_thresholdResolution = new Vector2(1242,2208);
    public string APPODEAL_ANDROID_APP_ID = "APPODEAL_ANDROID_APP_ID_PLACEHOLDER";
    public string APPODEAL_IOS_APP_ID = "APPODEAL_IOS_APP_ID_PLACEHOLDER";
    public string SOOMLA_APP_KEY = "SOOMLA_APP_KEY_PLACEHOLDER";

    public void OnGameStarted(RectTransform transfR) {
        s_canvasSize = new Vector2(transfR.sizeDelta.x, transfR.sizeDelta.y);
        s_canvasScale = new Vector2(transfR.transform.localScale.x,transfR.transform.localScale.y);
        // Effective resolution is size times scale, e.g. a 1080x1920 canvas at scale 0.5 gives
        // 540x960.
        s_resolution.y = transfR.sizeDelta.y * transfR.transform.localScale.y;
        s_resolution.x = transfR.sizeDelta.x * transfR.transform.localScale.x;
        Debug.Log("Size " + transfR.sizeDelta + " scale " + s_resolution);
        // For example, 12 sections give 30 degrees per section and 15 for the half angle; 0
        // sections gives infinity, since this is float division.
        s_fSectionAngle = 360.0f / m_nNoOfRingSections;
        s_fHalfSectionAngle = s_fSectionAngle * 0.5f;
    }

    public void Initialize() {
        // Each call adds another handler, so repeated calls reload the values more than once per
        // change.
        RemoteConfig.m_onChange += OnRemoteConfigFetched;
    }
    void OnRemoteConfigFetched() {
        // Every key falls back to the current value, so keys missing from remote config keep the
        // asset's settings.
        m_nHintFreeMaxLevel = RemoteConfig.GetInt("hintFreeLevelNumber", m_nHintFreeMaxLevel);
        m_nAdFreeMaxLevel = RemoteConfig.GetInt("adFreeLevelNumber", m_nAdFreeMaxLevel);
        m_nRateWindowLevel = RemoteConfig.GetInt("showRateWindowLevel", m_nRateWindowLevel);
        m_nCurrentPackageContainer = RemoteConfig.GetInt("packageContainerID", m_nCurrentPackageContainer);
        m_nAdRate = RemoteConfig.GetInt("interstitialShowRate", m_nAdRate);
        m_adsOnFocusRegained = RemoteConfig.GetBool("adsOnFocusRegainedEnabled",m_adsOnFocusRegained);
        m_bEnableTooltip = RemoteConfig.GetBool("tooltipEnabled", m_bEnableTooltip);
        m_bIapWindowEnabled = RemoteConfig.GetBool("showAutoIAP", m_bIapWindowEnabled);
        m_nIAPWindowFreeLevel = RemoteConfig.GetInt("iapWindowFreeLevel", m_nIAPWindowFreeLevel);
        // The refreshed rate is passed to the ads service so interstitial pacing follows the
        // fetched value.
        GameManager.GetInstance().m_adsService.SetAdRate(m_nAdRate);
    }
}
