/*
 * Opens a new farm, runs the dev menu's dump inside Play.InDataFolder, then reads back the values
 * file: 13 crop lines, then a traps header followed by the four trap entries in order, with a
 * closing brace last.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 11: the dev menu's Dump Values writes Logs/Farm_Game_v&lt;version&gt;_Values.txt, relative
/// to the working directory, with an entry for every crop and every trap.
/// </summary>
public class DumpTests
{
    [Fact]
    public void DevMenuDumpValues_WritesTheValuesFile_WithEveryCropAndTrap()
    {
        Play.NewFarm();
        Play.InDataFolder(() =>
        {
            string output = Play.Run("key DevMenu", "wait 0.1", "ui DevMenu DumpValues");

            string file = Path.Combine("Logs", "Farm_Game_v" + Application.version + "_Values.txt");
            // The command output is the failure message, so a missing file shows what the run
            // printed.
            Assert.True(File.Exists(file), output);
            Assert.Contains("Log file updated", output);
            string[] lines = File.ReadAllLines(file);
            Assert.Equal(13, lines.Count(l => l.StartsWith("Crop: ")));
            int traps = Array.IndexOf(lines, "=== TRAPS ===");
            Assert.True(traps > 0);
            // Trap entries are counted only from the header on, so any earlier line starting with
            // "Trap: " is ignored.
            string[] trapEntries = lines.Skip(traps).Where(l => l.StartsWith("Trap: ")).ToArray();
            Assert.Equal(new[] { "Trap: Fling {", "Trap: Whirl {", "Trap: Suck {", "Trap: Scarecrow {" }, trapEntries);
            Assert.Contains("    Stun Duration: 2, 3, 4, 5.5", lines);
            Assert.Equal("}", lines.Last());
        });
        Play.NoErrors();
    }
}
