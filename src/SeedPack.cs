/// <summary>
/// Pairs a crop type with a writable seed count; Inventory finds packs by crop type and edits Count
/// in place.
/// </summary>
public class SeedPack
{
    // crop reference properties
    public Enums.CROPS CropType { get; private set; }

    // local properties
    public int Count { get; set; }

    public SeedPack(Enums.CROPS cropType, int count)
    {
        CropType = cropType;
        Count = count;
    }
}
