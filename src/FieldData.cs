/*
 * Converts the live farm grid into serializable form and back. SetFieldData and SetFenceData copy
 * plot, crop, trap, weed and fence values from two-dimensional arrays into jagged arrays and
 * lists, and GetFieldData and GetFenceData rebuild two-dimensional arrays from them. The jagged
 * arrays are indexed [x][y], with x below FARM_LENGTH and y below FARM_WIDTH. Crops, traps and
 * weeds are kept as lists that hold only occupied plots, and each entry carries its own x and y.
 */
using System;
using System.Collections.Generic;

//This class holds key values for the overworld's global state
[Serializable]
public class FieldData
{
    //Farm Grid data
    public FieldDataPlot[][] farmPlots;

    //Crop data
    public List<FieldDataCrop> cropData;

    //Trap data
    public List<FieldDataTrap> trapData;
    public List<FieldDataWeed> weedData;

    //Fencing data
    public byte[][] fencing;

    //Some indicators of other stuff
    public bool isNewFarm;

    /// <summary>
    /// A new instance already holds a full grid of empty plots, empty lists and a zero-filled fence
    /// grid.
    /// </summary>
    public FieldData()
    {
        InitializeFieldData();
        InitializeFenceData();
    }

    public void InitializeFieldData()
    {
        farmPlots = new FieldDataPlot[Constants.FARM_LENGTH][];
        for (int i = 0; i < Constants.FARM_LENGTH; i++)
        {
            farmPlots[i] = new FieldDataPlot[Constants.FARM_WIDTH];
            for (int j = 0; j < Constants.FARM_WIDTH; j++)
            {
                // Every cell is filled so that SetFieldData can write into existing plot objects
                // without creating them.
                farmPlots[i][j] = new FieldDataPlot();
            }
        }
        cropData = new List<FieldDataCrop>();
        trapData = new List<FieldDataTrap>();
        weedData = new List<FieldDataWeed>();
    }

    public void InitializeFenceData()
    {
        fencing = new byte[Constants.FARM_LENGTH][];
        for (int i = 0; i < Constants.FARM_LENGTH; i++)
        {
            fencing[i] = new byte[Constants.FARM_WIDTH];
            for (int j = 0; j < Constants.FARM_WIDTH; j++)
            {
                fencing[i][j] = 0;
            }
        }
    }

