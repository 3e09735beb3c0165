// Stand-in for the PreciseLocale plug-in: the device language as "language_REGION", from StandIn.s_strLanguage or this machine's culture.
using System.Globalization;

public static class PreciseLocale
{
    public static string GetLanguageID()
    {
        if (!string.IsNullOrEmpty(StandIn.s_strLanguage))
        {
            return StandIn.s_strLanguage;
        }
        string strName = CultureInfo.CurrentCulture.Name;
        return strName == string.Empty ? "en_US" : strName.Replace('-', '_');
    }
}
