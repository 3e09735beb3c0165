using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

// Starts the game's start program in its own process, as a user would, with a command script on
// standard input, and returns what it printed.
public static class HostRun
{
    static readonly string[] s_arrSolutions =
    {
        "0 1 -90|1 1 90",
        "0 0 -90|0 2 -90|1 1 45",
        "1 2 -45|0 1 -90|2 1 180",
        "0 0 45|0 2 -90|1 1 90",
        "0 2 90|0 0 -45|2 1 135",
        "1 2 -135|0 1 -90",
        "0 2 45|1 1 -90|2 2 90",
        "0 1 -90|1 0 -45",
        "0 1 -90|1 2 45",
        "1 0 -45|0 2 90|0 0 135|2 1 -90",
        "0 2 90|0 0 45|1 2 -135",
        "0 0 90|2 2 -45|0 2 -135|1 1 -45",
        "0 1 45|1 2 90|1 0 135",
        "0 0 -45|1 2 -45|2 1 45",
        "0 0 90|1 2 -45|2 2 90|1 0 135|0 2 -90"
    };

    /// <summary>
    /// The drags that solve level N (1-based), each followed by the given lines.
    /// </summary>
    public static string Solve(int nLevel, string strAfter = "wait 2\n")
    {
        return string.Concat(s_arrSolutions[nLevel - 1].Split('|').Select(strMove => "rotate " + strMove + "\n")) + strAfter;
    }

    /// <summary>
    /// The script that wins levels N to M, each from its start to the next level's.
    /// </summary>
    public static string Wins(int nFirst, int nLast)
    {
        return string.Concat(Enumerable.Range(nFirst, nLast - nFirst + 1).Select(nLevel => Solve(nLevel, "wait 3\ntap EndScreen\n")));
    }

    /// <summary>
    /// A data folder in which a first start has accepted the terms and won the first N levels.
    /// </summary>
    public static string Played(int nLevels)
    {
        string strData = NewData();
        Run("tap GDPRAccept\n" + Wins(1, nLevels), strData);
        return strData;
    }

    public static string NewData()
    {
        return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// A new folder holding a copy of every file under the given one.
    /// </summary>
    public static string CopyOf(string strFolder)
    {
        string strCopy = NewData();
        foreach (string strFile in Directory.GetFiles(strFolder, "*", SearchOption.AllDirectories))
        {
            string strTarget = Path.Combine(strCopy, Path.GetRelativePath(strFolder, strFile));
            Directory.CreateDirectory(Path.GetDirectoryName(strTarget));
            File.Copy(strFile, strTarget);
        }
        return strCopy;
    }

    public static string Run(string strScript, string strData = null, params string[] arrArgs)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet");
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        info.ArgumentList.Add("--data");
        info.ArgumentList.Add(strData ?? NewData());
        foreach (string strArg in arrArgs)
        {
            info.ArgumentList.Add(strArg);
        }
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.UseShellExecute = false;
        using (Process process = Process.Start(info))
        {
            process.StandardInput.Write(strScript);
            process.StandardInput.Close();
            string strOutput = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return strOutput;
        }
    }

    class IsolatedGame : AssemblyLoadContext
    {
        public IsolatedGame() : base(true)
        {
        }

        protected override Assembly Load(AssemblyName name)
        {
            string strPath = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return (name.Name == "Host" || name.Name == "Game" || name.Name == "Stubs") ? LoadFromAssemblyPath(strPath) : null;
        }
    }

    /// <summary>
    /// Runs the start program inside this test process, with its own copy of the game's statics,
    /// after the test has set the store stand-in to paid: only test code can do that.
    /// </summary>
    public static string RunPaid(string strScript, string strData)
    {
        IsolatedGame game = new IsolatedGame();
        game.LoadFromAssemblyName(new AssemblyName("Stubs")).GetType("StandIn").GetField("s_bPaid").SetValue(null, true);
        TextReader oldIn = Console.In;
        TextWriter oldOut = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetIn(new StringReader(strScript));
        Console.SetOut(output);
        try
        {
            game.LoadFromAssemblyName(new AssemblyName("Host")).GetType("Program").GetMethod("Main").Invoke(null, new object[] { new string[] { "--data", strData } });
        }
        finally
        {
            Console.SetIn(oldIn);
            Console.SetOut(oldOut);
            game.Unload();
        }
        return output.ToString();
    }

    public static int Occurrences(string strOutput, string strLine)
    {
        return strOutput.Split(strLine).Length - 1;
    }

    /// <summary>
    /// The blocks that each "screen" command printed, in order.
    /// </summary>
    public static List<string> Screens(string strOutput)
    {
        return strOutput.Split("=== screen").Skip(1).Select(strBlock => strBlock.Split("\n===")[0]).ToList();
    }
}
