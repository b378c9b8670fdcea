using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main, pause, help and dev menus and the tooltip, played through the start program's commands.
/// </summary>
public class MenuTests
{
    // The HUD clock's text, read while the HUD is hidden too.
    static string Clock()
    {
        return EngineHost.SceneObjects.First(go => go.name == "TimeText").GetComponent<TMPro.TMP_Text>().text;
    }

    // Credits and changelog share one place on the main menu; Exit ends the run.
    [Fact]
    public void MainMenuCredits_AreReplacedByTheChangelog_AndExitEndsTheRun()
    {
        Play.Boot();
        Play.Run("ui MainMenu ToggleCredits");
        Assert.Contains("CreditsMenu/Header: Credits", Play.Show("MainMenu"));

        Play.Run("ui MainMenu ToggleChangelog");
        Assert.Null(GameObject.Find("CreditsMenu"));
        Assert.Contains("ChangelogMenu/Version: Version " + Application.version, Play.Show("MainMenu"));

        Assert.False(EngineHost.QuitRequested);
        Play.Run("ui MainMenu ExitGame");
        Assert.True(EngineHost.QuitRequested);
        Assert.True(Commands.Ended);
        Play.NoErrors();
    }

    // Issue 35: New Game pressed on the new-game form closes it, and pressed again shows the save slots.
    [Fact]
    public void NewGameOnTheNewGameForm_ClosesIt_AndNewGameAgainShowsTheSlots()
    {
        Play.Boot();
        Play.Run("ui MainMenu ToggleNewGame", "ui SaveSlotButton#0 Interact", "ui MainMenu ToggleNewGame");
        Assert.Null(GameObject.Find("NewGameMenu"));
        Play.Run("ui MainMenu ToggleNewGame");
        Assert.NotNull(GameObject.Find("SaveSlotsMenu"));
        Play.Run("ui SaveSlotButton#0 Interact");
        Assert.NotNull(GameObject.Find("NewGameMenu"));
        Play.NoErrors();
    }

    // Issue 17: Escape on the help panel goes back to the paused main panel, not out of the menu.
    [Fact]
    public void EscapeOnTheHelpPanel_LeavesTheGamePausedOnTheMainPanel_AndEscapeAgainResumes()
    {
        Play.NewFarm();
        Play.Run("key Escape", "wait 0.1", "ui PauseMenu ToggleHelp");
        Assert.NotNull(GameObject.Find("HelpMenu"));
        Assert.Null(GameObject.Find("MainPanel"));

        Play.Run("key Escape", "wait 0.1");
        Assert.True(PauseMenuController.Instance.isOpen);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Global.isPaused);
        Assert.Contains("MainPanel/PauseTitle: Paused", Play.Show("PauseMenu"));
        Assert.Null(GameObject.Find("HelpMenu"));

