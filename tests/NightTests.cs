using Action = System.Action;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Nights and dawns (DayCycleManager) and the night's critters (CrittersManager), played from the
/// start program's scenes. The player stands at (-9, -3): plots (3..5, 0) are at z -2, plots
/// (3..5, 1) at z -0.5, x -10.5, -9 and -7.5.
/// </summary>
public class NightTests
{
    // Plots as (x, y, x, y, ...): rows 0 and 1 of plots 3..5, and the 8 plots around (4, 1).
    static readonly int[] Row0 = { 3, 0, 4, 0, 5, 0 };
    static readonly int[] Row1 = { 3, 1, 4, 1, 5, 1 };
    static readonly int[] Ring = { 3, 0, 4, 0, 5, 0, 3, 1, 5, 1, 3, 2, 4, 2, 5, 2 };

    /// <summary>Walks onto plot (4, 1), plants a radish there (or the crop of that seed button) and rings it
    /// with 8 traps of the dev menu's trap type (0 Fling, 1 Whirl, 2 Suck, 3 Scarecrow); sets the night's
    /// critter count.</summary>
    static void RingedRadish(int trapType, int critters, int seedButton = 0)
    {
        Play.Run("point -9 -0.5", "key Interact", "wait 1.5");
        Play.OnPlots("ToggleWeeding", null, Ring);
        Play.OnPlots("ToggleTillEarth", null, 4, 1);
        Play.OnPlots("TogglePlantCrop", "ui SeedButton(Clone)#" + seedButton + " SelectSeed", 4, 1);
        Play.Dev("set TrapTypeInput " + trapType, "type TrapAmountInput 8", "ui DevMenu AddToBag",
            "type CritterCountInput " + critters, "ui DevMenu ChangeCritterCount");
        Play.OnPlots("ToggleTinkering", "ui TrapButton(Clone)#" + trapType + " SelectTrap", Ring);
        Assert.True(Play.Plot(4, 1).isPlanted);
        Assert.Equal((Enums.TRAPS)(trapType + 1), Play.Plot(4, 2).Trap);
    }

    /// <summary>Play.UntilDawn(120), calling each() every second of night and speeding to dawn once no critter is left.</summary>
    static void UntilAllGone(Action each)
    {
        Play.UntilDawn(120, () =>
        {
            if (!DayCycleManager.Instance.IsDay)
            {
                each();
                if (CrittersManager.Instance.RemainingCritters == 0)
                {
                    Play.Run("ui FarmUI SkipDay");
                }
            }
        });
    }

    [Fact]
    public void NightAndDawn_GrowTheCropRefillEnergySaveDayOneAndWriteTheLog()
    {
        Play.NewFarm("Clover", 1, logged: true);
        Play.InDataFolder(() =>
        {
            Random.InitState(3);
            Play.OnPlots("ToggleTillEarth", null, 4, 0);
            Play.OnPlots("TogglePlantCrop", "ui SeedButton(Clone)#0 SelectSeed", 4, 0);
            Play.OnPlots("ToggleWaterCrop", null, 4, 0);
            Assert.True(Inventory.Energy < Constants.DAILY_ENERGY);
            Assert.Equal(0, Play.Plot(4, 0).GrowthLevel);

            Play.Run("ui FarmUI SkipDay", "wait 1");
            Assert.False(DayCycleManager.Instance.IsDay);
            Assert.Contains("Remaining Critters: 5", Play.Show("FarmUI"));
            Assert.False(PlayerController.Instance.gameObject.activeSelf);   // walked into the house

            Play.Run("ui FarmUI SkipDay");                                   // at night: SpeedToDay
            Play.UntilDawn(30);
            string hud = Play.Show("FarmUI");
            Assert.Contains("ConfirmDayText", hud);
            Play.Run("ui FarmUI GetDayConfirmation");

            hud = Play.Show("FarmUI/HUD");
            Assert.Contains("DayText: 2", hud);                              // CurrentDay 1, shown 1-based
            Assert.Contains("EnergySlider: " + Constants.DAILY_ENERGY, hud);
            Assert.Equal(Constants.FAVORED_SEASON_GROWTH, Play.Plot(4, 0).GrowthLevel);   // a radish, in spring
            Assert.True(PlayerController.Instance.gameObject.activeSelf);
            Assert.Empty(EngineHost.All<Critter>());

            string log = File.ReadAllText(Path.Combine("Logs", "Clover.txt"));
            Assert.Contains("Day: 0, PLANT_SEED", log);
            Assert.Contains("Day: 0, CROP_WATERED", log);
            Assert.Contains("Day: 0, CRITTER_SPAWNED", log);
            Assert.Contains("Day: 1, WEED_GROWN", log);
        });
        Play.NoErrors();

        // The slot's save, as the main menu of a new run shows it, then loaded.
        Play.Restart();
        Play.Run("ui MainMenu ToggleLoadGame");
        Assert.Contains("DayText: Day: 2", Play.Show("SaveSlotButton(Clone)#0"));
        Play.Run("ui SaveSlotButton#0 Interact", "wait 0.2", "ui FarmUI GetDayConfirmation");
        Assert.Equal(1, DayCycleManager.Instance.CurrentDay);
        Assert.Equal(Constants.FAVORED_SEASON_GROWTH, Play.Plot(4, 0).GrowthLevel);
        Play.NoErrors();
    }

