/*
 * Analytics backend over Firebase Analytics; parameter values are sent as invariant text.
 */
using System;
using System.Globalization;
using Firebase.Analytics;

public class FirebaseAnalyticsService : IAnalyticsService
{
    public void ReportEvent(string name)
    {
        FirebaseAnalytics.LogEvent(name);
    }

    public void ReportEvent(string name, string parameterName, object value)
    {
        FirebaseAnalytics.LogEvent(name, parameterName, ToText(value));
    }

    /// <summary>
    /// Builds one Firebase Parameter per entry, in the same order, with each value turned into text
    /// before the single LogEvent call.
    /// </summary>
    public void ReportEvent(string name, AnalyticsParameter[] parameters)
    {
        Parameter[] arrParameters = new Parameter[parameters.Length];
        for (int i = 0; i < parameters.Length; ++i)
        {
            arrParameters[i] = new Parameter(parameters[i].m_strName, ToText(parameters[i].m_value));
        }
        FirebaseAnalytics.LogEvent(name, arrParameters);
    }

    public void SetUserProperty(string name, string value)
    {
        FirebaseAnalytics.SetUserProperty(name, value);
    }

    public void ReportLevelStarted(int nLvl)
    {
        // Unlike the generic events, the level number goes out as a number and does not pass
        // through ToText.
        FirebaseAnalytics.LogEvent("level_start", "level", nLvl);
    }

    public void ReportLevelEnded(int nLvl)
    {
        FirebaseAnalytics.LogEvent("level_end", "level", nLvl);
    }

    /// <summary>
    /// Uses the invariant culture, so 1.5 is sent as "1.5" whatever the device's locale, and the
    /// text does not change from one device to another.
    /// </summary>
    static string ToText(object value)
    {
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
