using System;
using System.Collections.Generic;
using UnityEngine;

// I save everything as an int because I don't want to deal
// with converting points to integers if I want to save the level of the entry

//This class holds key values for the overworld's global state
[Serializable]
public class FarmData
{
    //Farm Details
    public string FarmName;
    /// <summary>
    /// NewFarm writes 1, 2 and 3 as Easy, Medium and Hard; other values are logged as Error.
    /// </summary>
    public int FarmDifficulty;
    public int CurrentDay;

    //Current Player Resource Levels
    public int CurrentMoney;
    public int CurrentOil;
    public int CurrentParts;

    //Current Plot Resource Levels
    public int CurrentNitrogen;
    public int CurrentPhosphorus;
    public int CurrentPotassium;

    //Current Fencing Levels
    public int CurrentStoneFence;
    public int CurrentWoodFence;
    public int CurrentBrickFence;

    //Global ids that increment when instances of crops or traps are placed.
    public uint cropIndex;
    public uint trapIndex;

    /// <summary>
    /// Saved copy of the flag; FarmLog reads its own static LogFarm, so the two must be synced by
    /// the caller.
    /// </summary>
    public bool LogFarm;

    //Inventory of resources
    public List<KeyValuePair<int, int>> seedInventory;

    //Harvest bundle data
    public List<HarvestBundleData> harvestInventory;
    public List<HarvestEntryData> harvestLedger;

    //Info stored for traps
    public List<TrapInfoData> trapInventory;

    //Orders
    public List<KeyValuePair<string, int>> orderInventory;

    //Boolean for the day-start tutorial
    public bool dayStart;

    //Farm Flags
    public List<KeyValuePair<string, byte>> farmFlags; // For all the stuff that checks for a one-time TF

    //Initialize lists
    public FarmData()
    {
        seedInventory = new List<KeyValuePair<int, int>>();
        harvestInventory = new List<HarvestBundleData>();
        harvestLedger = new List<HarvestEntryData>();
        trapInventory = new List<TrapInfoData>();
        orderInventory = new List<KeyValuePair<string, int>>();
        farmFlags = new List<KeyValuePair<string, byte>>();
    }
}

//Data about bundles
[Serializable]
public class HarvestBundleData
{
    public int cropID;
    public int count;
    public int quality;
    public int spoilTime;
}

[Serializable]
public class TrapInfoData
{
    public int trapID;
    public int count;
    public int level;
}

[Serializable]
public class HarvestEntryData
{
    public int cropID;
    public int quality;
    public int quantity;
    public int date;
    public int price;
}

/// <summary>
/// Class for tracking farm activities
/// </summary>
public static class FarmLog
{
    public enum LogAction
    {
        CRITTER_LEAVE,
        CRITTER_SPAWNED,
        CROP_DEATH,
        CROP_FERTILIZED,
        CROP_HARVEST,
        CROP_WATERED,
        FENCE_PLACED,
        FENCE_REMOVED,
        PLANT_SEED,
        PLOT_FERTILIZED,
        PURCHASE_FARM,
        PURCHASE_SEED,
        PURCHASE_SUPPLIES,
        PURCHASE_TRAP,
        SELL_HARVEST,
        STARTING_VALUES,
        TILL,
        TRAP_DESTROYED,
        TRAP_PICKED_UP,
        TRAP_PLACED,
        TRAP_REPAIRED,
        TRAP_TRIGGERED,
        TRAP_UPGRADED,
        UNTILL,
        WEED_GROWN,
        WEEDS_PULLED,
    }

    /// <summary>
    /// Null until StartLog runs with LogFarm on; AddLine and PushLog turned on before that will
    /// throw.
    /// </summary>
    private static LogWriter Log;
    public static bool LogFarm;

    public static void StartLog()
    {
        if (LogFarm)
        {
            // One file per farm name, so logs from different farms with the same name share a
            // file.
            Log = new LogWriter(SaveData.farmSave.FarmName);
        }
    }

    public static void PushLog()
    {
        if (LogFarm)
        {
            Log.PushLog();
        }
    }

    /// <summary>
    /// Writes the first few lines describing the new farm
    /// </summary>
    public static void NewFarm()
    {
        if (LogFarm)
        {
            // Makes a new writer, dropping any lines not yet pushed from the old one.
            StartLog();
            //Name
            string line = "Farm: " + SaveData.farmSave.FarmName;

            //Difficulty
            switch (SaveData.farmSave.FarmDifficulty)
            {
                case 1:
                    line += ", Difficulty: Easy";
                    break;
                case 2:
                    line += ", Difficulty: Medium";
                    break;
                case 3:
                    line += ", Difficulty: Hard";
                    break;
                default:
                    line += ", Difficulty: Error";
                    break;
            }
            line += ", Version: " + Application.version;

            Log.AddLine(line);

            // Logs the constants, so it matches the farm only if the starting values come from
            // them.
            AddLine(LogAction.STARTING_VALUES, new string[] { "Money", "Count: " + Constants.STARTING_MONEY.ToString() });
            AddLine(LogAction.STARTING_VALUES, new string[] { "Oil", "Count: " + Constants.STARTING_OIL.ToString() });
            AddLine(LogAction.STARTING_VALUES, new string[] { "Parts", "Count: " + Constants.STARTING_PARTS.ToString() });
        }
    }

    public static void AddLine(LogAction action, params string[] args)
    {
        if (LogFarm)
        {
            string line = "Day: ";
            // Outside the day scene there is no manager, so day 1 is written.
            if (DayCycleManager.Instance)
            {
                line += DayCycleManager.Instance.CurrentDay.ToString() + ", " + action.ToString();
            }
            else
            {
                line += "1, " + action.ToString();
            }
            // Each argument is appended after a comma as given; commas inside an argument are not
            // escaped.
            for (int i = 0; i < args.Length; i++)
            {
                line += ", " + args[i];
            }
            Log.AddLine(line);
        }
    }
}
