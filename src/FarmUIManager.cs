/*
 * Drives the farm scene's on-screen interface by copying game state into widgets: each frame
 * Update reads time, critter count, repair resources, water, energy and money from
 * DayCycleManager, CrittersManager, GameManager and Inventory and writes them into texts and
 * sliders. The Toggle methods ask GameManager.SelectAction for a change, then read SelectedAction
 * back to decide whether their panel is shown, so the panel always follows the state GameManager
 * settles on. Other game code pushes changes in through UpdateInfos, ShowPlotInfo,
 * SetPlotTextValue and the Refresh methods, reaching the one live component through the static
 * Instance. Escape and CloseAllMenus unwind open views in a fixed priority order, and the day
 * confirmation pair freezes and resumes time through Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;

/// <summary>
/// this does what the name says, manages the UI in the farm scene.
/// </summary>
public class FarmUIManager: MonoBehaviour
{
    // Singleton instance, implemented because we have 1 UI.
    private static FarmUIManager instance;
    /// <summary>
    /// Root of the heads-up display, shown or hidden only through ToggleHUD; both pause paths hide
    /// it while the pause menu reports itself open.
    /// </summary>
    [SerializeField]
    private GameObject HUD;
    /// <summary>
    /// Shown together with Time.timeScale set to 0 by WaitForDayConfirmation, and hidden again by
    /// GetDayConfirmation.
    /// </summary>
    [SerializeField]
    private GameObject ConfirmDayStart; // Pop-up thing to wait for comfirmation

    // Misc Displays
    [SerializeField]
    private GameObject plotSelectionLine;

    // Text stuff
    [Header("Display Texts")]
    [SerializeField]
    private TextMeshProUGUI displayText; // A general display
    /// <summary>
    /// Filled each frame only at night; DayUIToggle blanks and hides it once day begins.
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI critterText; // Critter counter display
    /// <summary>
    /// Written with a "$" prefix from Update, ToggleShop and UpdateInfos, so all three must keep
    /// the same format.
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI moneyText; // Current money display
    /// <summary>
    /// Shown for five seconds by the GameSaved coroutine.
    /// </summary>
    [SerializeField]
    private GameObject savedText;
    /// <summary>
    /// Template only: InvalidAction clones it once per message, and the template itself is never
    /// placed or shown by this class.
    /// </summary>
    [SerializeField]
    private ScrollingText invalidText; // Invalid action
    /// <summary>
    /// Template cloned by ScrollingText, in the same way invalidText is cloned by InvalidAction.
    /// </summary>
    [SerializeField]
    private ScrollingText scrollText; // ScrollingText

    // Sliders for energy, day cycle, and watering
    [Header("Time Display")]

    [SerializeField]
    private TextMeshProUGUI timeText;
    /// <summary>
    /// Unlike the time text, the day, year and season texts are not touched in Update; they change
    /// only when UpdateInfos is called.
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI dayText;
    [SerializeField]
    private TextMeshProUGUI yearText;
    [SerializeField]
    private TextMeshProUGUI seasonText;
    [Header("Slider Contents")]
    [SerializeField]
    private Transform plotTextContent;
    /// <summary>
    /// Handed out through PlotSliderContent; this class never adds children to it itself.
    /// </summary>
    [SerializeField]
    private Transform plotSliderContent;
    [SerializeField]
    private Transform trapSliderContent;
    /// <summary>
    /// Its maxValue is set to DAILY_ENERGY in Awake, so the raw Inventory.Energy value can be
    /// assigned without scaling.
    /// </summary>
    [SerializeField]
    private Slider energySlider;

    // Button Rows
    [Header("Button Rows")]
    [SerializeField]
    private GameObject mainButtons; // Horizontal grouping for action buttons
    /// <summary>
    /// The nine action images are reset to actionButtonNormal by HighlightAction, and only the one
    /// matching SelectedAction gets actionButtonHighlight.
    /// </summary>
    [SerializeField]
    private Image tillAction;
    [SerializeField]
    private Image seedAction;
    [SerializeField]
    private Image waterAction;
    [SerializeField]
    private Image fertilizeAction;
    [SerializeField]
    private Image harvestAction;
    [SerializeField]
    private Image weedAction;
    [SerializeField]
    private Image tinkerAction;
    [SerializeField]
    private Image repairAction;
    [SerializeField]
    private Image fenceAction;
    // Labels for action bar
    [SerializeField]
    private GameObject tillLabel;
    /// <summary>
    /// Like tillLabel, each label is hidden by HighlightAction, and only the label for the selected
    /// action is shown again.
    /// </summary>
    [SerializeField]
    private GameObject seedLabel;
    [SerializeField]
    private GameObject waterLabel;
    [SerializeField]
    private GameObject fertilizeLabel;
    [SerializeField]
    private GameObject harvestLabel;
    [SerializeField]
    private GameObject weedLabel;
    [SerializeField]
    private GameObject tinkerLabel;
    [SerializeField]
    private GameObject repairLabel;
    [SerializeField]
    private GameObject fenceLabel;

    // Seed/Shovel etc Selection
    [Header("Planting")]
    [SerializeField]
    private SeedInventoryMenu seedsMenu;
    /// <summary>
    /// Filled from a FarmPlot by ShowPlotInfo and UpdatePlotInfo; whenever one of those methods
    /// shows it, trapInfoPanel is hidden first.
    /// </summary>
    [SerializeField]
    private CropInfoPanel cropInfoPanel;

    // Watering
    [Header("Watering")]
    [SerializeField]
    private Slider waterSlider; // Slider for the amount of water
    /// <summary>
    /// Recoloured by WaterRefillable, switching between the two colours below.
    /// </summary>
    [SerializeField]
    private Image waterSliderBorder;
    [SerializeField]
    private Color32 waterBorderDefaultColor;
    [SerializeField]
    private Color32 waterBorderRefillColor;

    // Fertilizer
    [Header("Fertilizer")]
    [SerializeField]
    private GameObject fertilizerPanel;
    /// <summary>
    /// Indexed by position: 0 is Nitrogen, 1 is Phosphorus and 2 is Potassium in SelectFertilizer,
    /// so the array needs at least three entries.
    /// </summary>
    [SerializeField]
    private Image[] fertilizerButtons;
    /// <summary>
    /// Uses the same order as fertilizerButtons; UpdateFertilizerCounts writes indices 0 to 2.
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI[] fertilizerCount;

    // Harvesting
    [Header("Harvesting")]
    [SerializeField]
    private HarvestInventoryMenu harvestMenu;

    // Tinkering
    [Header("Tinkering")]
    [SerializeField]
    private TrapInventoryMenu trapsMenu;
    /// <summary>
    /// Filled from a FarmPlot that holds a trap; it is shown in place of cropInfoPanel, never
    /// alongside it through ShowPlotInfo.
    /// </summary>
    [SerializeField]
    private TrapInfoPanel trapInfoPanel;

    // Repairing
    [Header("Repairing")]
    [SerializeField]
    private GameObject repairInventoryPanel;
    /// <summary>
    /// Refreshed every frame only while Repairing is the selected action, and otherwise only by
    /// RefreshRepairResources.
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI oilText;
    [SerializeField]
    private TextMeshProUGUI partsText;

    // Fencing
    [Header("Fencing")]
    [SerializeField]
    private GameObject fencingMenu;

    // Action Sprites
    [Header("Sprite Swaps")]
    [SerializeField]
    private Sprite actionButtonNormal;
    /// <summary>
    /// Action images switch between these two sprites; the square pair below is used only for the
    /// fertilizer buttons.
    /// </summary>
    [SerializeField]
    private Sprite actionButtonHighlight;
    [SerializeField]
    private Sprite squareButtonNormal;
    [SerializeField]
    private Sprite squareButtonHighlight;

    // 2D Array for farm plot text objects
    private TextMeshProUGUI[,] plotTexts;


    // Property for singleton
    public static FarmUIManager Instance {
        // Assigned in Awake; it is null before the first Awake runs and again after Deactivate.
        get { return instance; }
    }

    public Transform PlotSliderContent {
        // Read-only access to the serialized container, so callers can parent objects under it
        // without touching the field.
        get { return plotSliderContent; }
    }

    public Transform TrapSliderContent {
        get { return trapSliderContent; }
    }


    /// <summary>
    /// Keeps the first FarmUIManager as Instance, and sizes the energy slider and the plot text
    /// grid.
    /// </summary>
    private void Awake()
    {
        // Singleton organization
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            // A second copy destroys its own GameObject, so Instance keeps pointing at the first
            // component.
            Destroy(gameObject);
        }

        energySlider.maxValue = Constants.DAILY_ENERGY; // Used to be maxEnergy, switched to Constants
        // Indexed [x, y] with x below FARM_LENGTH and y below FARM_WIDTH; slots stay null until
        // AssignPlotText fills them.
        plotTexts = new TextMeshProUGUI[Constants.FARM_LENGTH, Constants.FARM_WIDTH];
    }

    private void Update()
    {
        // Update slider values on update
        // Time Display
        if (!Global.isPaused) {
            // TimeOfDay is read as fractional hours, so 13.25 means a quarter past one in the
            // afternoon.
            if (!Settings.UseMilitaryTime) {
                string amOrPm = " AM";

                // Any time from 12.0 upward divides to 1 or more, so noon and later read as PM.
                if ((DayCycleManager.Instance.TimeOfDay / 12) >= 1) {
                    amOrPm = " PM";
                }
                
                // The hour is wrapped to the 12-hour clock: 13.25 % 12 gives 1, and both 0.x and
                // 12.x give 0, which the next check turns into 12.
                int displayHour = (int)(DayCycleManager.Instance.TimeOfDay % 12);
                if (displayHour == 0) {
                    displayHour = 12;
                }

                // Turn time of day into minues and then convert to hours and minutes.
                int remainingMins = (int)((DayCycleManager.Instance.TimeOfDay * 100 % 100 / 100) * 60);
                // remainingMins keeps only the fraction of the hour and scales it to minutes:
                // 8.125 gives 812.5 % 100 = 12.5, then 0.125 * 60 = 7.5, truncated to 7, which is
                // padded to "8:07 AM".
                if (remainingMins < 10) {
                    timeText.text = displayHour.ToString() + ":0" + remainingMins.ToString() + amOrPm;
                } else {
                    timeText.text = displayHour.ToString() + ":" + remainingMins.ToString() + amOrPm;
                }
            } else {
                // In 24-hour mode the whole part of TimeOfDay is used directly, with no wrap and
                // no padding on the hour, so 13.25 shows as "13:15".
                int displayHour = (int)(DayCycleManager.Instance.TimeOfDay);
                
                // Turn time of day into minues and then convert to hours and minutes.
                int remainingMins = (int)((DayCycleManager.Instance.TimeOfDay * 100 % 100 / 100) * 60);
                if (remainingMins < 10) {
                    timeText.text = displayHour.ToString() + ":0" + remainingMins.ToString();
                } else {
                    timeText.text = displayHour.ToString() + ":" + remainingMins.ToString();
                }
            }
        }

        // The critter count is refreshed only at night; during the day DayUIToggle keeps this text
        // hidden.
        if (!DayCycleManager.Instance.IsDay) {
            critterText.text = "Remaining Critters: " + CrittersManager.Instance.RemainingCritters;
        }

        // Repair Resources
        if (GameManager.Instance.SelectedAction == Enums.ACTIONS.Repairing) {
            // Oil and parts are polled only while repairing, which is when repairInventoryPanel
            // can be shown.
            oilText.text = Inventory.Oil.ToString();
            partsText.text = Inventory.Parts.ToString();
        }

        // Watering
        waterSlider.value = ((float)Inventory.Water / Constants.MAX_WATER);

        // The water slider above gets Water divided by MAX_WATER, which puts a full tank at 1.
        // Energy is assigned raw because Awake matched the slider's maxValue to DAILY_ENERGY.
        energySlider.value = Inventory.Energy;
        moneyText.text = "$" + Inventory.Money;

    }

    /// <summary>
    /// Updates the menu's own highlight first, then records the choice in GameManager.
    /// </summary>
    public void SelectSeed(Enums.CROPS seedType) {
        seedsMenu.SelectSeed(seedType);
        GameManager.Instance.SelectSeed(seedType);
    }

    /// <summary>
    /// A null trap is shown in the menu as TRAPS.None at level 0, while GameManager still receives
    /// the null itself.
    /// </summary>
    public void SelectTrap(TrapInfo trap) {
        if (trap != null)
        {
            trapsMenu.SelectTrap(trap.TrapType, trap.UpgradeLevel);
        }
        else
        {
            trapsMenu.SelectTrap(Enums.TRAPS.None, 0);
        }
        GameManager.Instance.SelectTrap(trap);
    }

    // Takes in an integer corresponding to the enumeration FERTILIZER to select which fertilizer to use.
    public void SelectFertilizer(int fertIndex) {
        // Set the buttons to normal;
        for (int i=0; i<fertilizerButtons.Length; ++i) {
            // All buttons are reset first so that only one stays highlighted; an index that
            // matches no case leaves all of them normal.
            fertilizerButtons[i].sprite = squareButtonNormal;
        }

        // Highlight the button we selected
        switch (fertIndex)
        {
            case (int)Enums.FERTILIZER.Nitrogen:
                fertilizerButtons[0].sprite = squareButtonHighlight;
                break;
            case (int)Enums.FERTILIZER.Phosphorus:
                fertilizerButtons[1].sprite = squareButtonHighlight;
                break;
            case (int)Enums.FERTILIZER.Potassium:
                fertilizerButtons[2].sprite = squareButtonHighlight;
                break;
        }

        // The raw index is cast and forwarded even when no button matched it.
        GameManager.Instance.SelectFertilizer((Enums.FERTILIZER)fertIndex);
    }

    /// All of these Toggle methods are on the action buttons.

    public void ToggleTillEarth() {
        // Whether this selects or clears tilling is decided entirely inside
        // GameManager.SelectAction.
        GameManager.Instance.SelectAction(Enums.ACTIONS.Tilling);
    }

    public void TogglePlantCrop() {
        GameManager.Instance.SelectAction(Enums.ACTIONS.Planting);
        // SelectedAction is read back after the call, so a press that clears the action also hides
        // the menu.
        if (GameManager.Instance.SelectedAction == Enums.ACTIONS.Planting) {
            // The menu is refreshed before it is shown, so its entries match the inventory when it
            // appears.
            seedsMenu.RefreshMenu();
            seedsMenu.gameObject.SetActive(true);
        } else {
            seedsMenu.gameObject.SetActive(false);
        }
    }

    public void ToggleWaterCrop() {
        GameManager.Instance.SelectAction(Enums.ACTIONS.Watering);
        if (GameManager.Instance.SelectedAction == Enums.ACTIONS.Watering) {
            waterSlider.gameObject.SetActive(true);
        } else {
            waterSlider.gameObject.SetActive(false);
        }
    }

    public void ToggleFertilizeCrop() {
        GameManager.Instance.SelectAction(Enums.ACTIONS.Ferilizing);
        if (GameManager.Instance.SelectedAction == Enums.ACTIONS.Ferilizing) {
            // Counts are written before the panel becomes visible, so stale numbers are never
            // shown.
            UpdateFertilizerCounts();
            fertilizerPanel.SetActive(true);
        } else {
            fertilizerPanel.SetActive(false);
        }
    }

    public void ToggleHarvestCrop() {
        // No panel is opened here; harvestMenu is only ever closed by this class, in ToggleMenus
        // and through CloseAllMenus's checks.
        GameManager.Instance.SelectAction(Enums.ACTIONS.Harvesting);
    }

    public void ToggleWeeding() {
        GameManager.Instance.SelectAction(Enums.ACTIONS.Weeding);
    }

    public void ToggleTinkering() {
        GameManager.Instance.SelectAction(Enums.ACTIONS.Tinkering);
        if (GameManager.Instance.SelectedAction == Enums.ACTIONS.Tinkering) {
            // The trap list is rebuilt before it is shown, as with the seed menu.
            trapsMenu.RefreshMenu();
            trapsMenu.gameObject.SetActive(true);
        } else {
            trapsMenu.gameObject.SetActive(false);
        }
    }

    public void ToggleRepairing() {
        GameManager.Instance.SelectAction(Enums.ACTIONS.Repairing);
        if (GameManager.Instance.SelectedAction == Enums.ACTIONS.Repairing) {
            repairInventoryPanel.SetActive(true);
        } else {
            repairInventoryPanel.SetActive(false);
        }
    }

    public void ToggleFencing() {
        GameManager.Instance.SelectAction(Enums.ACTIONS.Fencing);
        if (GameManager.Instance.SelectedAction == Enums.ACTIONS.Fencing) {
            fencingMenu.SetActive(true);
        } else {
            fencingMenu.SetActive(false);
        }
    }

    /// <summary>
    /// The text is always assigned, but a null or empty string hides the display instead of showing
    /// a blank box.
    /// </summary>
    public void SetDisplayText(string s) {
        displayText.text = s;
        if (string.IsNullOrEmpty(s)) {
            displayText.gameObject.SetActive(false);
        } else {
            displayText.gameObject.SetActive(true);
        }
    }

    public void ToggleShop() {
        // Money is rewritten at once, and hovering is turned off before the farmhouse menu is
        // toggled.
        moneyText.text = "$" + Inventory.Money;
        GameManager.Instance.TurnOffHovering();
        FarmhouseMenuManager.Instance.ToggleMenu();
    }

    // Pause (Escape) Button
    public void OpenPauseMenu() {
        GameManager.Instance.TurnOffHovering();
        PauseMenuController.Instance.ToggleMenu();
        // The HUD takes the opposite of the pause menu's isOpen, read after the toggle, so opening
        // pause hides it and closing pause restores it.
        ToggleHUD(!PauseMenuController.Instance.isOpen);
    }

    public void RefreshSeedMenu() {
        // The menu is rebuilt first; after that the selected seed is cleared to CROPS.None when
        // the inventory has no entry for it or its count has reached 0.
        seedsMenu.RefreshMenu();

        // Deselect the keyboard item if it depleted during selection
        if (Inventory.GetSeed(GameManager.Instance.SelectedSeed) == null || Inventory.GetSeed(GameManager.Instance.SelectedSeed).Count == 0)
        {
            GameManager.Instance.SelectSeed(Enums.CROPS.None);
        }
    }

    public void RefreshHarvestMenu() {
        harvestMenu.RefreshMenu();
    }

    public void RefreshTrapMenu() {
        // The trap menu is rebuilt; when GameManager already holds no trap, the null selection is
        // sent to it again.
        trapsMenu.RefreshMenu();
        
        // Deselect the keyboard item if it depleted during selection
        if (GameManager.Instance.SelectedTrap == null) {
            GameManager.Instance.SelectTrap(null);
        }
    }

    /// <summary>
    /// Rebuilds the trap menu as well as rewriting the oil and parts counts.
    /// </summary>
    public void RefreshRepairResources() {
        trapsMenu.RefreshMenu();
        oilText.text = Inventory.Oil.ToString();
        partsText.text = Inventory.Parts.ToString();
    }

    public void UpdateFertilizerCounts() {
        // Slots 0, 1 and 2 take nitrogen, phosphorus and potassium, matching the order used in
        // SelectFertilizer.
        fertilizerCount[0].text = Inventory.NitFertilizer.ToString();
        fertilizerCount[1].text = Inventory.PhoFertilizer.ToString();
        fertilizerCount[2].text = Inventory.PotFertilizer.ToString();
    }

    public void WaterRefillable(bool isInZone) {
        // True shows the refill colour on the water border; false restores the default colour.
        if (isInZone) {
            waterSliderBorder.color = waterBorderRefillColor;
        } else {
            waterSliderBorder.color = waterBorderDefaultColor;
        }
    }

    public void UpdateInfos() {
        // CurrentDay counts from 0 and a year is four seasons long. With DAYS_PER_SEASON of 10 and
        // CurrentDay 57: the year is 57 / 40 + 1 = 2; the day is 57 % 40 = 17, then 17 % 10 + 1 =
        // 8; and the season index below is 17 / 10 = 1.
        int curYear = (DayCycleManager.Instance.CurrentDay / (Constants.DAYS_PER_SEASON * 4)) + 1;
        yearText.text = curYear.ToString();

        int curDay = DayCycleManager.Instance.CurrentDay % (Constants.DAYS_PER_SEASON * 4);
        curDay = curDay % Constants.DAYS_PER_SEASON + 1;
        dayText.text = curDay.ToString();

        int season = DayCycleManager.Instance.CurrentDay % (Constants.DAYS_PER_SEASON * 4);
        season /= Constants.DAYS_PER_SEASON;

        string s = "";

        // The season index, 0 to 3, is matched against the integer values of Enums.SEASON.
        switch (season)
        {
            case (int) Enums.SEASON.Spring:
                s += "Spring";
                break;
            case (int) Enums.SEASON.Summer:
                s += "Summer";
                break;
            case (int) Enums.SEASON.Autumn:
                s += "Autumn";
                break;
            case (int) Enums.SEASON.Winter:
                s += "Winter";
                break;
            default:
                // Reached only when an index in 0 to 3 has no matching SEASON value.
                s += "Season Error";
                break;
        }

        seasonText.text = s;

        // Energy and money are also refreshed here, so they are up to date even before the next
        // Update runs.
        energySlider.value = Inventory.Energy;
        moneyText.text = "$" + Inventory.Money;
    }

    // Tell the player that they can't do an action.
    public void InvalidAction(string message) {
        // Each call makes a new copy of the template, parents it under this object's
        // RectTransform, moves it to the mouse position, and only then sets its text.
        ScrollingText textCopy = Instantiate(invalidText);
        // Set copy's parent to canvas
        RectTransform textRect = textCopy.GetComponent<RectTransform>();
        // The parent setter keeps the copy's world position; the position is then overwritten
        // below.
        textRect.parent = GetComponent<RectTransform>();

        if (textRect != null) {
            Vector3 v3 = Input.mousePosition;

            v3.z = 1;

            textRect.position = v3;
        }

        // The message goes onto the copy, never onto the invalidText template.
        textCopy.SetText(message);
    }
    // For items that "collect" and move to inventory
    public void ScrollingText(string message) {
        // Same steps as InvalidAction, but cloned from the scrollText template.
        ScrollingText textCopy = Instantiate(scrollText);
        // Set copy's parent to canvas
        RectTransform textRect = textCopy.GetComponent<RectTransform>();
        textRect.parent = GetComponent<RectTransform>();

        if (textRect != null) {
            Vector3 v3 = Input.mousePosition;

            v3.z = 1;

            textRect.position = v3;
        }

        textCopy.SetText(message);
    }

    /// <summary>
    /// Crop info takes priority over trap info. Each shown branch hides the other panel and moves
    /// the selection line to the plot plus SELECT_LINE_OFFSET; a plot with neither a crop nor a
    /// trap hides both panels and the line.
    /// </summary>
    public void ShowPlotInfo(FarmPlot plot) {
        if (plot.CropType != Enums.CROPS.None) {
            trapInfoPanel.gameObject.SetActive(false); // close the other info panel to avoid confusion

            // update and enable line
            plotSelectionLine.transform.position = plot.transform.position + Constants.SELECT_LINE_OFFSET;
            plotSelectionLine.SetActive(true);

            cropInfoPanel.SetValues(plot);
            cropInfoPanel.gameObject.SetActive(true);
        } else if (plot.Trap != Enums.TRAPS.None) {
            cropInfoPanel.gameObject.SetActive(false); // close the other info panel to avoid confusion

            // update and enable line
            plotSelectionLine.transform.position = plot.transform.position + Constants.SELECT_LINE_OFFSET;
            plotSelectionLine.SetActive(true);
                        
            trapInfoPanel.SetValues(plot);
            trapInfoPanel.gameObject.SetActive(true);
        } else {
            cropInfoPanel.gameObject.SetActive(false);
            trapInfoPanel.gameObject.SetActive(false);
            plotSelectionLine.SetActive(false);
        }
    }

    public void UpdatePlotInfo(FarmPlot plot) {
        // Only refreshes a panel when the selected action relates to it: None, Planting or
        // Harvesting for crops, and None, Tinkering or Repairing for traps. Unlike ShowPlotInfo,
        // it never moves the selection line and never hides anything for an empty plot.
        if (plot.CropType != Enums.CROPS.None) {
            if ((GameManager.Instance.SelectedAction == Enums.ACTIONS.None) ||
                (GameManager.Instance.SelectedAction == Enums.ACTIONS.Planting) ||
                (GameManager.Instance.SelectedAction == Enums.ACTIONS.Harvesting)) {
                trapInfoPanel.gameObject.SetActive(false);
                cropInfoPanel.SetValues(plot);
                cropInfoPanel.gameObject.SetActive(true);
            }
        } else if (plot.Trap != Enums.TRAPS.None) {
            if ((GameManager.Instance.SelectedAction == Enums.ACTIONS.None) ||
                (GameManager.Instance.SelectedAction == Enums.ACTIONS.Tinkering) ||
                (GameManager.Instance.SelectedAction == Enums.ACTIONS.Repairing)) {
                cropInfoPanel.gameObject.SetActive(false);
                trapInfoPanel.SetValues(plot);
                trapInfoPanel.gameObject.SetActive(true);
            }
        }
    }

    // Toggles off menu other than the input (to prevent some overlap)
    public void ToggleMenus(bool on) {
        // Used to toggle self on/off, but due to toggles instead
        // of buttons with on/off images, there was conflicts
        // between the menus and their buttons
        if (on) {
            // With on true, every panel not tied to the current action is closed; cropInfoPanel
            // and the selection line are left as they are.
            if (GameManager.Instance.SelectedAction != Enums.ACTIONS.Planting) {
                seedsMenu.gameObject.SetActive(false);
            }

            if (GameManager.Instance.SelectedAction != Enums.ACTIONS.Watering) {
                waterSlider.gameObject.SetActive(false);
            }

            if (GameManager.Instance.SelectedAction != Enums.ACTIONS.Ferilizing) {
                fertilizerPanel.SetActive(false);
            }

            if (GameManager.Instance.SelectedAction != Enums.ACTIONS.Harvesting) {
                harvestMenu.gameObject.SetActive(false);
            }

            if (GameManager.Instance.SelectedAction != Enums.ACTIONS.Tinkering) {
                trapsMenu.gameObject.SetActive(false);
                trapInfoPanel.gameObject.SetActive(false);
            }

            if (GameManager.Instance.SelectedAction != Enums.ACTIONS.Repairing) {
                repairInventoryPanel.SetActive(false);
            }

            if (GameManager.Instance.SelectedAction != Enums.ACTIONS.Fencing) {
                fencingMenu.SetActive(false);
            }
        } else {
            // With on false, everything is closed, including both info panels and the selection
            // line.
            seedsMenu.gameObject.SetActive(false);
            harvestMenu.gameObject.SetActive(false);
            trapsMenu.gameObject.SetActive(false);
            repairInventoryPanel.SetActive(false);
            trapInfoPanel.gameObject.SetActive(false);
            cropInfoPanel.gameObject.SetActive(false);
            fertilizerPanel.SetActive(false);
            fencingMenu.gameObject.SetActive(false);
            plotSelectionLine.SetActive(false);
            waterSlider.gameObject.SetActive(false);
            // The line is also moved to y = -10, so it is out of view even if something shows it
            // again before repositioning it.
            plotSelectionLine.transform.position = new Vector3(0, -10, 0); // off screen
        }
    }

    // Highlighting the selected action
    // Highlights the correct square and also shows the label for what action is being done
    public void HighlightAction() {
        // Set default
        tillAction.sprite = actionButtonNormal;
        // Together with tillAction above, all nine images and labels are reset before the switch,
        // so a previous highlight never lingers; ACTIONS.None matches no case and leaves
        // everything plain.
        seedAction.sprite = actionButtonNormal;
        waterAction.sprite = actionButtonNormal;
        fertilizeAction.sprite = actionButtonNormal;
        harvestAction.sprite = actionButtonNormal;
        weedAction.sprite = actionButtonNormal;
        tinkerAction.sprite = actionButtonNormal;
        repairAction.sprite = actionButtonNormal;
        fenceAction.sprite = actionButtonNormal;

        // Set labels to default
        tillLabel.SetActive(false);
        seedLabel.SetActive(false);
        waterLabel.SetActive(false);
        fertilizeLabel.SetActive(false);
        harvestLabel.SetActive(false);
        weedLabel.SetActive(false);
        tinkerLabel.SetActive(false);
        repairLabel.SetActive(false);
        fenceLabel.SetActive(false);

        // Highlight selected action
        switch (GameManager.Instance.SelectedAction) {
            case (Enums.ACTIONS.Tilling):
                tillAction.sprite = actionButtonHighlight;
                tillLabel.SetActive(true);
                break;
            case (Enums.ACTIONS.Planting):
                seedAction.sprite = actionButtonHighlight;
                seedLabel.SetActive(true);
                break;
            case (Enums.ACTIONS.Watering):
                waterAction.sprite = actionButtonHighlight;
                waterLabel.SetActive(true);
                break;
            case (Enums.ACTIONS.Ferilizing):
                fertilizeAction.sprite = actionButtonHighlight;
                fertilizeLabel.SetActive(true);
                break;
            case (Enums.ACTIONS.Harvesting):
                harvestAction.sprite = actionButtonHighlight;
                harvestLabel.SetActive(true);
                break;
            case (Enums.ACTIONS.Weeding):
                weedAction.sprite = actionButtonHighlight;
                weedLabel.SetActive(true);
                break;
            case (Enums.ACTIONS.Tinkering):
                tinkerAction.sprite = actionButtonHighlight;
                tinkerLabel.SetActive(true);
                break;
            case (Enums.ACTIONS.Repairing):
                repairAction.sprite = actionButtonHighlight;
                repairLabel.SetActive(true);
                break;
            case (Enums.ACTIONS.Fencing):
                fenceAction.sprite = actionButtonHighlight;
                fenceLabel.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Only shows or hides the HUD root; the state of the menus inside it is left unchanged.
    /// </summary>
    public void ToggleHUD(bool toggle) {
        HUD.SetActive(toggle);
    }

    // Escape closes menus
    public void CloseAllMenus() {
        // Close the shop
        while (FarmhouseMenuManager.Instance.IsOpen) {
            // ToggleMenu is called again for as long as IsOpen reports the shop open.
            FarmhouseMenuManager.Instance.ToggleMenu();
        }

        if (seedsMenu.gameObject.activeSelf) {
            // Only the first open menu, checked in the order seeds, harvest, traps, repair, has
            // its action passed to SelectAction; when none is open, hovering is turned off
            // instead.
            GameManager.Instance.SelectAction(Enums.ACTIONS.Planting);
        } else if (harvestMenu.gameObject.activeSelf) {
            GameManager.Instance.SelectAction(Enums.ACTIONS.Harvesting);
        } else if (trapsMenu.gameObject.activeSelf) {
            GameManager.Instance.SelectAction(Enums.ACTIONS.Tinkering);
        } else if (repairInventoryPanel.activeSelf) {
            GameManager.Instance.SelectAction(Enums.ACTIONS.Repairing);
        } else {
            GameManager.Instance.TurnOffHovering();
        }

        // Selection Line and Info Panels to be disabled
        if (cropInfoPanel.gameObject.activeSelf) {
            // The selection line is hidden together with whichever info panel was open.
            cropInfoPanel.gameObject.SetActive(false);
            plotSelectionLine.SetActive(false);
        }
        
        if (trapInfoPanel.gameObject.activeSelf) {
            trapInfoPanel.gameObject.SetActive(false);
            plotSelectionLine.SetActive(false);
        }
        
        // Runs last, so the main buttons and critter text match day or night whatever was closed
        // before.
        DayUIToggle();
    }

    public void AssignPlotText(GameObject textObject, int x, int y) {
        // Coordinates outside the farm are ignored, and the text object is then neither stored nor
        // reparented.
        if (!Constants.IsInBounds(x, y)) {
            return;
        }

        // Put reference in proper area of array
        plotTexts[x, y] = textObject.GetComponent<TextMeshProUGUI>();
        // We don't need to null check since we just assigned it
        plotTexts[x, y].text = "";
        // Parent it to the content
        textObject.transform.SetParent(plotTextContent);
    }

    /// <summary>
    /// Out-of-range coordinates are ignored; the Unity object check then skips slots AssignPlotText
    /// never filled.
    /// </summary>
    public void SetPlotTextValue(string text, int x, int y) {
        if (!Constants.IsInBounds(x, y)) {
            return;
        }

        if (plotTexts[x, y]) {
            plotTexts[x, y].text = text;
        }
    }
    
    // Speed up the day (Space)
    public void SkipDay() {
        // Ignored while Global.isPaused is set; by day it skips to night, and by night it speeds
        // up toward day.
        if (!Global.isPaused) {
            if (DayCycleManager.Instance.IsDay) {
                DayCycleManager.Instance.SkipToNight();
            } else {
                DayCycleManager.Instance.SpeedToDay();
            }
        }
    }

    // Pauses the game and shows the confirm panel.
    public void WaitForDayConfirmation() {
        // Freezes scaled time but leaves Global.isPaused as it is; GetDayConfirmation later clears
        // that flag.
        ConfirmDayStart.SetActive(true);
        Time.timeScale = 0;
    }

    // Gets rid of the confirm panel, resuming the game.
    public void GetDayConfirmation() {
        ConfirmDayStart.SetActive(false);
        // Restores normal speed and clears the pause flag, so Update's clock display and SkipDay
        // work again.
        Time.timeScale = 1;
        Global.isPaused = false;
    }

    // Turn UI elements on/off depending on day/night
    private void DayUIToggle() {
        // Day shows the action buttons and hides a blanked critter text; night hides the buttons
        // and shows the critter text.
        if (DayCycleManager.Instance.IsDay) {
            // When day starts
            // Remove Critter Text
            critterText.text = "";
            
            mainButtons.SetActive(true);
            critterText.gameObject.SetActive(false);
        } else {
            mainButtons.SetActive(false);
            critterText.gameObject.SetActive(true);
        }
    }

    // For the button
    public void Escape() {
        // Undoes one thing per call, in priority order: camera follow, then the shop, then the
        // trap info panel, then the crop info panel, then the selected action. Only when none of
        // these applies does it toggle the pause menu.
        if (CameraController.Instance.IsFollowing) {
            CameraController.Instance.FollowCritter(null);
        } else if (FarmhouseMenuManager.Instance.IsOpen) {
            FarmhouseMenuManager.Instance.ToggleMenu();
        }else if (trapInfoPanel.gameObject.activeSelf) {
            trapInfoPanel.gameObject.SetActive(false);
            plotSelectionLine.SetActive(false);
        } else if (cropInfoPanel.gameObject.activeSelf) {
            cropInfoPanel.gameObject.SetActive(false);
            plotSelectionLine.SetActive(false);
        } else if (GameManager.Instance.SelectedAction != Enums.ACTIONS.None) {
            // Close trap/crop menus
            trapInfoPanel.gameObject.SetActive(false);
            // Only the trap panel needs closing here, because an open crop panel would already
            // have been handled by an earlier branch.
            plotSelectionLine.SetActive(false);

            // Toggle off action
            switch (GameManager.Instance.SelectedAction)
            {
                // Calls the same Toggle method as the matching action button, so GameManager
                // decides the new state and the matching panel follows it.
                case (Enums.ACTIONS.Tilling):
                    ToggleTillEarth();
                    break;
                case (Enums.ACTIONS.Planting):
                    TogglePlantCrop();
                    break;
                case (Enums.ACTIONS.Watering):
                    ToggleWaterCrop();
                    break;
                case (Enums.ACTIONS.Ferilizing):
                    ToggleFertilizeCrop();
                    break;
                case (Enums.ACTIONS.Harvesting):
                    ToggleHarvestCrop();
                    break;
                case (Enums.ACTIONS.Weeding):
                    ToggleWeeding();
                    break;
                case (Enums.ACTIONS.Tinkering):
                    ToggleTinkering();
                    break;
                case (Enums.ACTIONS.Repairing):
                    ToggleRepairing();
                    break;
                case (Enums.ACTIONS.Fencing):
                    ToggleFencing();
                    break;
            }
        } else {
            // Open pause menu
            PauseMenuController.Instance.ToggleMenu();

            // The HUD takes the opposite of the pause menu's state after the toggle, as in
            // OpenPauseMenu.
            instance.ToggleHUD(!PauseMenuController.Instance.isOpen);
        }
    }

    /// <summary>
    /// Has to be run with StartCoroutine. WaitForSeconds counts scaled time, so the text stays up
    /// longer while Time.timeScale is 0.
    /// </summary>
    public IEnumerator GameSaved() {
        savedText.SetActive(true);
        yield return new WaitForSeconds(5f);
        savedText.SetActive(false);
    }

    // Publicly available to get rid of the FarmUIManager
    public static void Deactivate() {
        // The reference is cleared before Destroy, so a later FarmUIManager's Awake can claim
        // Instance.
        GameObject toDestroy = instance.gameObject;
        instance = null;
        Destroy(toDestroy);
    }
}
