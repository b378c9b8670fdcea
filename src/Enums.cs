/// <summary>
/// Groups the game's named value sets as nested enums whose int values count up from zero in
/// declaration order. Most sets begin with None or Empty, so a default-initialised field of that
/// type holds that member.
/// </summary>
public static class Enums
{
    public enum CROPS
    {
        None,
        Radish,
        GreenBean,
        Lettuce,
        Squash,
        Carrot,
        Peas,
        Broccoli,
        Potato,
        Onion,
        Peanut,
        Cabbage,
        Corn,
        Barley
    }
    public enum FARM_ANIMAL
    {
        None,
        Cat,
        Dog,
        Cow,
        Pig,
        Chicken,
        Goat,
        Sheep
    }
    public enum ENVIRONMENT_INTERACTION
    {
        None,
        RefillWater,
        Bench,
        OrderPickup
    }
    public enum RESOURCE
    {
        None,
        Oil,
        Parts,
        FertNit,
        FertPho,
        FertPot,
        WallStone,
        WallWood,
        WallBrick,
    }

    public enum TOOLTIP
    {
        None,
        Harvest,
        Seed
    }

    /// <summary>
    /// Ordering is 0 and there is no None member, so a default-initialised category is Ordering.
    /// </summary>
    public enum CATALOGUE_CATEGORIES
    {
        Ordering,
        Seeds, 
        Traps,
        Resources,
        Farmyard,
        Animals,
        Water,
        Energy
    }

    public enum FERTILIZER
    {
        None,
        Nitrogen,
        Phosphorus,
        Potassium
    }
    public enum CROP_CATEGORY
    {
        /// <summary>
        /// Legume is 0, so a default value reads as Legume rather than as no category.
        /// </summary>
        Legume, Brassica, FruitingVegetable, RootVegetable, Special
    }
    public enum WEED
    {
        None, Dandelion, Thistle, Chickweed
    }

    public enum TRAPS
    {
        None,
        Fling,
        Whirl,
        Suck,
        Scarecrow
    }

    /// <summary>
    /// Values run from Empty (0) to Brick (3), so levels compare numerically in this order.
    /// </summary>
    public enum FENCING_LEVEL
    {
        Empty, Stone, Wood, Brick
    }

    /// <summary>
    /// Rat is 0, so a default value is Rat rather than no critter.
    /// </summary>
    public enum CRITTERS
    {
        Rat,
        Slug,
        Squirrel,
        Rabbit,
        Gopher,
        Crow
    }

    public enum CRITTER_ABILITIES
    {
        None,
        Hop,
        Burrow,
        FarmSpawn,
        Glide,
        Fly,
    }

    /// <summary>
    /// Worthless (0) to Excellent (4) rise in list order, so numeric comparison follows that order.
    /// </summary>
    public enum QUALITY_LEVEL
    {
        Worthless,
        Poor,
        Average,
        Good,
        Excellent
    }
    /// <summary>
    /// Spring to Winter are 0 to 3, so (season + 1) % 4 steps forward, e.g. Winter (3) wraps to
    /// Spring (0).
    /// </summary>
    public enum SEASON
    {
        Spring, Summer, Autumn, Winter
    }
    public enum ACTIONS
    {
        None,
        Tilling,
        Planting,
        Watering,
        Ferilizing,
        Harvesting,
        Weeding,
        Tinkering,
        Repairing,
        Fencing
    }
    /// <summary>
    /// Listed clockwise as 0 to 3, so (direction + 1) % 4 turns clockwise, e.g. West (3) becomes
    /// North (0).
    /// </summary>
    public enum DIRECTION
    {
        North, East, South, West
    }
}
