/*
 * Drives the farm upgrades menu. RefreshMenu has each upgrade button in the five category lists
 * re-check its flag. SetPanelValues opens the side panel and fills it with one upgrade's name,
 * description and icon. The two methods do not depend on each other, so they can be called in any
 * order.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class FarmUpgradesMenu : MonoBehaviour
{
    public int maxCount { get; private set; }

    [Header("Side Panel")]
    [SerializeField] private GameObject sidePanel = default;
    [SerializeField] private Image upgradeSprite = default;
    [SerializeField] private TextMeshProUGUI upgradeName = default;
    [SerializeField] private TextMeshProUGUI upgradeDesc = default;
    
    [Header("Categories")]
    [SerializeField] private GameObject fertilizerCat = default;
    [SerializeField] private GameObject waterCat = default;
    [SerializeField] private GameObject powerCat = default;
    
    [SerializeField] private GameObject animalsCat = default;
    [SerializeField] private GameObject decorCat = default;

    [Header("Buttons")]
    [SerializeField] private List<FarmUpgradeButton> fertilizerButtons = default;
    [SerializeField] private List<FarmUpgradeButton> waterButtons = default;
    [SerializeField] private List<FarmUpgradeButton> powerButtons = default;

    [SerializeField] private List<FarmUpgradeButton> animalsButtons = default;
    [SerializeField] private List<FarmUpgradeButton> decorButtons = default;

    private string flagName;

    public void RefreshMenu()
    {
        // Each category list is walked in turn and an empty list is skipped. A button placed in
        // two lists is checked twice.
        for(int f = 0; f < fertilizerButtons.Count; f++)
        {
            fertilizerButtons[f].CheckFlag();
        }

        for(int f = 0; f < waterButtons.Count; f++)
        {
            waterButtons[f].CheckFlag();
        }

        for(int f = 0; f < powerButtons.Count; f++)
        {
            powerButtons[f].CheckFlag();
        }

        for(int f = 0; f < animalsButtons.Count; f++)
        {
            animalsButtons[f].CheckFlag();
        }

        for(int f = 0; f < decorButtons.Count; f++)
        {
            decorButtons[f].CheckFlag();
        }
    }

    /// <summary>
    /// Shows the side panel with the upgrade's name (first string), description (second) and icon.
    /// </summary>
    public void SetPanelValues(List<string> strings, Sprite icon)
    {
        sidePanel.SetActive(true);
        // The list must hold at least two strings, because indexes 0 and 1 are read without a
        // check; any extra entries are ignored.
        upgradeName.text = strings[0];
        upgradeDesc.text = strings[1];
        upgradeSprite.sprite = icon;
    }
}
