/*
 * Keeps a list of harvest bars in step with Inventory.HarvestInventory. RefreshMenu either
 * refreshes the existing bars or destroys and re-creates them all. SelectHarvest moves a single
 * highlight between the bars held in listItems.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class HarvestInventoryMenu : MonoBehaviour
{
    [Header("Seed Buttons")]
    [SerializeField] private Transform content = default;
    [SerializeField] private HarvestBar prefab = default;

    [SerializeField] private List<HarvestBar> listItems = default;
    private HarvestBar selectedHarvest = default;

    #region Public Methods

    public void RefreshMenu()
    {
        // Only counts are compared. When the number of child bars equals the inventory size, the
        // bars are taken to match its entries and only update their content; any difference
        // rebuilds the list.
        if(content.childCount == Inventory.HarvestInventory.Count)
            UpdateListValues();
        else
            RebuildMenu();
    }

    #endregion //Public Methods

    #region Private Methods

    private void UpdateListValues()
    {
        if(listItems == null)
        {
            RebuildMenu();
            return;
        }

        // Update the button values
        for(int s = 0; s < listItems.Count; s++)
        {
            listItems[s].UpdateContent();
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
            // Assigning transform.parent keeps the bar's world scale, which changes its local
            // scale under a scaled parent. Resetting it to one makes the bar take the content's
            // scale.
            newBar.transform.localScale = Vector3.one;
        }
    }

    public void SelectHarvest(HarvestBundle harvest)
    {
        if(selectedHarvest != null)
        {
            // Picking the bar that is already highlighted does nothing. Any other choice clears
            // the old highlight first. If no bar holds the bundle, nothing stays selected.
            if(selectedHarvest.Harvest == harvest)
                return;

            selectedHarvest.Highlight(false);
            selectedHarvest = null;
        }

        for(int s = 0; s < listItems.Count; s++)
        {
            if(listItems[s].Harvest == harvest)
            {
                selectedHarvest = listItems[s];
                selectedHarvest.Highlight(true);
                return;
            }
        }
    }

    #endregion //Private Methods 
}
