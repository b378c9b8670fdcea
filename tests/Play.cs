using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as a player does: the start program's boot, its scene builders and its commands,
/// with persistentDataPath in a fresh temporary folder per test.
/// </summary>
public static class Play
{
    public static StringWriter Out;
    public static string DataPath;

    public static void Boot()
    {
        DataPath = Path.Combine(Path.GetTempPath(), "farm-test-" + Guid.NewGuid().ToString("N"));
        Out = new StringWriter();
        Console.SetOut(Out);
        Game.Boot(DataPath);
    }

    /// <summary>Runs command lines; returns what they printed (Debug.Log included).</summary>
    public static string Run(params string[] lines)
    {
        int start = Out.GetStringBuilder().Length;
        foreach (string line in lines)
        {
            Commands.Run(line, Out);
        }
        return Out.ToString().Substring(start);
    }

    /// <summary>A new farm in slot 0, made from the main menu, with the day-start panel confirmed; logged: with
    /// the farm log toggle on.</summary>
    public static void NewFarm(string name = "Clover", int difficulty = 1, bool logged = false)
    {
        Boot();
        if (logged)
        {
            StartNewFarm(name, difficulty, "set LogFarmToggle on", "ui MainMenu ToggleFarmLog");
        }
        else
        {
            StartNewFarm(name, difficulty, "ui MainMenu ValidateStart");
        }
    }

    /// <summary>From the main menu now shown: a new farm named name in slot 0, the lines run after the name is
    /// typed and before the difficulty is picked, with the day-start panel confirmed.</summary>
    public static void StartNewFarm(string name, int difficulty, params string[] lines)
    {
        Run("ui MainMenu ToggleNewGame", "ui SaveSlotButton#0 Interact", "type FarmNameField " + name);
        Run(lines);
        Run("ui MainMenu SelectDifficulty " + difficulty, "ui MainMenu StartGame", "wait 0.2", "ui FarmUI GetDayConfirmation");
        Assert.NotNull(FarmPlotManager.Instance);
    }

    /// <summary>A new run of the program on the same data folder: back at the main menu.</summary>
    public static void Restart()
    {
        Game.Boot(DataPath);
    }

    /// <summary>Uses the action (with a seed or trap picked by pick) on the plots (x, y, x, y, ...), then turns it off.
    /// pick is any command run once the action is on, or null for none (TrapTests pass "wait 0", a frame).</summary>
    public static void OnPlots(string action, string pick, params int[] xy)
    {
        Run("ui FarmUI " + action);
        if (pick != null)
        {
            Run(pick);
        }
        for (int i = 0; i < xy.Length; i += 2)
        {
            ClickPlot(xy[i], xy[i + 1]);
            Run("wait 0.7");
        }
        Run("ui FarmUI " + action);
    }

    /// <summary>Runs second by second until dawn (at most maxSeconds), calling each() after every second.</summary>
    public static void UntilDawn(float maxSeconds, Action each = null)
    {
        for (int i = 0; i < maxSeconds && !DayCycleManager.Instance.IsDay; i++)
        {
            Run("wait 1");
            if (each != null)
            {
                each();
            }
        }
        Assert.True(DayCycleManager.Instance.IsDay, "no dawn after " + maxSeconds + " s");
    }

    /// <summary>Runs body with the working directory (where Logs/ goes) in the test's data folder.</summary>
    public static void InDataFolder(Action body)
    {
        string before = Directory.GetCurrentDirectory();
        try
        {
            Directory.SetCurrentDirectory(DataPath);
            body();
        }
        finally
        {
            Directory.SetCurrentDirectory(before);
        }
    }

    /// <summary>The texts, toggles and sliders under an object, as `show` prints them.</summary>
    public static string Show(string name)
    {
        return string.Join("\n", Commands.ShowLines(Commands.FindObject(name)));
    }

    public static FarmPlot Plot(int x, int y)
    {
        return FarmPlotManager.Instance.GetFarmplot(x, y);
    }

    /// <summary>Clicks on plot (x, y), at its world position.</summary>
    public static string ClickPlot(int x, int y)
    {
        return ClickAt(Plot(x, y).transform.position);
    }

    /// <summary>Clicks on world point (x, z) of position.</summary>
    public static string ClickAt(Vector3 position)
    {
        return Run("click " + position.x + " " + position.z);
    }

    /// <summary>Dev menu: opens it, sets its inputs, presses a button, closes it.</summary>
    public static void Dev(params string[] lines)
    {
        Run("key DevMenu");
        Run(lines);
        Run("key DevMenu");
    }

    public static void NoErrors()
    {
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors.Select(e => e.ToString())));
    }
}
