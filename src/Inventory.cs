/*
 * Holds the player's stock as static state: seed packs, harvest bundles, a sales ledger, trap
 * counts per type and upgrade level, pending orders and resource totals. NewInventory or
 * LoadInventory must run first, because both call Initialize and the lists are null until then.
 * LoadInventory rebuilds the stock from SaveData.farmSave, while NewInventory builds it from
 * Constants. A bundle that AddHarvest creates goes straight to SellHarvest, which credits Money
 * and writes a ledger entry. CollectOrder turns pending orders into seeds, traps and resources.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Inventory
{
    // Properties
    public static List<HarvestLedgerEntry> HarvestLedger { get; private set; }
    public static List<HarvestBundle> HarvestInventory { get; private set; }
    public static List<SeedPack> SeedInventory { get; private set; }
    public static List<TrapInfo> TrapInventory { get; private set; }
    public static int Energy { get; set; }
    public static int Money { get; set; }
    public static int Oil { get; set; }
    public static int Parts { get; set; }
    public static int NitFertilizer { get; set; }
    public static int PhoFertilizer { get; set; }
    public static int PotFertilizer { get; set; }
    public static int StoneFencing { get; set; }
    public static int WoodFencing { get; set; }
    public static int BrickFencing { get; set; }
    public static int Water { get; set; }
    /// <summary>
    /// Pending purchases are keyed as "Category/ItemName" with a quantity; CollectOrder consumes
    /// them and empties the list.
    /// </summary>
    public static List<KeyValuePair<string, int>> Order { get; set; }
    public static int LedgerSize { get { return HarvestLedger.Count; } }


    // Filler
    private static SeedPack lastSeedPack;


    /* ==================== METHODS ==================== */
    public static void Initialize()
    {
        // Replaces every list and drops the cached seed pack, so nothing from a previous game
        // remains. Energy and Water go to DAILY_ENERGY and MAX_WATER, while Money, Oil, Parts,
        // fertilizer and fencing are left for the caller to set.
        HarvestInventory = new List<HarvestBundle>();
        HarvestLedger = new List<HarvestLedgerEntry>();
        SeedInventory = new List<SeedPack>();
        TrapInventory = new List<TrapInfo>();
        Order = new List<KeyValuePair<string, int>>();
        // Dropping the cached pack keeps PlantSeed from decrementing a pack that belongs to the
        // discarded list.
        lastSeedPack = null;
        Energy = Constants.DAILY_ENERGY;
        Water = Constants.MAX_WATER;
    }

    /// <summary>
    /// Energy and Water keep the values set by Initialize; only the save's lists, orders and
    /// resource totals are copied.
    /// </summary>
    public static void LoadInventory()
    {
        Initialize();


        SeedPack seeds;
        foreach (System.Collections.Generic.KeyValuePair<int, int> pair in SaveData.farmSave.seedInventory)
        {
            // convert: struct -> SeedPack
            seeds = new SeedPack((Enums.CROPS)pair.Key, pair.Value);
            SeedInventory.Add(seeds);
        }

        HarvestBundle harvest;
        foreach (HarvestBundleData hbundle in SaveData.farmSave.harvestInventory)
        {
            // convert: struct -> HarvestBundle
            harvest = new HarvestBundle((Enums.CROPS)hbundle.cropID, (Enums.QUALITY_LEVEL)hbundle.quality, hbundle.count, hbundle.spoilTime);
            HarvestInventory.Add(harvest);
        }

        HarvestLedgerEntry ledger;
        foreach (HarvestEntryData hentry in SaveData.farmSave.harvestLedger)
        {
            // convert: struct -> HarvestLedgerEntry
            ledger = new HarvestLedgerEntry((Enums.CROPS)hentry.cropID, (Enums.QUALITY_LEVEL)hentry.quality, hentry.quantity, hentry.date, hentry.price);
            HarvestLedger.Add(ledger);
        }

        TrapInfo trap;
        foreach (TrapInfoData tinfo in SaveData.farmSave.trapInventory)
        {
            // convert: struct -> TrapInfo
            trap = new TrapInfo((Enums.TRAPS)tinfo.trapID, tinfo.count, tinfo.level);
            TrapInventory.Add(trap);
        }

        foreach (KeyValuePair<string, int> order in SaveData.farmSave.orderInventory)
        {
            Order.Add(order);
        }

        bool found;
        // Adds a zero-count pack for each crop value, from 1 to one less than the enum's member
        // count, that the save lacks, so every such crop has a pack. Setting j to the list's Count
        // ends the inner search early.
        for (int i = 1; i < System.Enum.GetValues(typeof(Enums.CROPS)).Length; i++)
        {
            found = false;
            for (int j = 0; j < SeedInventory.Count; j++)
            {
                if ((int)SeedInventory[j].CropType == i)
                {
                    found = true;
                    j = SeedInventory.Count;
                }
            }
            if (!found)
            {
                SeedInventory.Add(new SeedPack((Enums.CROPS)i, 0));
                Debug.Log("New crop found: " + (Enums.CROPS)i);
            }
        }

        Money = SaveData.farmSave.CurrentMoney;
        Oil = SaveData.farmSave.CurrentOil;
        Parts = SaveData.farmSave.CurrentParts;
        NitFertilizer = SaveData.farmSave.CurrentNitrogen;
        PhoFertilizer = SaveData.farmSave.CurrentPhosphorus;
        PotFertilizer = SaveData.farmSave.CurrentPotassium;
        StoneFencing = SaveData.farmSave.CurrentStoneFence;
        WoodFencing = SaveData.farmSave.CurrentWoodFence;
        BrickFencing = SaveData.farmSave.CurrentBrickFence;
    }

    public static void NewInventory()
    {
        Initialize();

        // seeds
        for (int i = 1; i < System.Enum.GetValues(typeof(Enums.CROPS)).Length; i++)
        {
            SeedInventory.Add(new SeedPack((Enums.CROPS)i, 0));
        }

        // traps
        for (int i = 1; i < System.Enum.GetValues(typeof(Enums.TRAPS)).Length; i++)
        {
            // Makes one zero-count entry per upgrade level from 0 through MaxUpgradeLevel, so a
            // max of 2 gives three entries; trap values with no reference in TrapsList get none.
            TrapRef curTrap = TrapsList.GetTrap((Enums.TRAPS)i);
            if (curTrap != null)
            {
                for (int j = 0; j <= curTrap.MaxUpgradeLevel; j++)
                {
                    TrapInventory.Add(new TrapInfo((Enums.TRAPS)i, 0, j));
                }
            }
        }
        // These calls land on the zero-count packs and the level 0 Whirl entry made above, raising
        // them to the starting amounts.
        AddSeed(Enums.CROPS.Radish, Constants.STARTING_SEED_COUNT);
        AddSeed(Enums.CROPS.Lettuce, Constants.STARTING_SEED_COUNT);
        AddSeed(Enums.CROPS.GreenBean, Constants.STARTING_SEED_COUNT);
        AddSeed(Enums.CROPS.Squash, Constants.STARTING_SEED_COUNT);
        AddTrap(Enums.TRAPS.Whirl, Constants.STARTING_TRAPS_COUNT);
        Money = Constants.STARTING_MONEY;
        Oil = Constants.STARTING_OIL;
        Parts = Constants.STARTING_PARTS;
    }

    /// <summary>
    /// Returns the live pack from the list, so changing its Count changes the inventory; returns
    /// null if the crop has no pack.
    /// </summary>
    public static SeedPack GetSeed(Enums.CROPS cropType)
    {
        for (int i = 0; i < SeedInventory.Count; i++)
        {
            if (SeedInventory[i].CropType == cropType)
            {
                return SeedInventory[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Adds to the crop's existing pack, or appends a new pack at the end of the list when none
    /// exists.
    /// </summary>
    public static void AddSeed(Enums.CROPS cropType, int amount)
    {
        for (int i = 0; i < SeedInventory.Count; i++)
        {
            if (SeedInventory[i].CropType == cropType)
            {
                SeedInventory[i].Count += amount;
                return;
            }
        }
        SeedInventory.Add(new SeedPack(cropType, amount));
        SeedInventory.OrderBy(x => x.CropType);
    }

    /// <summary>
    /// Merges into a bundle only when crop, quality and spoil days all match, so the same crop with
    /// different spoil days stays in separate bundles. A newly created bundle goes straight to
    /// SellHarvest, which removes it again and credits its value, while a merged amount stays in
    /// HarvestInventory.
    /// </summary>
    public static void AddHarvest(Enums.CROPS cropType, Enums.QUALITY_LEVEL quality, int amount, int spoilDays)
    {
        for (int i = 0; i < HarvestInventory.Count; i++)
        {
            if ((HarvestInventory[i].CropType == cropType) && (HarvestInventory[i].QualityLevel == quality) && (HarvestInventory[i].SpoilDays == spoilDays))
            {
                HarvestInventory[i].Count += amount;
                return;
            }
        }
        HarvestBundle bundle = new HarvestBundle(cropType, quality, amount, spoilDays);
        HarvestInventory.Add(bundle);
        SellHarvest(bundle);
    }

    /// <summary>
    /// Counts go to the type's upgrade level 0 entry, and a new level 0 entry is appended if none
    /// exists.
    /// </summary>
    public static void AddTrap(Enums.TRAPS trapType, int count)
    {
        for (int i = 0; i < TrapInventory.Count; i++)
        {
            if ((TrapInventory[i].TrapType == trapType) && (TrapInventory[i].UpgradeLevel == 0))
            {
                TrapInventory[i].Count += count;
                return;
            }
        }
        TrapInventory.Add(new TrapInfo(trapType, count));
        TrapInventory.OrderBy(x => x.TrapType).ThenBy(x => x.UpgradeLevel);
    }
    /// <summary>
    /// Adds a single trap at the given Trap's level, which the three-argument overload clamps.
    /// </summary>
    public static void AddTrap(Trap trap)
    {
        AddTrap(trap.TrapType, 1, trap.UpgradeLevel);
    }
    // sets the upgrade level to 0 if negative, or the max level of the trap if above its max
    public static void AddTrap(Enums.TRAPS trapType, int count, int upgradeLevel)
    {
        // With a MaxUpgradeLevel of 2, a requested level of 5 becomes 2 and -1 becomes 0;
        // TrapsList is consulted for each check.
        if (upgradeLevel < 0)
        {
            upgradeLevel = 0;
        }
        if (upgradeLevel > TrapsList.GetTrap(trapType).MaxUpgradeLevel)
        {
            upgradeLevel = TrapsList.GetTrap(trapType).MaxUpgradeLevel;
        }
        for (int i = 0; i < TrapInventory.Count; i++)
        {
            if ((TrapInventory[i].TrapType == trapType) && (TrapInventory[i].UpgradeLevel == upgradeLevel))
            {
                TrapInventory[i].Count += count;
                return;
            }
        }
        TrapInventory.Add(new TrapInfo(trapType, count, upgradeLevel));
        TrapInventory.OrderBy(x => x.TrapType).ThenBy(x => x.UpgradeLevel);
    }
    /// <summary>
    /// Returns one trap to the entry for its type and level without clamping the level, and creates
    /// that entry with count 1 if it is absent.
    /// </summary>
    public static void PickupTrap(Enums.TRAPS trapType, int upgradeLevel)
    {
        for (int i = 0; i < TrapInventory.Count; i++)
        {
            if ((TrapInventory[i].TrapType == trapType) && (TrapInventory[i].UpgradeLevel == upgradeLevel))
            {
                TrapInventory[i].Count += 1;
                return;
            }
        }
        TrapInventory.Add(new TrapInfo(trapType, 1, upgradeLevel));
        TrapInventory.OrderBy(x => x.TrapType).ThenBy(x => x.UpgradeLevel);
    }
    /// <summary>
    /// Lowers the matching entry's Count by one only when it is above zero; at zero, or with no
    /// match, nothing changes and the void return gives the caller no signal.
    /// </summary>
    public static void PlaceTrap(Enums.TRAPS trapType, int upgradeLevel)
    {
        for (int i = 0; i < TrapInventory.Count; i++)
        {
            if ((TrapInventory[i].TrapType == trapType) && (TrapInventory[i].UpgradeLevel == upgradeLevel))
            {
                if (TrapInventory[i].Count > 0)
                {
                    TrapInventory[i].Count -= 1;
                }
                else
                {
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Returns the live entry for the type at that exact level, or null.
    /// </summary>
    public static TrapInfo GetTrap(Enums.TRAPS trapType, int upgradeLevel)
    {
        for (int i = 0; i < TrapInventory.Count; i++)
        {
            if ((TrapInventory[i].TrapType == trapType) && (TrapInventory[i].UpgradeLevel == upgradeLevel))
            {
                return TrapInventory[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Sums the counts over every upgrade level of the type, so 3 at level 0 plus 1 at level 2
    /// gives 4.
    /// </summary>
    public static int GetTrapCount(Enums.TRAPS trapType)
    {
        int count = 0;
        for (int i = 0; i < TrapInventory.Count; i++)
        {
            if (TrapInventory[i].TrapType == trapType)
            {
                count += TrapInventory[i].Count;
            }
        }
        return count;
    }

    /// <summary>
    /// Keeps the last pack used in lastSeedPack, so planting the same crop again skips the list
    /// search. The count is lowered whatever its value, so true comes back whenever a pack for the
    /// crop exists and false only when none does.
    /// </summary>
    public static bool PlantSeed(Enums.CROPS cropType)
    {
        if ((lastSeedPack != null) && (cropType == lastSeedPack.CropType))
        {
            lastSeedPack.Count--;
            return true;
        }
        for (int i = 0; i < SeedInventory.Count; i++)
        {
            if (cropType == SeedInventory[i].CropType)
            {
                SeedInventory[i].Count--;
                lastSeedPack = SeedInventory[i];
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Lowers SpoilDays on each held bundle by one; bundles already at 0 stay at 0 and are not
    /// removed here.
    /// </summary>
    public static void SpoilHarvest()
    {
        for (int i = 0; i < HarvestInventory.Count; i++)
        {
            HarvestInventory[i].Spoil();
        }
    }

    public static void SellHarvest(HarvestBundle bundle)
    {
        // get the base price of the crop
        CropRef curCrop = CropsList.GetCrop(bundle.CropType);
        // The price is the base sell price times the count, which for non-Special crops is then
        // multiplied by the difficulty's quality table and truncated; base 8, count 5 and quality
        // index 3 on normal gives (int)(1.25 × 40) = 50.
        int totalPrice = curCrop.BaseSellPrice * bundle.Count;
        // Global.SetDifficulty must have run before a non-Special crop is sold, because
        // QualityPrices is read here and again by the ledger entry's constructor.
        if (curCrop.CropCategory != Enums.CROP_CATEGORY.Special)
        {
            // apply the quality modifier
            totalPrice = (int)(Global.QualityPrices[(int)bundle.QualityLevel] * (totalPrice));
        }

        // After the log line, the bundle's value is added to Money, the bundle leaves
        // HarvestInventory, and a ledger entry records the current day and the same recomputed
        // price.
        FarmLog.AddLine(FarmLog.LogAction.SELL_HARVEST, "Price: " + totalPrice, "Quantity: " + bundle.Count, bundle.CropType.ToString(), "Quality: " + bundle.QualityLevel.ToString());
        // add to ur wallet lol
        Money += totalPrice;
        // delete the crops
        HarvestInventory.Remove(bundle);
        // add to ledger
        HarvestLedger.Add(new HarvestLedgerEntry(bundle));
    }

    /// <summary>
    /// Index 0 is the newest entry, so with 5 entries index 0 returns position 4 and index 4
    /// returns position 0; an index at or past the count returns null.
    /// </summary>
    public static HarvestLedgerEntry GetLedgerEntry(int index)
    {
        if (HarvestLedger.Count == 0 || index >= HarvestLedger.Count)
        {
            return null;
        }
        index++;
        return HarvestLedger[HarvestLedger.Count - index];
    }

    public static void CollectOrder()
    {
        string category;
        string itemName;
        int quantity;
        string message = "<color=orange>Order Summary:</color>\n";
        int count = 1;

        foreach (KeyValuePair<string, int> order in Order)
        {
            // split the key into its two fields, category and item name
            string[] tokens = order.Key.Split('/');
            // A key without '/' has no second token and throws here, and Enum.Parse throws on an
            // item name that is not a member name; either throw stops the loop before Order is
            // cleared.
            category = tokens[0];
            itemName = tokens[1];
            quantity = order.Value;
            if (category.Equals("Seeds"))
            {
                // add the seeds to Inventory
                Enums.CROPS seedType = (Enums.CROPS)System.Enum.Parse(typeof(Enums.CROPS), itemName);
                // Ordered seeds join the crop's existing pack.
                AddSeed(seedType, quantity);
                message += count + ". " + quantity + " " + seedType + " Seeds\n";
            }
            else if (category.Equals("Traps"))
            {
                Enums.TRAPS trapType = (Enums.TRAPS)System.Enum.Parse(typeof(Enums.TRAPS), itemName);
                // Ordered traps land on the type's upgrade level 0 entry.
                AddTrap(trapType, quantity);
                message += count + ". " + quantity + " " + trapType + " Traps\n";
            }
            else if (category.Equals("Resources"))
            {
                Enums.RESOURCE resource = (Enums.RESOURCE)System.Enum.Parse(typeof(Enums.RESOURCE), itemName);
                // A resource with no case here adds nothing but is still listed in the summary.
                switch (resource)
                {
                    case Enums.RESOURCE.FertNit:
                        NitFertilizer += quantity;
                        break;
                    case Enums.RESOURCE.FertPho:
                        PhoFertilizer += quantity;
                        break;
                    case Enums.RESOURCE.FertPot:
                        PotFertilizer += quantity;
                        break;
                    case Enums.RESOURCE.Oil:
                        Oil += quantity;
                        break;
                    case Enums.RESOURCE.Parts:
                        Parts += quantity;
                        break;
                    case Enums.RESOURCE.WallStone:
                        StoneFencing += quantity;
                        break;
                    case Enums.RESOURCE.WallWood:
                        WoodFencing += quantity;
                        break;
                    case Enums.RESOURCE.WallBrick:
                        BrickFencing += quantity;
                        break;
                }
                message += count + ". " + quantity + " " + resource + "\n";
            }
            else if (category.Equals("Farmyard"))
            {
            }
            else
            {
                // Farmyard entries and unknown categories add nothing, but the numbering still
                // advances and the entry is cleared with the rest.
                Debug.Log("<color=red>Collect Order Error:</color> " + category +  " is not a valid category.");
            }
            count++;
        }
        Debug.Log(message);
        // Clearing after the loop rather than inside it avoids changing the list while foreach
        // walks it; every entry is dropped, including those that added nothing.
        Order.Clear();
    }

}