    [Fact]
    public void ANight_CrittersComeFromTheLanesChewCropsAndAFlingTrapThrowsOneOut()
    {
        Play.NewFarm("Burrow", 3, logged: true);
        Play.InDataFolder(() =>
        {
            Random.InitState(1);
            Play.OnPlots("ToggleTillEarth", null, Row0.Concat(Row1).ToArray());
            Play.OnPlots("TogglePlantCrop", "ui SeedButton(Clone)#0 SelectSeed", Row1);
            Play.Dev("set TrapTypeInput 0", "type TrapAmountInput 3", "ui DevMenu AddToBag",
                "type CritterCountInput 10", "ui DevMenu ChangeCritterCount");
            Play.OnPlots("ToggleTinkering", "ui TrapButton(Clone)#0 SelectTrap", Row0);
            Assert.Equal(Enums.TRAPS.Fling, Play.Plot(4, 0).Trap);

            Play.Run("ui FarmUI SkipDay", "wait 0.5");
            Assert.Contains("Remaining Critters: 10", Play.Show("CritterText"));
            int last = 10;
            int lane = Constants.FARM_LENGTH + 1, top = Constants.FARM_WIDTH + 1;
            int fromLane = 0;
            HashSet<Critter> seen = new HashSet<Critter>();
            Play.UntilDawn(120, () =>
            {
                if (DayCycleManager.Instance.IsDay)
                {
                    return;
                }
                int remaining = int.Parse(Play.Show("CritterText").Split(':').Last().Trim());
                Assert.True(remaining <= last, "the count went up");
                last = remaining;
                foreach (Critter c in EngineHost.All<Critter>().Where(c => seen.Add(c)))
                {
                    if (c.Position.x == 0 || c.Position.y == 0 || c.Position.x == lane || c.Position.y == top)
                    {
                        fromLane++;
                    }
                }
                if (remaining == 0)
                {
                    Play.Run("ui FarmUI SkipDay");
                }
            });
            Assert.Equal(0, last);
            Assert.True(fromLane > 0, "no critter came in from the lane");
            Assert.Empty(EngineHost.All<Critter>());
            Assert.Contains("Critters ate a Radish.", Play.Out.ToString());

            string log = File.ReadAllText(Path.Combine("Logs", "Burrow.txt"));
            Assert.Contains("CROP_DEATH", log);
            Assert.Contains(log.Split('\n'), l => l.Contains("TRAP_TRIGGERED") && l.Contains("Fling") && l.Contains("Fled: TRUE"));
        });
        Play.NoErrors();
    }

