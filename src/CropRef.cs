using System;
using System.Collections.Generic;
using UnityEngine;

// SCRIPTABLE OBJECT:: Contains all the values for a crop or cover crop
[CreateAssetMenu(menuName = "Game Stats/Crop Ref" )]
public class CropRef : ScriptableObject
{
    // SERIALIZE
    [SerializeField] private Enums.CROPS cropType;                     // Each crop type has a unique scriptable object flagged with the same type

    // Viewable Presentation
    [SerializeField] private string cropName;                           // The provided display name of the crop (defaults to type name)
    /// <summary>
    /// If this is null or empty, PluralName falls back to Name with an "s" added.
    /// </summary>
    [SerializeField] private string cropNamePlural;                     // The plural version of the crop name (for invetories, if null, takes cropName + s)
    [SerializeField] private string description;                        // A short description of the crop
    [SerializeField] private Enums.CROP_CATEGORY cropCategory;          // The category of growable this crop falls under

    // Rendering
    [Header("Rendering"), SerializeField] private Mesh[] cropMeshes;                                   // All of the meshes this crop will take as its first one's as a seed and the last as harvestable
    [SerializeField] private Material cropMaterial;                                     // The color and textures for the crops four meshes

    // UI
    [Header("UI"), SerializeField] private Sprite cropSprite;                           // The crop's icon

    // Growth Values
    [Header("Growth Values"), SerializeField]
    private int maxYield = 5;                       // The maximum amount of "fruit" this crop will yield if perfectly cared for
    [SerializeField] private int minYield = 1;                       // The minimum amount of "fruit" this crop will yield if neglected
    [SerializeField] private int growthTime = 3;                     // The amount of a day needed for this crop to grow
    [SerializeField] private List<Enums.SEASON> preferredSeasons;    // The seasons this crop thrives in

    // Water Values
    [Header("Water Values"), SerializeField] private int wUpperLimit = 75; // The soil moisture a crop needs to avoid damage (think homeostasis)
    [SerializeField] private int wLowerLimit = 25;  // The soil moisture a crop needs to avoid damage (think homeostasis)
    [SerializeField] private int wIntake = 10;      // The amount of water consumed by a seed, grower, or harvestable per day
    /// <summary>
    /// Reach 1 is the centre tile only, 2 adds the 8 neighbours, and 3 adds the next 16.
    /// </summary>
    [SerializeField] private int wReach = 0;        // Controls how much a crop neighbors are affected by its water intake (1 - center tile, 2 - 8 neighbor tiles, 3 - 16 neighbor tiles)
    /// <summary>
    /// This is a retention fraction, where 1 keeps all water and 0 keeps none.
    /// </summary>
    [SerializeField, Range(0f, 1f)] private float wDecay;    // The percentage (1 = 100%) of water retained by the grid cell per day

    // Nutrient Values
    [Header("Nutrient Values"), SerializeField] private bool useN;
    [SerializeField] private bool useP;
    [SerializeField] private bool useK;

    // Market Values
    [Header("Market Values"), SerializeField] private int baseBuyPrice = 10;
    [SerializeField] private int baseSellPrice = 10;

    // Spoiling
    [Header("Spoiling"), SerializeField] private int spoilDays = 7; // How long does a crop harvest last before spoiling?

    // CROP TYPE
    public Enums.CROPS CropType => cropType;

    // Name Downcast
    public string Name {
        get {
            // An empty or unset display name falls back to the enum name.
            if( cropName == null || cropName.Equals(string.Empty) ) return cropType.ToString();
            return cropName; 
        }
    }

    // Plural Name Downcast
    public string PluralName {
        get {
            if( cropNamePlural == null || cropNamePlural.Equals(string.Empty) ) return $"{Name}s";
            return cropNamePlural; 
        }
    }

    public string Description => description;

    // CATEGORY
    public Enums.CROP_CATEGORY CropCategory => cropCategory;

    // Material Downcast
    public Sprite CropSprite => cropSprite;

    // Value Getters
    public int MaxYield => this.maxYield;
    public int MinYield => this.minYield;
    public int GrowthTime => this.growthTime;

    // Value Getters
    public List<Enums.SEASON> PreferredSeasons => this.preferredSeasons;    
    public int WaterUpperLimit => this.wUpperLimit;
    public int WaterLowerLimit => this.wLowerLimit;
    public int WaterIntake => this.wIntake;
    public int WaterReach => this.wReach;
    public float WaterDecay => this.wDecay;
    public bool UseNitrogen => this.useN;
    public bool UsePhosphorus => this.useP;
    public bool UsePotassium => this.useK;

    // Value Getters
    public int BaseBuyPrice => this.baseBuyPrice;
    public int BaseSellPrice => this.baseSellPrice;
    public int SpoilDays => this.spoilDays;

    // Mathy Getter :3
    public float GrowthPerMesh => this.growthTime / (cropMeshes.Length - 1);

    // Info Funcs
    public Mesh GetMeshAtStage(int stage) {
        // Stages out of range return null without logging, and the catch covers a null mesh array.
        try {
            if(stage >= cropMeshes.Length || stage < 0) return null;
            return cropMeshes[stage];
        }
        catch(Exception e) {
            Debug.Log($"<color=red>Crop Reference Error:</color> Tried to get mesh {stage} of {cropType}: {e.Message}");
            return null;
        }
    }

    // Material Getter
    public Material GetMaterial() {
        return cropMaterial;
    }

}
