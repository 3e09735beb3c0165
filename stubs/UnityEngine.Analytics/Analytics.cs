// Stand-in for Unity Analytics: prints each custom event it is given.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            string strText = "UnityAnalytics event " + customEventName;
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    strText += " " + pair.Key + "=" + pair.Value;
                }
            }
            Debug.Log(strText);
        }
    }
}
