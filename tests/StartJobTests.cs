/*
 * Each test runs the game host either from a fresh start or from a data directory made by Played,
 * then reads the snapshots that each screen command prints. Screens returns those snapshots in
 * script order, so screens[i] belongs to the i-th screen command. Solve and Wins supply the
 * commands for finishing levels, and NewData gives a directory that later runs can reuse.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;
using static HostRun;

// One test a job of the start: each runs the start program with a command script.
public class StartJobTests
{
    [Fact]
    public void FirstStartAsksForConsentStartsAdsAndOpensTheTutorial()
    {
        // Without consent the first screen is the GDPR window; accepting goes straight to scene 3
        // at level 1 with the first tutorial hint showing.
        string strAccepted = Run("screen\ntap GDPRAccept\nscreen\n");
        List<string> screens = Screens(strAccepted);
        Assert.Contains("windows: GDPRTermsWindow", screens[0]);
        Assert.Contains("consent True", strAccepted);
        Assert.Contains("scene 3", screens[1]);
        Assert.Contains("level #1", screens[1]);
        Assert.Contains("hint: formation 0 ring 1 from 90 to 0 clockwise", screens[1]);
        Assert.Contains("gdpr accepted", screens[1]);

        // Rejecting is passed on as consent False and recorded as rejected.
        string strRejected = Run("tap GDPRReject\nscreen\n");
        Assert.Contains("consent False", strRejected);
        Assert.Contains("gdpr rejected", Screens(strRejected)[0]);
    }

    [Fact]
    public void WinningLevelsShowsTheEndScreenAndLeadsOnToTheNextPackageAndTheEnd()
    {
        string strData = NewData();
        // Snapshots in order: the end screen of level 1, level 2 after tapping it, level 11 after
        // winning 2 to 10, the completion message after winning 11 to 15, and scene 1 after
        // declining the message. Progress ends as 10 levels in package 1 and 5 in package 2.
        string strOutput = Run("tap GDPRAccept\n" + Solve(1, "wait 2\nscreen\ntap EndScreen\nscreen\n") + Wins(2, 10) + "screen\n" + Wins(11, 15) + "wait 3\nscreen\ntap MessageNo\nscreen\n", strData);
        Assert.DoesNotContain("Exception", strOutput);
        List<string> screens = Screens(strOutput);
        Assert.Contains("formation 0 locked", screens[0]);
        Assert.Contains("connection 0-1 lit", screens[0]);
        Assert.Contains("text EndScreenText: Tap to continue", screens[0]);
        Assert.Contains("save: levels played 1,", screens[0]);
        Assert.Contains("level #2", screens[1]);
        Assert.Contains("formation 0 open", screens[1]);
        Assert.Contains("level #11", screens[2]);
        Assert.Contains("MessageWindow", screens[3]);
        Assert.Contains("text MessageText: You have restored every constellation", screens[3]);
        Assert.Contains("scene 3", screens[3]);
        Assert.Contains("scene 1", screens[4]);
        Assert.Contains("levels played 15, packages 1:10 2:5,", screens[4]);
        // Scene 1 is entered only once, after the final message is declined.
        Assert.Equal(1, Occurrences(strOutput, "[scene] 1"));
        // Replaying level 15 later returns to scene 1 without showing the completion message
        // again.
        string strReplay = Run("tap PackagePlay\ntap 15\n" + Solve(15, "wait 3\ntap EndScreen\nwait 3\nscreen\n"), strData);
        Assert.DoesNotContain("Exception", strReplay);
        string strReplayed = Screens(strReplay)[0];
        Assert.Contains("scene 1", strReplayed);
        Assert.DoesNotContain("MessageWindow", strReplayed);
    }

    [Fact]
    public void PackageMenuShowsProgressLockAndDifficultySwipesBetweenPackagesAndPlaysTheCentredOne()
    {
        // After one level played, the centred package shows 1/10 and the next shows locked 1/5;
        // swiping left by 300 centres the second package, whose range starts at level 11.
        List<string> screens = Screens(Run("screen\nswipe Packages -300 0\nscreen\n", Played(1)));
        Assert.Contains("scene 1", screens[0]);
        Assert.Contains("package ring at x 0: open <color=#FFDE01>1</color>/10", screens[0]);
        Assert.Contains(": locked 1/5", screens[0]);
        Assert.Contains("difficulty 3", screens[0]);
        Assert.Contains("text LevelRangeEnd: 10", screens[0]);
        Assert.Contains("package ring at x 0: locked 1/5", screens[1]);
        Assert.Contains("difficulty 6", screens[1]);
        Assert.Contains("text LevelRangeStart: 11", screens[1]);
        // PackagePlay opens the centred package's level menu: with five levels played level 6 is
        // current, and after backing out and swiping, the second package's menu has level 11
        // current.
        List<string> played = Screens(Run("tap PackagePlay\nscreen\ntap LevelMenuBack\nwait 1\nswipe Packages -400 0\ntap PackagePlay\nscreen\n", Played(5)));
        Assert.Contains("6 current;", played[0]);
        Assert.Contains("11 current;", played[1]);
    }

    [Fact]
    public void LevelMenuShowsBunchesSwipesAndPlaysAnOpenLevel()
    {
        // Bunches hold five levels, so level 6 starts bunch 2. Swiping up selects bunch 2 and
        // swiping down returns to bunch 1. Tapping locked level 3 stays in scene 2, tapping level
        // 1 plays it, and escape, yes and back then lead to scene 1.
        List<string> screens = Screens(Run("tap PackagePlay\nscreen\nswipe Bunches 0 300\nscreen\nswipe Bunches 0 -300\ntap 3\nscreen\ntap 1\nscreen\nkey escape\ntap MessageYes\ntap LevelMenuBack\nscreen\n", Played(1)));
        Assert.Contains("bunch 1 selected: 1 open; 2 current; 3 locked; 4 locked; 5 locked;", screens[0]);
        Assert.Contains("bunch 2: 6 locked;", screens[0]);
        Assert.Contains("bunch 2 selected:", screens[1]);
        Assert.Contains("bunch 1 selected:", screens[2]);
        Assert.Contains("scene 2", screens[2]);
        Assert.Contains("level #1", screens[3]);
        Assert.Contains("scene 1", screens[4]);
    }

    [Fact]
    public void InGameMenuReloadsTheLevelAndOpensAndClosesTheGameMenu()
    {
        // Rotating ring 0 by -45 moves it from 90 to 45 and reload restores 90; opening the menu
        // scales the map to 0.8 and shows the level number, and closing it restores scale 1 and
        // hides the number.
        List<string> screens = Screens(Run("tap PackagePlay\ntap 2\ntap TooltipOk\nrotate 0 0 -45\nscreen\ntap ReloadButton\nscreen\ntap MenuButton\nscreen\ntap CloseMenuButton\nscreen\n", Played(1)));
        Assert.Contains("ring 0 type 3 at 45", screens[0]);
        Assert.Contains("ring 0 type 3 at 90", screens[1]);
        Assert.Contains("map scale 0.8, game menu open", screens[2]);
        Assert.Contains("text LevelNumber: #2", screens[2]);
        Assert.Contains("map scale 1\n", screens[3]);
        Assert.DoesNotContain("LevelNumber", screens[3]);
    }

    [Fact]
    public void SecondStartReadsTheEncryptedSaveAndPackagesUnlockByLevelsPlayed()
    {
        // The second start skips consent and reads progress from the save; the stored prefs
        // contain the prefs key name but not the save's field names in plain text.
        string strData = Played(5);
        List<string> screens = Screens(Run("screen\nswipe Packages -300 0\nscreen\n", strData));
        Assert.Contains("scene 1", screens[0]);
        Assert.DoesNotContain("GDPR", screens[0]);
        Assert.Contains("levels played 5, packages 1:5 2:0,", screens[0]);
        Assert.Contains("package ring at x 0: open <color=#FFDE01>5</color>/15", screens[1]);
        string strPrefs = File.ReadAllText(Path.Combine(strData, "playerprefs.json"));
        Assert.Contains("PLAYER_PREFS_KEY_PLACEHOLDER", strPrefs);
        Assert.DoesNotContain("m_levelData", strPrefs);
    }

    [Fact]
    public void EscapeAsksToQuitInThePackageMenuAndToLeaveALevelAndGoesBackFromTheLevelMenu()
    {
        // Escape in a level asks to quit, and yes goes back to the level menu; escape there goes
        // back without asking, and escape in the package menu asks again. Yes then quits, so the
        // final screen command prints nothing and only four snapshots exist.
        string strOutput = Run("tap PackagePlay\ntap 1\nkey escape\nscreen\ntap MessageYes\nscreen\nkey escape\nscreen\nkey escape\nscreen\ntap MessageYes\nscreen\n", Played(1));
        List<string> screens = Screens(strOutput);
        Assert.Contains("text MessageText: Are you sure you want to quit?", screens[0]);
        Assert.Contains("scene 3", screens[0]);
        Assert.Contains("scene 2", screens[1]);
        Assert.Contains("scene 1", screens[2]);
        Assert.Contains("text MessageText: Are you sure you want to quit?", screens[3]);
        Assert.Contains("[quit]", strOutput);
        Assert.Equal(4, screens.Count);
    }
}
