using UnityEngine;
using UnityEngine.Windows;
using UnityEngine.UI;
using TMPro;

public class FarmPlot : MonoBehaviour
{
    #region Vars

    [Header("Values")]
    [SerializeField] private int cropStress; // Increases due to lack of water or nutrient depletion, and growing out of my season
    #endregion

    #region Game Objects

    [Header("Gameobjects")]
    [SerializeField] GameObject mound; 
    [SerializeField] private GameObject crop;
    [SerializeField] private GameObject grass;
    [SerializeField] private GameObject weed;
    [SerializeField] private GameObject line; // Visual grid
    [SerializeField] GameObject harvestEffect;
    #endregion

    #region UI

    [Header("Value Bars and UI")]
    [SerializeField] GameObject plotText;
    [SerializeField] Slider slider;
    [SerializeField] Image sliderColor;
    [SerializeField] Gradient waterColors;
    [SerializeField] Gradient[] nutrientColors;
    [SerializeField] Color32 growthColor;
    [SerializeField] Color32 stressColor;
    #endregion

    #region Weeds

    [Header("Weeds")]
    [SerializeField] float grassOffset;
    [SerializeField][Range(0, 100)] float grassGrowth;
    private WeedRef currentWeed;
    [Range(0, 100)] private int waterLevel;
    private int nitrogenLevel;
    private int phosphorusLevel;
    private int potassiumLevel;
    #endregion

    [SerializeField] private bool isGrowingGrass;

    private CropRef currentCrop;
    private CropTimer timer;
    private Material cropMat;

    #region Objects

    private Trap trap;
    #endregion

    #region Properties

    /// <summary>
    /// Returns the trap placed in the plot, if any
    /// </summary>
    public Trap PlacedTrap { get { return trap; } }

    /// <summary>
    /// Returns if there are weeds
    /// </summary>
    public bool hasWeeds { get { return  grassGrowth >= Constants.FARM_PLOT_GRASS_MINIMUM|| currentWeed != null; } }

	/// <summary>
	/// Returns which crop has been planted, if any
	/// </summary>
	public Enums.CROPS CropType { get { return currentCrop != null ? currentCrop.CropType : Enums.CROPS.None; } }

	/// <summary>
	/// Returns which trap has been placed, if any
	/// </summary>
	public Enums.TRAPS Trap { get { return trap == null ? Enums.TRAPS.None : trap.TrapType; } }

	/// <summary>
	/// Returns which weed is growing, if any
	/// </summary>
	public Enums.WEED Weed { get { return currentWeed == null ? Enums.WEED.None : currentWeed.WeedType; } }

	/// <summary>
	/// Is the plot fenced in
	/// </summary>
	public bool isFenced { get; private set; }

	/// <summary>
	/// Is there a crop planted in the plot?
	/// </summary>
	public bool isPlanted { get; private set; }

	/// <summary>
	/// Is the plot ready to have the crop harvested?
	/// </summary>
	public bool isReadyToHarvest { get; private set; }

	/// <summary>
	/// The length of the weeds in the plot (0-100)
	/// </summary>
	public float GrassGrowth { get { return grassGrowth; } }

	/// <summary>
	/// Is the plot tilled?
	/// </summary>
	public bool isTilled { get; private set; }

    /// <summary>
    /// The growth track level of the crop (0-6)
    /// </summary>
    public int GrowthLevel { get { return timer.GrowthLevel; } }

    /// <summary>
    /// The moisture level of the plot (0-100)
    /// </summary>
    public int WaterLevel
    {
        get
        {
            return waterLevel;
        }
        set
        {
            waterLevel = value;
            if (waterLevel < 0)
            {
                waterLevel = 0;
            }
            else if (waterLevel > 100)
            {
                waterLevel = 100;
            }
        }
    }

    /// <summary>
    /// The level of nitrogen in the plot. Overfertilizing adds stress
    /// </summary>
    public int NitrogenLevel
    {
        get
        {
            return nitrogenLevel;
        }
        set
        {
            nitrogenLevel = value;
            if (nitrogenLevel > Constants.MAX_NUTRIENT_VALUE)
            {
                if (isPlanted)
                {
                    // The excess over the cap becomes stress before the value is clamped. For
                    // example, a cap of 100, a level of 115 and a modifier of 2 add 30 stress. The
                    // stress is added only while a crop is planted.
                    StressLevel += (nitrogenLevel - Constants.MAX_NUTRIENT_VALUE) * Constants.OVERFERTILIZE_STRESS_MODIFIER;
                }
                nitrogenLevel = Constants.MAX_NUTRIENT_VALUE;
            }
        }
    }

    /// <summary>
    /// The level of phosphorus in the plot. Overfertilizing adds stress
    /// </summary>
    public int PhosphorusLevel
    {
        get
        {
            return phosphorusLevel;
        }
        set
        {
            phosphorusLevel = value;
            if (phosphorusLevel > Constants.MAX_NUTRIENT_VALUE)
            {
                if (isPlanted)
                {
                    StressLevel += (phosphorusLevel - Constants.MAX_NUTRIENT_VALUE) * Constants.OVERFERTILIZE_STRESS_MODIFIER;
                }
                phosphorusLevel = Constants.MAX_NUTRIENT_VALUE;
            }
        }
    }

