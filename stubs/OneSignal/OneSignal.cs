// Stand-in for OneSignal push notifications: StartInit(appId).EndInit() prints the app id it starts with.
using UnityEngine;

public class OneSignal
{
    public class UnityBuilder
    {
        internal string m_strAppID;

        public void EndInit()
        {
            Debug.Log("OneSignal started, app id " + m_strAppID);
        }
    }

    public static UnityBuilder StartInit(string appID)
    {
        UnityBuilder builder = new UnityBuilder();
        builder.m_strAppID = appID;
        return builder;
    }
}
