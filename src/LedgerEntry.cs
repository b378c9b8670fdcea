/*
 * Fills one ledger row from a harvest record, taking the icon and name from the crop list entry
 * for its crop type and showing the quantity, sell price and sell day.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A singular entry on the harvest ledger.
/// </summary>
public class LedgerEntry : MonoBehaviour
{
    [SerializeField] private Image harvestIcon;
    [SerializeField] private TextMeshProUGUI harvestName;
    [SerializeField] private GameObject[] harvestQuality;

    [SerializeField] private TextMeshProUGUI harvestCount;
    [SerializeField] private TextMeshProUGUI harvestSellPrice;
    [SerializeField] private TextMeshProUGUI harvestDay;

    public void SetLedgerEntry(HarvestLedgerEntry harvest)
    {
        // Get corresponding crop ref for display data
        CropRef crop = CropsList.GetCrop(harvest.CropType);

        harvestIcon.sprite = crop.CropSprite;
        harvestName.text = crop.Name;

        int qualityIndex = (int)harvest.Quality;

        // Markers 0 through the quality value are switched on, so quality 0 shows one marker and
        // quality 2 shows three. The array needs at least quality + 1 elements.
        for (int i = 0; i <= qualityIndex; ++i)
        {
            harvestQuality[i].SetActive(true);
        }

        harvestCount.text = harvest.Quantity.ToString();

        harvestSellPrice.text = "$" + harvest.SellPrice;

        harvestDay.text = harvest.SellDate.ToString();
    }
}
