/*
 * Holds a stack of harvested crops of one type, quality and spoil countdown; Spoil lowers
 * SpoilDays by one per call and stops at zero.
 */
using UnityEngine;

public class HarvestBundle
{
    // properties
    public Enums.CROPS CropType { get; private set; }
    public Enums.QUALITY_LEVEL QualityLevel { get; private set; }
    public int Count { get; set; }
    public int SpoilDays { get; private set; }

    public HarvestBundle(Enums.CROPS cropType, Enums.QUALITY_LEVEL qualityLevel, int count, int spoilDays)
    {
        CropType = cropType;
        QualityLevel = qualityLevel;
        SpoilDays = spoilDays;
        Count = count;
    }

    public void Spoil()
    {
        if (SpoilDays > 0)
        {
            SpoilDays--;
        }
    }

}
