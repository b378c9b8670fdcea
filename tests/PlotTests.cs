using Xunit;

/// <summary>The day's plot actions (till, water and refill, fertilize, weed) and the plot info panels.</summary>
public class PlotTests
{
    // Issue 14: at 1 energy the tilling of an untilled plot (2) is refused, the untilling of a tilled one (1) is not.
    [Fact]
    public void TillingAtOneEnergy_IsRefusedTooTired_ButUntillingATilledPlotIsAllowed()
    {
        Play.NewFarm();
        Play.Run("ui FarmUI ToggleTillEarth");
        Play.ClickPlot(4, 0);
        Play.Run("wait 0.7");
        Assert.True(Play.Plot(4, 0).isTilled);
        Inventory.Energy = 1;

        Play.ClickPlot(4, 1);
        Assert.Contains("You are too tired", Play.Show("FarmUI"));
        Assert.False(Play.Plot(4, 1).isTilled);
        Assert.Equal(1, Inventory.Energy);

        Play.Run("wait 0.7");
        Play.ClickPlot(4, 0);
        Assert.False(Play.Plot(4, 0).isTilled);
        Assert.Equal(0, Inventory.Energy);
        Play.NoErrors();
    }

    // Each watering pours 10 from the can into the plot; an empty can is refused; the well fills it again.
    [Fact]
    public void Watering_Pours10FromTheCan_AnEmptyCanIsRefused_TheWellRefillsIt()
    {
        Play.NewFarm();
        int water = Play.Plot(4, 0).WaterLevel;
        Play.Run("ui FarmUI ToggleWaterCrop");
        Play.ClickPlot(4, 0);
        Play.Run("wait 0.7");
        Play.ClickPlot(4, 0);
        Assert.Equal(water + 20, Play.Plot(4, 0).WaterLevel);
        Assert.Equal(80, Inventory.Water);
        Assert.Equal(Constants.DAILY_ENERGY - 2, Inventory.Energy);

        for (int i = 0; i < 8; i++)
        {
            Play.ClickPlot(4, 1);
        }
        Assert.Equal(0, Inventory.Water);
        Play.ClickPlot(3, 0);
        Assert.Contains("Not enough water", Play.Show("FarmUI"));
        Assert.Equal(water, Play.Plot(3, 0).WaterLevel);

        Play.Run("wait 0.7", "ui FarmUI ToggleWaterCrop", "point -4.5 -3.2", "key Interact", "wait 2");
        Assert.Contains("Press Space", Play.Show("Player"));
        Play.Run("key Spacebar", "wait 0.2");
        Assert.Equal(Constants.MAX_WATER, Inventory.Water);
        Play.NoErrors();
    }

    // A selected fertilizer in stock raises its nutrient by 5 (to the cap of 30) for one of the stock; none in stock is refused.
    [Fact]
    public void Fertilizing_RaisesTheNutrientBy5ForOneOfTheStock_NoStockIsRefused()
    {
        Play.NewFarm();
        Play.Plot(4, 0).NitrogenLevel = 20;
        Assert.Equal(0, Inventory.NitFertilizer);
        Play.Run("ui FarmUI ToggleFertilizeCrop", "ui FarmUI SelectFertilizer 1");
        Play.ClickPlot(4, 0);
        Assert.Contains("Not enough fertilizer", Play.Show("FarmUI"));
        Assert.Equal(20, Play.Plot(4, 0).NitrogenLevel);

        Play.Dev("type NitInput 3", "ui DevMenu AddToBag");
        Play.ClickPlot(4, 0);
        Assert.Equal(25, Play.Plot(4, 0).NitrogenLevel);
        Assert.Equal(2, Inventory.NitFertilizer);
        Assert.Equal(Constants.DAILY_ENERGY - 2, Inventory.Energy);
        Play.Run("wait 0.7");
        Play.ClickPlot(4, 0);
        Play.Run("wait 0.7");
        Play.ClickPlot(4, 0);
        Assert.Equal(Constants.MAX_NUTRIENT_VALUE, Play.Plot(4, 0).NitrogenLevel);
        Assert.Equal(0, Inventory.NitFertilizer);
        Assert.Equal(Constants.MAX_NUTRIENT_VALUE, Play.Plot(4, 0).PhosphorusLevel);
        Play.NoErrors();
    }

    // Weeding grown grass costs 2 energy and clears it; on Hard, weeding a planted plot kills the crop.
    [Fact]
    public void Weeding_ClearsGrownGrassFor2Energy_AndOnHardKillsThePlantedCrop()
    {
        Play.NewFarm(difficulty: 3);
        Assert.Equal(2, Global.Difficulty);
        Play.Run("ui FarmUI ToggleTillEarth");
        Play.ClickPlot(4, 0);
        Play.Run("wait 0.7", "ui FarmUI TogglePlantCrop", "ui SeedButton(Clone)#0 SelectSeed");
        Play.ClickPlot(4, 0);
        Play.Run("wait 0.7", "ui FarmUI TogglePlantCrop");
        Assert.True(Play.Plot(4, 0).isPlanted);
        Play.Dev("ui DevMenu GrowGrass");
        int energy = Inventory.Energy;

        Play.Run("ui FarmUI ToggleWeeding");
        Play.ClickPlot(3, 0);
        Assert.True(Play.Plot(3, 0).GrassGrowth < 1);
        Assert.False(Play.Plot(3, 0).hasWeeds);
        Assert.Equal(energy - Constants.WEEDING_ENERGY, Inventory.Energy);

        Play.Run("wait 0.7");
        Play.ClickPlot(4, 0);
        Assert.False(Play.Plot(4, 0).isPlanted);
        Assert.Equal(Enums.CROPS.None, Play.Plot(4, 0).CropType);
        Assert.True(Play.Plot(4, 0).isTilled);
        Play.NoErrors();
    }

    // With no action selected, a click on a planted plot shows the crop info panel, on a trapped plot the trap info panel.
    [Fact]
    public void ClickWithNoAction_ShowsCropInfoOnAPlantedPlot_AndTrapInfoOnATrappedPlot()
    {
        Play.NewFarm();
        Play.OnPlots("TogglePlantCrop", "ui SeedButton(Clone)#0 SelectSeed", 4, 0);
        Play.OnPlots("ToggleWeeding", null, 3, 0);
        Play.OnPlots("ToggleTinkering", "ui TrapButton(Clone)#1 SelectTrap", 3, 0);
        Assert.Equal(Enums.TRAPS.Whirl, Play.Plot(3, 0).Trap);

        Play.ClickPlot(4, 0);
        string ui = Play.Show("FarmUI");
        Assert.Contains("CropInfoPanel/CropName: Radish", ui);
        Assert.Contains("CropInfoPanel/WaterSlider: " + Play.Plot(4, 0).WaterLevel, ui);
        Assert.Contains("CropInfoPanel/TimeSlider: 0", ui);
        Assert.DoesNotContain("TrapInfoPanel", ui);

        Play.ClickPlot(3, 0);
        ui = Play.Show("FarmUI");
        Assert.Contains("TrapInfoPanel/TrapName: Whirl", ui);
        Assert.DoesNotContain("CropInfoPanel", ui);
        Play.NoErrors();
    }
}
