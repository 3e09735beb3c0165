/// <summary>
/// Abstracts the analytics backend: plain events, events with one or many parameters, user
/// properties, and level start and end reports.
/// </summary>
public interface IAnalyticsService {
	void ReportEvent(string name);
	void ReportEvent(string name, string parameterName, object value);
	void ReportEvent(string name, AnalyticsParameter[] parameters);
	void SetUserProperty(string name, string value);
	void ReportLevelStarted(int nLvl);
	void ReportLevelEnded(int nLvl);
}