    [Fact]
    public void DawnAtTheYearsEnd_CountsSpringOfYearTwoForTheHudAndTheCrops()
    {
        Play.NewFarm();
        Random.InitState(5);
        Play.OnPlots("ToggleTillEarth", null, 4, 0);
        Play.OnPlots("TogglePlantCrop", "ui SeedButton(Clone)#0 SelectSeed", 4, 0);   // a radish: spring and autumn
        Play.Dev("type DayInput 21", "set SeasonInput 3", "type YearInput 1", "ui DevMenu SetDate");
        Assert.Contains("SeasonText: Winter", Play.Show("FarmUI/HUD"));

        Play.Run("ui FarmUI SkipDay", "wait 0.5", "ui FarmUI SkipDay");
        Play.UntilDawn(30);
        Play.Run("ui FarmUI GetDayConfirmation");

        string hud = Play.Show("FarmUI/HUD");
        Assert.Contains("DayText: 1", hud);
        Assert.Contains("SeasonText: Spring", hud);
        Assert.Contains("YearText: 2", hud);
        Assert.Equal(Enums.SEASON.Spring, DayCycleManager.Instance.CurrentSeason);
        // It grew by the favoured season's step: the crops count the same season as the HUD.
        Assert.Equal(Constants.FAVORED_SEASON_GROWTH, Play.Plot(4, 0).GrowthLevel);
        Play.NoErrors();
    }

    [Fact]
    public void Nightfall_FreesCellsLeftHeldAtDawnAndLetsInOnlyCrittersWhoseFlagIsSet()
    {
        Play.NewFarm();
        Random.InitState(2);
        Play.OnPlots("ToggleTillEarth", null, Row1);
        Play.OnPlots("TogglePlantCrop", "ui SeedButton(Clone)#0 SelectSeed", Row1);          // radishes set no flag
        Play.Dev("type CritterCountInput 10", "ui DevMenu ChangeCritterCount");

        // A short night (sped up at once): critters are still out when the day breaks.
        HashSet<Enums.CRITTERS> firstNight = new HashSet<Enums.CRITTERS>();
        Play.Run("ui FarmUI SkipDay", "wait 0.5", "ui FarmUI SkipDay");
        Play.UntilDawn(30, () => firstNight.UnionWith(EngineHost.All<Critter>().Select(c => c.CritterType)));
        Assert.Subset(new HashSet<Enums.CRITTERS> { Enums.CRITTERS.Rat, Enums.CRITTERS.Slug }, firstNight);
        Play.Run("ui FarmUI GetDayConfirmation");
        Assert.Empty(EngineHost.All<Critter>());
        Assert.Contains(CrittersManager.Instance.Farm.Cast<FarmCell>(), c => c.occupied);    // left by the removed critters

        // A carrot sets the rabbits' and squirrels' flags.
        Play.Dev("set SeedTypeInput " + ((int)Enums.CROPS.Carrot - 1), "type SeedAmountInput 1", "ui DevMenu AddToBag");
        Play.OnPlots("ToggleTillEarth", null, 4, 0);
        Play.OnPlots("TogglePlantCrop", "ui SeedButton(Clone)#4 SelectSeed", 4, 0);
        Assert.Equal(Enums.CROPS.Carrot, Play.Plot(4, 0).CropType);

        // Nightfall: no cell is held but by a critter of this night.
        Play.Run("ui FarmUI SkipDay");
        FarmCell[,] farm = CrittersManager.Instance.Farm;
        for (int i = 0; i < farm.GetLength(0); i++)
        {
            for (int j = 0; j < farm.GetLength(1); j++)
            {
                Assert.True(!farm[i, j].occupied || CrittersManager.Instance.GetCritterInPlot(new Vector2Int(i - 1, j - 1)) != null,
                    "cell (" + i + ", " + j + ") still held at nightfall");
            }
        }

        HashSet<Enums.CRITTERS> secondNight = new HashSet<Enums.CRITTERS>();
        for (int k = 0; k < 12; k++)
        {
            Play.Run("wait 1");
            secondNight.UnionWith(EngineHost.All<Critter>().Select(c => c.CritterType));
        }
        Assert.True(secondNight.Contains(Enums.CRITTERS.Rabbit) || secondNight.Contains(Enums.CRITTERS.Squirrel));
        Assert.DoesNotContain(Enums.CRITTERS.Crow, secondNight);
        Assert.DoesNotContain(Enums.CRITTERS.Gopher, secondNight);
        Play.NoErrors();
    }

