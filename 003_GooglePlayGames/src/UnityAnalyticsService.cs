/*
 * Analytics backend over Unity Analytics custom events. Unity Analytics keeps no user properties,
 * so SetUserProperty sends nothing.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public class UnityAnalyticsService : IAnalyticsService
{
    public void ReportEvent(string name)
    {
        Analytics.CustomEvent(name);
    }

    /// <summary>
    /// Wraps the single parameter in a one-entry dictionary, because custom events take their data
    /// as a name-to-value map.
    /// </summary>
    public void ReportEvent(string name, string parameterName, object value)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data[parameterName] = value;
        Analytics.CustomEvent(name, data);
    }

    public void ReportEvent(string name, AnalyticsParameter[] parameters)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        foreach (AnalyticsParameter parameter in parameters)
        {
            // Uses the indexer, not Add, so a repeated parameter name keeps the last value instead
            // of throwing.
            data[parameter.m_strName] = parameter.m_value;
        }
        Analytics.CustomEvent(name, data);
    }

    public void SetUserProperty(string name, string value)
    {
    }

    public void ReportLevelStarted(int nLvl)
    {
        // These event names differ from the Firebase backend's level_start and level_end.
        ReportEvent("levelStart", "level", nLvl);
    }

    public void ReportLevelEnded(int nLvl)
    {
        ReportEvent("levelEnd", "level", nLvl);
    }
}
