/*
 * Schedules local reminder notifications from a configurable list when the app is paused, cancels
 * them on resume, and tracks which ones the player has clicked. Initialize must run first: it
 * fetches the save, checks the launch intent for a clicked notification, and subscribes
 * RefreshParameters to remote config changes. Notification ids are list index plus one, and id 1
 * opens a hint puzzle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Designer-editable settings; the hour window is checked against the hour of day (0–23) of each
/// scheduled time, min inclusive and max exclusive.
/// </summary>
[CreateAssetMenu(fileName = "NotificationConfig", menuName = "SylaNia/NotificationConfig")]
public class NotificationConfig : ScriptableObject
{
	public bool m_bNotificationsEnabled;
	public List<NotificationElement> m_notificationDays;
	public bool m_bDynamicSchedule;
    public bool m_bSound;
    public int m_bHourMin;
    public int m_bHourMax;
    public HintPuzzleObject m_notificationPuzzle;
}

/// <summary>
/// One scheduled notification: m_nDays is its delay in whole days, and both texts are localization
/// keys resolved when the notification is sent.
/// </summary>
[Serializable]
public class NotificationElement
{
	public byte m_nDays;
	public string m_notificationDescrTxt;
	public string m_notificationTitleTxt;
}

public class NotificationService : MonoBehaviour {

	private PlayerSave m_save;
	public NotificationConfig m_notificationConfig;
	/// <summary>
	/// Stays false until Initialize runs, so a pause before then cancels notifications instead of
	/// scheduling them.
	/// </summary>
	private bool m_bIsActive;

	const string c_strAction = "action";

	public void Initialize()
	{
		m_bIsActive = true;
        m_save = GameManager.GetInstance().m_save;

        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        if (currentActivity != null)
        {
            AndroidJavaObject intent = currentActivity.Call<AndroidJavaObject>("getIntent");
            if (intent != null )
            {
                AndroidJavaObject extras = intent.Call<AndroidJavaObject>("getExtras");
                if (extras != null)
                {
                    // The extras bundle is probed through its string form; only when it mentions
                    // the action key is the byte stored under that key read as a clicked
                    // notification id.
                    string containedResults = extras.Call<string>("toString");
                    if (containedResults.Contains(c_strAction))
                    {
                        OnNotificationClicked(extras.Call<byte>("getByte", c_strAction));
                    }
                    Debug.Log("Arguments = " + containedResults);
                }
                else
                {
                    Debug.Log("NO ARGUMENTS!!!");
                }
            }
            else
            {
                Debug.Log("NO INTENT!!!");
            }
        }
        else
        {
            Debug.Log("NO CURRENT_ACTIVITY!!!");
        }
        

        RemoteConfig.m_onChange += RefreshParameters;
    }

	/// <summary>
	/// Each remote value falls back to the current config value, so a missing key leaves that value
	/// unchanged; only the first element's texts can be overridden, and an empty list skips that
	/// step.
	/// </summary>
	private void RefreshParameters()
	{
		Debug.Log("NOTIFICATION PARAMAS UPDATED");
		m_notificationConfig.m_bNotificationsEnabled = RemoteConfig.GetBool ("notificationsEnabled", m_notificationConfig.m_bNotificationsEnabled);
		m_notificationConfig.m_bDynamicSchedule = RemoteConfig.GetBool ("notificationsDynamicSchedule", m_notificationConfig.m_bDynamicSchedule);
        m_notificationConfig.m_bHourMin = RemoteConfig.GetInt("notificationsHourMin", m_notificationConfig.m_bHourMin);
        m_notificationConfig.m_bHourMax = RemoteConfig.GetInt("notificationsHourMax", m_notificationConfig.m_bHourMax);

        if (m_notificationConfig.m_notificationDays.Count > 0)
        {
            m_notificationConfig.m_notificationDays[0].m_notificationDescrTxt = RemoteConfig.GetString("firstNotificationText", m_notificationConfig.m_notificationDays[0].m_notificationDescrTxt);
            m_notificationConfig.m_notificationDays[0].m_notificationTitleTxt = RemoteConfig.GetString("firstNotificationTitle", m_notificationConfig.m_notificationDays[0].m_notificationTitleTxt);
        }
    }

	void OnApplicationPause (bool pauseStatus)
	{
		// When disabled, nothing is scheduled or cancelled, so notifications from an earlier pause
		// stay pending.
		if (!m_notificationConfig.m_bNotificationsEnabled)
        {
            Debug.Log("NOTIFICATIONS DISABLLED");
            return;
        }

        if (pauseStatus && m_bIsActive)
		{
            // nUnclicked counts notifications scheduled so far in this pass; the element at that
            // index supplies the base delay, while scheduledTime and the hour shift use element
            // i's days.
            int nUnclicked = 0;
            for (int i = 0; i < m_notificationConfig.m_notificationDays.Count; i++)
            {
                NotificationElement element = m_notificationConfig.m_notificationDays[i];
                byte id = (byte)(i + 1);

                if (!m_save.GetNotificationClicked(id))
                {
                    float daysAdjustedFromNow = m_notificationConfig.m_notificationDays[nUnclicked].m_nDays;
                    DateTime scheduledTime = DateTime.Now.AddHours(element.m_nDays * 24);

                    // Shifts the delay so the notification lands inside the hour window. With a
                    // window of 10 to 20, a time of 07:30 gets 3/24 minus 30/1440 days added (2.5
                    // hours), landing at 10:00; 22:15 gets 2/24 plus 15/1440 days removed, landing
                    // at 20:00.
                    if (m_notificationConfig.m_bDynamicSchedule)
                    {
                        if (scheduledTime.Hour >= m_notificationConfig.m_bHourMin && scheduledTime.Hour < m_notificationConfig.m_bHourMax)
                        {
                            Debug.Log("Notification current hours " + scheduledTime.Hour);
                            daysAdjustedFromNow = m_notificationConfig.m_notificationDays[nUnclicked].m_nDays;
                        }
                        else if (scheduledTime.Hour < m_notificationConfig.m_bHourMin)
                        {
                            daysAdjustedFromNow += (m_notificationConfig.m_bHourMin - scheduledTime.Hour) / 24f;
                            daysAdjustedFromNow -= scheduledTime.Minute / 1440f;
                        }
                        else if (scheduledTime.Hour >= m_notificationConfig.m_bHourMax)
                        {
                            daysAdjustedFromNow -= (scheduledTime.Hour - m_notificationConfig.m_bHourMax) / 24f;
                            daysAdjustedFromNow -= scheduledTime.Minute / 1440f;
                        }
                    }

                    LocalNotification.Action action = new LocalNotification.Action(id, element.m_notificationTitleTxt, this);
                    action.Foreground = false;

                    Debug.Log("Notification " + daysAdjustedFromNow);
                    // Texts are localized at scheduling time, so a language change only affects
                    // later pauses.
                    LocalNotification.SendNotification(id, daysAdjustedFromNow, LocalizationService.GetLocalization(element.m_notificationTitleTxt), LocalizationService.GetLocalization(element.m_notificationDescrTxt), new Color32(0xff, 0xff, 0xff, 255), true, true, true, null, null, "default", new LocalNotification.Action[] { action });
                    nUnclicked++;
                }
            }
		}
        else
        {
            // Runs on resume, and on any pause before Initialize; cancels ids 1 through Count,
            // clicked or not.
            for (int i = 0; i < m_notificationConfig.m_notificationDays.Count; i++)
            {
                LocalNotification.CancelNotification((byte)(i + 1));
            }
        }
	}

	/// <summary>
	/// Logs the id and current local hour, then records the click so later pauses skip this id.
	/// </summary>
	public void OnNotificationClicked(byte id)
	{
		AnalyticsParameter[] analyticsParameters = new AnalyticsParameter[2]
		{
			new AnalyticsParameter("notificationID", id.ToString()),
			new AnalyticsParameter("userHour", DateTime.Now.Hour.ToString())
		};

        MainAnalyticsService.StaticReportEvent("notificationClicked", analyticsParameters);

		m_save.SetNotificationClicked (id);

        if (id == 1)
        {
            WindowFactory.CreateAndShowPuzzle(m_notificationConfig.m_notificationPuzzle, OnPuzzleClosed);
        }

    }

    /// <summary>
    /// Grants one hint whatever bReceiveHint holds.
    /// </summary>
    private void OnPuzzleClosed(bool bReceiveHint)
    {
        GameManager.GetInstance().m_save.IncrementHintsAvailable();
    }

    private void OnDestroy()
    {
        RemoteConfig.m_onChange -= RefreshParameters;
    }
}
