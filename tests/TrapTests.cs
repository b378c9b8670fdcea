using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Traps (placing, night wear and repair, upgrade and pick-up) and fences, played from the start program's scenes.</summary>
public class TrapTests
{
    /// <summary>Dev menu: pulls every weed (new farms start with some), then refills the energy that took.</summary>
    static void NoWeedsFullEnergy()
    {
        Play.Dev("ui DevMenu ClearWeeds", "ui DevMenu RefillEnergy");
    }

    // Tinkering with the Whirl stack: a click on an untilled plot in reach sets the trap, the stack and
    // its menu count go down and the farm log gets a TRAP_PLACED line; a planted plot refuses it.
    [Fact]
    public void PlaceTrap_SetsItCountsTheStackDownAndLogsIt_AndACropRefusesIt()
    {
        Play.NewFarm("Clover", 1, logged: true);
        NoWeedsFullEnergy();
        Play.OnPlots("ToggleTillEarth", "wait 0", 4, 1);
        Play.OnPlots("TogglePlantCrop", "ui SeedButton(Clone)#0 SelectSeed", 4, 1);

        Play.Run("ui FarmUI ToggleTinkering", "ui TrapButton(Clone)#1 SelectTrap");   // #0 is the empty Fling stack
        Assert.Contains("TrapButton(Clone)/Count: 3", Play.Show("TrapsMenu"));
        Play.ClickPlot(4, 0);
        Play.Run("wait 0.7");
        Assert.Equal(Enums.TRAPS.Whirl, Play.Plot(4, 0).Trap);
        Assert.Equal(2, Inventory.GetTrap(Enums.TRAPS.Whirl, 0).Count);
        Assert.Contains("TrapButton(Clone)/Count: 2", Play.Show("TrapsMenu"));
        Assert.Contains("Cannot place on crop", Play.ClickPlot(4, 1) + Play.Show("FarmUI"));
        Assert.Equal(Enums.TRAPS.None, Play.Plot(4, 1).Trap);
        Assert.Equal(2, Inventory.GetTrap(Enums.TRAPS.Whirl, 0).Count);

        string[] lines = null;
        Play.InDataFolder(delegate { FarmLog.PushLog(); lines = System.IO.File.ReadAllLines("Logs/Clover.txt"); });
        Assert.Single(lines, l => l.Contains("TRAP_PLACED") && l.Contains("X: 4, Y: 0, Whirl, Level: 0"));
        Play.NoErrors();
    }

    // A night's wear (critters come for a radish ringed by Whirl traps) is repaired from the trap's info
    // panel by day: oil and parts come from stock, no more than the stock holds, then up to full.
    [Fact]
    public void RepairAfterANight_RefillsFromStockNoMoreThanItHolds()
    {
        Play.NewFarm("Clover", 3);
        NoWeedsFullEnergy();
        Random.InitState(2);
        Play.OnPlots("ToggleTillEarth", "wait 0", 4, 1);
        Play.OnPlots("TogglePlantCrop", "ui SeedButton(Clone)#0 SelectSeed", 4, 1);
        Play.Dev("set TrapTypeInput 1", "type TrapAmountInput 2", "ui DevMenu AddToBag", "type CritterCountInput 10", "ui DevMenu ChangeCritterCount");
        Play.OnPlots("ToggleTinkering", "ui TrapButton(Clone)#1 SelectTrap", 3, 0, 4, 0, 5, 0, 3, 1, 5, 1);
        Trap[] ring = EngineHost.All<Trap>().ToArray();
        Assert.Equal(5, ring.Length);

        Play.Run("ui FarmUI SkipDay");
        for (int i = 0; i < 60 && !ring.Any(t => t.NeedsRepairs); i++)
        {
            Play.Run("wait 1");
        }
        Play.Run("ui FarmUI SkipDay");
        Play.UntilDawn(30);
        Play.Run("ui FarmUI GetDayConfirmation");
        Trap worn = ring.First(t => t.NeedsRepairs);
        int oil = worn.OilLevel, parts = worn.PartsLevel;

        Inventory.Oil = 1;
        Inventory.Parts = 0;
        Play.ClickAt(worn.transform.position);
        Play.Run("ui TrapInfoPanel Repair");
        Assert.Equal(oil + 1, worn.OilLevel);
        Assert.Equal(parts, worn.PartsLevel);
        Assert.Equal(0, Inventory.Oil);
        Assert.Contains("TrapOilLevel: " + (oil + 1), Play.Show("TrapInfoPanel"));

        Inventory.Oil = 50;
        Inventory.Parts = 50;
        Play.Run("ui TrapInfoPanel Repair");
        Assert.Equal(worn.oilMax, worn.OilLevel);
        Assert.Equal(worn.partsMax, worn.PartsLevel);
        Assert.Equal(50 - (worn.oilMax - oil - 1), Inventory.Oil);
        Assert.Equal(50 - (worn.partsMax - parts), Inventory.Parts);
        Assert.Contains("not interactable", Play.Run("ui TrapInfoPanel Repair"));
        Play.NoErrors();
    }

