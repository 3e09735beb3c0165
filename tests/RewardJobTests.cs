using System.Collections.Generic;
using System.Linq;
using Xunit;
using static HostRun;

// One test a job for hints, rewards, ads and purchases, each run from the start with a command script.
public class RewardJobTests
{
    [Fact]
    public void LockedPackageOpensTheUnlockWindowAndOnlyAPaidPurchaseUnlocksIt()
    {
        // Swipes the package list to reach the locked package, opens its unlock window, screens
        // it, then buys and screens again one second later.
        string strScript = "wait 1\nswipe Packages -300 0\ntap PackageLocked\nscreen\ntap UnlockBuy\nwait 1\nscreen\n";
        List<string> screens = Screens(Run(strScript, Played(1)));
        Assert.Contains("UnlockPackageWindow", screens[0]);
        // Unpaid, the buy ends in the error message and package 2 stays locked.
        Assert.Contains("text MessageText: Something went wrong", screens[1]);
        Assert.Contains("2:0(locked)", screens[1]);

        // The paid run gets a new Played(1) folder so that it starts from the same state as the
        // unpaid one.
        List<string> paid = Screens(RunPaid(strScript, Played(1)));
        Assert.DoesNotContain("Something went wrong", paid[1]);
        Assert.Contains("package ring at x 0: open", paid[1]);
        Assert.Contains("packages 1:1 2:0,", paid[1]);
    }

    [Fact]
    public void HintsFollowTheHintedMovesReloadOffThePathAndCostAnAdOnceTheFreeLevelsAreOver()
    {
        // Screens: 0 after the terms; 1 at the first hint of level 2; 2 after following that hint;
        // 3 after a move off the hinted path; 4 at the hint button on level 3; 5 after watching
        // the ad for that hint.
        List<string> screens = Screens(Run("tap GDPRAccept\nscreen\n" + Solve(1, "wait 3\ntap EndScreen\n")
            + "tap TooltipOk\ntap HintButton\nscreen\nrotate 0 0 -90\nscreen\ntap HintButton\nrotate 1 1 90\ntap HintButton\nscreen\n"
            + Solve(2, "wait 3\ntap EndScreen\n") + "tap TooltipOk\ntap HintButton\nscreen\ntap HintClose\ntap HintButton\ntap HintWatch\nwait 1\nscreen\n"));
        Assert.Contains("tutorial hand shown", screens[0]);
        Assert.Contains("hint: formation 0 ring 0 from 90 to 0 clockwise", screens[1]);
        Assert.Contains("hint: formation 0 ring 2 from 90 to 0 clockwise", screens[2]);
        // After the off-path move the rings are back at their starting angles and the hints start
        // again from the first.
        Assert.Contains("ring 0 type 3 at 90; ring 2 type 0 at 180;", screens[3]);
        Assert.Contains("hint: formation 0 ring 0 from 90 to 0", screens[3]);
        // From level 3 on, the hint button opens the hint window instead of showing the hint at
        // once.
        Assert.Contains("windows: HintWindow", screens[4]);
        Assert.Contains("windows: none", screens[5]);
        // Closing the window and asking again, then watching the ad, closes the window and shows
        // the level 3 hint.
        Assert.Contains("hint: formation 1 ring 2 from 45 to 0 clockwise", screens[5]);
    }

    [Fact]
    public void ShipStoryLeadsToThePuzzleWhoseSolvedOrderGrantsAHint()
    {
        string strData = Played(2);
        // Screens: 0 right after level 3 is solved, 1 after two variant taps once the puzzle
        // window is up, 2 after tapping PuzzleSolution, 3 after tapping variants 2, 4 and 1 and
        // waiting, 4 after the end screen and its tooltip.
        List<string> screens = Screens(Run("tap PackagePlay\ntap 3\ntap TooltipOk\n" + Solve(3, "screen\nwait 2.5\ntap PuzzleVariant2\ntap PuzzleVariant1\nscreen\ntap PuzzleSolution\nwait 1\nscreen\n")
            + "tap PuzzleVariant2\ntap PuzzleVariant4\ntap PuzzleVariant1\nwait 4\nscreen\ntap EndScreen\ntap TooltipOk\nscreen\n", strData));
        Assert.Contains("text PlanetDistance: 1AU", screens[0]);
        Assert.Contains("windows: PuzzleWindow", screens[1]);
        // The two taps made before PuzzleSolution leave no order text on variant 2.
        Assert.DoesNotContain("PuzzleVariant2Order", screens[1]);
        Assert.Contains("text PuzzleVariant2Order:  1", screens[2]);
        Assert.Contains("text PuzzleVariant1Order:  3", screens[2]);
        Assert.Contains("windows: none", screens[3]);
        // The finished puzzle closes its window and adds one hint, which the counter then shows as
        // x1.
        Assert.Contains("hints 1,", screens[3]);
        Assert.Contains("text HintCount: x1", screens[4]);

        // Declining the puzzle on a fresh Played(2) folder closes it with no hint granted.
        List<string> declined = Screens(Run("tap PackagePlay\ntap 3\n" + Solve(3, "wait 3\ntap PuzzleNoThanks\nscreen\n"), Played(2)));
        Assert.Contains("windows: none", declined[0]);
        Assert.Contains("hints 0,", declined[0]);
    }