    // Issue 15: a critter that a Whirl trap makes flee walks out by ExitFarm, so it logs its CRITTER_LEAVE
    // and is counted out once. With this seed the night's one rat flees at its first stun.
    [Fact]
    public void AWhirlTrapsFleeingCritter_WalksOutLogsItsLeaveAndIsCountedOutOnce()
    {
        Random.InitState(3);                                                     // before the farm's own rolls
        Play.NewFarm("Whirl", 3, logged: true);
        Play.InDataFolder(() =>
        {
            RingedRadish(1, 1);

            Play.Run("ui FarmUI SkipDay");
            int last = 1;
            UntilAllGone(() => last = CrittersManager.Instance.RemainingCritters);
            Assert.Equal(0, last);

            List<string> log = File.ReadAllLines(Path.Combine("Logs", "Whirl.txt")).ToList();
            int fled = log.FindIndex(l => l.Contains("TRAP_TRIGGERED") && l.Contains("Whirl") && l.Contains("Fled: TRUE"));
            Assert.True(fled >= 0, "no critter fled");
            Assert.Single(log, l => l.Contains("CRITTER_SPAWNED"));
            int leave = log.FindIndex(l => l.Contains("CRITTER_LEAVE"));
            Assert.InRange(leave, 0, fled);
            Assert.Single(log, l => l.Contains("CRITTER_LEAVE"));
        });
        Play.NoErrors();
    }

    // Issue 34: a critter fleeing a Whirl trap frees the trap's cell as it sets off; one that steps in
    // while it walks out keeps that cell held when the flight ends.
    [Fact]
    public void AWhirlTrapsFleeingCritter_LeavesTheCellHeldByTheCritterThatStepsIn()
    {
        Random.InitState(9);
        Play.NewFarm("Whirl", 3);
        RingedRadish(1, 12);

        Play.Run("ui FarmUI SkipDay");
        UntilAllGone(() =>
        {
            foreach (Critter c in EngineHost.All<Critter>())
            {
                // Standing on a trap's plot: arrived at its cell (one walking out has not).
                FarmPlot plot = Play.Plot(c.Position.x - 1, c.Position.y - 1);
                if (plot != null && plot.Trap == Enums.TRAPS.Whirl && c.GetComponent<CritterBehaviour>().Agent.remainingDistance == 0
                    && Mathf.Abs(c.transform.position.x - plot.transform.position.x) + Mathf.Abs(c.transform.position.z - plot.transform.position.z) < 0.1f)
                {
                    Assert.True(CrittersManager.Instance.Farm[c.Position.x, c.Position.y].occupied, c.CritterType + " stands on a free cell " + c.Position);
                }
            }
        });
        Play.NoErrors();
    }

    // SkipDay by day jumps the clock to nightfall; by night it runs the clock six times faster, so
    // the dawn comes well before a plain night's 120 s.
    [Fact]
    public void SkipDay_JumpsToNightfallByDay_AndRunsTheNightFasterToDawn()
    {
        Play.NewFarm();
        Play.Run("wait 1");
        Assert.Contains("TimeText: 7:06 AM", Play.Show("FarmUI/HUD"));

        Play.Run("ui FarmUI SkipDay", "wait 0.1");
        Assert.False(DayCycleManager.Instance.IsDay);
        Assert.Contains("TimeText: 7:00 PM", Play.Show("FarmUI/HUD"));
        Play.Run("wait 1");
        Assert.Contains("TimeText: 7:06 PM", Play.Show("FarmUI/HUD"));

        Play.Run("ui FarmUI SkipDay", "wait 1");
        Assert.Contains("TimeText: 7:42 PM", Play.Show("FarmUI/HUD"));
        Play.UntilDawn(20);
        Assert.Equal(1, DayCycleManager.Instance.CurrentDay);
        Play.NoErrors();
    }