    /// <summary>
    /// The level of potassium in the plot. Overfertilizing adds stress
    /// </summary>
    public int PotassiumLevel
    {
        get
        {
            return potassiumLevel;
        }
        set
        {
            potassiumLevel = value;
            if (potassiumLevel > Constants.MAX_NUTRIENT_VALUE)
            {
                if (isPlanted)
                {
                    StressLevel += (potassiumLevel - Constants.MAX_NUTRIENT_VALUE) * Constants.OVERFERTILIZE_STRESS_MODIFIER;
                }
                potassiumLevel = Constants.MAX_NUTRIENT_VALUE;
            }
        }
    }

    /// <summary>
    /// The stress level of the crop. Determines the quality of the crop upon harvest. Over 100 kills the crop
    /// </summary>
    public int StressLevel
    {
        get
        {
            return cropStress;
        }
        set
        {
            cropStress = value;
            if (cropStress >= 100)
            {
                // Reaching 100 stress clears the crop here, so callers that log a death must test
                // for it before adding, not after. KillCrop does not reset cropStress, so the old
                // value stays until the next planting sets it to 0.
                KillCrop();
            }
        }
    }

    /// <summary>
    /// The X position of the plot on the grid
    /// </summary>
    public int x { get; private set; }

    /// <summary>
    /// The Y position of the plot on the grid
    /// </summary>
    public int y { get; private set; }

    /// <summary>
    /// The index of the crop currently planted
    /// </summary>
    public uint CropIndex { get; private set; }
    #endregion
    /// <summary>
    /// Sets all variables for component to be used
    /// </summary>
    private void Awake()
    {
        timer = GetComponent<CropTimer>();
        mound.SetActive(false);
        // The int overload gives 0 to 99.
        grassGrowth = Random.Range(0, 100);
        float angle = Random.Range(0, 360);
        grass.transform.rotation = Quaternion.Euler(0, angle, 0);
        // The grass sinks by grassOffset when empty and sits at its rest height at 100. For
        // example, an offset of 2 and growth of 50 gives y = -1.
        grass.transform.localPosition = new Vector3(0, grassOffset * grassGrowth / 100 - grassOffset, 0);
        angle = Random.Range(0, 360);
        weed.transform.localRotation = Quaternion.Euler(0, angle, 0);
        isGrowingGrass = true;

        // These go through the setters, but isPlanted is false here, so no stress can be added.
        WaterLevel = 50;
        // The slider is moved under the shared UI content, and its scale is reset because
        // reparenting can alter it.
        slider.transform.SetParent(FarmUIManager.Instance.PlotSliderContent);
        slider.transform.localScale = Vector3.one;

        NitrogenLevel = 30;
        PhosphorusLevel = 30;
        PotassiumLevel = 30;
    }

    private void Update()
    {
        if (!Global.isPaused && isGrowingGrass)
        {
            // The per-frame growth is random, so the time it takes to fill up depends on the frame
            // rate.
            grassGrowth += Random.Range(0f, Constants.GRASS_GROW_RATE);
            grass.transform.localPosition = new Vector3(0, grassOffset * grassGrowth / 100 - grassOffset, 0);
            if (grassGrowth >= 100)
            {
                isGrowingGrass = false;
            }
        }

        line.SetActive(DevMenuManager.showFarmGrid);

        UpdateSlider();
    }

    #region Initialization Methods

    /// <summary>
    /// Initializes the plot with its x and y position on the grid
    /// </summary>
    /// <param name="x">The x position on the grid</param>
    /// <param name="y">The y position on the grid</param>
    public void Initialize(int x, int y)
    {
        this.x = x;
        this.y = y;
        FarmUIManager.Instance.AssignPlotText(plotText, x, y);
    }

    /// <summary>
    /// Loads in plot data from a save file
    /// </summary>
    /// <param name="data">Data spit out by the datahandler script to initialize the needed values</param>
    public void LoadValues(FieldDataPlot data)
	{
        grassGrowth = data.grassGrowth;
        grass.transform.localPosition = new Vector3(0, grassOffset * grassGrowth / 100 - grassOffset, 0);
		isTilled = data.tillState;
        grass.SetActive(!isTilled);
		mound.SetActive(isTilled);
		// The backing fields are set directly, so saved values skip both clamping and stress.
		waterLevel = data.waterLevel;
		nitrogenLevel = data.nitLevel;
		phosphorusLevel = data.phoLevel;
		potassiumLevel = data.potLevel;
        CheckIsGrassGrowing();
    }