    //Gets the necessary data from FarmPlots and Crops
    public void SetFieldData(FarmPlot[,] farmPlotArray)
    {
        int length = Constants.FARM_LENGTH;
        int width = Constants.FARM_WIDTH;

        //Reinitialize the data arrays if null or not the farm's size
        if (farmPlots == null || farmPlots.Length != length || farmPlots[0].Length != width)
        {
            InitializeFieldData();
        }

        //Reset cropData and trapData if needed
        if (cropData == null)
        {
            cropData = new List<FieldDataCrop>();
        }
        else
        {
            // The lists are rebuilt from scratch on every call, so a crop that was removed from
            // the field since the last save drops out.
            cropData.Clear();
        }

        if (trapData == null)
        {
            trapData = new List<FieldDataTrap>();
        }
        else
        {
            trapData.Clear();
        }

        if (weedData == null)
        {
            weedData = new List<FieldDataWeed>();
        }
        else
        {
            weedData.Clear();
        }

        //Populate all the data
        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < width; j++)
            {
                FieldDataPlot plotData = farmPlots[i][j];
                // farmPlotArray must cover the full FARM_LENGTH by FARM_WIDTH size with no null
                // entries, or this indexing throws.
                FarmPlot currentPlot = farmPlotArray[i, j];

                //Gets the plot data
                plotData.x = i;
                plotData.y = j;
                plotData.grassGrowth = currentPlot.GrassGrowth;
                plotData.waterLevel = currentPlot.WaterLevel;
                plotData.nitLevel = currentPlot.NitrogenLevel;
                plotData.phoLevel = currentPlot.PhosphorusLevel;
                plotData.potLevel = currentPlot.PotassiumLevel;
                plotData.tillState = currentPlot.isTilled;

                //Gets the crop and trap data if it exists
                if (currentPlot.CropType != Enums.CROPS.None)
                {
                    FieldDataCrop addCrop = new FieldDataCrop();
                    addCrop.index = currentPlot.CropIndex;
                    addCrop.x = i;
                    addCrop.y = j;
                    addCrop.cropID = (int)currentPlot.CropType;
                    addCrop.stressLevel = currentPlot.StressLevel;
                    addCrop.growthLevel = currentPlot.GrowthLevel;

                    cropData.Add(addCrop);
                }

                if (currentPlot.Trap != Enums.TRAPS.None)
                {
                    FieldDataTrap addTrap = new FieldDataTrap();
                    // Trap details come from PlacedTrap, which has to be set whenever Trap is not
                    // None.
                    addTrap.index = currentPlot.PlacedTrap.TrapIndex;
                    addTrap.x = i;
                    addTrap.y = j;
                    addTrap.trapID = (int)currentPlot.Trap;
                    addTrap.upgradeLevel = currentPlot.PlacedTrap.UpgradeLevel;
                    addTrap.oilLevel = currentPlot.PlacedTrap.OilLevel;
                    addTrap.partsLevel = currentPlot.PlacedTrap.PartsLevel;

                    trapData.Add(addTrap);
                }

                if (currentPlot.Weed != Enums.WEED.None)
                {
                    FieldDataWeed addWeed = new FieldDataWeed();
                    //Weeds have no index; only the ID and plot are needed
                    addWeed.x = i;
                    addWeed.y = j;
                    addWeed.weedID = (int)currentPlot.Weed;

                    weedData.Add(addWeed);
                }
            }
        }
    }

    //Gets the fencing levels
    public void SetFenceData(byte[,] fenceArray)
    {
        int length = Constants.FARM_LENGTH;
        int width = Constants.FARM_WIDTH;

        //Reinitialize the data arrays if null or not the farm's size
        if (fencing == null || fencing.Length != length || fencing[0].Length != width)
        {
            InitializeFenceData();
        }


        //Populate all the data
        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < width; j++)
            {
                // fenceArray must be at least FARM_LENGTH by FARM_WIDTH, or this throws.
                fencing[i][j] = fenceArray[i, j];
            }
        }
    }

    //Returns a grid of informational plots to FarmLoader
    public FieldDataPlot[,] GetFieldData()
    {
        if (farmPlots == null || farmPlots.Length == 0)
        {
            // Callers get null rather than an empty grid when no plot data exists.
            return null;
        }

        int length = farmPlots.Length;
        // Width is taken from the first row, which matches the rectangular shape that SetFieldData
        // writes.
        int width = farmPlots[0].Length;

        FieldDataPlot[,] farmPlotArray = new FieldDataPlot[length, width];

        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < width; j++)
            {
                // References are copied, not clones, so changes to a returned plot also change the
                // plot stored here.
                farmPlotArray[i, j] = farmPlots[i][j];
            }
        }

        return farmPlotArray;
    }

    //Returns a grid of integers representing fences
    public byte[,] GetFenceData()
    {
        if (fencing == null || fencing.Length == 0)
        {
            return null;
        }

        int length = fencing.Length;
        int width = fencing[0].Length;

        byte[,] fencingArray = new byte[length, width];

        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < width; j++)
            {
                // Bytes are copied by value, so edits to the returned grid leave the stored
                // fencing unchanged.
                fencingArray[i, j] = fencing[i][j];
            }
        }

        return fencingArray;
    }
}

//Data for individual plots
[Serializable]
public class FieldDataPlot
{
    //Spacial data
    public int x;
    public int y;

    //Plot data
    public float grassGrowth;
    public int waterLevel;
    public int nitLevel;
    public int phoLevel;
    public int potLevel;
    public bool tillState;
}

//Crop data
[Serializable]
public class FieldDataCrop
{
    public uint index;
    public int x;
    public int y;
    public int cropID;
    public int stressLevel;
    public int growthLevel;
}

//Trap data
[Serializable]
public class FieldDataTrap
{
    public uint index;
    public int x;
    public int y;
    public int trapID;
    public int upgradeLevel;
    public int oilLevel;
    public int partsLevel;
}

//Weed data
[Serializable]
public class FieldDataWeed
{
    //No index
    public int x;
    public int y;
    public int weedID;
}