        Play.Run("key Escape", "wait 0.1");
        string clock = Clock();
        Play.Run("wait 0.5");
        Assert.NotEqual(clock, Clock());
        Assert.False(PauseMenuController.Instance.isOpen);
        Assert.Null(GameObject.Find("MainPanel"));
        Play.NoErrors();
    }

    // The clock stands still while paused and runs after Resume; the main menu is reached only
    // through the confirmation.
    [Fact]
    public void PauseMenu_StopsTheClock_ResumeRunsIt_AndReturnToMainMenuAsksFirst()
    {
        Play.NewFarm();
        Play.Run("key Escape", "wait 0.1");
        string clock = Clock();
        Play.Run("wait 0.5");
        Assert.Equal(clock, Clock());

        // Resume calls the pause button's OpenPauseMenu, which shows the HUD again.
        Play.Run("ui FarmUI OpenPauseMenu", "wait 0.5");
        Assert.NotEqual(clock, Clock());
        Assert.False(Global.isPaused);
        Assert.Contains("HUD/TimeText", Play.Show("FarmUI"));

        Play.Run("key Escape", "wait 0.1", "ui PauseMenu ReturnToMainMenu");
        Assert.Contains("ConfirmText: Are you sure you want to return to the main menu?", Play.Show("PauseMenu"));
        Assert.NotNull(FarmPlotManager.Instance);

        Play.Run("ui PauseMenu Confirm true", "wait 0.1");
        Assert.NotNull(MainMenuController.Instance);
        Assert.Null(FarmPlotManager.Instance);
        Assert.Equal(1f, Time.timeScale);
        Play.NoErrors();
    }

    // Help topics fill the panel's header and text; a section's topic buttons fold away and back.
    [Fact]
    public void HelpMenu_ShowsTheTopicAsked_AndFoldsASectionAwayAndBack()
    {
        Play.NewFarm();
        Play.Run("key Escape", "wait 0.1", "ui PauseMenu ToggleHelp");
        Assert.Contains("PanelHeader: Tilling", Play.Show("HelpMenu"));

        Play.Run("ui HelpMenu ShowHelpMenu 9");
        string panel = Play.Show("HelpMenu");
        Assert.Contains("PanelHeader: Critters", panel);
        Assert.Contains("PanelDescription: At night critters come for your crops.", panel);

        Play.Run("ui HelpMenu ToggleButtonSection 1");
        Assert.Null(GameObject.Find("TrapsTopic"));
        Assert.NotNull(GameObject.Find("TillingTopic"));
        Play.Run("ui HelpMenu ToggleButtonSection 1");
        Assert.NotNull(GameObject.Find("TrapsTopic"));
        Play.NoErrors();
    }

    // A seed button's tooltip names its crop while hovered.
    [Fact]
    public void HoveringASeedButton_ShowsItsCropInTheTooltip_UntilThePointerLeaves()
    {
        Play.NewFarm();
        Play.Run("ui FarmUI TogglePlantCrop");
        Assert.Null(GameObject.Find("TooltipPanel"));

        Play.Run("hover SeedButton(Clone)#0");
        Assert.Contains("TooltipPanel/TooltipName: Radish", Play.Show("Tooltip"));

        Play.Run("hover -");
        Assert.Null(GameObject.Find("TooltipPanel"));
        Play.NoErrors();
    }

    // Dev menu: the date moves the HUD, the bag gets money and seeds, and the critter count sets
    // how many CRITTER_SPAWNED lines the night logs.
    [Fact]
    public void DevMenu_SetsTheDate_AddsMoneyAndSeeds_AndSetsTheNightsCritterCount()
    {
        Play.NewFarm("Dev", 1, logged: true);
        Random.InitState(1);
        int beans = Inventory.GetSeed(Enums.CROPS.GreenBean).Count;
        Play.Dev("type DayInput 8", "set SeasonInput 2", "type YearInput 2", "ui DevMenu SetDate",
            "type MoneyInput 50", "set SeedTypeInput " + ((int)Enums.CROPS.GreenBean - 1), "type SeedAmountInput 3", "ui DevMenu AddToBag",
            "type CritterCountInput 2", "ui DevMenu ChangeCritterCount");

        string hud = Play.Show("FarmUI/HUD");
        Assert.Contains("DayText: 8", hud);
        Assert.Contains("SeasonText: Autumn", hud);
        Assert.Contains("YearText: 2", hud);
        Assert.Contains("MoneyText: $350", hud);
        Assert.Equal(beans + 3, Inventory.GetSeed(Enums.CROPS.GreenBean).Count);

        string[] log = null;
        Play.InDataFolder(delegate
        {
            Play.Run("ui FarmUI SkipDay", "wait 1.5", "ui FarmUI SkipDay", "wait 20");
            log = File.ReadAllLines(Path.Combine("Logs", "Dev.txt"));
        });
        Assert.True(DayCycleManager.Instance.IsDay);
        Assert.Equal(2, log.Count(l => l.Contains("CRITTER_SPAWNED")));
        Play.NoErrors();
    }
}
