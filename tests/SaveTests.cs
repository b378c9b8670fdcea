using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>
/// J3 load a farm, J4 delete a save, and the main menu's error line after a failed load.
/// "Start again" is the start program's own boot on the same persistentDataPath.
/// </summary>
public class SaveTests
{
    [Fact]
    public void SaveAtDawn_QuitAndLoad_BringsTheFarmBack()
    {
        Random.InitState(5);
        Play.NewFarm("Clover", 2);
        // $85, a sale of 4 Good lettuces ($9 x 4 x 1.25 = $45) and a dog from the dev menu, a Whirl
        // trap on plot (5,0) upgraded once ($60), a radish on plot (4,0).
        Play.Dev("wait 0.1", "type MoneyInput 85", "set HarvestTypeInput 2", "set HarvestQualityInput 3",
            "type HarvestAmountInput 4", "type CritterCountInput 0", "ui DevMenu AddToBag", "type DogInput 1", "ui DevMenu ToggleAnimal 1",
            "ui DevMenu ChangeCritterCount");
        Play.Run("wait 0.1", "ui FarmUI ToggleWeeding");
        Play.ClickPlot(5, 0);
        Play.Run("wait 1");
        Play.ClickPlot(4, 0);
        Play.Run("wait 1", "ui FarmUI ToggleTinkering", "ui TrapButton(Clone)#1 SelectTrap");
        Play.ClickPlot(5, 0);
        Play.Run("wait 1", "ui FarmUI ToggleTinkering");
        Play.ClickPlot(5, 0);
        Play.Run("ui TrapInfoPanel Upgrade", "key Escape", "wait 0.1", "ui FarmUI ToggleTillEarth");
        Play.ClickPlot(4, 0);
        Play.Run("wait 1", "ui FarmUI TogglePlantCrop", "ui SeedButton(Clone)#0 SelectSeed");
        Play.ClickPlot(4, 0);
        Play.Run("wait 1");
        Assert.Equal(Enums.TRAPS.Whirl, Play.Plot(5, 0).Trap);
        Assert.Equal(Enums.CROPS.Radish, Play.Plot(4, 0).CropType);

        // The dawn saves.
        Play.Run("ui FarmUI SkipDay", "wait 0.5", "ui FarmUI SkipDay", "wait 60");
        Assert.Contains("SAVED!", Play.Show("FarmUI"));

        Play.Restart();
        Play.Run("ui MainMenu ToggleLoadGame");
        string slot = Play.Show("SaveSlotButton(Clone)#0");
        Assert.Contains("FarmName: Clover", slot);
        Assert.Contains("DayText: Day: 2", slot);
        Assert.Contains("MoneyText: $370", slot);
        Play.Run("ui SaveSlotButton#0 Interact", "wait 0.2", "ui FarmUI GetDayConfirmation");

        Assert.NotNull(FarmPlotManager.Instance);
        Assert.Equal(1, DayCycleManager.Instance.CurrentDay);
        Assert.True(DayCycleManager.Instance.IsDay);
        string hud = Play.Show("FarmUI");
        Assert.Contains("MoneyText: $370", hud);
        Assert.Contains("DayText: 2", hud);
        Assert.True(Play.Plot(4, 0).isPlanted);
        Assert.Equal(Enums.CROPS.Radish, Play.Plot(4, 0).CropType);
        Assert.Equal(Enums.TRAPS.Whirl, Play.Plot(5, 0).Trap);
        // The loaded trap works at its saved level 1 (issue 26): its blades wear level 1's material.
        Assert.Equal("Whirl_Blades_Level1", Play.Plot(5, 0).PlacedTrap.transform.GetChild(1).GetComponent<Renderer>().material.name);
        HarvestLedgerEntry sale = Inventory.HarvestLedger.Single();
        Assert.Equal(Enums.CROPS.Lettuce, sale.CropType);
        Assert.Equal(Enums.QUALITY_LEVEL.Good, sale.Quality);
        Assert.Equal(4, sale.Quantity);
        Assert.Equal(45, sale.SellPrice);
        Assert.Equal(2, Inventory.TrapInventory.Single(t => t.TrapType == Enums.TRAPS.Whirl && t.UpgradeLevel == 0).Count);
        Assert.NotNull(GameObject.Find("Dog0"));
        Play.NoErrors();
    }

    [Fact]
    public void DeleteASave_RemovesTheSlotFolderAndEmptiesTheSlot()
    {
        Play.NewFarm("Clover");
        string slotFolder = Path.Combine(Play.DataPath, "SaveSlot0");
        Assert.True(File.Exists(Path.Combine(slotFolder, "FarmData.dat")));

        Play.Restart();
        Play.Run("ui MainMenu ToggleLoadGame", "ui SaveSlotButton#0 Delete");
        Assert.Contains("Delete this farm?", Play.Show("ConfirmDeleteUI"));
        Play.Run("ui SaveSlotsMenu DeleteSave true");
        Assert.False(Directory.Exists(slotFolder));
        Assert.Contains("NewFarmText: EMPTY SLOT", Play.Show("SaveSlotButton(Clone)#0"));

        // The slot stays empty in the next run (SaveInfo.dat was rewritten).
        Play.Restart();
        Play.Run("ui MainMenu ToggleLoadGame");
        Assert.Contains("NewFarmText: EMPTY SLOT", Play.Show("SaveSlotButton(Clone)#0"));
        Assert.Contains("is not interactable", Play.Run("ui SaveSlotButton#0 Interact"));
        Play.NoErrors();
    }

