/*
 * Groups every EntryRef loaded from Resources into four catalogue lists (Farmyard, Animals, Water,
 * Energy), each sorted by its Index field, and serves entries by flag key or by position. The four
 * lists start empty, so the count properties read zero and lookups find nothing until Initialize
 * runs. Initialize rebuilds the lists from scratch each time it is called. Key lookups share one
 * remembered entry, which lets a repeated request for the same key and category return without
 * scanning.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public static class EntriesList
{
    #region Entry List Variables
    /// <summary>
    /// Each list holds only entries of its own category, in ascending Index order once Initialize
    /// has run.
    /// </summary>
    static List<EntryRef> farmyardEntries = new List<EntryRef>();
    static List<EntryRef> animalEntries = new List<EntryRef>();
    static List<EntryRef> waterEntries = new List<EntryRef>();
    static List<EntryRef> energyEntries = new List<EntryRef>();

    /// <summary>
    /// Keeps track of the last entry accessed when using GetEntry()
    /// </summary>
    static EntryRef lastEntry;
    #endregion
    #region Properties...
    /// <summary>
    /// The total amount of entries under Farmyard
    /// </summary>
    public static int FarmyardEntries { get { return farmyardEntries.Count; } }
    /// <summary>
    /// The total amount of entries under Animals
    /// </summary>
    public static int AnimalEntries {  get { return animalEntries.Count; } }
    /// <summary>
    /// The total amount of entries under Water
    /// </summary>
    public static int WaterEntries { get { return waterEntries.Count; } }
    /// <summary>
    /// The total amount of entries under Energy
    /// </summary>
    public static int EnergyEntries { get { return energyEntries.Count; } }
    /// <summary>
    /// The total amount of entries unlocked in the game.
    /// </summary>
    public static int TotalEntries { get { return farmyardEntries.Count + animalEntries.Count + waterEntries.Count + energyEntries.Count; } }
    #endregion

    #region Entry List Functionality
    /// <summary>
    /// Fresh lists are assigned before filling, so calling this twice does not duplicate entries.
    /// </summary>
    public static void Initialize()
    {
        Object[] loadedEntries = Resources.LoadAll("", typeof(EntryRef));

        farmyardEntries = new List<EntryRef>();
        animalEntries = new List<EntryRef>();
        waterEntries = new List<EntryRef>();
        energyEntries = new List<EntryRef>();
        int noCat = 0;

        for(int i = 0; i < loadedEntries.Length; i++)
        {
            // Each loaded asset is routed by its Category. An asset whose category is none of the
            // four falls to default and lands in no list, so TotalEntries can be lower than the
            // number of assets loaded.
            switch (((EntryRef)loadedEntries[i]).Category)
            {
                case Enums.CATALOGUE_CATEGORIES.Farmyard:
                    farmyardEntries.Add((EntryRef)loadedEntries[i]);
                    break;
                case Enums.CATALOGUE_CATEGORIES.Animals:
                    animalEntries.Add((EntryRef)loadedEntries[i]);
                    break;
                case Enums.CATALOGUE_CATEGORIES.Water:
                    waterEntries.Add((EntryRef)loadedEntries[i]);
                    break;
                case Enums.CATALOGUE_CATEGORIES.Energy:
                    energyEntries.Add((EntryRef)loadedEntries[i]);
                    break;
                default:
                    noCat++;
                    break;
            }
        }
        // OrderBy is a stable sort, so entries sharing an Index keep the order Resources returned
        // them in; this order is what the index-based GetEntry counts through.
        farmyardEntries = farmyardEntries.OrderBy(x => x.Index).ToList();
        animalEntries = animalEntries.OrderBy(x => x.Index).ToList();
        waterEntries = waterEntries.OrderBy(x => x.Index).ToList();
        energyEntries = energyEntries.OrderBy(x => x.Index).ToList();

        Debug.Log("<color=green>Catalogue Entries List Initialized:</color> " + TotalEntries.ToString() + " entries loaded.");
    }
    
    /// <summary>
    /// Gets an UNLOCKED entry object via its Key
    /// </summary>
    /// <param name="entryFlag">SM Flag Key</param>
    /// <returns>An UNLOCKED Entry with the given flag</returns>
    public static EntryRef GetEntry(string entryFlag)
    {
        // Categories are tried in a fixed order (Farmyard, Animals, Water, Energy), and the first
        // hit wins, so a key present in two categories resolves to the earlier one. For a key held
        // in Water, the Farmyard and Animals searches each scan their whole list before Water
        // finds it. Each step can return the remembered entry only if that entry's category
        // matches the step's category.
        EntryRef returnThis = null;
        returnThis = GetEntry(entryFlag, Enums.CATALOGUE_CATEGORIES.Farmyard);
        if(returnThis != null) return returnThis;

        returnThis = GetEntry(entryFlag, Enums.CATALOGUE_CATEGORIES.Animals);
        if(returnThis != null) return returnThis;

        returnThis = GetEntry(entryFlag, Enums.CATALOGUE_CATEGORIES.Water);
        if(returnThis != null) return returnThis;

        returnThis = GetEntry(entryFlag, Enums.CATALOGUE_CATEGORIES.Energy);
        if(returnThis != null) return returnThis;

        return null;
    }
    /// <summary>
    /// Gets an UNLOCKED entry object via its Key.
    /// </summary>
    /// <param name="entryFlag">SM Flag Key</param>
    /// <param name="category">The Catalogue the Entry is listed under.</param>
    /// <returns>An UNLOCKED Entry with the given flag</returns>
    public static EntryRef GetEntry(string entryFlag, Enums.CATALOGUE_CATEGORIES category)
    {
        // Are we just trying to get the same entry over and over again.
        if(lastEntry != null && lastEntry.FlagKey.Equals(entryFlag) && lastEntry.Category == category) return lastEntry;

        // Reached only when the remembered entry does not match both key and category; a hit below
        // replaces the remembered entry.
        switch (category)
        {
            case Enums.CATALOGUE_CATEGORIES.Farmyard:
                foreach (EntryRef entry in farmyardEntries)
                {
                    // string.Equals(string) compares ordinally and case-sensitively, so keys must
                    // match exactly.
                    if (entry.FlagKey.Equals(entryFlag))
                    {
                        lastEntry = entry;
                        return entry;
                    }
                }
                break;
            case Enums.CATALOGUE_CATEGORIES.Animals:
                foreach (EntryRef entry in animalEntries)
                {
                    if (entry.FlagKey.Equals(entryFlag))
                    {
                        lastEntry = entry;
                        return entry;
                    }
                }
                break;
            case Enums.CATALOGUE_CATEGORIES.Water:
                foreach (EntryRef entry in waterEntries)
                {
                    if (entry.FlagKey.Equals(entryFlag))
                    {
                        lastEntry = entry;
                        return entry;
                    }
                }
                break;
            case Enums.CATALOGUE_CATEGORIES.Energy:
                foreach (EntryRef entry in energyEntries)
                {
                    if (entry.FlagKey.Equals(entryFlag))
                    {
                        lastEntry = entry;
                        return entry;
                    }
                }
                break;
        }
        // A miss, or a category value outside the four cases, returns null and leaves the
        // remembered entry unchanged.
        return null;
    }
    /// <summary>
    /// index is the position in the sorted list, not the Index field: with Farmyard Index values 3,
    /// 7 and 10, index 1 returns the entry whose Index is 7. This lookup neither reads nor updates
    /// the remembered entry.
    /// </summary>
    public static EntryRef GetEntry(Enums.CATALOGUE_CATEGORIES category, int index)
    {
        switch (category)
        {
            case Enums.CATALOGUE_CATEGORIES.Farmyard:
                // Negative or too-large positions fall through to null instead of throwing.
                if(index < farmyardEntries.Count && index >= 0)
                {
                    return farmyardEntries[index];
                }
                break;
            case Enums.CATALOGUE_CATEGORIES.Animals:
                if(index < animalEntries.Count && index >= 0)
                {
                    return animalEntries[index];
                }
                break;
            case Enums.CATALOGUE_CATEGORIES.Water:
                if(index < waterEntries.Count && index >= 0)
                {
                    return waterEntries[index];
                }
                break;
            case Enums.CATALOGUE_CATEGORIES.Energy:
                if(index < energyEntries.Count && index >= 0)
                {
                    return energyEntries[index];
                }
                break;
        }

        return null;
    }
    #endregion
}
