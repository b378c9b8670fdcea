/*
 * Holds the game's fixed tuning values as static readonly fields and one bounds check for the farm
 * grid. Other classes read these fields directly. Inventory takes its starting stock, daily energy
 * and water cap from here. Global picks entries from the three-entry tables by a zero-based
 * difficulty index. The arrays are shared static instances, so code that writes into an element
 * changes it for every reader, including Global.QualityPrices, which points at one of them.
 */
using UnityEngine;

public static class Constants
{
    /// <summary>
    /// Treats x as the index along FARM_LENGTH and y as the index along FARM_WIDTH, both zero-based
    /// with exclusive upper bounds; with 12 and 18, (11, 17) is inside while (12, 0) and (-1, 5)
    /// are outside.
    /// </summary>
    public static bool IsInBounds(int x, int y)
    {
        if (x >= 0 && x < FARM_LENGTH && y >= 0 && y < FARM_WIDTH)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Applies the same test as the integer overload to the vector's x and y components.
    /// </summary>
    public static bool IsInBounds(Vector2Int pos)
    {
        if (pos.x >= 0 && pos.x < FARM_LENGTH && pos.y >= 0 && pos.y < FARM_WIDTH)
        {
            return true;
        }
        return false;
    }

    // Actions
    public static readonly int TILLING_ENERGY = 2;
    public static readonly int UNTILLING_ENERGY = 1;
    public static readonly int PLANTING_ENERGY = 1;
    public static readonly int WATERING_ENERGY = 1;
    public static readonly int FERTILIZING_ENERGY = 2;
    public static readonly int HARVESTING_ENERGY = 2;
    public static readonly int WEEDING_ENERGY = 2;
    public static readonly int TRAP_SETUP_ENERGY = 2;
    public static readonly int TRAP_REPAIR_ENERGY = 1;
    public static readonly int FENCING_ENERGY = 3;

    // Critter Max Counts
    public static readonly int MAX_CATS = 2;
    public static readonly int MAX_DOGS = 1;
    public static readonly int MAX_COWS = 1;
    public static readonly int MAX_PIGS = 2;
    public static readonly int MAX_CHICKENS = 8;
    public static readonly int MAX_GOATS = 2;
    public static readonly int MAX_SHEEP = 4;

    // Farm dimensions
    public static readonly Vector3 FARM_PLOT_OFFSET = new Vector3(-15.0f, 0.0f, -2.0f);
    public static readonly float FARM_PLOT_SIZE = 1.5f;
    public static readonly float FARM_PLOT_SPACING = 0.0f;
    /// <summary>
    /// With IsInBounds using FARM_LENGTH for x and FARM_WIDTH for y, the grid has 12 × 18 = 216
    /// valid positions.
    /// </summary>
    public static readonly int FARM_LENGTH = 12;
    public static readonly int FARM_WIDTH = 18;


    // Weeding
    public static readonly int MIN_GEN_WEEDS = 2;
    public static readonly int MAX_GEN_WEEDS = 5;

    // Crops
    public static readonly float CROP_GLOW_INTENSITY = 10.0f;

    // Grass
    public static readonly float GRASS_GROW_RATE = 0.001f;
    public static readonly int FARM_PLOT_GRASS_MINIMUM = 15;
    public static readonly int FARM_PLOT_UNTILL_CHANCE = 30;

    // Water
    public static readonly int EDGE_GRASS_WATER_DRAIN = 5;
    public static readonly int WATER_PER_ACTION = 10;
    /// <summary>
    /// Inventory.Initialize sets Water to this value on every new game and every load.
    /// </summary>
    public static readonly int MAX_WATER = 100;


    // Day Cycle
    public static readonly int BENCH_ENERGY_REGEN = 2;
    public static readonly int DAYS_PER_SEASON = 21;
    public static readonly int DAY_LENGTH = 10;     // day lasts from 07:00 to 17:00
    public static readonly int DAY_START = 7;
    public static readonly int NIGHT_START = 19;

    // Timers
    public static readonly int TIMER_DEFAULT_TIME = 100;
    public static readonly int TIMER_DEFAULT_CHANCE = 1;

    // Crop Growth
    public static readonly int FAVORED_SEASON_GROWTH = 3;
    public static readonly int FERTILIZER_NUTRIENT_INCREASE = 5;
    public static readonly int MAX_NUTRIENT_VALUE = 30;
    public static readonly int NUTRIENT_STRESS_MODIFIER = 1;
    public static readonly int OVERFERTILIZE_STRESS_MODIFIER = 1;

    // Energy
    public static readonly int DAILY_ENERGY = 50;
    /// <summary>
    /// 0.2 of DAILY_ENERGY's 50 comes to 10 energy.
    /// </summary>
    public static readonly float MAX_RESTED_ENERGY_MODIFIER = 0.2f;             // 20% of daily energy

    // Player
    public static readonly float MOVE_SPEED = 5.0f;
    public static readonly float CAMERA_SPEED = 0.25f;
    public static readonly float CAMERA_ANGLE_CHANGE = 45.0f;
    public static readonly float INTERACTION_DISTANCE = 3.0f;

    // Player Tools
    public static readonly int[] OIL_USE = { 3, 2, 2, 1 };
    public static readonly int[] SUCK_CANNISTER_MAX_CAPACITY = { 10, 20, 35, 60 };

    // Repair
    public static readonly float OIL_TO_PART_USE_RATIO = 25.0f;
    public static readonly int REPAIR_OIL_MAX = 100;
    public static readonly int REPAIR_PARTS_MAX = 30;

    // Enemies
    public static readonly int WHIRL_FLEE_CHANCE = 20;
    public static readonly int CRITTER_MAX_PATH_SEARCH = 250;   // max number of nodes explored before a failed path is declared
    public static readonly int CRITTER_CHEW_DAMAGE = 3;

    // Save
    public static readonly int MAX_SAVE_SLOTS = 8;

    public static readonly Vector3 SELECT_LINE_OFFSET = new Vector3(-0.75f, 0.08f, -0.75f);

    // Money
    public static readonly int STARTING_MONEY = 300;
    /// <summary>
    /// NewInventory writes STARTING_MONEY, STARTING_OIL and STARTING_PARTS straight into Inventory;
    /// a loaded game takes these amounts from the save instead.
    /// </summary>
    public static readonly int STARTING_OIL = 100;
    public static readonly int STARTING_PARTS = 50;
    /// <summary>
    /// NewInventory adds STARTING_SEED_COUNT seeds to each of radish, lettuce, green bean and
    /// squash, and STARTING_TRAPS_COUNT Whirl traps to the upgrade level 0 entry.
    /// </summary>
    public static readonly int STARTING_TRAPS_COUNT = 3;
    public static readonly int STARTING_SEED_COUNT = 5;
    /// <summary>
    /// These are sale price multipliers that Global.SetDifficulty picks one table of, indexed by
    /// the integer value of a harvest's quality level; on normal, a crop with base price 10 sold as
    /// 3 units at quality index 0 brings (int)(0.5 × 30) = 15, while crops in the Special category
    /// skip the multiplier.
    /// </summary>
    public static readonly float[] QUALITY_MODIFIERS_EASY = { 0.80f, 1.0f, 1.25f, 1.65f, 2.0f };
    public static readonly float[] QUALITY_MODIFIERS_NORMAL = { 0.50f, 0.75f, 1.0f, 1.25f, 1.50f };
    public static readonly float[] QUALITY_MODIFIERS_HARD = { 0.25f, 0.50f, 0.80f, 1.0f, 1.20f };

    /// <summary>
    /// These three-entry tables are indexed by Global.Difficulty (0 for level 1, 1 for level 2, 2
    /// for level 3), so SetDifficulty(3) yields stress 1.15, chew speed 0.5 and hunger 15.
    /// </summary>
    public static readonly float[] CROP_STRESS_MODIFIERS = { 0.85f, 1.0f, 1.15f };
    public static readonly float[] CRITTER_CHEW_SPEED = { 2.0f, 1.0f, 0.5f };
    public static readonly int[] CRITTER_HUNGER = { 5, 10, 15 };

    public static readonly int MAX_STONE_FENCING_CONNECTIONS = 3;
    public static readonly int MAX_WOOD_FENCING_CONNECTIONS = 5;
    public static readonly int MAX_BRICK_FENCING_CONNECTIONS = 7;
    public static readonly int WOOD_FENCING_RECOVERY_CHANCE = 50;

    // Progression
    // crop growth
    public static readonly int GROWTH_RATE_SLOW = 50;
    public static readonly int GROWTH_RATE_FAST = 20;
    public static readonly int YIELD_RATE_LOW = 5;
    public static readonly int YIELD_RATE_HIGH = 10;

    public static readonly int FENCE_PRICE = 20;
    public static readonly int FENCE_REMOVAL_PRICE = 0;
}
