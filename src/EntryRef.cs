using UnityEngine;

// SCRIPTABLE OBJECT:: Serialize a catalogue entry that gets placed in the catalogue ledger at day's end
[CreateAssetMenu( menuName = "Game Stats/Entry Ref" )]
public class EntryRef : ScriptableObject
{
    // Catalogue Index
    [SerializeField] private int entryIndex;

    // Displayables
    [SerializeField] private string entryName;
    [SerializeField] private string entryDescription;
    [SerializeField] private Sprite entrySprite;
    [SerializeField] private int entryPrice;
    [SerializeField] private Enums.CATALOGUE_CATEGORIES entryCategory;

    // Flag Info
    [Header("Farm Flag Info"), SerializeField] private string entryFlag;
    /// <summary>
    /// This defaults to 1, while the required minimum defaults to 0.
    /// </summary>
    [SerializeField] private int entryFlagMax = 1;
    /// <summary>
    /// This names the farm flag that must reach RequiredFlagMin before the entry applies.
    /// </summary>
    [SerializeField] private string requiredFlag;
    [SerializeField] private int requiredFlagMin;

    // Getters
    public int Index => entryIndex;

    public string Name => entryName;
    public string Description => entryDescription;
    public Sprite Sprite => entrySprite;
    public int Price => entryPrice;
    public Enums.CATALOGUE_CATEGORIES Category => entryCategory;

    // Flag Info
    public string FlagKey => entryFlag;
    public int FlagMax => entryFlagMax;
    public string RequiredFlagKey => requiredFlag;
    public int RequiredFlagMin => requiredFlagMin;

}