    // The Suck traps ringing a radish take every critter that comes to it into the cannister, whose
    // count stops at its capacity (MaxCapacity at the cannister's level); once it is full, the
    // critters left chew the radish.
    [Fact]
    public void SuckTrapsRingingACrop_FillTheCannisterUpToItsCapacity_ThenLetCrittersEat()
    {
        Random.InitState(3);
        Play.NewFarm("Suck", 3, logged: true);
        Play.InDataFolder(() =>
        {
            int capacity = TrapsList.GetTrap(Enums.TRAPS.Suck).MaxCapacity[FarmFlags.GetFlag("Suck_Cannister_Level")];
            RingedRadish(2, capacity + 2);

            Play.Run("ui FarmUI SkipDay");
            Assert.Contains("CountText: 0/" + capacity, Play.Show("SuckCannister"));
            int sucked = 0;
            float stress = 0;
            UntilAllGone(() =>
            {
                int count = int.Parse(Play.Show("SuckCannister").Split(':').Last().Split('/')[0]);
                Assert.InRange(count, sucked, capacity);
                sucked = count;
                stress = Play.Plot(4, 1).StressLevel;
                Assert.True(sucked == capacity || stress == 0, "bitten while the cannister had room");
            });
            Assert.Equal(capacity, sucked);
            Assert.True(stress > 0, "not bitten once the cannister was full");
            string[] log = File.ReadAllLines(Path.Combine("Logs", "Suck.txt"));
            Assert.Equal(capacity, log.Count(l => l.Contains("TRAP_TRIGGERED") && l.Contains("Suck")));
        });
        Play.NoErrors();
    }

    // Critters walk up to a radish ringed by scarecrows (each holds its plot's cell), find no cell
    // beside it to chew from, and leave.
    [Fact]
    public void ARadishRingedByScarecrows_IsNotEaten_AndTheCrittersGiveUpAndLeave()
    {
        Random.InitState(3);
        Play.NewFarm("Scare", 3, logged: true);
        Play.InDataFolder(() =>
        {
            RingedRadish(3, 5);

            Play.Run("ui FarmUI SkipDay");
            int closest = int.MaxValue;
            UntilAllGone(() =>
            {
                Assert.Equal(0, Play.Plot(4, 1).StressLevel);
                foreach (Critter c in EngineHost.All<Critter>())
                {
                    closest = Mathf.Min(closest, Mathf.Max(Mathf.Abs(c.Position.x - 5), Mathf.Abs(c.Position.y - 2)));
                }
            });
            Assert.Equal(2, closest);                                   // cell (5, 2) is plot (4, 1): beside the ring, never in it
            Assert.Equal(Enums.CROPS.Radish, Play.Plot(4, 1).CropType);
            string[] log = File.ReadAllLines(Path.Combine("Logs", "Scare.txt"));
            Assert.Equal(5, log.Count(l => l.Contains("CRITTER_LEAVE")));
            Assert.DoesNotContain(log, l => l.Contains("CROP_DEATH"));
        });
        Play.NoErrors();
    }

    // Issue 34: crows fly over the scarecrows ringing a corn and land on one. Sent on to the first open
    // cell beside it (not kept on the taken cell, nor left hovering when the first cell looked at is
    // taken), they free no scarecrow's cell, find no way in on foot, and are all gone before dawn.
    [Fact]
    public void CrowsLandingOnScarecrows_AreSentToAnOpenCell_FreeNoScarecrowsCellAndLeaveTheCornWhole()
    {
        Random.InitState(4);
        Play.NewFarm("Crows", 3);
        Play.Dev("set SeedTypeInput " + ((int)Enums.CROPS.Corn - 1), "type SeedAmountInput 1", "ui DevMenu AddToBag");
        RingedRadish(3, 8, (int)Enums.CROPS.Corn - 1);

        Play.Run("ui FarmUI SkipDay");
        bool crows = false, allGone = false;
        UntilAllGone(() =>
        {
            crows |= EngineHost.All<Critter>().Any(c => c.CritterType == Enums.CRITTERS.Crow);
            for (int k = 0; k < Ring.Length; k += 2)
            {
                Assert.True(CrittersManager.Instance.Farm[Ring[k] + 1, Ring[k + 1] + 1].occupied, "a scarecrow's cell was freed");
            }
            allGone |= CrittersManager.Instance.RemainingCritters == 0;
        });
        Assert.True(crows, "no crow came");
        Assert.True(allGone, "critters still out at dawn");
        Assert.Equal(0, Play.Plot(4, 1).StressLevel);
        Play.NoErrors();
    }
}
