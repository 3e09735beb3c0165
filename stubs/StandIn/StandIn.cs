// Stand-in for the device around the game: the host's settings for the vendor stand-ins and their later-frame callbacks.
using System;
using System.Collections.Generic;

public static class StandIn
{
    public static string s_strRemoteConfigFile;
    public static string s_strDeferredAppLink;
    public static string s_strLanguage;
    public static int s_nLaunchNotification;
    public static List<string> s_lstInstalledApps = new List<string>();
    public static bool s_bPaid;

    static List<Action> s_lstPending = new List<Action>();

    // The host calls this once at the start of every frame; each step posted runs one frame after the one before it.
    public static void Tick()
    {
        List<Action> lstDue = s_lstPending;
        s_lstPending = new List<Action>();
        foreach (Action action in lstDue)
        {
            action();
        }
    }

    public static void OpenLink(string strUrl)
    {
        Firebase.DynamicLinks.DynamicLinks.Receive(strUrl);
    }

    // Prints an analytics event with its parameters as key=value pairs.
    internal static void LogEvent(string strText, IEnumerable<KeyValuePair<string, object>> parameters)
    {
        if (parameters != null)
        {
            foreach (KeyValuePair<string, object> pair in parameters)
            {
                strText += " " + pair.Key + "=" + pair.Value;
            }
        }
        UnityEngine.Debug.Log(strText);
    }

    internal static void Post(Action[] arrSteps, int nStep = 0)
    {
        s_lstPending.Add(delegate
        {
            arrSteps[nStep]();
            if (nStep + 1 < arrSteps.Length)
            {
                Post(arrSteps, nStep + 1);
            }
        });
    }
}
