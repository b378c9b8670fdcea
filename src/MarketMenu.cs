/*
 * Lists each harvest in Inventory.HarvestInventory as a bar in the market window and can sell them
 * all at once. ToggleMenu rebuilds the list before showing or hiding the window. PopulateField
 * enables the sell-all button only when at least one bar was created.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MarketMenu : MonoBehaviour
{
    [SerializeField] private Button sellAllButton = default;

    [SerializeField] private HarvestBar prefab = default;
    [SerializeField] private Transform content = default;

    private List<HarvestBar> listItems = default;

    #region Public Methods

    public void ToggleMenu(bool enable)
    {
        PopulateField();
        gameObject.SetActive(enable);
    }

    public void PopulateField()
    {
        sellAllButton.interactable = false;

        // Clear what's here
        for(int s = content.childCount - 1; s >= 0; s--)
        {
            Destroy(content.GetChild(s).gameObject);
        }

        if(listItems == null)
            listItems = new List<HarvestBar>();
        else
            listItems.Clear();

        // Add new buttons       
        for(int s = 0; s < Inventory.HarvestInventory.Count; s++)
        {
            HarvestBar newBar = Instantiate(prefab);

            newBar.Initialize(Inventory.HarvestInventory[s]);
            listItems.Add(newBar);
            newBar.transform.parent = content;
            newBar.transform.localScale = Vector3.one;
        }

        if(listItems.Count > 0)
            sellAllButton.interactable = true;
    }

    public void SellAll()
    {
        // Loops over the menu's own bar list rather than the inventory, so whatever SellHarvest
        // does to the inventory does not disturb this loop. listItems itself is only reset by the
        // next PopulateField call.
        foreach(HarvestBar harvest in listItems)
        {
            Inventory.SellHarvest(harvest.Harvest);
        }

        // Clear what's here
        for(int s = content.childCount - 1; s >= 0; s--)
        {
            Destroy(content.GetChild(s).gameObject);
        }
    }

    #endregion //Public Methods
}
