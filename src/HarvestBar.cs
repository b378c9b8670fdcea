/*
 * Fills one row of a harvest list from a HarvestBundle and keeps it in step as that bundle
 * changes. Initialize reads the crop's shared reference data for icon, name and price, and builds
 * the quality stars once. UpdateContent later refreshes only the count and spoil text, and removes
 * the row when the bundle is empty. The bundle is held by reference, so changes made elsewhere
 * show up on the next UpdateContent.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HarvestBar : MonoBehaviour
{
    [SerializeField] private Image cropIcon;
    [SerializeField] private Transform qualityBar;
    [SerializeField] private Transform qualityStar;
    [SerializeField] private TMP_Text nameText;
    [SerializeField] private TMP_Text spoilText;
    [SerializeField] private TMP_Text countText;
    [SerializeField] private TMP_Text priceText;
    private HarvestBundle harvest;
    public HarvestBundle Harvest { get { return harvest; } }

    public void Initialize(HarvestBundle harvest) {
        this.harvest = harvest;

        List<string> tooltipStrings = new List<string>();
        CropRef cropRef = CropsList.GetCrop(harvest.CropType);
        cropIcon.sprite = cropRef.CropSprite;
        nameText.text = cropRef.CropType.ToString();

        spoilText.text = "Days to spoil: " + harvest.SpoilDays;
        countText.text = harvest.Count.ToString();
        // Price is base price times count, then scaled by the quality multiplier unless the crop
        // is Special; e.g. base 5 and count 4 give 20, and a multiplier of 1.5 gives 30, with the
        // int cast dropping any fraction.
        int price = cropRef.BaseSellPrice * harvest.Count;
        if (cropRef.CropCategory != Enums.CROP_CATEGORY.Special) {
            price = (int)(Global.QualityPrices[(int)harvest.QualityLevel] * price);
        }
        priceText.text = "$" + price;

        // Quality levels map to one to five stars; a level not listed here adds none.
        switch (harvest.QualityLevel) {
            case Enums.QUALITY_LEVEL.Worthless:
                QualityStars(1);
                break;
            case Enums.QUALITY_LEVEL.Poor:
                QualityStars(2);
                break;
            case Enums.QUALITY_LEVEL.Average:
                QualityStars(3);
                break;
            case Enums.QUALITY_LEVEL.Good:
                QualityStars(4);
                break;
            case Enums.QUALITY_LEVEL.Excellent:
                QualityStars(5);
                break;
        }
    }

    public void UpdateContent() {
        // A row whose bundle has been emptied removes itself instead of showing a count of zero.
        if(harvest.Count == 0) {
            Destroy(gameObject);
            return;
        }

        countText.text = harvest.Count.ToString();
        if (harvest.SpoilDays > 0) {
            spoilText.text = "Days to spoil: " + harvest.SpoilDays;
        } else {
            spoilText.text = "Spoiled";
        }
    }

    /// <summary>
    /// Stars are appended under qualityBar, so each call adds to any stars already there rather
    /// than replacing them.
    /// </summary>
    private void QualityStars(int count) {
        for (int i = 0; i < count; i++) {
            Instantiate(qualityStar).parent = qualityBar;
        }
    }

    public void Highlight(bool highlighted) {
        Image image = GetComponent<Image>();
        if (image != null) {
            if (!highlighted) {
                image.color = Color.white;
            } else {
                image.color = Color.cyan;
            }
        }
    }
}
