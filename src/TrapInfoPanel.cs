using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class TrapInfoPanel : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI trapName;  // name of the currently selected trap
	[SerializeField] private Button repairButton;       // button to repair the selected trap
	[SerializeField] private Button pickUpButton;       // button to pick up the selected trap

	[Header("Trap Values")]
	[SerializeField] private TextMeshProUGUI trapResetSpeed;    // reset speed of the selected trap
	[SerializeField] private TextMeshProUGUI trapStunDuration;  // stun duration of the selected trap
	[SerializeField] private TextMeshProUGUI trapCharges;       // charges for the selected trap
	[SerializeField] private TextMeshProUGUI trapMaxCapacity;   // max capacity for the selected trap
	[SerializeField] private TextMeshProUGUI trapDistance;      // distance for the selected trap
	[SerializeField] private TextMeshProUGUI trapEffect;        // other effects for the selected trap
	
	[Header("Trap Sliders")]
	[SerializeField] private GameObject repairsPanel;   // the panel that holds the repairs menu
	[SerializeField] private Slider trapOilLevel;       // slider that holds the trap oil level
	[SerializeField] private Slider trapPartsLevel;     // slider that holds the trap parts level

	[Header("Upgrade Level")]
	[SerializeField] private GameObject upgradesPanel;         						// the panel that holds the upgrades menu
	[SerializeField] private Button trapUpgradeButton;    // button used to upgrade the selected trap
	[SerializeField] private Button[] trapUpgradeLevels;  // button array representing the trap upgrade levels
	[SerializeField] private TextMeshProUGUI trapUpgradeCost;	// text to show the cost to update the selected trap

	// holds the farm plot that is selected
	private FarmPlot selectedPlot;

	// set all the text and values for the clicked trap
	public void SetValues(FarmPlot selPlot)
	{
		// Every field is reset and hidden first, so only the rows the matching case turns back on
		// stay visible; a trap type with no case shows just an empty name.
		ClearInfo();

		selectedPlot = selPlot;

		Trap trap = selPlot.PlacedTrap;
		// Per-level stat arrays on the TrapRef are indexed by the placed trap's UpgradeLevel, so
		// each array needs an entry for every reachable level.
		TrapRef trapRef = TrapsList.GetTrap(trap.TrapType);

		trapName.text = trapRef.name;

		switch(trap.TrapType)
		{
			case Enums.TRAPS.Fling:
			{
				trapResetSpeed.text = "Reset Speed: " + trapRef.ResetSpeed[trap.UpgradeLevel].ToString() + " seconds";
				trapResetSpeed.gameObject.SetActive(true);

				SetRepairLevels(trap);

				// show the upgrade panel
				SetUpgradeLevels(trap);

				pickUpButton.gameObject.SetActive(true);

				break;
			}
			case Enums.TRAPS.Whirl:
			{
				trapResetSpeed.text = "Reset Speed: " + trapRef.ResetSpeed[trap.UpgradeLevel].ToString() + " seconds";
				trapResetSpeed.gameObject.SetActive(true);
				trapStunDuration.text = "Stun Duration: " + trapRef.StunDuration[trap.UpgradeLevel].ToString() + " seconds";
				trapStunDuration.gameObject.SetActive(true);

				SetRepairLevels(trap);

				// show the upgrade panel
				SetUpgradeLevels(trap);

				pickUpButton.gameObject.SetActive(true);

				break;
			}
			case Enums.TRAPS.Suck:
			{
				// The Suck row reads the shared SuckCannister.UpgradeLevel rather than the placed
				// trap's own level, so every cannister shows the same capacity.
				trapMaxCapacity.text = "Max Capacity: " + trapRef.MaxCapacity[SuckCannister.UpgradeLevel].ToString();
				trapMaxCapacity.gameObject.SetActive(true);

				// show the upgrade panel
				SetSuckUpgradeLevels();

				pickUpButton.gameObject.SetActive(true);

				break;
			}
			case Enums.TRAPS.Scarecrow:
			{
				// The Scarecrow reuses the reset-speed text field to show its radius, and it gets
				// no repair or upgrade panel and no pick-up button.
				trapResetSpeed.text = "Area of Effect (Radius): " + trapRef.Distance[trap.UpgradeLevel].ToString() + " tiles";
				trapResetSpeed.gameObject.SetActive(true);

				break;
			}
			default:
			{
				break;
			}
		}
	}
	// clear all the text fields
	private void ClearInfo()
	{
		trapName.text = "";
		// Buttons are made interactable again here because SetRepairLevels may have disabled them
		// for the previous trap.
		repairButton.interactable = true;
		repairButton.gameObject.SetActive(false);
		pickUpButton.interactable = true;
		pickUpButton.gameObject.SetActive(false);

		trapResetSpeed.text = "";
		trapResetSpeed.gameObject.SetActive(false);
		trapStunDuration.text = "";
		trapStunDuration.gameObject.SetActive(false);
		trapCharges.text = "";
		trapCharges.gameObject.SetActive(false);
		trapMaxCapacity.text = "";
		trapMaxCapacity.gameObject.SetActive(false);
		trapDistance.text = "";
		trapDistance.gameObject.SetActive(false);
		trapEffect.text = "";
		trapEffect.gameObject.SetActive(false);

		// Sliders are zeroed so a trap with oilMax or partsMax of 0, which skips the slider
		// update, does not show the previous trap's levels.
		trapOilLevel.value = 0;
		trapPartsLevel.value = 0;

		// set the values for the upgrades section
		trapUpgradeButton.interactable = false;
		for(int i = 0; i < trapUpgradeLevels.Length; ++i)
		{
            trapUpgradeLevels[i].interactable = false;
		}
		trapUpgradeCost.text = "";

		repairsPanel.SetActive(false);
		upgradesPanel.SetActive(false);
	}

	//set the interactable flag for the suck cannister
	private void SetSuckUpgradeLevels()
	{
		// go through each level 
		for(int i = 0; i < trapUpgradeLevels.Length; ++i)
		{
			// if the level is already reached then set the button as not interactable
			if(i <= SuckCannister.UpgradeLevel)
			{
				// Levels up to and including the current one are locked; for example, at level 1
				// buttons 0 and 1 are disabled and 2 and 3 are enabled.
				trapUpgradeLevels[i].interactable = false;
			}
			else
			{
				trapUpgradeLevels[i].interactable = true;
			}
		}

		// if the trap is at max level no button should be interactable
		if(SuckCannister.UpgradeLevel == 3)
		{
			trapUpgradeButton.interactable = false;
		}
		else
		{
			TrapRef tr = TrapsList.GetTrap(Enums.TRAPS.Suck);
            trapName.text = tr.name;
            trapUpgradeCost.text = "Cost: $" + tr.UpgradeCost[SuckCannister.UpgradeLevel].ToString();

			// only make interactable if user can afford to upgrade
			if(Inventory.Money >= tr.UpgradeCost[SuckCannister.UpgradeLevel])
			{
				trapUpgradeButton.interactable = true;
			}
			else
			{
				trapUpgradeButton.interactable = false;
			}
		}

		upgradesPanel.SetActive(true);
	}

	// set the interactable flags for all repair buttons
	private void SetRepairLevels(Trap trap)
	{
		// set the values of the sliders to show current levels
		if(trap.oilMax != 0)
		{
			trapOilLevel.maxValue = trap.oilMax;
			trapOilLevel.value = trap.OilLevel;
		}
		if(trap.partsMax != 0)
		{
			trapPartsLevel.maxValue = trap.partsMax;
			trapPartsLevel.value = trap.PartsLevel;
		}
		
		// if the trap needs repairs then set the button to be interactable and show it
		if(trap.NeedsRepairs)
		{
			// Repair needs enough energy, and while a trap needs repairs it cannot be picked up.
			if(Inventory.Energy >= Constants.TRAP_REPAIR_ENERGY)
			{
				repairButton.interactable = true;
			}
			else
			{
				repairButton.interactable = false;
			}
			
			// also set the pick up button to not be interactable
			pickUpButton.interactable = false;
		}
		else
		{
			repairButton.interactable = false;
			pickUpButton.interactable = true;
		}

		// The repair button is always shown once this runs, even when nothing needs repair, in
		// which case it is just disabled.
		repairButton.gameObject.SetActive(true);

		// make the repair panel show
		repairsPanel.SetActive(true);
	}
	//set the interactable flag for traps (all but suck cannister)
	private void SetUpgradeLevels(Trap trap)
	{
		// we know that the suck cannister is set up differently than regular traps
		//	so we will call that separate method
		if(trap.TrapType == Enums.TRAPS.Suck)
		{
			SetSuckUpgradeLevels();
			return;
		}

		// go through each level 
		for(int i = 0; i < trapUpgradeLevels.Length; ++i)
		{
			// if the level is already reached then set the button as not interactable
			if(i <= trap.UpgradeLevel)
			{
				trapUpgradeLevels[i].interactable = false;
			}
			else
			{
				trapUpgradeLevels[i].interactable = true;
			}
		}

		// if the trap is at max level no button should be interactable
		if(trap.UpgradeLevel == 3)
		{
			trapUpgradeButton.interactable = false;
		}
		else
		{
			TrapRef tr = TrapsList.GetTrap(trap.TrapType);
            trapName.text = tr.name;
            trapUpgradeCost.text = "Cost: $" + tr.UpgradeCost[trap.UpgradeLevel].ToString();

			// only make interactable if user can afford to upgrade
			if(Inventory.Money >= tr.UpgradeCost[trap.UpgradeLevel])
			{
				trapUpgradeButton.interactable = true;
			}
			else
			{
				trapUpgradeButton.interactable = false;
			}
		}

		// make the upgradesPanel visible
		upgradesPanel.SetActive(true);
	}
	
	// pick up the selected trap
	public void PickUp()
	{
		// The log entry is written before the trap is removed, because PlacedTrap is read here and
		// RemoveTrap comes later.
		FarmLog.AddLine(FarmLog.LogAction.TRAP_PICKED_UP, new string[]{"ID: " + selectedPlot.PlacedTrap.TrapIndex.ToString(), "X: " + selectedPlot.x.ToString(), "Y: " + selectedPlot.y.ToString(),
			selectedPlot.Trap.ToString(), "Level: " + selectedPlot.PlacedTrap.UpgradeLevel.ToString()});

		SoundEffectManager.Instance.PlayActionEffect(Enums.ACTIONS.Tinkering);

		// add that trap to the inventory
		Inventory.AddTrap(selectedPlot.PlacedTrap);

		// remove trap from map
		selectedPlot.RemoveTrap();

		// selected trap is not needed
		selectedPlot = null;

		// ClearInfo runs after selectedPlot is cleared so the hidden panel holds no stale values.
		ClearInfo();

		// update the trap inventory menu
		FarmUIManager.Instance.RefreshTrapMenu();

		// hide panel again
		this.gameObject.SetActive(false);
	}
	// repair the selected trap
	public void Repair()
	{
		SoundEffectManager.Instance.PlayActionEffect(Enums.ACTIONS.Repairing);

		selectedPlot.PlacedTrap.Repair();

		// update the sliders
		SetRepairLevels(selectedPlot.PlacedTrap);

		// update the repair buttons
        repairButton.interactable = selectedPlot.PlacedTrap.NeedsRepairs && Inventory.Energy >= Constants.TRAP_REPAIR_ENERGY;
		
		FarmUIManager.Instance.RefreshRepairResources();
	}
	// upgrade the select trap
	public void Upgrade()
	{
		SoundEffectManager.Instance.PlayActionEffect(Enums.ACTIONS.Repairing);

		selectedPlot.PlacedTrap.Upgrade();

		// reset the values to the now upgraded trap
		SetValues(selectedPlot);
		FarmUIManager.Instance.UpdateInfos();
	}
}