    // The info panel's Upgrade is not offered with less money than it costs; with enough it pays
    // UpgradeCost[0] and shows level-1 values; PickUp puts a level-1 Whirl in the trap menu, and placed
    // again from that stack the trap is still at level 1 (issue 16).
    [Fact]
    public void UpgradeThenPickUp_KeepsTheLevelWhenPlacedAgain()
    {
        Play.NewFarm();
        NoWeedsFullEnergy();
        TrapRef whirl = TrapsList.GetTrap(Enums.TRAPS.Whirl);
        Play.OnPlots("ToggleTinkering", "ui TrapButton(Clone)#1 SelectTrap", 4, 0);
        Inventory.Money = whirl.UpgradeCost[0] - 1;
        Play.ClickPlot(4, 0);
        Assert.Contains("not interactable", Play.Run("ui TrapInfoPanel Upgrade"));
        Assert.Contains("Reset Speed: " + whirl.ResetSpeed[0] + " seconds", Play.Show("TrapInfoPanel"));

        Inventory.Money = 300;
        Play.Run("key Escape", "wait 0.1");
        Play.ClickPlot(4, 0);
        Play.Run("ui TrapInfoPanel Upgrade");
        Assert.Equal(300 - whirl.UpgradeCost[0], Inventory.Money);
        string panel = Play.Show("TrapInfoPanel");
        Assert.Contains("Reset Speed: " + whirl.ResetSpeed[1] + " seconds", panel);
        Assert.Contains("Stun Duration: " + whirl.StunDuration[1] + " seconds", panel);
        Assert.Contains("Cost: $" + whirl.UpgradeCost[1], panel);

        Play.Run("ui TrapInfoPanel PickUp");
        Assert.Equal(Enums.TRAPS.None, Play.Plot(4, 0).Trap);
        Assert.Equal(1, Inventory.GetTrap(Enums.TRAPS.Whirl, 1).Count);
        Play.OnPlots("ToggleTinkering", "ui TrapButton(Clone)#2 SelectTrap", 4, 1);
        Assert.Equal(1, Play.Plot(4, 1).PlacedTrap.UpgradeLevel);
        Assert.Equal(0, Inventory.GetTrap(Enums.TRAPS.Whirl, 1).Count);
        Play.ClickPlot(4, 1);
        Assert.Contains("Reset Speed: " + whirl.ResetSpeed[1] + " seconds", Play.Show("TrapInfoPanel"));
        Play.NoErrors();
    }

    // Stone fences from the bag go down in a line up to the connected cap of 3, the next is refused, and
    // removing one gives its stone back.
    [Fact]
    public void StoneFences_StopAtTheConnectedCapAndRemovingOneRefundsIt()
    {
        Play.NewFarm();
        Play.Dev("type StoneWallInput 10", "ui DevMenu AddToBag");
        Assert.Equal(10, Inventory.StoneFencing);
        Play.Run("ui FencingManager SetAction true", "ui FencingManager SetFenceLevel 1");
        Play.OnPlots("ToggleFencing", "wait 0", 3, 0, 4, 0, 5, 0, 3, 1);
        Assert.True(FencingManager.Instance.CheckFencing(5, 0));
        Assert.False(FencingManager.Instance.CheckFencing(3, 1));
        Assert.Contains("Fence cannot be placed here", Play.Show("FarmUI"));
        Assert.Equal(7, Inventory.StoneFencing);

        Play.Run("ui FencingManager SetAction false");
        Play.OnPlots("ToggleFencing", "wait 0", 4, 0);
        Assert.False(FencingManager.Instance.CheckFencing(4, 0));
        Assert.Equal(8, Inventory.StoneFencing);
        Play.NoErrors();
    }
}
