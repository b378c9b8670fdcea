using UnityEngine;

public class FarmPlotManager : MonoBehaviour
{
    private static FarmPlotManager instance;
    [SerializeField] private int generatedWeeds;
    private FarmPlot[,] farmland;

    public static FarmPlotManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A duplicate manager destroys itself so that Instance keeps pointing at the first
            // one.
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // The plots must exist before any saved values, crops, traps or weeds are written into
        // them.
        GenerateFarmplots();
        //If there is save data and a new farm is not being created
        if(SaveData.fieldSave != null && !SaveData.fieldSave.isNewFarm)
        {
            //Initialize array with saved values
            SetFarmland(SaveData.FieldData.GetFieldData());

            //Load crops (if any)
            for(int i = 0; i<SaveData.FieldData.cropData.Count; i++)
            {
                // Saved coordinates index the grid directly, so a coordinate outside FARM_LENGTH
                // by FARM_WIDTH throws here.
                farmland[SaveData.FieldData.cropData[i].x, SaveData.FieldData.cropData[i].y].LoadCrop(SaveData.FieldData.cropData[i]);
            }

            //Load traps
            for (int i = 0; i < SaveData.FieldData.trapData.Count; i++)
            {
                farmland[SaveData.FieldData.trapData[i].x, SaveData.FieldData.trapData[i].y].LoadTrap(SaveData.FieldData.trapData[i]);
            }

            //Load weeds (if any)
            for (int i = 0; i < SaveData.FieldData.weedData.Count; i++)
            {
                farmland[SaveData.FieldData.weedData[i].x, SaveData.FieldData.weedData[i].y].LoadWeed(SaveData.FieldData.weedData[i]);
            }
        }
    }

    public void NewDay()
    {
        //Plant update before random weed generation (So that planting a crop later in the day doesn't kill it)
        for (int i = 0; i < Constants.FARM_LENGTH; i++)
        {
            for (int j = 0; j < Constants.FARM_WIDTH; j++)
            {
                //Daycycle implemented in farmland to avoid extraneous loops
                farmland[i, j].DayCycle();
            }
        }

        // Random.Range with int arguments excludes its maximum, so MAX_GEN_WEEDS itself is never
        // picked.
        generatedWeeds = Random.Range(Constants.MIN_GEN_WEEDS, Constants.MAX_GEN_WEEDS);
        int weedPlotX, weedPlotY;
        // A weed is counted only when it sprouts. Rejected picks still use up attempts, and
        // safetyCounter caps the loop at twice the target so a full or blocked field cannot make
        // it loop forever. Because of that cap, fewer weeds than generatedWeeds may sprout.
        for (int i = 0, safetyCounter = 0; i < generatedWeeds && safetyCounter < generatedWeeds * 2; safetyCounter++)
        {
            weedPlotX = Random.Range(0, Constants.FARM_LENGTH);
            weedPlotY = Random.Range(0, Constants.FARM_WIDTH);

            //If plot already has a weed, try again
            if (farmland[weedPlotX, weedPlotY].Weed != Enums.WEED.None)
                continue;

            //if is planted and is easy difficulty, try again
            if (Global.Difficulty == 0 && farmland[weedPlotX, weedPlotY].isPlanted)
                continue;

            //if is being trapped, try again
            if (farmland[weedPlotX, weedPlotY].Trap != Enums.TRAPS.None || farmland[weedPlotX, weedPlotY].isFenced)
                continue;

            farmland[weedPlotX, weedPlotY].SproutWeed();
            i++;
        }
    }

    public void EndDay()
    {
        for (int i = 0; i < Constants.FARM_LENGTH; i++)
        {
            for (int j = 0; j < Constants.FARM_WIDTH; j++)
            {
                farmland[i, j].NightCycle();
            }
        }
    }

    private void GenerateFarmplots()
    {
        Vector3 scl = new Vector3(Constants.FARM_PLOT_SIZE, Constants.FARM_PLOT_SIZE, Constants.FARM_PLOT_SIZE);
        farmland = new FarmPlot[Constants.FARM_LENGTH, Constants.FARM_WIDTH];
        FarmPlot newPlot;
        // The prefab is loaded once and reused for every plot.
        FarmPlot prefab = Resources.Load<FarmPlot>("Farmplot");
        for(int i = 0; i < Constants.FARM_LENGTH; i++)
        {
            for(int j = 0; j < Constants.FARM_WIDTH; j++)
            {
                newPlot = Instantiate(prefab);
                // The plots step by size plus spacing along x and z, so neighbouring plots are
                // separated by FARM_PLOT_SPACING.
                newPlot.transform.position = new Vector3(
                    i * Constants.FARM_PLOT_SIZE + i * Constants.FARM_PLOT_SPACING,
                    0,
                    j * Constants.FARM_PLOT_SIZE + j * Constants.FARM_PLOT_SPACING) + Constants.FARM_PLOT_OFFSET;
                newPlot.transform.SetParent(transform);
                newPlot.transform.localScale = scl;

                //Initialize objects
                newPlot.Initialize(i, j);

                farmland[i, j] = newPlot;
            }
        }
    }
    
    public int DrainWater(int x, int y, CropRef crop)
    {
        return CalculateDrain(x, y, crop.WaterIntake, crop.WaterReach, crop.WaterDecay);
    }

    public int DrainWater(int x, int y, WeedRef weed)
    {
        return CalculateDrain(x, y, weed.WaterIntake, weed.WaterReach, weed.WaterDecay);
    }

    public int DrainNutrients(int x, int y, CropRef crop)
    {
        // The count of missing nutrients is scaled into stress by NUTRIENT_STRESS_MODIFIER.
        return CalculateNutrientDrain(x, y, crop.UseNitrogen, crop.UsePhosphorus, crop.UsePotassium) * Constants.NUTRIENT_STRESS_MODIFIER;
    }

    /// <summary>
    /// Returns how much of the wanted water the plots could not supply. Every in-bounds plot within
    /// reach on both axes is drained, so the area is a square of up to (2*reach+1)^2 plots, cut off
    /// at the field edge.
    /// </summary>
    private int CalculateDrain(int x, int y, int intake, int reach, float decay)
    {
        int currX, currY, rowCol;
        int totalDrain = 0, offset = 0;
        int localDrain;

        for (int i = -(reach); i <= reach; i++)
        {
            for (int j = -(reach); j <= reach; j++)
            {
                if (!Constants.IsInBounds(i + x, j + y))
                    continue;

                //Iterate through rows and columns on a cartesian grid with given origin (x,y)
                currX = Mathf.Abs(i + j);//Traverses columns
                currY = Mathf.Abs(i - j);//Traverses rows
                // (|i+j| + |i-j|) / 2 equals max(|i|, |j|), the ring the plot sits on around the
                // origin. For example, i=2, j=-1 gives (1 + 3) / 2 = 2.
                rowCol = (currX + currY) / 2;//Distance from origin
                if (rowCol == 0)
                {
                    localDrain = intake;
                }
                else
                {
                    // The share falls off by decay per ring. With intake 10 and decay 0.5, ring 1
                    // takes 5 and ring 2 takes 2, because the cast to int truncates 2.5.
                    localDrain = (int)(intake * Mathf.Pow(decay, rowCol));//Deducts decay rate from distance travelled
                }

                totalDrain += localDrain;//Raw amount of water which should be taken

                //All water is taken (good) if have enough water
                if(farmland[i + x, j + y].WaterLevel < localDrain)
                {
                    offset += farmland[i + x, j + y].WaterLevel;
                }
                else
                {
                    offset += localDrain;
                }

                // The full localDrain is subtracted even when the plot holds less, so WaterLevel
                // can drop below zero here unless the property clamps it.
                farmland[i + x, j + y].WaterLevel -= localDrain;//Actual amount of water which is taken regardless of whether or not it goes into excess
            }
        }
        // Offset counts only what the plots could actually give, so a fully watered area returns
        // 0.
        return totalDrain - offset;//Amount of water that could not be supplied
    }

    /// <summary>
    /// Each requested nutrient costs one level from the origin plot only. The result is how many
    /// requested nutrients were already at NONE, from 0 to 3.
    /// </summary>
    private int CalculateNutrientDrain(int x, int y, bool nit, bool pho, bool pot)
    {
        int totalNutrients = 0;
        int currentNutrients = 0;

        if (nit)
        {
            totalNutrients++;
            if (farmland[x, y].NitrogenLevel > 0)
            {
                currentNutrients++;
                farmland[x, y].NitrogenLevel--;
            }
        }
        if (pho)
        {
            totalNutrients++;
            if (farmland[x, y].PhosphorusLevel> 0)
            {
                currentNutrients++;
                farmland[x, y].PhosphorusLevel--;
            }
        }
        if (pot)
        {
            totalNutrients++;
            if (farmland[x, y].PotassiumLevel > 0)
            {
                currentNutrients++;
                farmland[x, y].PotassiumLevel--;
            }
        }

        //Returns difference between needed nutrients and available nutrients
        //This number will eventually stress crops
        return totalNutrients - currentNutrients;
    }

    public void HighlightHarvestable(bool highlight)
    {
        for (int i = 0; i < Constants.FARM_LENGTH; i++)
        {
            for (int j = 0; j < Constants.FARM_WIDTH; j++)
            {
                farmland[i, j].HighlightHarvestable(highlight);
            }
        }
    }

    public FarmPlot[,] GetFarmland()
    {
        return farmland;
    }

    /// <summary>
    /// Returns null for coordinates outside the field instead of throwing.
    /// </summary>
    public FarmPlot GetFarmplot(int x, int y)
    {
        if (Constants.IsInBounds(x, y))
            return farmland[x, y];
        else
            return null;
    }

    /// <summary>
    /// farmData must be at least FARM_LENGTH by FARM_WIDTH.
    /// </summary>
    public void SetFarmland(FieldDataPlot[,] farmData)
    {
        for (int i = 0; i < Constants.FARM_LENGTH; i++)
        {
            for (int j = 0; j < Constants.FARM_WIDTH; j++)
            {
                farmland[i, j].LoadValues(farmData[i, j]);
            }
        }
    }

    /// <summary>
    /// This assumes an instance exists, because it dereferences instance without a check. Traps are
    /// removed before the manager is destroyed, and instance is cleared first so Instance returns
    /// null immediately.
    /// </summary>
    public static void Deactivate()
    {
        //Remove traps
        for (int i = 0; i < Constants.FARM_LENGTH; i++)
        {
            for (int j = 0; j < Constants.FARM_WIDTH; j++)
            {
                if (instance.farmland[i, j].Trap != Enums.TRAPS.None)
                {
                    instance.farmland[i, j].RemoveTrap();
                }
            }
        }

        GameObject go = instance.gameObject;
        instance = null;

        Destroy(go);
    }
}
