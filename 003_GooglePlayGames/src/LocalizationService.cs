/*
 * Loads one language's key/value texts and serves them by key. Initialization picks an entry from
 * the parameter asset using the device language or the override, parses its text into a dictionary
 * and keeps its font. GetLocalization and font read that state, so Initialize must run before
 * either.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationService : Singleton<LocalizationService>
{
	private Dictionary<string, string> m_localizationData;
	private Font m_Font;
	[SerializeField] private LocalizationParameters m_parameters;
    [SerializeField] private string m_strOverrideLanguage = string.Empty;

    private bool m_bIsInitialized = false;

	public static void Initialize()
	{
		Instance.Initialization();
	}

	private void Initialization()
	{
		// The flag makes repeated Initialize calls do nothing.
		if (!m_bIsInitialized)
		{
			m_bIsInitialized = true;
			
			m_localizationData = new Dictionary<string, string>();
			LocalizationData localizationData = GetLocalizationData();
			if (localizationData != null)
			{
				Parse(localizationData.textData);
				m_Font = localizationData.font;
			}
			else
			{
				// This is reached when neither the device language nor en_US is listed.
				throw new System.Exception("No default localization specified!");
			}
		}
	}

	LocalizationData GetLocalizationData()
	{
		// Try to find languageString
		var langRegion = InterpretLanguageString(currentLanguage);
		// "pt_BR" splits into language "pt" and region "BR"; a value without an underscore gives
		// an empty region.
		var language = langRegion.first;
		var region = langRegion.second;

        LocalizationData result = null;
		for (int i = 0; i < m_parameters.localizations.Count; i++)
		{
			var localization = m_parameters.localizations[i];
			if (localization.language.ToLower() == language.ToLower())
			{
				var locs = new List<LocalizationData>();
				foreach (var lc in m_parameters.localizations)
				{
					if (lc.language.ToLower() == language.ToLower())
						locs.Add(lc);
				}

				// A single entry for the language wins whatever its region. With several entries,
				// only an exact region match returns. Otherwise the scan goes on and can end on
				// the en_US fallback.
				if (locs.Count == 1)
				{
					return locs[0];
				}
				else if (locs.Count > 1)
				{
					foreach (var l in locs)
					{
						if (l.languageRegion.ToLower() == region.ToLower())
							return l;
					}
				}
			}
            // en_US is remembered as the fallback while scanning, and the comparison ignores case.
            if (localization.language.ToLower() == "en".ToLower() && localization.languageRegion.ToLower() == "US".ToLower() )
            {                  
                result = localization;
            }
		}

        return result;
    }

    public static string GetLocalization(string key, bool arabicUnchanged = false, params object[] args)
	{
		if (Instance.m_localizationData.ContainsKey(key))
		{
			// Stored text is a format string, so args fill {0}-style slots, and literal braces in
			// the text must be doubled.
			string str = string.Format(Instance.m_localizationData[key], args);
            if (GetApplicationLanguage() == "ar" && !arabicUnchanged )
            {
                str = GetArabicLocalization(str);
            }

            return str;
		}
		else
		{
			Debug.LogWarning("Missing key in localization: " + key + ". Language: " + Instance.currentLanguage);
			// A missing key shows the key itself instead of failing.
			return key;
		}
	}

	static Tuple<string,string> InterpretLanguageString(string language) // "language_region"
	{
		var arr = language.Split(new string[]{"_"}, System.StringSplitOptions.None);
		return new Tuple<string, string>(arr[0], arr.Length > 1 ? arr[1] : string.Empty);
	}

    // The Arabic letters that have presentation forms, in code order, and how many forms each has
    // (1: joins neither side, 2: joins only the letter before it, 4: joins both sides).
    const string ARABIC_LETTERS = "\u0621\u0622\u0623\u0624\u0625\u0626\u0627\u0628\u0629\u062A\u062B\u062C\u062D\u062E\u062F\u0630\u0631\u0632\u0633\u0634\u0635\u0636\u0637\u0638\u0639\u063A\u0641\u0642\u0643\u0644\u0645\u0646\u0647\u0648\u0649\u064A";
    const string ARABIC_FORM_COUNTS = "122224242444442222444444444444444224";
    const string ALEFS_AFTER_LAM = "\u0622\u0623\u0625\u0627";

    static int ArabicFormCount(string text, int i)
    {
        int nLetter = (i >= 0 && i < text.Length) ? ARABIC_LETTERS.IndexOf(text[i]) : -1;
        return nLetter < 0 ? 0 : ARABIC_FORM_COUNTS[nLetter] - '0';
    }

    static bool IsArabic(char c)
    {
        return (c >= '\u0600' && c <= '\u06FF' && (c < '\u0660' || c > '\u0669')) || (c >= '\uFE70' && c <= '\uFEFF');
    }

    // Unity's Text neither joins Arabic letters nor lays out right to left: each letter becomes the
    // presentation form its neighbours call for, and each line is reversed while runs of other
    // characters (digits, Latin words) keep their order; spaces at a run's edges are reversed with the line.
    static string GetArabicLocalization( string text )
    {
        System.Text.StringBuilder shaped = new System.Text.StringBuilder();
        bool bHasArabic = false;
        for (int i = 0; i < text.Length; i++)
        {
            int nForms = ArabicFormCount(text, i);
            if (nForms == 0)
            {
                shaped.Append(text[i]);
                continue;
            }
            bHasArabic = true;
            bool bJoinsBefore = ArabicFormCount(text, i - 1) == 4;
            int nAlef = (text[i] == '\u0644' && i + 1 < text.Length) ? ALEFS_AFTER_LAM.IndexOf(text[i + 1]) : -1;
            if (nAlef >= 0)
            {
                shaped.Append((char)(0xFEF5 + nAlef * 2 + (bJoinsBefore ? 1 : 0)));
                i++;
                continue;
            }
            int nLetter = ARABIC_LETTERS.IndexOf(text[i]);
            int nFirstForm = 0xFE80;
            for (int k = 0; k < nLetter; k++)
            {
                nFirstForm += ARABIC_FORM_COUNTS[k] - '0';
            }
            bool bJoinsAfter = nForms == 4 && ArabicFormCount(text, i + 1) >= 2;
            shaped.Append((char)(nFirstForm + (nForms > 1 && bJoinsBefore ? 1 : 0) + (bJoinsAfter ? 2 : 0)));
        }
        if (!bHasArabic)
        {
            return text;
        }

        string[] lines = shaped.ToString().Split('\n');
        for (int l = 0; l < lines.Length; l++)
        {
            List<string> runs = new List<string>();
            string line = lines[l];
            for (int i = 0; i < line.Length; )
            {
                int nStart = i++;
                while (!IsArabic(line[nStart]) && line[nStart] != ' ' && i < line.Length && !IsArabic(line[i]))
                {
                    i++;
                }
                while (i - 1 > nStart && line[i - 1] == ' ')
                {
                    i--;
                }
                runs.Add(line.Substring(nStart, i - nStart));
            }
            runs.Reverse();
            lines[l] = string.Concat(runs);
        }
        return string.Join("\n", lines);
    }

    public static string GetApplicationLanguage()
    {
		return InterpretLanguageString(Instance.currentLanguage).first;
    }
   
	public static Font font
	{
		get 
		{
			return Instance.m_Font ;
		}
	}

    private void Parse(TextAsset localization)
	{
		// Lines are split on System.Environment.NewLine, so the file's line endings must match the
		// platform's for keys to separate.
		var lines = localization.text.Split( new string[] { System.Environment.NewLine }, System.StringSplitOptions.None );
		foreach (var line in lines)
		{
			// Only the first comma splits. The line "title","Hello, world" gives key title and
			// value Hello, world once every quote is stripped.
			var splitted = line.Split( new string[] { "," }, 2, System.StringSplitOptions.None );
			for (int i = 0; i < splitted.Length; i++)
			{
				splitted[i] = splitted[i].Replace("\"", string.Empty);
			}
			if (splitted.Length > 1)
				Instance.AddLocalization( splitted[0], splitted[1]);
			else
				Debug.Log( splitted[0] );
		}
	}

	void AddLocalization(string key, string value)
	{
		// A later duplicate key overwrites the earlier value.
		if (m_localizationData.ContainsKey(key))
			Debug.LogError("Localization already exists. Replacing.");
		m_localizationData[key] = value;
	}

    private string currentLanguage
	{
        get
        {
            return (m_strOverrideLanguage == string.Empty) ? PreciseLocale.GetLanguageID() : m_strOverrideLanguage;
        }
    }
}
