using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TrapInventoryMenu : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI oilText;	// text that displays current trap oil resources
	[SerializeField] private TextMeshProUGUI partsText;	// text that displays current trap parts resources

	[SerializeField] private Transform content;			// content holder for instantiated prefabs
	[SerializeField] private TrapButton prefab;			// prefab to be used for new resource button creation

	private List<TrapButton> listItems;			// the item buttons themselves
	private TrapButton selectedTrap;		// holder for selected trap button for highlighting

	// update buttons to include new trap within inventory
	public void RefreshMenu()
	{
		oilText.text = Inventory.Oil.ToString();
		partsText.text = Inventory.Parts.ToString();

		// If the number of child buttons still equals the number of inventory entries, only the
		// counts are refreshed; any change in that number rebuilds the whole list.
		if(content.childCount == Inventory.TrapInventory.Count)
		{
			UpdateButtonValues();
		}
		else
		{
			RebuildMenu();
		}
	}

	// select a trap with the trap id and the update level
	public void SelectTrap(Enums.TRAPS trap, int upgradeLevel)
	{
		// if we want to deselect all trap
		if(trap == Enums.TRAPS.None)
		{
			// if there is a selected trap then remove the highlight from that trap
			if(selectedTrap != null)
			{
				selectedTrap.Highlight(false);
				selectedTrap = null;
			}
		}
		// otherwise we try to find and select the one with that name
		else
		{
			// before we do lets remove the outline from the old one first
			if(selectedTrap != null)
			{
				// check to see if we are trying to select the same trap
				// if we already have it selected then we just have to return
				if(selectedTrap.TrapType == trap && selectedTrap.UpgradeLevel == upgradeLevel)
				{
					return;
				}

				selectedTrap.Highlight(false);
				selectedTrap = null;
			}
			
			// go through all the buttons to see which one was the requested one
			for(int i = 0; i < listItems.Count; ++i)
			{
				// this list does not account for upgrade level so we need to include that
				if(listItems[i].TrapType == trap && listItems[i].UpgradeLevel == upgradeLevel)
				{
					selectedTrap = listItems[i];
					selectedTrap.Highlight(true);
					break;
				}
			}
		}
	}

	// update the counts of all the buttons whose id already exists
	void UpdateButtonValues()
	{
		// listItems is still null before the first rebuild even when the counts match, for example
		// both at zero.
		if(listItems == null)
		{
			RebuildMenu();
			return;
		}

		for(int i = 0; i < listItems.Count; ++i)
		{
			listItems[i].UpdateCount();
		}
	}

	// destroy all previous buttons and rebuild them
	void RebuildMenu()
	{
		// cleanup previous buttons if previously created
		for(int i = content.childCount - 1; i >= 0; --i)
		{
			Destroy(content.GetChild(i).gameObject);
		}
		
		// create empty list if it wasn't created before
		if(listItems == null)
		{
			listItems = new List<TrapButton>();
		}
		else
		{
			listItems.Clear();
		}

		// make the prefab and create it from the item list
		TrapButton trapButton;
		for(int i = 0; i < Inventory.TrapInventory.Count; ++i)
		{
			trapButton = Instantiate(prefab);
			trapButton.Initialize(Inventory.TrapInventory[i]);
			listItems.Add(trapButton);

			// correct the content
			trapButton.transform.parent = content;
			trapButton.transform.localScale = Vector3.one;
		}
	}
}
