/*
 * A developer menu that a keyboard action toggles open and shut, and that edits live game state
 * through buttons and fields. Update watches the action and flips the panel only on a fresh press,
 * and each opening calls UpdateValues to load the date and critter count and zero the amount
 * fields. The public handlers parse those fields and write the results into Inventory,
 * DayCycleManager, CrittersManager, FarmFlags and every farm plot, then ask FarmUIManager to
 * redraw. Two static flags expose the grid and fence-adjacency toggles to other code. The
 * PlayerControls instance made in Awake is the one OnEnable and OnDisable switch on and off.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

//Manager for the dev menu. Controls UI and user input.

public class DevMenuManager : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;
    /// <summary>
    /// Static and readable from anywhere, but only this class can set these flags, through the two
    /// toggle handlers below.
    /// </summary>
    public static bool showFarmGrid { get; private set; }
    public static bool showFenceAdj { get; private set; }

    [Header("Miscellaneous")]

    [SerializeField]
    private TMP_InputField critterCountInput;

    [SerializeField]
    private Toggle showGridToggle;

    [SerializeField]
    private Toggle showFenceAdjToggle;

    [Header("Change Day")]

    [SerializeField]
    private TMP_InputField dayInput;

    [SerializeField]
    private TMP_InputField yearInput;

    [SerializeField]
    private TMP_Dropdown seasonInput;

    [Header("Add Harvest")]

    [SerializeField]
    private TMP_Dropdown harvestTypeInput;

    [SerializeField]
    private TMP_Dropdown harvestQualityInput;

    [SerializeField]
    private TMP_InputField harvestAmountInput;

    [Header("Add Seeds")]

    [SerializeField]
    private TMP_Dropdown seedTypeInput;

    [SerializeField]
    private TMP_InputField seedAmountInput;

    [Header("Add Traps")]

    [SerializeField]
    private TMP_Dropdown trapTypeInput;

    [SerializeField]
    private TMP_InputField trapAmountInput;

    [SerializeField]
    private TMP_InputField trapUpgradeInput;

    [Header("Add Currency")]

    [SerializeField]
    private TMP_InputField moneyInput;
    [SerializeField]
    private TMP_InputField oilInput;
    [SerializeField]
    private TMP_InputField partsInput;
    [SerializeField]
    private TMP_InputField nitInput;
    [SerializeField]
    private TMP_InputField phoInput;
    [SerializeField]
    private TMP_InputField potInput;
    [SerializeField]
    private TMP_InputField stoneWallInput;
    [SerializeField]
    private TMP_InputField woodWallInput;
    [SerializeField]
    private TMP_InputField brickWallInput;

    [Header("Animals")]

    [SerializeField]
    private TMP_InputField catInput;

    [SerializeField]
    private TMP_InputField dogInput;

    [SerializeField]
    private TMP_InputField cowInput;

    [SerializeField]
    private TMP_InputField pigInput;

    [SerializeField]
    private TMP_InputField chickenInput;

    [SerializeField]
    private TMP_InputField goatInput;

    [SerializeField]
    private TMP_InputField sheepInput;

    /// <summary>
    /// Created in Awake; Unity runs Awake before OnEnable, so the Keyboard map exists when OnEnable
    /// enables it.
    /// </summary>
    private PlayerControls controls;

    /// <summary>
    /// Remembers that the key was already down last frame, so a held key toggles the panel once
    /// rather than every frame.
    /// </summary>
    private bool buttonHeld;
    private float buttonInput;

    private void Awake()
    {
        controls = new PlayerControls();
        // Static values outlive any one instance, so each new menu starts with both displays off.
        showFarmGrid = false;
        showFenceAdj = false;
    }

    // Update is called once per frame
    void Update()
    {
        GetInput();

        // Any nonzero reading counts as pressed; the key must return to zero before it can toggle
        // again.
        if (buttonInput != 0)
        {
            if (!buttonHeld)
            {
                buttonHeld = true;
                panel.SetActive(!panel.activeSelf);
                // Runs on closing as well as opening, so the fields are always fresh the next time
                // the panel appears.
                UpdateValues();
            }
        }
        else
        {
            buttonHeld = false;
        }
    }

    /// <summary>
    /// Reads keyboard input when dev menu opens.
    /// </summary>
    private void GetInput()
    {
        buttonInput = controls.Keyboard.DevMenu.ReadValue<float>();
    }

    /// <summary>
    /// Updates numerical input fields to show correct value.
    /// </summary>
    private void UpdateValues()
    {
        // CurrentDay counts from zero and a year is four seasons. With 28 days per season and
        // CurrentDay 130, year = 130 / 112 + 1 = 2.
        int year = (DayCycleManager.Instance.CurrentDay / (Constants.DAYS_PER_SEASON * 4)) + 1;
        yearInput.text = year.ToString();

        // Reduces to the day within the year, then within the season, then makes it 1-based: 130 %
        // 112 = 18, 18 % 28 = 18, plus one gives day 19.
        int day = DayCycleManager.Instance.CurrentDay % (Constants.DAYS_PER_SEASON * 4);
        day %= Constants.DAYS_PER_SEASON;
        day++;
        dayInput.text = day.ToString();

        // The season index is the day within the year divided by the season length: 18 / 28 = 0,
        // the first dropdown entry.
        int season = DayCycleManager.Instance.CurrentDay % (Constants.DAYS_PER_SEASON * 4);
        season /= Constants.DAYS_PER_SEASON;
        seasonInput.value = season;

        // Every amount field goes back to "0" because AddToBag parses each one with int.Parse,
        // which rejects empty text.
        harvestAmountInput.text = "0";
        seedAmountInput.text = "0";
        trapAmountInput.text = "0";
        moneyInput.text = "0";
        oilInput.text = "0";
        partsInput.text = "0";
        nitInput.text = "0";
        phoInput.text = "0";
        potInput.text = "0";
        stoneWallInput.text = "0";
        woodWallInput.text = "0";
        brickWallInput.text = "0";

        critterCountInput.text = CrittersManager.Instance.CrittersToSpawn.ToString();


    }

    /// <summary>
    /// Refills player energy to full.
    /// </summary>
    public void RefillEnergy()
    {
        Inventory.Energy = Constants.DAILY_ENERGY;
        FarmUIManager.Instance.UpdateInfos();
        Debug.Log("<color=orange>Daily energy refilled.</color>");
    }

    /// <summary>
    /// Changes the date to what is in the date input fields.
    /// </summary>
    public void SetDate()
    {
        // Inverts the split done in UpdateValues: day 19, season 0, year 2 with 28-day seasons
        // gives 18 + 0 + 112 = 130. Both text fields must hold integers, or int.Parse throws
        // before the date changes.
        int totalDays = int.Parse(dayInput.text) - 1 + (seasonInput.value * Constants.DAYS_PER_SEASON) + ((int.Parse(yearInput.text) - 1) * (4 * Constants.DAYS_PER_SEASON));
        DayCycleManager.Instance.SetDate(totalDays);
        FarmUIManager.Instance.UpdateInfos();
        Debug.Log("<color=orange>Set date to day " + dayInput.text + " of " + ((Enums.SEASON) seasonInput.value).ToString() + ", year " + yearInput.text + ".</color>");
    }

    /// <summary>
    /// Adds any input values to the farm Inventory.
    /// </summary>
    public void AddToBag()
    {
        // Each block runs only for a nonzero amount, and a negative amount goes through too, so it
        // can lower a count. Every amount field must hold an integer, or int.Parse stops the
        // method partway with earlier additions already made.
        if (int.Parse(harvestAmountInput.text) != 0)
        {
            // Dropdown index 0 maps to crop value 1, so enum value 0 is never offered. The crop's
            // SpoilDays is passed along with the quality and amount.
            Inventory.AddHarvest((Enums.CROPS)(harvestTypeInput.value + 1), (Enums.QUALITY_LEVEL) harvestQualityInput.value, int.Parse(harvestAmountInput.text), CropsList.GetCrop((Enums.CROPS)(harvestTypeInput.value + 1)).SpoilDays);
            Debug.Log("<color=orange>Added " + harvestAmountInput.text + " " + ((Enums.CROPS)(harvestTypeInput.value + 1)).ToString() + " bundles to your Inventory.</color>");
        }

        if (int.Parse(seedAmountInput.text) != 0)
        {
            Inventory.AddSeed((Enums.CROPS)(seedTypeInput.value + 1), int.Parse(seedAmountInput.text));
            Debug.Log("<color=orange>Added " + seedAmountInput.text + " " + ((Enums.CROPS)(seedTypeInput.value + 1)).ToString() + " seeds to your Inventory.</color>");
        }

        if (int.Parse(trapAmountInput.text) != 0)
        {
            // The upgrade field is parsed only when the trap amount is nonzero, so its text
            // matters only then.
            Inventory.AddTrap((Enums.TRAPS)(trapTypeInput.value + 1), int.Parse(trapAmountInput.text), int.Parse(trapUpgradeInput.text));
            Debug.Log("<color=orange>Added " + trapAmountInput.text + " " + ((Enums.TRAPS)(trapTypeInput.value + 1)).ToString() + " traps to your Inventory.</color>");
        }

        if (int.Parse(moneyInput.text) != 0)
        {
            // A negative entry here subtracts money; nothing checks the balance.
            Inventory.Money += int.Parse(moneyInput.text);
            Debug.Log("<color=orange>Added $" + moneyInput.text + " to your savings.</color>");
        }

        if (int.Parse(oilInput.text) != 0)
        {
            Inventory.Oil += int.Parse(oilInput.text);
            Debug.Log("<color=orange>Added " + oilInput.text + " oil to your resources.</color>");
        }

        if (int.Parse(partsInput.text) != 0)
        {
            Inventory.Parts += int.Parse(partsInput.text);
            Debug.Log("<color=orange>Added " + partsInput.text + " parts to your resources.</color>");
        }

        if (int.Parse(nitInput.text) != 0)
        {
            Inventory.NitFertilizer += int.Parse(nitInput.text);
            Debug.Log("<color=orange>Added " + nitInput.text + " nitrogen fertilizer to your resources.</color>");
        }

        if (int.Parse(phoInput.text) != 0)
        {
            Inventory.PhoFertilizer += int.Parse(phoInput.text);
            Debug.Log("<color=orange>Added " + phoInput.text + " phosphorus fertilizer to your resources.</color>");
        }
        
        if (int.Parse(potInput.text) != 0)
        {
            Inventory.PotFertilizer += int.Parse(potInput.text);
            Debug.Log("<color=orange>Added " + potInput.text + " potassium fertilizer to your resources.</color>");
        }

        if (int.Parse(stoneWallInput.text) != 0)
        {
            Inventory.StoneFencing += int.Parse(stoneWallInput.text);
            Debug.Log("<color=orange>Added " + stoneWallInput.text + " stone fencing to your resources.</color>");
        }

        if (int.Parse(woodWallInput.text) != 0)
        {
            Inventory.WoodFencing += int.Parse(woodWallInput.text);
            Debug.Log("<color=orange>Added " + woodWallInput.text + " wood fencing to your resources.</color>");
        }

        if (int.Parse(brickWallInput.text) != 0)
        {
            Inventory.BrickFencing += int.Parse(brickWallInput.text);
            Debug.Log("<color=orange>Added " + brickWallInput.text + " brick fencing to your resources.</color>");
        }

        // Cleared after applying so that pressing the button again does not add the same amounts
        // twice.
        harvestAmountInput.text = "0";
        seedAmountInput.text = "0";
        trapAmountInput.text = "0";
        moneyInput.text = "0";
        oilInput.text = "0";
        partsInput.text = "0";
        nitInput.text = "0";
        phoInput.text = "0";
        potInput.text = "0";
        stoneWallInput.text = "0";
        woodWallInput.text = "0";
        brickWallInput.text = "0";

        // The seed, trap and harvest menus are rebuilt because their contents may have changed
        // above.
        FarmUIManager.Instance.UpdateInfos();
        FarmUIManager.Instance.RefreshSeedMenu();
        FarmUIManager.Instance.RefreshTrapMenu();
        FarmUIManager.Instance.RefreshHarvestMenu();
    }

    /// <summary>
    /// Toggles the farm grid display.
    /// </summary>
    public void ToggleFarmGrid(bool b)
    {
        // Takes the value from the toggle's own isOn state rather than from the argument.
        showFarmGrid = showGridToggle.isOn;
    }

    /// <summary>
    /// Toggles the fence adjacency tiles.
    /// </summary>
    public void ToggleFenceAdj(bool b)
    {
        // Turning the display on only sets the flag.
        showFenceAdj = showFenceAdjToggle.isOn;

        // Turning it off blanks the text on every plot across FARM_LENGTH by FARM_WIDTH, so
        // adjacency labels do not linger on the tiles.
        if(!showFenceAdj)
        {
            for (int x = 0; x < Constants.FARM_LENGTH; x++)
            {
                for (int y = 0; y < Constants.FARM_WIDTH; y++)
                {
                    FarmUIManager.Instance.SetPlotTextValue("", x, y);
                }
            }
        }
    }

    /// <summary>
    /// Changes the number of critters that spawn at night.
    /// </summary>
    public void ChangeCritterCount()
    {
        // Takes effect for the next spawn. A non-integer field makes int.Parse throw and leaves
        // the count unchanged.
        CrittersManager.Instance.CrittersToSpawn = int.Parse(critterCountInput.text);
    }

    /// <summary>
    /// Clears all weeds from the farm.
    /// </summary>
    public void ClearWeeds()
    {
        for (int x = 0; x < Constants.FARM_LENGTH; x++)
        {
            for (int y = 0; y < Constants.FARM_WIDTH; y++)
            {
                // Goes over the whole grid, one plot at a time, through FarmPlotManager.
                FarmPlotManager.Instance.GetFarmplot(x, y).PullWeeds();
            }
        }
    }

    /// <summary>
    /// Gives the ability or removes the ability to till the farm.
    /// </summary>
    public void TillLand(bool tillable)
    {
        for (int x = 0; x < Constants.FARM_LENGTH; x++)
        {
            for (int y = 0; y < Constants.FARM_WIDTH; y++)
            {
                // Passes the same flag to every plot, so one call either grants or removes tilling
                // everywhere.
                FarmPlotManager.Instance.GetFarmplot(x, y).TillSoil(tillable);
            }
        }
    }

    /// <summary>
    /// Grows grass on the farm.
    /// </summary>
    public void GrowGrass()
    {
        for (int x = 0; x < Constants.FARM_LENGTH; x++)
        {
            for (int y = 0; y < Constants.FARM_WIDTH; y++)
            {
                // Every plot gets the same grass length.
                FarmPlotManager.Instance.GetFarmplot(x, y).SetGrassLength(99.99f);
            }
        }
    }

    /// <summary>
    /// Enables an animal to visit on the farm.
    /// </summary>
    /// <param name="animalIndex"></param>
    public void ToggleAnimal(int animalIndex)
    {
        // Indices 0 to 6 select cat, dog, cow, pig, chicken, goat and sheep; any other value does
        // nothing.
        switch(animalIndex)
        {
            //Cat
            case 0:

                //Set input field to an acceptable value
                if (catInput.text == "" || int.Parse(catInput.text) < 0)
                {
                    // An empty or negative field becomes "0", and a value over MAX_CATS is cut to
                    // that maximum. The field is rewritten so that it shows the count that is
                    // actually stored.
                    catInput.text = "0";
                }
                else if (int.Parse(catInput.text) > Constants.MAX_CATS)
                {
                    catInput.text = Constants.MAX_CATS.ToString();
                }

                // Parsed as a byte only after clamping, so the flag receives the corrected text. A
                // non-numeric entry still makes the earlier int.Parse throw.
                FarmFlags.SetFlag("CatsOwned", byte.Parse(catInput.text));
                // Runs even when the count was set to zero; the flag just written is the only
                // count passed on.
                FarmYardManager.Instance.EnableAnimal(Enums.FARM_ANIMAL.Cat);
                break;

            //Dog
            case 1:

                //Set input field to an acceptable value
                if (dogInput.text == "" || int.Parse(dogInput.text) < 0)
                {
                    // Same clamp as for cats, bounded by MAX_DOGS.
                    dogInput.text = "0";
                }
                else if (int.Parse(dogInput.text) > Constants.MAX_DOGS)
                {
                    dogInput.text = Constants.MAX_DOGS.ToString();
                }

                FarmFlags.SetFlag("DogsOwned", byte.Parse(dogInput.text));
                FarmYardManager.Instance.EnableAnimal(Enums.FARM_ANIMAL.Dog);
                break;

            //Cow
            case 2:

                //Set input field to an acceptable value
                if (cowInput.text == "" || int.Parse(cowInput.text) < 0)
                {
                    // Same clamp, bounded by MAX_COWS.
                    cowInput.text = "0";
                }
                else if (int.Parse(cowInput.text) > Constants.MAX_COWS)
                {
                    cowInput.text = Constants.MAX_COWS.ToString();
                }

                FarmFlags.SetFlag("CowsOwned", byte.Parse(cowInput.text));
                FarmYardManager.Instance.EnableAnimal(Enums.FARM_ANIMAL.Cow);
                break;

            //Pig
            case 3:

                //Set input field to an acceptable value
                if (pigInput.text == "" || int.Parse(pigInput.text) < 0)
                {
                    // Same clamp, bounded by MAX_PIGS.
                    pigInput.text = "0";
                }
                else if (int.Parse(pigInput.text) > Constants.MAX_PIGS)
                {
                    pigInput.text = Constants.MAX_PIGS.ToString();
                }

                FarmFlags.SetFlag("PigsOwned", byte.Parse(pigInput.text));
                FarmYardManager.Instance.EnableAnimal(Enums.FARM_ANIMAL.Pig);
                break;

            //Chicken
            case 4:

                //Set input field to an acceptable value
                if (chickenInput.text == "" || int.Parse(chickenInput.text) < 0)
                {
                    // Same clamp, bounded by MAX_CHICKENS.
                    chickenInput.text = "0";
                }
                else if (int.Parse(chickenInput.text) > Constants.MAX_CHICKENS)
                {
                    chickenInput.text = Constants.MAX_CHICKENS.ToString();
                }

                FarmFlags.SetFlag("ChickensOwned", byte.Parse(chickenInput.text));
                FarmYardManager.Instance.EnableAnimal(Enums.FARM_ANIMAL.Chicken);
                break;

            //Goat
            case 5:

                //Set input field to an acceptable value
                if (goatInput.text == "" || int.Parse(goatInput.text) < 0)
                {
                    // Same clamp, bounded by MAX_GOATS.
                    goatInput.text = "0";
                }
                else if (int.Parse(goatInput.text) > Constants.MAX_GOATS)
                {
                    goatInput.text = Constants.MAX_GOATS.ToString();
                }

                FarmFlags.SetFlag("GoatsOwned", byte.Parse(goatInput.text));
                FarmYardManager.Instance.EnableAnimal(Enums.FARM_ANIMAL.Goat);
                break;

            //Sheep
            case 6:

                //Set input field to an acceptable value
                if (sheepInput.text == "" || int.Parse(sheepInput.text) < 0)
                {
                    // Same clamp, bounded by MAX_SHEEP.
                    sheepInput.text = "0";
                }
                else if (int.Parse(sheepInput.text) > Constants.MAX_SHEEP)
                {
                    sheepInput.text = Constants.MAX_SHEEP.ToString();
                }

                // The flag key differs for each animal, and this is the key the sheep count is
                // written under.
                FarmFlags.SetFlag("SheepsOwned", byte.Parse(sheepInput.text));
                FarmYardManager.Instance.EnableAnimal(Enums.FARM_ANIMAL.Sheep);
                break;
        }
    }

    /// <summary>
    /// Debuggging function that dumps all values in the game.
    /// </summary>
    public void DumpValues()
    {
        // Hands the whole job to ValueDump; the menu takes no part beyond the call.
        ValueDump.DumpAllValues();
    }

    public void OnEnable()
    {
        // The dev key is only read while this component is enabled, so disabling the object stops
        // the menu from opening.
        controls.Keyboard.Enable();
    }

    public void OnDisable()
    {
        // Balances OnEnable so the Keyboard map does not stay enabled while this component is off.
        controls.Keyboard.Disable();
    }
}
