/*
 * Starts a new farm from the main menu, checks its plot count and starting money, then tills and
 * plants plot (4, 0) by click, with the refusals for a missing seed and a distant plot.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewFarmFromMainMenu_TillsAndPlantsAPlotByClick()
    {
        Play.NewFarm();
        Assert.Equal(216, System.Linq.Enumerable.Count(EngineHost.All<FarmPlot>()));
        Assert.Contains("$300", Play.Show("FarmUI"));

        Play.Run("ui FarmUI ToggleTillEarth");
        Play.ClickPlot(4, 0);
        Play.Run("wait 1");
        Assert.True(Play.Plot(4, 0).isTilled);

        Play.Run("ui FarmUI TogglePlantCrop");
        // The refusal text may appear in the click's own output or in the FarmUI dump, so both are
        // joined before the check.
        Assert.Contains("No seed selected", Play.ClickPlot(4, 0) + Play.Show("FarmUI"));
        Play.Run("ui SeedButton(Clone)#0 SelectSeed");
        Play.ClickPlot(4, 0);
        Play.Run("wait 1");
        Assert.True(Play.Plot(4, 0).isPlanted);

        // Plot (4, 10) is expected to lie out of the player's reach.
        Play.ClickPlot(4, 10);
        Assert.Contains("Too far away", Play.Show("FarmUI"));
        Play.NoErrors();
    }
}
