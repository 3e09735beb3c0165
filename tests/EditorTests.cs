/*
 * Starts the host in editor mode on a new project folder with one long command script, then checks
 * the printed result by slicing it two ways: After picks the lines printed by the Nth run of a
 * command, and HostRun.Screens picks the blocks printed by each "screen". The slices follow the
 * script's order, so each index below names a point in that script. A second test runs "traceback"
 * and checks the line printed for each of the three listed integrations.
 */
using System.IO;
using System.Linq;
using Xunit;
using static HostRun;

// Job 25, the level editor started with --editor in a project folder, and job 26, the traceback
// integrations as the SDK finds them.
public class EditorTests
{
    /// <summary>
    /// The lines that the Nth (0-based) run of the command printed.
    /// </summary>
    static string[] After(string strOutput, string strCommand, int nRun)
    {
        // Each command is echoed as "> command" on its own line, so piece nRun + 1 of the first
        // split is what followed the Nth run, and cutting at the next "\n> " drops whatever later
        // commands printed; with six "editor show" runs, nRun 5 gives the lines after the last
        // one.
        return strOutput.Split("> " + strCommand + "\n")[nRun + 1].Split("\n> ")[0].Split('\n');
    }

    [Fact]
    public void EditorBuildsConnectsCapturesHintsAndSavesAndLoadsLevelsAndTemplates()
    {
        string strProject = NewData();
        // The saves below are checked to land in these two folders, as Level.asset, Layout.asset
        // and Plain.asset.
        Directory.CreateDirectory(Path.Combine(strProject, "Assets", "Resources", "Levels"));
        Directory.CreateDirectory(Path.Combine(strProject, "Assets", "Resources", "LevelTemplates"));
        // Screens in order: 0 after the capture ends, 1 after "editor clear", 2 after loading
        // Level again, 3 after loading the Layout template; "editor show" runs 0 to 5 fall before
        // selecting, after "select 0", after the capture, after the clear, after the load and
        // after the template load.
        string strOutput = Run("editor add\neditor add\neditor show\neditor save Level\neditor load Level\n" +
            "editor select 0\neditor show\neditor select 1\neditor connect\n" +
            "editor capture start\nrotate 0 0 90\nrotate 1 1 -45\neditor capture end\nscreen\neditor show\n" +
            "editor save Level\neditor clear\nscreen\neditor show\neditor load Level\nscreen\neditor show\n" +
            "editor template save Layout\neditor template load Layout\nscreen\neditor show\neditor save Plain\n", null, "--editor", strProject);

        Assert.DoesNotContain("Exception", strOutput);
        // Before any selection, no formation line of the first show is marked lit.
        Assert.DoesNotContain(After(strOutput, "editor show", 0), strLine => strLine.EndsWith("star lit"));
        // After "editor select 0" only the first listed line, formation 0, carries the lit mark.
        string[] selected = After(strOutput, "editor show", 1);
        Assert.EndsWith("star lit", selected[0]);
        Assert.DoesNotContain("star lit", selected[1]);
        string[] captured = After(strOutput, "editor show", 2);
        // The two rotations made during the capture come back as hints in order: ring 0 turned by
        // 90 reads from 0 to 90 counter-clockwise, and ring 1 turned by -45 reads from 90 to 45
        // clockwise.
        Assert.Contains("hint 0: formation 0 ring 0 from 0 to 90 counter-clockwise", captured);
        Assert.Contains("hint 1: formation 1 ring 1 from 90 to 45 clockwise", captured);
        Assert.True(File.Exists(Path.Combine(strProject, "Assets", "Resources", "Levels", "Level.asset")));
        var screens = Screens(strOutput);
        Assert.Contains("connection 0-1", screens[0]);
        Assert.DoesNotContain("formation", screens[1]);
        // The clear also drops the captured hints, not only the formations.
        Assert.DoesNotContain(After(strOutput, "editor show", 3), strLine => strLine.StartsWith("hint"));
        Assert.Contains("formation 1 open", screens[2]);
        Assert.Contains("connection 0-1", screens[2]);
        string[] loaded = After(strOutput, "editor show", 4);
        // The reloaded level lists exactly the captured lines, and the lit mark is the only
        // difference, so selection is not restored by loading.
        Assert.Equal(captured.Select(strLine => strLine.Replace(" star lit", "")), loaded);

        Assert.True(File.Exists(Path.Combine(strProject, "Assets", "Resources", "LevelTemplates", "Layout.asset")));
        Assert.Contains("formation 1 open", screens[3]);
        Assert.DoesNotContain("connection", screens[3]);
        string[] template = After(strOutput, "editor show", 5);
        // A template keeps the formation lines of the level it was saved from but neither its
        // connections nor its hints.
        Assert.Equal(loaded.Where(strLine => strLine.StartsWith("formation")), template.Where(strLine => strLine.StartsWith("formation")));
        Assert.DoesNotContain(template, strLine => strLine.StartsWith("hint"));
        // Plain is saved after the template load, so the level written there holds an empty hint
        // list in its JSON.
        Assert.Contains("\"m_hints\":[]", File.ReadAllText(Path.Combine(strProject, "Assets", "Resources", "Levels", "Plain.asset")));
    }

    [Fact]
    public void TracebackListsEveryIntegrationWithItsValues()
    {
        string[] lines = After(Run("traceback\n"), "traceback", 0);
        foreach (string[] integration in new[] { new[] { "amazonads", "AmazonAds 3.0.1", "AmazonAds" }, new[] { "inneractive", "Inneractive 2.0.1", "Inneractive" }, new[] { "openx", "OpenX 2.0.1", "OpenX" } })
        {
            // Each integration prints its name and version with empty iOS and Android class names,
            // followed by its iOS .a and Android .jar library paths built from the third value.
            Assert.Contains("integration " + integration[0] + ": " + integration[1] + ", iOS class '', Android class ''", lines);
            Assert.Contains("  library Plugins/iOS/SoomlaTraceback/lib" + integration[2] + "TracebackIntegration.a", lines);
            Assert.Contains("  library Plugins/Android/SoomlaTraceback/libs/" + integration[2] + "TracebackIntegration.jar", lines);
        }
    }
}
