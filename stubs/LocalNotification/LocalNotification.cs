// Stand-in for the Android local-notification plug-in: prints each notification scheduled or cancelled.
using UnityEngine;

public class LocalNotification
{
    public class Action
    {
        public bool Foreground = true;
        internal string m_strTitle;

        public Action(int identifier, string title, MonoBehaviour handler)
        {
            m_strTitle = title;
        }
    }

    /// <summary>
    /// Only logged here: the color, sound, icon, channel and actions are dropped, and no
    /// notification ever appears.
    /// </summary>
    public static void SendNotification(int id, float delayDays, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon, string soundName, string channel, params Action[] actions)
    {
        Debug.Log("Notification " + id + " scheduled in " + delayDays + " days: " + title + " - " + message);
    }

    public static void CancelNotification(int id)
    {
        Debug.Log("Notification " + id + " cancelled");
    }
}
