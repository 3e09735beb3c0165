/*
 * Sets up a LocalizationService on a new GameObject with a chosen list of language entries and a
 * device language taken from the StandIn class, then calls its static lookups. Start puts the
 * entries into the private m_parameters field by reflection, registers the service as the instance
 * and initializes it, which fixes the chosen language. Dispose resets the StandIn language and the
 * instance so the next test starts without them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LocalizationTests : IDisposable
{
    GameObject m_go;

    /// <summary>
    /// Each entry holds a LANG line with its own text and a shared TITLE line, so a test can tell
    /// by LANG which entry was chosen.
    /// </summary>
    static LocalizationData Entry(string strLanguage, string strRegion, string strText)
    {
        LocalizationData data = new LocalizationData();
        data.language = strLanguage;
        data.languageRegion = strRegion;
        data.textData = new TextAsset(string.Join(Environment.NewLine, "LANG," + strText, "TITLE,Play"));
        return data;
    }

    void Start(string strLanguage, params LocalizationData[] arrEntries)
    {
        StandIn.s_strLanguage = strLanguage;
        // A test may call Start several times; only the newest object is kept so that Dispose
        // destroys the one still in use.
        if (m_go != null)
        {
            UnityEngine.Object.Destroy(m_go);
        }
        m_go = new GameObject("Localization");
        LocalizationService service = m_go.AddComponent<LocalizationService>();
        LocalizationParameters parameters = new LocalizationParameters();
        parameters.localizations = new List<LocalizationData>(arrEntries);
        typeof(LocalizationService).GetField("m_parameters", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, parameters);
        // The instance is set before Initialize, which is the call that reads the parameters and
        // the device language.
        LocalizationService.Instance = service;
        LocalizationService.Initialize();
    }

    public void Dispose()
    {
        StandIn.s_strLanguage = null;
        LocalizationService.Instance = null;
        UnityEngine.Object.Destroy(m_go);
    }

    [Fact]
    public void Text_ParsedOnFirstCommaWithQuotesStripped_ArgumentsFilled()
    {
        string strText = string.Join(Environment.NewLine,
            "\"GREETING\",\"Hello, {0}!\"",
            "LEVEL,Level {0} of {1}",
            "a line without comma",
            "DUP,first",
            "DUP,second");
        LocalizationData data = new LocalizationData();
        data.language = "en";
        data.languageRegion = "US";
        data.textData = new TextAsset(strText);
        Start("en_US", data);
        // The key and value of the first line are quoted and the value holds a comma: only the
        // first comma splits, and the quotes are stripped, leaving "Hello, {0}!" to be filled with
        // Ann.
        Assert.Equal("Hello, Ann!", LocalizationService.GetLocalization("GREETING", false, "Ann"));
        Assert.Equal("Level 3 of 10", LocalizationService.GetLocalization("LEVEL", false, 3, 10));
        // DUP appears twice and the later line wins; the line without a comma sits between and
        // causes no exception.
        Assert.Equal("second", LocalizationService.GetLocalization("DUP"));
        // The language code of "en_US" is returned without its region.
        Assert.Equal("en", LocalizationService.GetApplicationLanguage());
    }

    [Fact]
    public void Language_SingleEntryWinsAnyRegion_SeveralNeedRegion_ElseEnglishUS()
    {
        LocalizationData[] arrEntries =
        {
            Entry("pt", "BR", "pt-BR"),
            Entry("de", "DE", "de"),
            Entry("pt", "PT", "pt-PT"),
            Entry("EN", "us", "en"),
        };
        // Only one German entry exists, so it is chosen although the region AT does not match.
        Start("de_AT", arrEntries);
        Assert.Equal("de", LocalizationService.GetLocalization("LANG"));
        // Two Portuguese entries exist, so the region decides, and PT picks pt-PT.
        Start("pt_PT", arrEntries);
        Assert.Equal("pt-PT", LocalizationService.GetLocalization("LANG"));
        // With two Portuguese entries and no AO region, the choice falls back to the English US
        // entry, which is found though its codes are written "EN" and "us".
        Start("pt_AO", arrEntries);
        Assert.Equal("en", LocalizationService.GetLocalization("LANG"));
        Assert.Equal("Play", LocalizationService.GetLocalization("TITLE"));
        // With no French entry and no English US entry to fall back to, Initialize throws.
        Assert.Throws<Exception>(() => Start("fr_FR", Entry("de", "DE", "de")));
    }

    [Fact]
    public void Arabic_LettersJoinAndLinesRunRightToLeftWithOtherRunsKeptInOrder_LatinUnchanged()
    {
        LocalizationData data = Entry("ar", "SA", "\u0633\u0644\u0627\u0645 12 \u0628\u064A\u062A{0}");
        Start("ar_SA", data);
        Assert.Equal("\uFE96\uFEF4\uFE91 12 \uFEE1\uFEFC\uFEB3\n\uFEAD\uFE8D\uFEA9\n12 \uFE96\uFEF4\uFE91\n\uFE96\uFEF4\uFE91 Bob",
            LocalizationService.GetLocalization("LANG", false, "\n\u062F\u0627\u0631\n\u0628\u064A\u062A 12\nBob \u0628\u064A\u062A"));
        // TITLE holds only Latin letters and comes back unchanged under the Arabic language.
        Assert.Equal("Play", LocalizationService.GetLocalization("TITLE"));
    }
}
