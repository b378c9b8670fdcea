using System;
using UnityEngine;

// SCRIPTABLE OBJECT:: Hold the variables for a trap
[CreateAssetMenu(menuName = "Game Stats/Trap Ref" )]
public class TrapRef : ScriptableObject
{
    // Serialize
    [SerializeField] private Enums.TRAPS trapType;          // The trap this script relates to

    // UI
    [SerializeField] private Sprite trapSprite;             // The trap's icon

    // Descriptive
    [SerializeField] private string trapName;               // The trap's display name
    [SerializeField] private string description;            // The descriptor of the trap's function

    // Values
    [SerializeField] private int  buyPrice;                 // The amount of money it costs in store
    [SerializeField] private int maxOil;                    // The max amount of oil the trap can hold
    [SerializeField] private int maxParts;                  // The max amount of parts the trap can hold
    /// <summary>
    /// The per-level arrays below are indexed by upgrade stage and are not checked against this
    /// maximum here.
    /// </summary>
    [SerializeField] private int maxUpgradeLevel;           // The max upgrade state this trap can reach

    // Advanced
    [Header("Values"), SerializeField] private float[] resetSpeed;             // The various reset speeds the trap will take at different stages
    [SerializeField] private float[] stunDuration;             // The stun duration of the various traps
    [SerializeField] private int[] maxCapacity;                // The max capacity of various traps
    [SerializeField] private int[] distance;                   // The distance a critter attracting trap can pull a critter from (cells)
    [SerializeField] private int  charges;                     // The max charges an emp trap can hold
    /// <summary>
    /// The dump prints this only when it is non-empty.
    /// </summary>
    [SerializeField] private int[] upgradeCost;                // The amount in produce it costs to attain a certain upgrade level

    // Rendering
    [Header("Rendering"), SerializeField] private Material[] trapMaterials;   // The various materials of a trap's meshes at various upgrade levels

    // Getters
    public Enums.TRAPS TrapType => trapType;
    public Sprite Sprite => trapSprite;

    public string Name => trapName;
    public string Description => description;

    public int BuyPrice => buyPrice;
    public int MaxOil => maxOil;
    public int MaxParts => maxParts;
    public int MaxUpgradeLevel => maxUpgradeLevel;

    // Getters
    public float[] ResetSpeed => resetSpeed;
    public float[] StunDuration => stunDuration;
    public int[] MaxCapacity => maxCapacity;
    public int[] Distance => distance;
    public int Charges => charges;
    public int[] UpgradeCost => upgradeCost;

    // Material getter
    public Material GetMaterialAtStage(int stage) {
        try {
            // Stages out of range return null, and the catch covers an unassigned array.
            if(stage >= trapMaterials.Length || stage < 0) return null;
            return trapMaterials[stage];
        }
        catch(Exception e) {
            // The log text says "Crop" even though this is a trap lookup.
            Debug.Log($"<color=red>Crop Reference Error:</color> Tried to get material {stage} of {trapType}: {e.Message}");
            return null;
        }
    }
}