    /// <summary>
    /// Loads in crop data from a save file
    /// </summary>
    /// <param name="data">Data spit out by the datahandler script to initialize the needed values</param>
    public void LoadCrop(FieldDataCrop data)
    {
        if (!isTilled)
        {
            isTilled = true;
            grass.SetActive(false);
            mound.SetActive(true);
        }
        currentCrop = CropsList.GetCrop((Enums.CROPS)data.cropID);
        Material cropMaterial = CropsList.GetCropMaterial(currentCrop.CropType);

        if (cropMaterial != null) {
            crop.GetComponent<MeshRenderer>().material = cropMaterial;
        }

        cropMat = crop.GetComponent<MeshRenderer>().material;
        UpdateStage(data.growthLevel);
        crop.SetActive(true);
        timer.SetTimer(data.growthLevel, currentCrop.GrowthTime, currentCrop.PreferredSeasons);
        // Restored stress goes through the setter, so a saved value of 100 or more kills the crop
        // as soon as it loads.
        StressLevel = data.stressLevel;
        CropIndex = data.index;
        
        // Load growth if save file is saved with percentage ready or at harvest
        if(data.growthLevel >= currentCrop.GrowthTime)
        {
            isReadyToHarvest = true;
            harvestEffect.SetActive(true);
        }

        // The critter grid is offset by one on each axis, matching KillCrop and PlantSeed.
        CrittersManager.Instance.Farm[x + 1, y + 1].crop = currentCrop.CropType;
        isPlanted = true;
        isGrowingGrass = false;
    }

    /// <summary>
    /// Loads in plot data from a save file
    /// </summary>
    /// <param name="data">Data spit out by the datahandler script to initialize the needed values</param>
    public void LoadTrap(FieldDataTrap data)
    {
        // A trap plot is never tilled, so any saved till state is undone, and the grass is hidden
        // under the trap.
        if (isTilled)
        {
            isTilled = false;
            mound.SetActive(false);
        }
        grass.SetActive(false);
        trap = Instantiate(CrittersManager.Instance.Trap[data.trapID - 1]);
        // The saved level goes in first, so Initialize reads that level's stats; the saved oil and
        // parts are restored after it.
        trap.LoadTrap(data.upgradeLevel, 0, 0);
        trap.Initialize(this);
        trap.transform.position = transform.position;
        trap.transform.SetParent(transform);
        trap.LoadTrap(data.upgradeLevel, data.oilLevel, data.partsLevel);
        trap.SetIndex(data.index);
        isGrowingGrass = false;
    }

    /// <summary>
    /// Loads in plot data from a save file
    /// </summary>
    /// <param name="data">Data spit out by the datahandler script to initialize the needed values</param>
    public void LoadWeed(FieldDataWeed data)
    {
        currentWeed = WeedList.GetWeed((Enums.WEED)data.weedID);
        Material weedMaterial = WeedList.GetWeedMaterial(currentWeed.WeedType);
        if (weedMaterial != null)
        {
            weed.GetComponent<MeshRenderer>().material = weedMaterial;
        }
        Mesh weedMesh = WeedList.GetWeedMesh(currentWeed.WeedType, 0);
        if (weedMesh != null)
        {
            weed.GetComponent<MeshFilter>().mesh = weedMesh;
        }
        weed.SetActive(true);
    }
    #endregion