    /// <summary>A save that cannot be read sends the player back to the main menu with the error line.</summary>
    [Fact]
    public void LoadingACorruptSave_ShowsTheErrorLineOnTheMainMenu()
    {
        Play.NewFarm("Clover");
        File.WriteAllText(Path.Combine(Play.DataPath, "SaveSlot0", "FarmData.dat"), "not a save");

        Play.Restart();
        string output = Play.Run("ui MainMenu ToggleLoadGame", "ui SaveSlotButton#0 Interact", "wait 0.2");
        Assert.Contains("Farm load error", output);
        Assert.Null(FarmPlotManager.Instance);
        Assert.NotNull(MainMenuController.Instance);
        Assert.Contains("ErrorText: An error occured. Could not load save slot.", Play.Show("MainMenu"));
        Play.NoErrors();
    }

    /// <summary>Issue 33: a save file holding an object of a type that saves do not hold fails to load, and the object is
    /// never made.</summary>
    [Fact]
    public void LoadingASaveHoldingAnotherType_ShowsTheErrorLine_AndDoesNotMakeIt()
    {
        Play.NewFarm("Clover");
        using (FileStream file = File.Create(Path.Combine(Play.DataPath, "SaveSlot0", "FarmData.dat")))
        {
            new BinaryFormatter().Serialize(file, new NotASave());
        }
        NotASave.Made = false;

        Play.Restart();
        string output = Play.Run("ui MainMenu ToggleLoadGame", "ui SaveSlotButton#0 Interact", "wait 0.2");
        Assert.Contains("is not part of a save", output);
        Assert.False(NotASave.Made);
        Assert.Contains("ErrorText: An error occured. Could not load save slot.", Play.Show("MainMenu"));
        Play.NoErrors();
    }

    [System.Serializable]
    public class NotASave
    {
        public static bool Made;

        [OnDeserialized]
        private void Deserialized(StreamingContext context)
        {
            Made = true;
        }
    }

    /// <summary>Issue 33: a save whose plot and fence grids are smaller than the farm (one row short) is saved at the
    /// farm's size at dawn, so a crop planted after loading it is there at the next load.</summary>
    [Fact]
    public void ASaveWithSmallerGrids_IsSavedAtTheFarmsSizeAtDawn()
    {
        Random.InitState(5);
        Play.NewFarm("Clover");
        string path = Path.Combine(Play.DataPath, "SaveSlot0", "FieldData.dat");
        FieldData field;
        using (FileStream file = File.OpenRead(path))
        {
            field = (FieldData)new BinaryFormatter().Deserialize(file);
        }
        field.farmPlots = field.farmPlots.Take(Constants.FARM_LENGTH - 1).ToArray();
        field.fencing = field.fencing.Take(Constants.FARM_LENGTH - 1).ToArray();
        using (FileStream file = File.Create(path))
        {
            new BinaryFormatter().Serialize(file, field);
        }

        Play.Restart();
        Play.Run("ui MainMenu ToggleLoadGame", "ui SaveSlotButton#0 Interact", "wait 0.2", "ui FarmUI GetDayConfirmation");
        Play.Dev("wait 0.1", "type CritterCountInput 0", "ui DevMenu ChangeCritterCount");
        Play.OnPlots("ToggleTillEarth", null, 4, 0);
        Play.OnPlots("TogglePlantCrop", "ui SeedButton(Clone)#0 SelectSeed", 4, 0);
        Play.Run("ui FarmUI SkipDay", "wait 0.5", "ui FarmUI SkipDay", "wait 60");
        Assert.Contains("SAVED!", Play.Show("FarmUI"));

        Play.Restart();
        Play.Run("ui MainMenu ToggleLoadGame", "ui SaveSlotButton#0 Interact", "wait 0.2", "ui FarmUI GetDayConfirmation");
        Assert.Equal(Enums.CROPS.Radish, Play.Plot(4, 0).CropType);
        Play.NoErrors();
    }

    /// <summary>Issue 33: after a load from the pause menu, planting takes the seed from the loaded inventory, not from
    /// the pack planted from before the load.</summary>
    [Fact]
    public void PlantingAfterALoad_TakesTheSeedFromTheLoadedInventory()
    {
        Play.NewFarm("Clover");
        Play.OnPlots("ToggleTillEarth", null, 4, 0);
        Play.OnPlots("TogglePlantCrop", "ui SeedButton(Clone)#0 SelectSeed", 4, 0);
        Assert.Equal(4, Inventory.GetSeed(Enums.CROPS.Radish).Count);

        Play.Run("ui FarmUI OpenPauseMenu", "ui PauseMenu ToggleLoadGame", "ui SaveSlotButton#0 Interact", "wait 0.2",
            "ui FarmUI GetDayConfirmation");
        Assert.Equal(5, Inventory.GetSeed(Enums.CROPS.Radish).Count);
        Play.OnPlots("ToggleTillEarth", null, 4, 0);
        Play.OnPlots("TogglePlantCrop", "ui SeedButton(Clone)#0 SelectSeed", 4, 0);
        Assert.Equal(Enums.CROPS.Radish, Play.Plot(4, 0).CropType);
        Assert.Equal(4, Inventory.GetSeed(Enums.CROPS.Radish).Count);
        Play.NoErrors();
    }
}