    [Fact]
    public void TooltipIntroducesTheNewRingTypeUntilItsButtonHidesIt()
    {
        List<string> screens = Screens(Run("tap PackagePlay\ntap 2\nscreen\ntap TooltipOk\nscreen\n", Played(1)));
        // The level 2 tooltip text is shown until TooltipOk is tapped.
        Assert.Contains("text TooltipText: This ring turns the other rings of its star the same way.", screens[0]);
        Assert.DoesNotContain("TooltipText", screens[1]);
    }

    [Fact]
    public void InterstitialsFollowTheAdFreeLevelsTheRateAndFocusAndNeverComeWithNoAds()
    {
        // Wins levels 1 to 4, screens once, wins levels 5 and 6, then switches focus off and on
        // twice; the output is split at the only screen block.
        string strOutput = Run("tap GDPRAccept\n" + Wins(1, 4) + "screen\n" + Wins(5, 6) + "focus off\nfocus on\nfocus off\nfocus on\n");
        string[] arrParts = strOutput.Split("=== screen");
        // Up to the last end screen tap of level 4 no interstitial is shown, so with 3 in all and
        // 2 after the screen, exactly one comes between that tap and the screen.
        Assert.Equal(0, Occurrences(arrParts[0].Substring(0, arrParts[0].LastIndexOf("> tap EndScreen")), "Appodeal show interstitial"));
        Assert.Equal(3, Occurrences(strOutput, "Appodeal show interstitial"));
        Assert.Equal(2, Occurrences(arrParts[1], "Appodeal show interstitial"));
        // The IAP window is shown once in the whole run, and after the screen.
        Assert.Equal(1, Occurrences(strOutput, "FirebaseAnalytics event iapWindowShown"));
        Assert.Contains("IAPWindow", arrParts[1]);

        // Buys no ads first, then wins levels 2 to 5; level 3 waits 6 instead of 3 before its end
        // screen tap.
        string strPaid = RunPaid("tap PackagePlay\ntap 2\ntap TooltipOk\ntap MenuButton\ntap NoAdsButton\ntap IAPBuy1\nwait 1\ntap CloseMenuButton\n"
            + Solve(2, "wait 3\ntap EndScreen\n") + Solve(3, "wait 6\ntap EndScreen\n") + Wins(4, 5) + "screen\n", Played(1));
        Assert.Contains("levels played 5,", Screens(strPaid)[0]);
        Assert.Contains("no ads True", Screens(strPaid)[0]);
        // With no ads bought, no interstitial is shown in five played levels.
        Assert.Equal(0, Occurrences(strPaid, "Appodeal show interstitial"));
    }

    [Fact]
    public void RateWindowAfterTheSetLevelRatesNeverAsksAgainOrAsksLater()
    {
        string strData = Played(3);
        string strWin = "tap PackagePlay\ntap 4\ntap TooltipOk\n" + Solve(4, "wait 3\nscreen\n");
        // Each of the three choices runs on its own copy of the Played(3) folder, so all start
        // from the same state.
        string strRated = Run(strWin + "tap RateRate\nscreen\nfocus off\nfocus on\nscreen\n", CopyOf(strData));
        Assert.Contains("RateGameWindow", Screens(strRated)[0]);
        // Rating opens the store page, turns rating off, and a focus change afterwards brings no
        // rate window back.
        Assert.Contains("[open url] market://details?id=YOUR_GOOGLE_BUNDLE_ID", strRated);
        Assert.Contains("rate off", Screens(strRated)[1]);
        Assert.DoesNotContain("RateGameWindow", Screens(strRated)[2]);
        Assert.Contains("rate off", Screens(Run(strWin + "tap RateNever\nscreen\n", CopyOf(strData)))[1]);
        // Later keeps rating on but closes the window.
        List<string> later = Screens(Run(strWin + "tap RateLater\nscreen\n", CopyOf(strData)));
        Assert.Contains("rate on", later[1]);
        Assert.DoesNotContain("RateGameWindow", later[1]);
    }

    [Fact]
    public void InAppPurchasesFailUnpaidWithAnErrorAndGiveTheirProductWhenPaid()
    {
        // Opens the IAP window from the menu on level 2, screens, buys product 3 and screens one
        // second later.
        string strScript = "tap PackagePlay\ntap 2\ntap TooltipOk\ntap MenuButton\ntap NoAdsButton\nscreen\ntap IAPBuy3\nwait 1\nscreen\n";
        // After the error, MessageYes, reopening the IAP window and IAPNever leave no window open.
        List<string> unpaid = Screens(Run(strScript + "tap MessageYes\ntap NoAdsButton\ntap IAPNever\nscreen\n", Played(1)));
        Assert.Contains("windows: IAPWindow", unpaid[0]);
        Assert.Contains("text MessageText: Something went wrong", unpaid[1]);
        Assert.Contains("no ads False", unpaid[1]);
        Assert.Contains("windows: none", unpaid[2]);

        List<string> paid = Screens(RunPaid(strScript, Played(1)));
        Assert.Contains("windows: none", paid[1]);
        // The paid buy of product 3 closes the window and sets both no ads and hints bought.
        Assert.Contains("packages 1:1 2:0, hints 0, tutorial done, no ads True, hints bought", paid[1]);
    }
}
