using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 9: the data assets (crops, weeds, traps, resources, catalogue entries) load at the main
/// menu and give a new farm its starting inventory; and the sale of a harvest, priced by quality.
/// </summary>
public class DataTests
{
    [Fact]
    public void MainMenu_LoadsEveryList_AndANewFarmStartsWithItsSeedsTrapsAndMoney()
    {
        Play.Boot();
        string boot = Play.Out.ToString();
        Assert.Contains("13 crops loaded", boot);
        Assert.Contains("3 weeds loaded", boot);
        Assert.Contains("4 traps loaded", boot);
        Assert.Contains("8 resources loaded", boot);
        Assert.Contains("14 entries loaded", boot);

        Play.NewFarm();
        Play.Run("ui FarmUI TogglePlantCrop");
        string seeds = Play.Show("SeedsMenu");
        Assert.Equal(4, seeds.Split('\n').Count(l => l.EndsWith("/Count: 5")));
        Assert.Equal(new[] { Enums.CROPS.Radish, Enums.CROPS.GreenBean, Enums.CROPS.Lettuce, Enums.CROPS.Squash },
            Inventory.SeedInventory.Where(s => s.Count == 5).Select(s => s.CropType).OrderBy(c => c).ToArray());

        Play.Run("ui FarmUI ToggleTinkering");
        string traps = Play.Show("TrapsMenu");
        Assert.Contains("TrapOilText: 100", traps);
        Assert.Contains("TrapPartsText: 50", traps);
        TrapInfo whirl = Inventory.TrapInventory.Single(t => t.Count > 0);
        Assert.Equal(Enums.TRAPS.Whirl, whirl.TrapType);
        Assert.Equal(3, whirl.Count);
        Assert.Contains("MoneyText: $300", Play.Show("FarmUI"));
        Play.NoErrors();
    }

    /// <summary>
    /// A harvest is sold at once at base price x count x the difficulty's quality modifier
    /// (Normal: Worthless 0.5 ... Excellent 1.5): money, the "+$N" text and the ledger agree.
    /// </summary>
    [Fact]
    public void Harvest_SellsAtOnce_AtThePriceOfItsQuality()
    {
        float[] normal = { 0.5f, 0.75f, 1f, 1.25f, 1.5f };
        Random.InitState(11);
        Play.NewFarm("Clover", 2);
        Play.Dev("wait 0.1", "type CritterCountInput 0", "ui DevMenu ChangeCritterCount");
        Play.Run("wait 0.1");

        // Radish (base $5, 7 days, +3 a day in spring) is ready after two nights.
        Play.Run("ui FarmUI ToggleWeeding");
        Play.ClickPlot(4, 0);
        Play.Run("wait 1", "ui FarmUI ToggleTillEarth");
        Play.ClickPlot(4, 0);
        Play.Run("wait 1", "ui FarmUI TogglePlantCrop", "ui SeedButton(Clone)#0 SelectSeed");
        Play.ClickPlot(4, 0);
        Play.Run("wait 1");
        for (int night = 0; night < 2; night++)
        {
            Play.Run("ui FarmUI SkipDay", "wait 0.5", "ui FarmUI SkipDay", "wait 60", "ui FarmUI GetDayConfirmation");
        }
        Assert.True(Play.Plot(4, 0).isReadyToHarvest);

        int before = Inventory.Money;
        Play.Run("ui FarmUI ToggleHarvestCrop");
        Play.ClickPlot(4, 0);
        Play.Run("wait 1.5");
        Assert.False(Play.Plot(4, 0).isPlanted);
        HarvestLedgerEntry sold = Inventory.HarvestLedger.Single();
        Assert.Equal(Enums.CROPS.Radish, sold.CropType);
        Assert.InRange(sold.Quantity, 2, 4);
        int price = (int)(normal[(int)sold.Quality] * 5 * sold.Quantity);
        Assert.Equal(price, sold.SellPrice);
        Assert.Equal(before + price, Inventory.Money);
        Assert.Empty(Inventory.HarvestInventory);
        Assert.Contains("+$" + price, Play.Show("FarmUI"));

        // The dev menu's harvest sells the same way: 4 Worthless radishes at 0.5 -> $10.
        Play.Run("key DevMenu", "wait 0.1", "set HarvestTypeInput 0", "set HarvestQualityInput 0",
            "type HarvestAmountInput 4", "ui DevMenu AddToBag");
        Assert.Equal(before + price + 10, Inventory.Money);
        Assert.Equal(2, Inventory.HarvestLedger.Count);
        Assert.Equal(Enums.QUALITY_LEVEL.Worthless, Inventory.HarvestLedger[1].Quality);
        Assert.Equal(10, Inventory.HarvestLedger[1].SellPrice);
        Play.NoErrors();
    }
}
