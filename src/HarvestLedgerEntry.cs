/*
 * Records one harvest sale: the crop, its quality, the quantity, the day taken from
 * DayCycleManager and the price paid. The bundle constructor recomputes the price with the same
 * formula as Inventory.SellHarvest. The second constructor takes every value as given when
 * rebuilding from saved data.
 */
using UnityEngine;
public class HarvestLedgerEntry
{
    // crop reference properties
    public Enums.CROPS CropType { get; private set; }
    public Enums.QUALITY_LEVEL Quality { get; private set; }

    // local properties
    public int Quantity { get; set; }       // populated conditionally
    public int SellDate { get; private set; }
    public int SellPrice { get; private set; }

    public HarvestLedgerEntry(HarvestBundle harvest)
    {
        CropType = harvest.CropType;
        Quality = harvest.QualityLevel;
        Quantity = harvest.Count;
        SellDate = DayCycleManager.Instance.CurrentDay;
        CropRef cropReference = CropsList.GetCrop(harvest.CropType);
        SellPrice = cropReference.BaseSellPrice * harvest.Count;
        if (cropReference.CropCategory != Enums.CROP_CATEGORY.Special)
        {
            // The cast truncates, so a multiplier of 1.25 on a total of 30 gives 37.
            SellPrice = (int)(Global.QualityPrices[(int)harvest.QualityLevel] * SellPrice);
        }
    }

    // for loading purposes only
    public HarvestLedgerEntry(Enums.CROPS cropType, Enums.QUALITY_LEVEL quality, int quantity, int date, int price)
    {
        CropType = cropType;
        Quality = quality;
        Quantity = quantity;
        SellDate = date;
        SellPrice = price;
    }
}
