/// <summary>
/// One named value sent with an analytics event.
/// </summary>
public class AnalyticsParameter
{
    public string m_strName;
    public object m_value;

    public AnalyticsParameter(string name, object value)
    {
        m_strName = name;
        m_value = value;
    }
}
