/*
 * Sends every analytics call to each backend in its list. The last one constructed becomes the
 * target of the static calls used across the game.
 */
using System.Collections.Generic;

public class MainAnalyticsService : IAnalyticsService
{
    /// <summary>
    /// Each constructor call replaces this, so the static methods reach the most recently built
    /// instance. Calling them before any instance exists throws a NullReferenceException.
    /// </summary>
    static MainAnalyticsService s_instance;
    /// <summary>
    /// Backends in call order. Each method forwards the same arguments to every one in turn, so an
    /// exception from one backend stops the later ones from receiving that call.
    /// </summary>
    List<IAnalyticsService> m_lstServices;

    public MainAnalyticsService(List<IAnalyticsService> lstServices)
    {
        m_lstServices = lstServices;
        s_instance = this;
    }

    public void ReportEvent(string name)
    {
        foreach (IAnalyticsService service in m_lstServices)
        {
            service.ReportEvent(name);
        }
    }

    public void ReportEvent(string name, string parameterName, object value)
    {
        foreach (IAnalyticsService service in m_lstServices)
        {
            service.ReportEvent(name, parameterName, value);
        }
    }

    public void ReportEvent(string name, AnalyticsParameter[] parameters)
    {
        foreach (IAnalyticsService service in m_lstServices)
        {
            service.ReportEvent(name, parameters);
        }
    }

    public void SetUserProperty(string name, string value)
    {
        foreach (IAnalyticsService service in m_lstServices)
        {
            service.SetUserProperty(name, value);
        }
    }

    public void ReportLevelStarted(int nLvl)
    {
        foreach (IAnalyticsService service in m_lstServices)
        {
            service.ReportLevelStarted(nLvl);
        }
    }

    public void ReportLevelEnded(int nLvl)
    {
        foreach (IAnalyticsService service in m_lstServices)
        {
            service.ReportLevelEnded(nLvl);
        }
    }

    public static void StaticReportEvent(string name)
    {
        s_instance.ReportEvent(name);
    }

    /// <summary>
    /// With params, callers list parameters inline, e.g. StaticReportEvent("x", new
    /// AnalyticsParameter("a", 1)). A call with only a name still binds to the single-argument
    /// overload above.
    /// </summary>
    public static void StaticReportEvent(string name, params AnalyticsParameter[] parameters)
    {
        s_instance.ReportEvent(name, parameters);
    }

    /// <summary>
    /// A string name plus any value binds here rather than to the params overload, because the
    /// string is not an AnalyticsParameter.
    /// </summary>
    public static void StaticReportEvent(string name, string parameterName, object value)
    {
        s_instance.ReportEvent(name, parameterName, value);
    }

    public static void StaticSetUserProperty(string name, string value)
    {
        s_instance.SetUserProperty(name, value);
    }

    public static void StaticReportLevelStarted(int nLvl)
    {
        s_instance.ReportLevelStarted(nLvl);
    }

    public static void StaticReportLevelEnded(int nLvl)
    {
        s_instance.ReportLevelEnded(nLvl);
    }
}
