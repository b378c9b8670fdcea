/*
 * Runs the seed inventory screen: a list of seed buttons under content and an info panel for the
 * chosen crop. RefreshMenu and RebuildMenu build the list from Inventory.SeedInventory using
 * prefab. PullAllRefs builds it from every crop type using seedRefButton. Both fill listItems,
 * which SelectSeed searches to move the highlight before it fills the panel from CropsList.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SeedInventoryMenu : MonoBehaviour
{
    [Header("Seed Buttons")]
    [SerializeField] private Transform content = default;
    [SerializeField] private SeedButton prefab = default;
    /// <summary>
    /// Template for the reference buttons made by PullAllRefs, separate from the prefab used for
    /// owned seeds.
    /// </summary>
    [SerializeField] private SeedButton seedRefButton = default;
    [SerializeField] private List<SeedButton> listItems = default;
    private SeedButton selectedSeed = default;

    [Header("Seed Info Panel")]
    [SerializeField] private GameObject infoPanel = default;
    [SerializeField] private Image seedSprite = default;
    [SerializeField] private TextMeshProUGUI seedName = default;
    [SerializeField] private TextMeshProUGUI seedDescription = default;
    [SerializeField] private TextMeshProUGUI seedCategory = default;
    [SerializeField] private TextMeshProUGUI seedSeason = default;
    [SerializeField] private TextMeshProUGUI seedGrowth = default;
    [SerializeField] private TextMeshProUGUI seedYield = default;
    [SerializeField] private Slider seedWaterUse = default;
    [SerializeField] private Slider seedNitrogenUse = default;
    [SerializeField] private Slider seedPhosphorusUse = default;
    [SerializeField] private Slider seedPotassiumUse = default;

    #region Public Methods

    public void PullAllRefs()
    {
        // Clear what's here
        for(int s = content.childCount - 1; s >= 0; s--)
        {
            Destroy(content.GetChild(s).gameObject);
        }

        if(listItems == null)
            listItems = new List<SeedButton>();
        else
            listItems.Clear();

        // Add new buttons       
        for(int s = 1; s < System.Enum.GetValues(typeof(Enums.CROPS)).Length; s++)
        {
            SeedButton newSeed = Instantiate(seedRefButton);

            // The loop starts at 1, so the crop type with underlying value 0 gets no button.
            // Casting the counter back to CROPS treats the enum values as running 0, 1, 2 and on
            // without gaps. Each button gets a pack with a count of 1.
            newSeed.Initialize(new SeedPack((Enums.CROPS)s, 1));
            listItems.Add(newSeed);
            newSeed.transform.parent = content;
            newSeed.transform.localScale = Vector3.one;
        }
    }

    public void RefreshMenu()
    {
        // Equal counts are taken to mean the buttons still match the inventory, so they only
        // refresh their counts. Any difference rebuilds the whole list.
        if(content.childCount == Inventory.SeedInventory.Count)
            UpdateButtonValues();
        else
            RebuildMenu();
    }

    /// <summary>
    /// Identifies the correct Crop's Data (refernce) to display, and populates all menu elements.
    /// </summary>
    public void SelectSeed(Enums.CROPS crop)
    {
        if(crop == Enums.CROPS.None)
        {
            // Un-highlight last selection
            if(selectedSeed != null)
            {
                selectedSeed.Highlight(false);
                selectedSeed = null;
            }

            infoPanel.SetActive(false);
            return;
        }

        // Un-highlight last selection
        if(selectedSeed != null)
        {
            // Choosing the crop that is already selected returns at once, leaving both the
            // highlight and the panel as they are.
            if(selectedSeed.Crop == crop)
                return;

            selectedSeed.Highlight(false);
        }

        // Highlight button
        for(int s = 0; s < listItems.Count; s++)
        {
            if(listItems[s].Crop == crop)
            {
                selectedSeed = listItems[s];
                selectedSeed.Highlight(true);
                break;
            }
        }

        CropRef seedRef = CropsList.GetCrop(crop);
        // If CropsList returns null the panel is left untouched, even though the highlight has
        // already moved.
        if(seedRef != null)
        {
            seedSprite.sprite = seedRef.CropSprite;
            seedName.text = seedRef.CropType.ToString();
            seedDescription.text = seedRef.Description;

            if(seedRef.CropCategory == Enums.CROP_CATEGORY.FruitingVegetable)
                seedCategory.text = "Fruiting Vegetable";
            else if(seedRef.CropCategory == Enums.CROP_CATEGORY.RootVegetable)
                seedCategory.text = "Root Vegetable";
            else
                seedCategory.text = seedRef.CropCategory.ToString();

            // Four seasons read "Year-Round". Otherwise the full enum names are joined with
            // slashes, so Summer and Autumn give "Summer/Autumn". With fewer than four entries the
            // list must hold at least one, because index 0 is read directly.
            if(seedRef.PreferredSeasons.Count == 4)
                seedSeason.text = "Year-Round";
            else
            {
                string seasonString = seedRef.PreferredSeasons[0].ToString();
                if(seedRef.PreferredSeasons.Count > 1)
                {
                    for(int s = 1; s < seedRef.PreferredSeasons.Count; s++)
                    {
                        seasonString += "/" + seedRef.PreferredSeasons[s].ToString();
                    }
                }

                seedSeason.text = seasonString;
            }

            int leng = seedRef.GrowthTime;
            // Here the limits come from Constants and the upper bound is exclusive. A growth time
            // equal to GROWTH_RATE_FAST counts as Fast, and one equal to GROWTH_RATE_SLOW counts
            // as Slow.
            if(leng <= Constants.GROWTH_RATE_FAST)
                seedGrowth.text = "Fast";
            else if(leng < Constants.GROWTH_RATE_SLOW)
                seedGrowth.text = "Average";
            else
                seedGrowth.text = "Slow";

            leng = seedRef.MaxYield;
            // Maximum yield is rated the same way: at or below YIELD_RATE_LOW is Low, and at or
            // above YIELD_RATE_HIGH is High.
            if(leng <= Constants.YIELD_RATE_LOW)
                seedYield.text = "Low";
            else if(leng < Constants.YIELD_RATE_HIGH)
                seedYield.text = "Average";
            else
                seedYield.text = "High";


            // Values are being normalized
            float water = seedRef.WaterIntake 
                + (seedRef.WaterReach * 8f * (seedRef.WaterIntake * seedRef.WaterDecay)) ;
            float nit = seedRef.UseNitrogen ? (float)seedRef.GrowthTime / Constants.FAVORED_SEASON_GROWTH : 0f;
            float phos = seedRef.UsePhosphorus ? (float)seedRef.GrowthTime / Constants.FAVORED_SEASON_GROWTH : 0f;
            float pot = seedRef.UsePotassium ? (float)seedRef.GrowthTime / Constants.FAVORED_SEASON_GROWTH : 0f;

            // Water is intake plus eight times reach times intake times decay, so intake 1, reach
            // 0.5 and decay 0.5 give 1 + 8 × 0.5 × 0.5 = 3. Each nutrient the crop uses is growth
            // time over FAVORED_SEASON_GROWTH.
            seedWaterUse.value = water;
            seedNitrogenUse.value = nit;
            seedPhosphorusUse.value = phos;
            seedPotassiumUse.value = pot;

            infoPanel.SetActive(true);
        }
    }

    #endregion //Public Methods

    #region Private Methods

    private void UpdateButtonValues()
    {
        if(listItems == null)
        {
            RebuildMenu();
            return;
        }

        // Update the button values
        for(int s = 0; s < listItems.Count; s++)
        {
            // Each button refreshes itself through UpdateCount; no button is added or removed
            // here.
            listItems[s].UpdateCount();
        }
    }

    private void RebuildMenu()
    {
        // Clear what's here
        for(int s = content.childCount - 1; s >= 0; s--)
        {
            Destroy(content.GetChild(s).gameObject);
        }

        if(listItems == null)
            listItems = new List<SeedButton>();
        else
            listItems.Clear();

        // Add new buttons       
        for(int s = 0; s < Inventory.SeedInventory.Count; s++)
        {
            SeedButton newSeed = Instantiate(prefab);

            newSeed.Initialize(Inventory.SeedInventory[s]);
            listItems.Add(newSeed);
            // Setting the parent keeps world scale, so local scale is reset to one afterwards to
            // match the content.
            newSeed.transform.parent = content;
            newSeed.transform.localScale = Vector3.one;
        }
    }

    #endregion //Private Methods 
}
