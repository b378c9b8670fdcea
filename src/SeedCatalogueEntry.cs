/*
 * Fills one seed catalogue card from the crop data in CropsList and passes purchase clicks on to
 * the farmhouse catalogue. Purchase sends the CropRef stored by the last SetCropEntry call, so
 * SetCropEntry must run first. Passing CROPS.None hides the card and leaves the stored reference
 * as it was.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SeedCatalogueEntry : MonoBehaviour
{
    [Header("General Info")]
    [SerializeField] private Image seedSprite = default;
    [SerializeField] private TextMeshProUGUI seedName = default;
    [SerializeField] private TextMeshProUGUI seedDescription = default;
    
    [Header("Growth Info")]
    [SerializeField] private TextMeshProUGUI seedCategory = default;
    [SerializeField] private TextMeshProUGUI seedSeason = default;
    [SerializeField] private TextMeshProUGUI seedGrowth = default;
    [SerializeField] private TextMeshProUGUI seedPrice = default;

    [Header("Nutrient Info")]
    [SerializeField] private Slider seedWaterUse = default;
    [SerializeField] private Slider seedNitUse = default;
    [SerializeField] private Slider seedPhoUse = default;
    [SerializeField] private Slider seedPotUse = default;

    [Header("Purchasing")]
    [SerializeField] private TextMeshProUGUI seedRequirements = default;
    [SerializeField] private Button purchaseButton = default;

    private CropRef cropRef = default;

    #region Public Methods
    
    public void SetCropEntry(Enums.CROPS seedType)
    {
        if (seedType == Enums.CROPS.None)
        {
            gameObject.SetActive(false);
            return;
        }

        cropRef = CropsList.GetCrop(seedType);

        seedSprite.sprite = cropRef.CropSprite;
        seedName.text = cropRef.Name;
        seedDescription.text = cropRef.Description;
        seedPrice.text = "$" + cropRef.BaseBuyPrice.ToString();

        // Two categories get spaced display names; every other category shows its enum name
        // unchanged.
        if(cropRef.CropCategory == Enums.CROP_CATEGORY.FruitingVegetable)
            seedCategory.text = "Fruiting Vegetable";
        else if(cropRef.CropCategory == Enums.CROP_CATEGORY.RootVegetable)
            seedCategory.text = "Root Vegetable";
        else
            seedCategory.text = cropRef.CropCategory.ToString();

        // The season text is only rewritten for one to three seasons; with all four it keeps
        // whatever it held before.
        if (cropRef.PreferredSeasons.Count != 4 && cropRef.PreferredSeasons.Count > 0)
            seedSeason.text = GetSeasonConcat();

        // Growth time maps to a label by fixed limits: 12 or less is Fast, above 12 up to 30 is
        // Average, and above 30 is Slow. For example, 20 gives Average.
        if (cropRef.GrowthTime <= 12)
            seedGrowth.text = "Fast";
        else if (cropRef.GrowthTime <= 30)
            seedGrowth.text = "Average";
        else
            seedGrowth.text = "Slow";

        // Values are being normalized
        float water = cropRef.WaterIntake 
            + (cropRef.WaterReach * 8f * (cropRef.WaterIntake * cropRef.WaterDecay)) ;
        // A nutrient the crop uses shows growth time divided by FAVORED_SEASON_GROWTH, cast to
        // float first to avoid integer division. A crop growing exactly that long reads 1, and an
        // unused nutrient reads 0.
        float nit = cropRef.UseNitrogen ? (float)cropRef.GrowthTime / Constants.FAVORED_SEASON_GROWTH : 0f;
        float phos = cropRef.UsePhosphorus ? (float)cropRef.GrowthTime / Constants.FAVORED_SEASON_GROWTH : 0f;
        float pot = cropRef.UsePotassium ? (float)cropRef.GrowthTime / Constants.FAVORED_SEASON_GROWTH : 0f;

        // Water is intake plus eight times reach times intake times decay. With intake 0.5, reach
        // 1 and decay 0.25 that gives 0.5 + 8 × 0.125 = 1.5, which the slider then clamps to its
        // own range.
        seedWaterUse.value = water;
        seedNitUse.value = nit;
        seedPhoUse.value = phos;
        seedPotUse.value = pot;

        seedRequirements.text = "";

        gameObject.SetActive(true);
    }

    public void Purchase()
    {
        FarmhouseMenuManager.Instance.Catalogue.GetOrderConfirmation(cropRef);
    }
    
    #endregion //Public Methods

    #region Private Methods

    private string GetSeasonConcat()
    {
        string str = "";

        // The first season gets no separator and each later one is prefixed with a slash, so
        // Spring then Autumn yields "Spr/Aut". A value that matches no case adds nothing.
        switch(cropRef.PreferredSeasons[0])
        {
            case Enums.SEASON.Spring:
                str = "Spr";
                break;
            case Enums.SEASON.Summer:
                str = "Sum";
                break;
            case Enums.SEASON.Autumn:
                str = "Aut";
                break;
            case Enums.SEASON.Winter:
                str = "Win";
                break; 
        }

        for(int s = 1; s < cropRef.PreferredSeasons.Count; s++)
        {
            switch(cropRef.PreferredSeasons[s])
            {
                case Enums.SEASON.Spring:
                    str += "/Spr";
                    break;
                case Enums.SEASON.Summer:
                    str += "/Sum";
                    break;
                case Enums.SEASON.Autumn:
                    str += "/Aut";
                    break;
                case Enums.SEASON.Winter:
                    str += "/Win";
                    break; 
            }
        }

        return str;
    }

    #endregion //Private Methods
}
