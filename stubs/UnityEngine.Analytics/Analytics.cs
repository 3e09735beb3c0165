// Stand-in for Unity Analytics: prints each custom event it is given.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            StandIn.LogEvent("UnityAnalytics event " + customEventName, eventData);
        }
    }
}
