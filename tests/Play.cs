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

    /// <summary>A new farm in slot 0, made from the main menu, with the day-start panel confirmed.</summary>
    public static void NewFarm(string name = "Clover", int difficulty = 1)
    {
        Boot();
        Run("ui MainMenu ToggleNewGame", "ui SaveSlotButton#0 Interact", "type FarmNameField " + name, "ui MainMenu ValidateStart");
        Run("ui MainMenu SelectDifficulty " + difficulty, "ui MainMenu StartGame", "wait 0.2", "ui FarmUI GetDayConfirmation");
        Assert.NotNull(FarmPlotManager.Instance);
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
        return Run("click " + (1.5f * x - 15f) + " " + (1.5f * y - 2f));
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