    #region Update Methods
    /// <summary>
    /// Updates the UI to reflect display properties
    /// </summary>
    private void UpdateSlider()
    {
        // These are screen-space positions, so they follow the camera every frame.
        plotText.transform.position = CameraController.Instance.Camera.WorldToScreenPoint(transform.position) + Vector3.up;

        slider.transform.position = CameraController.Instance.Camera.WorldToScreenPoint(transform.position) + (Vector3.up * 50);
        // At night, a planted plot always shows the stress gauge, inverted so that a full bar
        // means no stress.
        if (!DayCycleManager.Instance.IsDay && isPlanted)
        {
            sliderColor.color = stressColor;
            slider.value = 100 - cropStress;
            slider.gameObject.SetActive(true);
        }
        else if ((PlayerController.Instance.transform.position - transform.position).magnitude < Constants.INTERACTION_DISTANCE)
        {
            switch (GameManager.Instance.SelectedAction)
            {
                case Enums.ACTIONS.Planting:
                    if (isPlanted)
                    {
                        sliderColor.color = growthColor;
                        slider.value = timer.GrowthPercent;
                        slider.gameObject.SetActive(true);
                    } else
                    {
                        slider.gameObject.SetActive(false);
                    }
                    break;
                case Enums.ACTIONS.Watering:
                    sliderColor.color = waterColors.Evaluate((float)waterLevel / 100);
                    slider.value = waterLevel;
                    slider.gameObject.SetActive(true);
                    break;
                case Enums.ACTIONS.Ferilizing:
                    switch (GameManager.Instance.SelectedFert)
                    {
                        case Enums.FERTILIZER.None:
                            slider.gameObject.SetActive(false);
                            break;
                        case Enums.FERTILIZER.Nitrogen:
                            // Nutrients are shown as a percentage of the cap. For example, 30 of a
                            // 60 cap gives 50.
                            slider.value = ((float)NitrogenLevel / Constants.MAX_NUTRIENT_VALUE) * 100;
                            sliderColor.color = nutrientColors[0].Evaluate(slider.value / 100);
                            slider.gameObject.SetActive(true);
                            break;
                        case Enums.FERTILIZER.Phosphorus:
                            slider.value = ((float)PhosphorusLevel / Constants.MAX_NUTRIENT_VALUE) * 100;
                            sliderColor.color = nutrientColors[1].Evaluate(slider.value/100);
                            slider.gameObject.SetActive(true);
                            break;
                        case Enums.FERTILIZER.Potassium:
                            slider.value = ((float)PotassiumLevel / Constants.MAX_NUTRIENT_VALUE) * 100;
                            sliderColor.color = nutrientColors[2].Evaluate(slider.value / 100);
                            slider.gameObject.SetActive(true);
                            break;
                    }
                    break;
                case Enums.ACTIONS.Harvesting:
                    if (isPlanted)
                    {
                        sliderColor.color = growthColor;
                        slider.value = timer.GrowthPercent;
                        slider.gameObject.SetActive(true);
                    } else
                    {
                        slider.gameObject.SetActive(false);
                    }
                        break;
                default:
                    slider.gameObject.SetActive(false);
                    break;
            }
        }
        else
        {
            slider.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Cycle Methods
    
    /// <summary>
    /// Called on day end from the day/night cycle
    /// </summary>
    public void DayCycle()
    {
        // Drains water and nutrients
        if (isPlanted)
        {
            int waterDrain = FarmPlotManager.Instance.DrainWater(x, y, currentCrop);
            // The check uses the unrounded product while the addition below truncates to int; both
            // reach 100 together, the stress at which the setter kills the crop. For example, stress
            // 95 and a drain of 5 at modifier 1.0 gives 100: logged, and the crop dies.
            if (StressLevel + waterDrain * Global.StressModifier >= 100)
            {
                FarmLog.AddLine(FarmLog.LogAction.CROP_DEATH, "ID: " + CropIndex.ToString(), "X: " + x.ToString(), "Y: " + y.ToString(), CropType.ToString(), "Reason: Not enough water");
            }
            
            StressLevel += (int)(waterDrain * Global.StressModifier);
            
            // The water stress above may already have killed the crop and cleared currentCrop, so
            // this re-checks before draining nutrients with it.
            if (CropType != Enums.CROPS.None)
            {
                int nutrientDrain = FarmPlotManager.Instance.DrainNutrients(x, y, currentCrop);
                if (StressLevel + nutrientDrain * Global.StressModifier >= 100)
                {
                    FarmLog.AddLine(FarmLog.LogAction.CROP_DEATH, "ID: " + CropIndex.ToString(), "X: " + x.ToString(), "Y: " + y.ToString(), CropType.ToString(), "Reason: Not enough nutrients");
                }
                
                StressLevel += (int)(nutrientDrain * Global.StressModifier);
            }
        }
        else if (currentWeed != null)
        {
            FarmPlotManager.Instance.DrainWater(x, y, currentWeed);
            // A weed on an empty plot dies once it has drained the water to zero.
            if (waterLevel <= 0)
            {
                currentWeed = null;
                weed.SetActive(false);
            }
        }
        if (isPlanted && !isReadyToHarvest) {
            timer.Cycle();
        } else if (isTilled && !isPlanted && Random.Range(0, 100) <= Constants.FARM_PLOT_UNTILL_CHANCE && TillSoil(false))
        {
            FarmLog.AddLine(FarmLog.LogAction.UNTILL, "X: " + x.ToString(), "Y: " + y.ToString(), "Reason: Nothing Planted", "Energy: 0");
        }
    }
    
    /// <summary>
    /// Called at night from the day/night cycle
    /// </summary>
    public void NightCycle()
    {
        if (isPlanted)
        {
            // If underwatered, add stress
            if (waterLevel < currentCrop.WaterLowerLimit)
            {
                // Stress grows with the distance outside the crop's water band. For example, a
                // limit of 40, water at 25 and a modifier of 1 add 15.
                if (StressLevel + (currentCrop.WaterLowerLimit - waterLevel) * Global.StressModifier >= 100)
                {
                    FarmLog.AddLine(FarmLog.LogAction.CROP_DEATH, "ID: " + CropIndex.ToString(), "X: " + x.ToString(), "Y: " + y.ToString(), CropType.ToString(), "Reason: Underwatered");
                }
                StressLevel += (int)((currentCrop.WaterLowerLimit - waterLevel) * Global.StressModifier);
            }
            // If overwatered, add stress
            else if (waterLevel > currentCrop.WaterUpperLimit)
            {
                if (StressLevel + (waterLevel - currentCrop.WaterUpperLimit) * Global.StressModifier >= 100)
                {
                    FarmLog.AddLine(FarmLog.LogAction.CROP_DEATH, "ID: " + CropIndex.ToString(), "X: " + x.ToString(), "Y: " + y.ToString(), CropType.ToString(), "Reason: Overwatered");
                }
                StressLevel += (int)((waterLevel - currentCrop.WaterUpperLimit) * Global.StressModifier);
            }
        }
        if (trap != null)
        {
            trap.SetTrap();
        }
    }
    #endregion

    #region Action Methods
    
    /// <summary>
    /// Harvests the plot
    /// - Kills the crop afterward
    /// </summary>
    public void Harvest()
    {
        if (isReadyToHarvest)
        {
            Enums.QUALITY_LEVEL quality = Enums.QUALITY_LEVEL.Worthless;
            int count = 1;
            if(currentCrop.CropCategory == Enums.CROP_CATEGORY.Special)
            {
                // Special crops refill all three nutrients to the cap through the setters. If the
                // excess is larger than zero while still planted, this can add overfertilize
                // stress before KillCrop runs.
                NitrogenLevel = Constants.MAX_NUTRIENT_VALUE;
                PhosphorusLevel = Constants.MAX_NUTRIENT_VALUE;
                PotassiumLevel = Constants.MAX_NUTRIENT_VALUE;
                FarmLog.AddLine(FarmLog.LogAction.PLOT_FERTILIZED, new string[2] { "X: " + x.ToString(), "Y: " + y.ToString() });
            } else
            {
                // Quality bands are in steps of 20 stress. For example, 35 gives Good and 80 or
                // more gives Worthless.
                if (StressLevel < 20)
                {
                    quality = Enums.QUALITY_LEVEL.Excellent;
                }
                else if (StressLevel < 40)
                {
                    quality = Enums.QUALITY_LEVEL.Good;
                }
                else if (StressLevel < 60)
                {
                    quality = Enums.QUALITY_LEVEL.Average;
                }
                else if (StressLevel < 80)
                {
                    quality = Enums.QUALITY_LEVEL.Poor;
                }
                else
                {
                    quality = Enums.QUALITY_LEVEL.Worthless;
                }
                // The int overload of Random.Range excludes the upper bound, so MaxYield itself is
                // never rolled. If MinYield equals MaxYield, the count is MinYield.
                count = Random.Range(currentCrop.MinYield, currentCrop.MaxYield);
            }
            FarmLog.AddLine(FarmLog.LogAction.CROP_HARVEST, "ID: " + CropIndex.ToString(), "X: " + x.ToString(), "Y: " + y.ToString(), CropType.ToString(), "Count: " + count.ToString(), "Quality: " + quality.ToString(), "Energy: " + Constants.HARVESTING_ENERGY.ToString());
            int price = currentCrop.BaseSellPrice * count;
            if (currentCrop.CropCategory != Enums.CROP_CATEGORY.Special)
            {
                // QualityPrices is indexed by the enum's integer value, so its order must match
                // QUALITY_LEVEL. Special crops skip this and sell at the base price times count.
                price = (int)(Global.QualityPrices[(int)quality] * price);
            }
            FarmUIManager.Instance.ScrollingText("+$" + price);
            Inventory.AddHarvest(currentCrop.CropType, quality, count, currentCrop.SpoilDays);
            harvestEffect.SetActive(false);
            KillCrop();
            FarmUIManager.Instance.RefreshHarvestMenu();
            Inventory.Energy -= Constants.HARVESTING_ENERGY;
        }
    }

    /// <summary>
    /// Plants the selected crop if its tilled and doesnt have a crop planted
    /// </summary>
    /// <returns></returns>
    public bool PlantSeed()
    {
        if (!isTilled)
        {
            // Planting on untilled ground tills it first and charges the tilling energy, even if
            // the seed then fails to plant.
            TillSoil(true);
        }
        if (isTilled)
        {
            if (!isPlanted)
            {
                currentCrop = CropsList.GetCrop(GameManager.Instance.SelectedSeed);
                // currentCrop is assigned before the inventory check, so a failed seed purchase
                // leaves it set while isPlanted stays false.
                if (Inventory.PlantSeed(currentCrop.CropType))
                {
                    Material cropMaterial = CropsList.GetCropMaterial(currentCrop.CropType);

                    if (cropMaterial != null)
                    {
                        crop.GetComponent<MeshRenderer>().material = cropMaterial;
                    }

                    cropMat = crop.GetComponent<MeshRenderer>().material;
                    UpdateStage(0);
                    crop.SetActive(true);
                    timer.SetTimer(currentCrop.GrowthTime, currentCrop.PreferredSeasons);
                    StressLevel = 0;
                    CropIndex = Global.NextCropIndex();
                    CrittersManager.Instance.Farm[x + 1, y + 1].crop = currentCrop.CropType;
                    FarmUIManager.Instance.RefreshSeedMenu();
                    isPlanted = true;
                    Inventory.Energy -= Constants.PLANTING_ENERGY;
                    // Spawn flags are set only on fresh planting, not when a crop is loaded from a
                    // save.
                    SetCropFlags();
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Places a trap if its not setup yet
    /// </summary>
    public void PlaceTrap()
    {
        if (TillSoil(false))
        {
            FarmLog.AddLine(FarmLog.LogAction.UNTILL, "X: " + x.ToString(), "Y: " + y.ToString(), "Reason: Trap Placed", "Energy: " + Constants.UNTILLING_ENERGY.ToString());
        }

        // Trap prefabs are stored without a None slot, so the enum value is shifted down by one.
        // LoadTrap uses the same offset on the saved id.
        trap = Instantiate(CrittersManager.Instance.Trap[(int)GameManager.Instance.SelectedTrap.TrapType - 1]);
        // The trap takes the selected stack's level first, so Initialize reads that level's stats
        // and fills its oil and parts.
        trap.LoadTrap(GameManager.Instance.SelectedTrap.UpgradeLevel, 0, 0);
        trap.Initialize(this);
        trap.transform.position = transform.position;
        trap.transform.SetParent(transform);
        trap.SetIndex(Global.NextTrapIndex());
        FarmLog.AddLine(FarmLog.LogAction.TRAP_PLACED, "ID: " + trap.TrapIndex.ToString(),  "X: " + x.ToString(), "Y: " + y.ToString(), this.Trap.ToString(), "Level: " + trap.UpgradeLevel.ToString(), "Energy: " + Constants.TRAP_SETUP_ENERGY.ToString());
        grass.SetActive(false);
        Inventory.Energy -= Constants.TRAP_SETUP_ENERGY;

        // The selected stack is decremented in place, and selection is cleared once it runs out.
        if (--GameManager.Instance.SelectedTrap.Count <= 0)
        {
            FarmUIManager.Instance.SelectTrap(null);
        }
        FarmUIManager.Instance.RefreshTrapMenu();
    }

    /// <summary>
    /// Raises the water level by the Constants.WATER_PER_ACTION
    /// </summary>
    public void WaterCrop()
    {
        if (Inventory.Water >= Constants.WATER_PER_ACTION)
        {
            WaterLevel += Constants.WATER_PER_ACTION;
            Inventory.Water -= Constants.WATER_PER_ACTION;
            FarmLog.AddLine(FarmLog.LogAction.CROP_WATERED, new string[4] { "X: " + x.ToString(), "Y: " + y.ToString(), "Water Level: " + waterLevel.ToString(), "Energy: " + Constants.WATERING_ENERGY.ToString() });
            Inventory.Energy -= Constants.WATERING_ENERGY;
        }
    }

    /// <summary>
    /// Raises the fertilizer level by the Constants.FERTILIZER_NUTRIENT_INCREASE
    /// </summary>
    public void FertilizeCrop()
    {
        // If no fertilizer is selected, energy is still spent and a level of 0 is logged.
        int nutrientLevel = 0;
        switch (GameManager.Instance.SelectedFert)
        {
            case (Enums.FERTILIZER.Nitrogen):
                NitrogenLevel += Constants.FERTILIZER_NUTRIENT_INCREASE;
                Inventory.NitFertilizer--;
                nutrientLevel = NitrogenLevel;
                break;
            case (Enums.FERTILIZER.Phosphorus):
                PhosphorusLevel += Constants.FERTILIZER_NUTRIENT_INCREASE;
                Inventory.PhoFertilizer--;
                nutrientLevel = PhosphorusLevel;
                break;
            case (Enums.FERTILIZER.Potassium):
                PotassiumLevel += Constants.FERTILIZER_NUTRIENT_INCREASE;
                Inventory.PotFertilizer--;
                nutrientLevel = PotassiumLevel;
                break;
        }
        FarmUIManager.Instance.UpdateFertilizerCounts();
        Inventory.Energy -= Constants.FERTILIZING_ENERGY;
        FarmLog.AddLine(FarmLog.LogAction.PLOT_FERTILIZED, new string[5] { "X: " + x.ToString(), "Y: " + y.ToString(), "Nutrient: " + GameManager.Instance.SelectedFert.ToString(), "Nutrient Level: " + nutrientLevel.ToString(), "Energy: " + Constants.FERTILIZING_ENERGY.ToString() });
    }

    /// <summary>
    /// Marks the crop as ready to harvest
    /// </summary>
    public void ReadyToHarvest()
    {
        isReadyToHarvest = true;
        harvestEffect.SetActive(true);
    }
    #endregion

    #region Tilling Methods

    /// <summary>
    /// Tills the soil, regardless if something is planted
    /// </summary>
    /// <returns>Returns if the tilling succeeded or failed</returns>
    public bool TillSoil(bool till)
    {
        if (till)
        {
            if (isTilled)
            {
                return false;
            }
            // Tilling over tall grass pulls the weeds first, which also charges the weeding
            // energy.
            if (grassGrowth >= Constants.FARM_PLOT_GRASS_MINIMUM)
            {
                PullWeeds();
            }
            grass.SetActive(false);
            mound.SetActive(true);
            isTilled = true;
            FarmLog.AddLine(FarmLog.LogAction.TILL, new string[] { "X: " + x.ToString(), "Y: " + y.ToString(), "Energy: " + Constants.TILLING_ENERGY.ToString() });
            Inventory.Energy -= Constants.TILLING_ENERGY;
            return true;
        } else
        {
            if (!isTilled)
            {
                return false;
            }
            isTilled = false;
            mound.SetActive(false);
            grass.SetActive(true);
            // Untilling under a crop destroys it and logs the reason.
            if (currentCrop != null)
            {
                FarmLog.AddLine(FarmLog.LogAction.CROP_DEATH, "ID: " + CropIndex.ToString(), "X: " + x.ToString(), "Y: " + y.ToString(), CropType.ToString(), "Reason: Plot Untilled");
                KillCrop();
            }
            Inventory.Energy -= Constants.UNTILLING_ENERGY;
            return true;
        }
    }

    /// <summary>
    /// Fences in the plot to all fences
    /// </summary>
    /// <param name="fenced">Is the plot fenced in</param>
    public void Fenced(bool fenced)
    {
        isFenced = fenced;
        grass.SetActive(!fenced);
    }

    /// <summary>
    /// For loading plot grass growth
    /// </summary>
    /// <param name="growth">How long it will grow</param>
    public void SetGrassLength(float growth)
    {
        grassGrowth = growth;
    }
    #endregion

    #region Weed Methods

    /// <summary>
    /// Activates the weeds in the plot and sets the weed type
    /// </summary>
    public void SproutWeed()
    {
        currentWeed = WeedList.GetWeed(Enums.WEED.Dandelion);
        Material weedMaterial = WeedList.GetWeedMaterial(currentWeed.WeedType);
        if (weedMaterial != null)
        {
            weed.GetComponent<MeshRenderer>().material = weedMaterial;
        }
        weed.SetActive(true);
        GrowWeed(0);
    }

    /// <summary>
    /// Updates the weed mesh to the given growth stage
    /// </summary>
    public void GrowWeed(int currentStage)
    {
        Mesh weedMesh = WeedList.GetWeedMesh(currentWeed.WeedType, currentStage);
        if (weedMesh != null)
        {
            weed.GetComponent<MeshFilter>().mesh = weedMesh;
        }
        FarmLog.AddLine(FarmLog.LogAction.WEED_GROWN, "X: " + x.ToString(), "Y: " + y.ToString(), currentWeed.WeedType.ToString());
    }

    /// <summary>
    /// Pulls the weeds in the plot, regardless of a crop being planted or not
    /// - If pest control is harsh and theres a crop planted, the crop dies
    /// </summary>
    public void PullWeeds()
    {
        int energy = 0;
        // Full energy is charged for real weeds, half for short grass, and none when the grass is
        // at 1 or below.
        if (hasWeeds)
        {
            energy = Constants.WEEDING_ENERGY;
        }
        else if (grassGrowth > 1)
        {
            energy = Constants.WEEDING_ENERGY / 2;
        }
        Inventory.Energy -= energy;
        FarmLog.AddLine(FarmLog.LogAction.WEEDS_PULLED, new string[5] { "X: " + x.ToString(), "Y: " + y.ToString(), "Grass Level: " + ((int)grassGrowth).ToString(), "Weed: " + (currentWeed != null ? currentWeed.WeedType.ToString() : "None"), "Energy: " + energy.ToString() });
        grassGrowth = 0;
        currentWeed = null;
        weed.SetActive(false);
        // On difficulty 2, weeding a planted plot always kills the crop, even when tilling
        // triggers it.
        if(Global.Difficulty == 2 && isPlanted)
        {
            FarmLog.AddLine(FarmLog.LogAction.CROP_DEATH, "ID: " + CropIndex.ToString(), "X: " + x.ToString(), "Y: " + y.ToString(), CropType.ToString(), "Reason: Weeds Pulled");
            KillCrop();
        }
    }
    #endregion

    #region Critter Methods

    /// <summary>
    /// Called to damage the current crop, and kills crop if stress is too high
    /// </summary>
    /// <param name="critter">For UI to show log which has been called, not used in calculation</param>
    public void ChewCrop(Enums.CRITTERS critter)
    {
        // The death is logged and the crop is removed from the critters manager before the stress
        // is added, because the setter clears CropType at 100.
        if(StressLevel + Constants.CRITTER_CHEW_DAMAGE >= 100)
        {
            FarmLog.AddLine(FarmLog.LogAction.CROP_DEATH, "ID: " + CropIndex.ToString(), "X: " + x.ToString(), "Y: " + y.ToString(), CropType.ToString(), "Reason: Eaten by " + critter);
            CrittersManager.Instance.RemoveCrop(CropType);
        } 
        StressLevel += Constants.CRITTER_CHEW_DAMAGE;
    }

    /// <summary>
    /// Removes the trap from the plot
    /// </summary>
    public void RemoveTrap()
    {
        // The reference is kept so the GameObject can still be destroyed after the field is
        // nulled.
        Trap currentTrap = trap;
        trap.CleanUpTrap();
        trap = null;
        Destroy(currentTrap.gameObject);
        grass.SetActive(true);
    }
    #endregion

    #region Misc Methods

    /// <summary>
    /// Removes the current crop, and resets all crop values
    /// </summary>
    private void KillCrop()
    {
        currentCrop = null;
        crop.GetComponent<MeshFilter>().mesh = null;
        crop.SetActive(false);
        cropMat = null;
        isPlanted = false;
        isReadyToHarvest = false;
        timer.KillTimer();
        CrittersManager.Instance.Farm[x + 1, y + 1].crop = Enums.CROPS.None;
    }

    /// <summary>
    /// Updates the mesh filter to show current growth
    /// </summary>
    /// <param name="growth">The current growth level of the crop</param>
    public void UpdateStage(int growth)
    {
        // Integer division picks the mesh stage. For example, growth 5 with GrowthPerMesh 2 gives
        // stage 2.
        int stage = (int)(growth / currentCrop.GrowthPerMesh);
        Mesh cropMesh = CropsList.GetCropMesh(currentCrop.CropType, stage);

        if (cropMesh != null)
        {
            crop.GetComponent<MeshFilter>().mesh = cropMesh;
        }
        else
        {
            Debug.Log("No mesh exists for " + currentCrop.CropType.ToString() + " at stage " + stage.ToString() + ".\nCurrent growth: " + growth.ToString() + "\nGrowth per stage: " + currentCrop.GrowthPerMesh.ToString());
        }
    }

    /// <summary>
    /// Called to interact with a farmplot
    /// </summary>
    public void Interact()
    {
        StartCoroutine(PlayerController.Instance.TriggerAction(GameManager.Instance.SelectedAction, transform));
        switch (GameManager.Instance.SelectedAction) { 
            case Enums.ACTIONS.Tilling:
                TillSoil(!isTilled);
                break;
            case Enums.ACTIONS.Planting:
                if (PlantSeed())
                {
                    FarmLog.AddLine(FarmLog.LogAction.PLANT_SEED, new string[5] { "ID: " + CropIndex.ToString(), "X: " + x.ToString(), "Y: " + y.ToString(), CropType.ToString(), "Energy: " + Constants.PLANTING_ENERGY.ToString() });
                }
                break;
            case Enums.ACTIONS.Watering:
                WaterCrop();
                break;
            case Enums.ACTIONS.Ferilizing:
                FertilizeCrop();
                break;
            case Enums.ACTIONS.Harvesting:
                Harvest();
                break;
            case Enums.ACTIONS.Weeding:
                PullWeeds();
                break;
            case Enums.ACTIONS.Tinkering:
                PlaceTrap();
                break;
        }
        FarmUIManager.Instance.UpdatePlotInfo(this);
        SoundEffectManager.Instance.PlayActionEffect(GameManager.Instance.SelectedAction);
        // This runs after every action, so tilling, planting or placing a trap stops the grass
        // growing.
        CheckIsGrassGrowing();
    }

    /// <summary>
    /// Called to show that a crop is ready for harvest
    /// </summary>
    /// <param name="highlight">Should it be highlighted?</param>
    public void HighlightHarvestable(bool highlight)
    {
        if (harvestEffect != null)
        {
            if (isReadyToHarvest && highlight)
            {
                harvestEffect.SetActive(true);
            }
            else
            {
                harvestEffect.SetActive(false);
            }
        }
    }
    private void SetCropFlags()
    {
        switch (currentCrop.CropType)
        {
            case (Enums.CROPS.Carrot):
                FarmFlags.SetFlag("Rabbits_Spawning", 1);
                FarmFlags.SetFlag("Squirrels_Spawning", 1);
                break;
            case (Enums.CROPS.Peas):
                FarmFlags.SetFlag("Rabbits_Spawning", 1);
                FarmFlags.SetFlag("Squirrels_Spawning", 1);
                break;
            case (Enums.CROPS.Broccoli):
                FarmFlags.SetFlag("Rabbits_Spawning", 1);
                FarmFlags.SetFlag("Squirrels_Spawning", 1);
                break;
            case (Enums.CROPS.Potato):
                FarmFlags.SetFlag("Rabbits_Spawning", 1);
                FarmFlags.SetFlag("Squirrels_Spawning", 1);
                break;
            case (Enums.CROPS.Onion):
                FarmFlags.SetFlag("Crows_Spawning", 1);
                FarmFlags.SetFlag("Gophers_Spawning", 1);
                break;
            case (Enums.CROPS.Peanut):
                FarmFlags.SetFlag("Crows_Spawning", 1);
                FarmFlags.SetFlag("Gophers_Spawning", 1);
                break;
            case (Enums.CROPS.Cabbage):
                FarmFlags.SetFlag("Crows_Spawning", 1);
                FarmFlags.SetFlag("Gophers_Spawning", 1);
                break;
            case (Enums.CROPS.Corn):
                FarmFlags.SetFlag("Crows_Spawning", 1);
                FarmFlags.SetFlag("Gophers_Spawning", 1);
                break;
        }
    }
    public void CheckIsGrassGrowing()
    {
        // Grass grows only on a bare plot, meaning one that is untilled, unplanted, untrapped and
        // unfenced, and stops once it is fully grown.
        isGrowingGrass = !(isTilled || CropType != Enums.CROPS.None || Trap != Enums.TRAPS.None || isFenced || GrassGrowth >= 100);
    }
    #endregion
}
