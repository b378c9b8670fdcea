using System;
using System.Collections.Generic;
using UnityEngine;

// STATIC CLASS:: Manager all save data
public static class SaveData
{
    /// <summary>
    /// These three fields are null until ClearData runs or a loaded save is assigned, so UpdateData
    /// and ApplyData must not be called before then.
    /// </summary>
    public static FarmData farmSave;   // Information pertaining to the farm level save file
    public static FieldData fieldSave; // Information pertaining to the last day's generated plot layout
    public static EventData eventSave; // Information pertaining to the day's random events

    // Save Data Getters
    public static FarmData FarmData { get => farmSave; set => farmSave = value; }
    public static FieldData FieldData { get => fieldSave; set => fieldSave = value; }
    public static EventData EventData { get => eventSave; set => eventSave = value; }
    
    // Clear save data
    public static void ClearData() 
    {
        // A fresh instance of each save object replaces the old one, so any caller still holding
        // an old reference keeps the stale data.
        farmSave = new FarmData();
        fieldSave = new FieldData();
        eventSave = new EventData();
    }

    // Applies relevant farm save data to the game
    public static void ApplyData()
    {
        // The log setting is copied before the difficulty, inventory and flags are loaded, so
        // those loaders see the saved log value.
        FarmLog.LogFarm = farmSave.LogFarm;
        Global.SetDifficulty(farmSave.FarmDifficulty);
        Inventory.LoadInventory();
        FarmFlags.LoadFlags();
    }

    // Updates farm save data at end of day
    public static void UpdateData()
    {
        // General Day Data
        try
        {
            // If a manager is not in the scene yet, the exception is swallowed and the previous
            // values stay in place.
            farmSave.CurrentDay = DayCycleManager.Instance.CurrentDay;
            farmSave.dayStart = DayCycleManager.Instance.IsDay;
            farmSave.CurrentMoney = Inventory.Money;
        } catch (Exception e) { } // Skip for the first day

        // Save updated inventory
        farmSave.harvestInventory.Clear();
        // Each list is cleared and then rebuilt from the live inventory, so a bundle that was
        // removed during the day does not survive in the save.
        foreach (HarvestBundle crop in Inventory.HarvestInventory) 
        {
           // Enums are stored as ints, so reordering the crop or quality enums changes what older
           // saves load as.
           HarvestBundleData bundle = new HarvestBundleData
           {
                cropID = (int)crop.CropType,
                quality = (int)crop.QualityLevel,
                count = crop.Count,
                spoilTime = crop.SpoilDays
            };
            farmSave.harvestInventory.Add(bundle);
        }

        farmSave.harvestLedger.Clear();
        foreach (HarvestLedgerEntry entry in Inventory.HarvestLedger)
        {
            HarvestEntryData crop = new HarvestEntryData
            {
                cropID = (int)entry.CropType,
                quality = (int)entry.Quality,
                quantity = entry.Quantity,
                date = entry.SellDate,
                price = entry.SellPrice
            };
            farmSave.harvestLedger.Add(crop);
        }

        farmSave.trapInventory.Clear();
        foreach (TrapInfo trap in Inventory.TrapInventory)
        {
            TrapInfoData item = new TrapInfoData
            {
                trapID = (int)trap.TrapType,
                count = trap.Count,
                level = trap.UpgradeLevel
            };
            farmSave.trapInventory.Add(item);
        }

        farmSave.seedInventory.Clear();
        foreach (SeedPack seed in Inventory.SeedInventory)
        {
            // Seeds are saved as crop id and count pairs, and a crop that appears twice is stored
            // twice.
            farmSave.seedInventory.Add(new KeyValuePair<int, int>((int) seed.CropType, seed.Count));
        }

        // Save current totals
        farmSave.orderInventory.Clear();        
        // Order entries are copied by reference into the save list.
        foreach (KeyValuePair<string, int> item in Inventory.Order)
        {
            farmSave.orderInventory.Add(item);
        }

        // Money is written a second time here, so it is saved even when the day block above threw.
        farmSave.CurrentMoney = Inventory.Money;
        farmSave.CurrentOil = Inventory.Oil;
        farmSave.CurrentParts = Inventory.Parts;
        farmSave.CurrentNitrogen = Inventory.NitFertilizer;
        farmSave.CurrentPhosphorus = Inventory.PhoFertilizer;
        farmSave.CurrentPotassium = Inventory.PotFertilizer;
        farmSave.CurrentStoneFence = Inventory.StoneFencing;
        farmSave.CurrentWoodFence = Inventory.WoodFencing;
        farmSave.CurrentBrickFence = Inventory.BrickFencing;

        // Save farm flags
        farmSave.farmFlags = FarmFlags.Flags;

        // Save field data
        try
        {
            // If FarmPlotManager or FencingManager is missing, the field data is left alone and
            // isNewFarm keeps its earlier value.
            fieldSave.SetFieldData(FarmPlotManager.Instance.GetFarmland());       // Save plot data
            fieldSave.SetFenceData(FencingManager.Instance.FenceLevels);          // Save fence data
            // This is set only after both plot and fence data were stored without an exception.
            fieldSave.isNewFarm = false;
        } catch (Exception e) { } // Skip for the first day
    }
}
