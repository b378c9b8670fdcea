using System;
using UnityEngine;

// SCRIPTABLE OBJECT:: Contains all the values for a weed
[CreateAssetMenu(menuName = "Game Stats/Weed Ref" )]
public class WeedRef : ScriptableObject
{
    // SERIALIZE
    [SerializeField] private Enums.WEED weedType;                      // Each weed type has a unique scriptable object flagged with the same type

    // Viewable Presentation
    [SerializeField] private string description;                        // A short description of the weed

    // Rendering
    [Header("Rendering"), SerializeField] private Mesh[] weedMeshes;                                   // All of the meshes this weed will take as its first one's as a seed and the last as harvestable
    [SerializeField] private Material weedMaterial;                                     // The color and textures for the weed's four meshes

    // UI
    [Header("UI"), SerializeField] private Sprite weedSprite;                           // The weed's icon

    // Growth Values
    [Header("Growth Values"), SerializeField] private int growthTime = 3;                     // The amount of a day needed for this weed to grow
    /// <summary>
    /// A weed holds a single season, unlike CropRef, which holds a list.
    /// </summary>
    [SerializeField] private Enums.SEASON preferredSeason;              // The seasons this weed thrives in

    // Water Values
    [Header("Water Values"), SerializeField] private int wUpperLimit = 75; // The soil moisture a weed needs to avoid damage (think homeostasis)
    [SerializeField] private int wLowerLimit = 25;  // The soil moisture a weed needs to avoid damage (think homeostasis)
    [SerializeField] private int wIntake = 10;      // The amount of water consumed by a seed, grower, or harvestable per day
    /// <summary>
    /// Reach 1 is the centre tile only, 2 adds the 8 neighbours, and 3 adds the next 16.
    /// </summary>
    [SerializeField] private int wReach = 0;        // Controls how much a weed neighbors are affected by its water intake (1 - center tile, 2 - 8 neighbor tiles, 3 - 16 neighbor tiles)
    /// <summary>
    /// This is a retention fraction, where 1 keeps all water and 0 keeps none.
    /// </summary>
    [SerializeField, Range(0f, 1f)] private float wDecay;    // The percentage (1 = 100%) of water retained by the grid cell per day

    // Nutrient Values
    [Header("Nutrient Values"), SerializeField] private int nIntake;
    [SerializeField] private int nSpread;

    [SerializeField] private int pIntake;
    [SerializeField] private int pSpread;

    [SerializeField] private int kIntake;
    [SerializeField] private int kSpread;

    // WEED TYPE
    public Enums.WEED WeedType => weedType;

    // Material Downcast
    public string Description => description;
    public Sprite WeedSprite => weedSprite;

    // Value Getters
    public int GrowthTime => this.growthTime;

    // Value Getters
    public Enums.SEASON PreferredSeason => this.preferredSeason;    
    public int WaterUpperLimit => this.wUpperLimit;
    public int WaterLowerLimit => this.wLowerLimit;
    public int WaterIntake => this.wIntake;
    public int WaterReach => this.wReach;
    public float WaterDecay => this.wDecay;

    public int NitrogenIntake => this.nIntake;
    public int NitrogenSpread => this.nSpread;

    public int PhosphorusIntake => this.pIntake;
    public int PhosphorusSpread => this.pSpread;

    public int PotassiumIntake => this.kIntake;
    public int PotassiumSpread => this.kSpread;

    // Info Funcs
    public Mesh GetMeshAtStage(int stage) {
        try {
            // Stages out of range return null, and the catch logs when the mesh array is null.
            if(stage >= weedMeshes.Length || stage < 0) return null;
            return weedMeshes[stage];
        }
        catch(Exception e) {
            Debug.Log($"<color=red>Weed Reference Error:</color> Tried to get mesh {stage} of {weedType}: {e.Message}");
            return null;
        }
    }

    // Material Getter
    public Material GetMaterial() {
        return weedMaterial;
    }

}
