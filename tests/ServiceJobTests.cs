/*
 * End-to-end tests run the game host through HostRun.Run with a newline-separated command script,
 * an optional data directory and command-line options, then search the printed log. Several tests
 * read one session that is started lazily (consent, menu links, solving level 1, sharing), so that
 * run happens once however many tests use it. Other tests make a new data directory with NewData
 * and run the host several times over it, to check what carries over between starts. Between cuts
 * out the log produced by a span of commands, and Boot returns only the output printed before the
 * first command.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static HostRun;

// One test a job of the services the game reaches through stand-ins, each run from the start with a command script.
public class ServiceJobTests
{
    /// <summary>
    /// Opens the game menu, taps each social button and the rating prompt, then closes the menu;
    /// the shared session and the installed-apps run both use it.
    /// </summary>
    const string c_strMenu = "tap MenuButton\ntap FacebookButton\ntap InstagramButton\ntap RateButton\ntap RateRate\ntap CloseMenuButton\n";

    /// <summary>
    /// Lazy runs the session on first read and returns the same log afterwards, and in its default
    /// thread-safe mode concurrent first reads run it only once. The deferred link carries
    /// origin=fbad, which the Facebook test expects to see as the UA origin.
    /// </summary>
    static readonly Lazy<string> s_session = new Lazy<string>(() => Run("tap GDPRAccept\n" + c_strMenu + Solve(1, "wait 2\ntap ShareButton\nwait 10\n"), null, "--deferred-link", "https://example.com/app?origin=fbad&x=1"));

    /// <summary>
    /// Returns the text from the first strFrom up to, but not including, the next strTo after it;
    /// if either is missing, an index is -1 and Substring throws ArgumentOutOfRangeException.
    /// </summary>
    static string Between(string strOutput, string strFrom, string strTo)
    {
        int nStart = strOutput.IndexOf(strFrom);
        return strOutput.Substring(nStart, strOutput.IndexOf(strTo, nStart) - nStart);
    }

    /// <summary>
    /// Each echoed command starts a line with "&gt; ", so the text up to and including the newline
    /// before the first one is the startup output; if no command was echoed, the whole log is
    /// returned.
    /// </summary>
    static string Boot(string strOutput)
    {
        int nEnd = strOutput.IndexOf("\n> ");
        return nEnd < 0 ? strOutput : strOutput.Substring(0, nEnd + 1);
    }

    [Fact]
    public void SoundToggleCyclesIsSavedAndGameSoundsPlay()
    {
        string strData = NewData();
        string strFirst = Run("tap GDPRAccept\ntap MenuButton\ntap SoundButton\ntap SoundButton\ntap SoundButton\ntap CloseMenuButton\n" + Solve(1), strData);
        // Three taps on the sound button log the snapshots effects, music and none, in that order.
        Assert.Matches("effects(.|\n)*snapshot music(.|\n)*snapshot none", Between(strFirst, "> tap SoundButton", "> tap Close"));
        Assert.Contains("[audio] play click", strFirst);
        Assert.Contains("[audio] play ringLoop", strFirst);
        Assert.Contains("[audio] play win", strFirst);
        string strSecond = Run("tap PackagePlay\ntap 1\ntap MenuButton\ntap SoundButton\n", strData);
        // The second start boots with the saved setting none, and one more tap gives both, so the
        // cycle wraps back to the start.
        Assert.Contains("[audio] snapshot none", Boot(strSecond));
        Assert.Contains("[audio] snapshot both", strSecond.Substring(strSecond.IndexOf("> tap SoundButton")));
    }

    [Fact]
    public void PlayGamesSignsInAndOutSavedLeaderboardSignsInFirstAndWinsReportScore()
    {
        string strData = NewData();
        string strFirst = Run("tap GDPRAccept\ntap MenuButton\ntap LeaderboardButton\ntap PlayGamesButton\ntap PlayGamesButton\ntap PlayGamesButton\ntap CloseMenuButton\n" + Solve(1, "wait 2\ntap EndScreen\ntap TooltipOk\ntap MenuButton\ntap LeaderboardButton\n"), strData);
        // The first leaderboard tap signs in before listing leaderboards; the three Play Games
        // taps then sign out and back in again.
        Assert.Matches("Signed in\n(.|\n)*Leaderboards: 0", Between(strFirst, "> tap Leaderboard", "> tap PlayGames"));
        Assert.Contains("Play Games signed out", strFirst);
        Assert.Contains("Signed in", Between(strFirst, "signed out", "> tap Close"));
        Assert.Contains("Social Services OnReportScore(True)", strFirst);
        Assert.Contains("Leaderboard ANDROID_LEADERBOARD_ID_PLACEHOLDER: 1", strFirst);
        // A start with an empty script signs in again from the saved state; after a later run
        // signs out, the next start does not sign in.
        Assert.Contains("Signed in", Boot(Run("", strData)));
        Run("tap PackagePlay\ntap 1\ntap MenuButton\ntap PlayGamesButton\n", strData);
        Assert.DoesNotContain("Signed in", Run("", strData));
    }

    [Fact]
    public void FacebookAndInstagramOpenAppOrBrowserFacebookStartsAndReportsDeferredOriginLevelsAndRating()
    {
        string strOutput = s_session.Value;
        Assert.Contains("Facebook initialized", strOutput);
        Assert.Contains("[open url] https://www.facebook.com/examplestudio", strOutput);
        Assert.Contains("[open url] https://www.instagram.com/examplestudio", strOutput);
        Assert.Contains("Facebook app event fb_mobile_rate", strOutput);
        Assert.Contains("Facebook app event fb_mobile_level_achieved fb_level=1", strOutput);
        Assert.Contains("UA Origin set from save to: fbad", strOutput);
        // Without installed apps the social links open web pages, while listing both app packages
        // makes them open the app URL schemes instead.
        string strApps = Run("tap GDPRAccept\n" + c_strMenu, null, "--installed-apps", "com.facebook.katana,com.instagram.android");
        Assert.Contains("[open url] fb://page/", strApps);
        Assert.Contains("[open url] instagram://user?username=examplestudio", strApps);
    }

    [Fact]
    public void ShareButtonWritesTheScreenshotAndOpensTheShareSheet()
    {
        // Only the log from the share tap onward is searched, so the screenshot path found belongs
        // to that tap.
        string strShare = s_session.Value.Substring(s_session.Value.IndexOf("> tap ShareButton"));
        string strFile = Regex.Match(strShare, @"\[screenshot\] (\S+)").Groups[1].Value;
        Assert.EndsWith("shareScreenD.png", strFile);
        Assert.True(File.Exists(strFile));
        Assert.Contains("Share sheet: \"I restored a constellation! Can you do it too? https://www.gamestudio.example/game\" file " + strFile + " (image/png)", strShare);
    }

    [Fact]
    public void CrossPromoPicksAvailableAppsByWeightCachesImagesShowsWindowAndMiniAndRemembersTheClick()
    {
        // Writes three promoted apps with weights 1, 5 and 0 to a remote config file; each has a
        // large image and a mini image served as local file URLs.
        string strData = NewData();
        Directory.CreateDirectory(strData);
        string strApps = "";
        foreach (string strApp in new[] { "one:1", "two:5", "three:0" })
        {
            string strName = strApp.Split(':')[0];
            File.WriteAllBytes(Path.Combine(strData, strName + ".png"), UnityEngine.Texture2D.BlankPng(8, 4));
            File.WriteAllBytes(Path.Combine(strData, strName + "-mini.png"), UnityEngine.Texture2D.BlankPng(2, 2));
            string strUrl = new Uri(Path.Combine(strData, strName)).AbsoluteUri;
            strApps += (strApps.Length > 0 ? "," : "") + "{\"m_strImageURL\":\"" + strUrl + ".png\",\"m_strMiniImageURL\":\"" + strUrl + "-mini.png\",\"m_strAppURL\":\"https://play.example/" + strName + "\",\"m_strBundleID\":\"com.example." + strName + "\",\"m_fPriority\":" + strApp.Split(':')[1] + "}";
        }
        string strConfig = Path.Combine(strData, "remote.json");
        File.WriteAllText(strConfig, "{\"crossPromoJSON\":{\"m_crossPromoDataArray\":[" + strApps + "]}}");
        // com.example.two is reported as installed, so although it has the highest weight it must
        // never be offered, leaving one and three.
        string[] arrArgs = { "--remote-config", strConfig, "--installed-apps", "com.example.two" };
        string strFirst = Run("tap GDPRAccept\n" + Solve(1, "wait 3\ntap EndScreen\ntap TooltipOk\n") + Solve(2), strData, arrArgs);
        // The first run reports that no cross promo is available remotely.
        Assert.Contains("No cross promo available remotely", strFirst);
        string strSecond = Run("wait 2\nscreen\ntap PackagePlay\ntap 3\ntap TooltipOk\ntap MenuButton\ntap CloseMenuButton\n" + Solve(3), strData, arrArgs);
        // The second run shows no promo window at start, but it downloads one's mini image, stores
        // it as a cache file whose name the regex captures, and reports a mini promo showing it.
        Assert.DoesNotContain("CrossPromoWindow", Screens(strSecond)[0]);
        Assert.Contains("Downloading cross promo image", strSecond);
        Assert.True(File.Exists(Path.Combine(strData, Regex.Match(strSecond, @"fileName: (comexampleone\S+minipng\.jpg)").Groups[1].Value)));
        Assert.Contains("crossSellShown crossSellIMG=" + new Uri(Path.Combine(strData, "one")).AbsoluteUri + "-mini.png crossSellBundleID=com.example.one crossSellSource=mini", strSecond);
        // The third run loads that image from the cache without downloading it, shows the window,
        // and opens one's store link when it is tapped.
        string strThird = Run("wait 2\nscreen\ntap CrossPromoPlay\n", strData, arrArgs);
        Assert.Contains("Loading cross promo image from cache", strThird);
        Assert.DoesNotContain("Downloading cross promo image", strThird);
        Assert.Contains("CrossPromoWindow", Screens(strThird)[0]);
        Assert.Contains("[open url] https://play.example/one", strThird);
        Assert.DoesNotContain("example.two", strSecond + strThird);
        // After one was clicked, it is no longer offered, so three, with weight 0, is the app
        // shown in the window on the fourth start.
        string strFourth = Run("wait 2\n", strData, arrArgs);
        Assert.DoesNotContain("com.example.one", strFourth);
        Assert.Contains("crossSellBundleID=com.example.three crossSellSource=window", strFourth);
    }

    [Fact]
    public void PauseSchedulesNotificationsResumeCancelsAndNotificationOneOpensThePuzzleThatGivesAHint()
    {
        string strData = NewData();
        string strOutput = Run("tap GDPRAccept\npause on\npause off\n", strData);
        // Delays are printed in days, so each regex accepts a whole or fractional count within the
        // stated range; resuming cancels notification 3.
        Assert.Matches(@"Notification 1 scheduled in [01](\.\d+)? days: A signal from the stars", strOutput);
        Assert.Matches(@"Notification 3 scheduled in [67](\.\d+)? days: Back to the stars", strOutput);
        Assert.Contains("Notification 3 cancelled", strOutput.Substring(strOutput.IndexOf("> pause off")));
        // Starting from notification 1 reports the click at boot and opens the puzzle window;
        // after declining it and waiting, the screen shows one hint.
        strOutput = Run("screen\ntap PuzzleNoThanks\nwait 2\nscreen\n", strData, "--notification", "1");
        Assert.Contains("notificationClicked notificationID=1", Boot(strOutput));
        Assert.Contains("windows: PuzzleWindow", Screens(strOutput)[0]);
        Assert.Contains("hints 1,", Screens(strOutput)[1]);
        // Opened from notification 2, pausing schedules notification 3 two to three days out
        // instead of six to seven.
        strOutput = Run("pause on\n", null, "--notification", "2");
        Assert.Matches(@"Notification 1 scheduled in [01](\.\d+)? days", strOutput);
        Assert.Matches(@"Notification 3 scheduled in [23](\.\d+)? days", strOutput);
    }

    [Fact]
    public void DynamicLinkOriginBecomesTheUASourceOrDefaultWithoutLink()
    {
        // The origin parameter of a received link becomes the UA source; with no link, the origin
        // falls back to default after the wait.
        string strLink = Run("link https://game.page.link/?link=https://x.example/&origin=tiktok\nwait 10\n");
        Assert.Contains("UA origin set to: tiktok", strLink);
        Assert.Contains("FirebaseAnalytics user property UASource=tiktok", strLink);
        Assert.Contains("UA origin set to: default", Run("wait 10\n"));
    }

    [Fact]
    public void RemoteValuesOverrideDefaultsAtTheNextStartAndMissingKeysKeepThem()
    {
        string strData = NewData();
        Directory.CreateDirectory(strData);
        string strConfig = Path.Combine(strData, "remote.json");
        File.WriteAllText(strConfig, "{\"tooltipEnabled\": false, \"hintsAnimEnabled\": false, \"firstNotificationText\": \"NOTIFICATION_3_TEXT\"}");
        // The first run with the new config still shows the tooltip and the hint call to action,
        // so remote values do not apply to the run that fetched them.
        string strFirst = Run("tap GDPRAccept\n" + Solve(1, "wait 2\ntap EndScreen\nwait 11\nscreen\n"), strData, "--remote-config", strConfig);
        Assert.Contains("text TooltipText", Screens(strFirst)[0]);
        Assert.Contains("hint button calls to action", Screens(strFirst)[0]);
        // The second start with the same config hides both. The notification value is a text key,
        // so the first notification's body becomes the text that key names.
        string strSecond = Run("tap PackagePlay\ntap 2\nwait 11\nscreen\npause on\n", strData, "--remote-config", strConfig);
        Assert.DoesNotContain("TooltipText", Screens(strSecond)[0]);
        Assert.DoesNotContain("calls to action", Screens(strSecond)[0]);
        Assert.Contains("days: A signal from the stars - Your next constellation is only a few turns away.", strSecond);
    }

    [Fact]
    public void LanguageSettingChoosesTheFileFallsBackToEnglishAndAMissingKeyShowsTheKey()
    {
        // de_DE reads the German file, and fr_FR falls back to English.
        Assert.Contains("text GDPRTitle: Deine Privatsphäre", Run("screen\n", null, "--language", "de_DE"));
        Assert.Contains("text GDPRTitle: Your privacy", Run("screen\n", null, "--language", "fr_FR"));
        // Walks up parent directories from the test output folder until one containing
        // 003_GooglePlayGames is found.
        string strResources = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(strResources, "003_GooglePlayGames")))
        {
            strResources = Path.GetDirectoryName(strResources.TrimEnd('/'));
        }
        // The German file under the directory CopyOf returns is rewritten without any line
        // containing GDPR_TITLE; the run pointed at that directory with --resources then shows the
        // key itself.
        string strCopy = CopyOf(Path.Combine(strResources, "003_GooglePlayGames", "Assets", "Resources"));
        string strGerman = Path.Combine(strCopy, "Localization", "de_DE.txt");
        File.WriteAllText(strGerman, string.Join("\n", File.ReadAllLines(strGerman).Where(strLine => !strLine.Contains("GDPR_TITLE"))));
        Assert.Contains("text GDPRTitle: GDPR_TITLE", Run("screen\n", null, "--language", "de_DE", "--resources", strCopy));
    }

    [Fact]
    public void EveryReportedEventReachesBothAnalyticsStandIns()
    {
        // The Firebase log uses level_start and level_end, so those names are mapped to the Unity
        // names before comparing. Both services must report the same events in the same order, and
        // at least ten of them.
        string[] arrFirebase = Regex.Matches(s_session.Value, @"FirebaseAnalytics event (\S+)").Select(match => match.Groups[1].Value.Replace("level_start", "levelStart").Replace("level_end", "levelEnd")).ToArray();
        string[] arrUnity = Regex.Matches(s_session.Value, @"UnityAnalytics event (\S+)").Select(match => match.Groups[1].Value).ToArray();
        Assert.True(arrFirebase.Length >= 10);
        Assert.Equal(arrFirebase, arrUnity);
    }

    [Fact]
    public void PushServiceStartsWithItsAppIdAndALockWhileDraggingGivesAHapticTick()
    {
        // The push service must start during boot, before any command runs.
        Assert.Contains("OneSignal started, app id ONESIGNAL_APP_ID_PLACEHOLDER", Boot(s_session.Value));
        // A haptic tick must be logged between the two rotate commands in the session's log.
        Assert.Contains("Haptic", Between(s_session.Value, "> rotate 0 1 -90", "> rotate 1 1 90"));
    }
}
