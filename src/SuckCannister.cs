/*
 * Keeps one shared container that counts the critters caught by every suck trap, with a count text
 * shown in green or red. Its capacity comes from TrapRef.MaxCapacity at a level stored in the farm
 * flag "Suck_Cannister_Level". Initialize must run before hasRoom can be true: with maxCapacity
 * still 0, the check 0 < 0 fails. Traps check hasRoom, call AddCritter, and ResetTrap empties the
 * count.
 */
using UnityEngine;
using TMPro;

public class SuckCannister : MonoBehaviour
{
	private static SuckCannister cannister;

	[SerializeField]
	private TextMeshPro			countText;

	private int count;
	private int upgradeLevel;

	private int maxCapacity;

	private int oilLevel;
	private int partsLevel;

	public static bool hasRoom
	{
		get
		{
			if(SuckCannister.cannister == null)
				return false;

			// hasRoom is false when there is no cannister, so suck traps stay idle.
			return SuckCannister.cannister.Count < SuckCannister.cannister.maxCapacity;
		}
	}

	private int Count
	{
		get { return this.count; }

		set
		{
			this.count = value;
			this.countText.text = value + "/" + this.maxCapacity;

			// The text shows "count/capacity". For example, 4/5 is green and 5/5 is red.
			if(this.count < this.maxCapacity)
				this.countText.color = Color.green;
			else
				this.countText.color = Color.red;
		}
	}

	public static int UpgradeLevel
	{
		get
		{
			return SuckCannister.cannister.upgradeLevel;
		}
	}

    void Awake()
    {
        // The first instance is kept and any later duplicate destroys itself.
        if(SuckCannister.cannister != null && this != SuckCannister.cannister)
        {
			GameObject.Destroy(this.gameObject);
			return;
        }

		SuckCannister.cannister = this;
    }

	public void Initialize()
	{
		this.upgradeLevel = FarmFlags.GetFlag("Suck_Cannister_Level");

		TrapRef tRef = TrapsList.GetTrap(Enums.TRAPS.Suck);

		this.maxCapacity = tRef.MaxCapacity[upgradeLevel];

		this.oilLevel = Constants.REPAIR_OIL_MAX;
		this.partsLevel = Constants.REPAIR_PARTS_MAX;
	}

	public static void ResetTrap()
	{
		if(cannister)
		{
			cannister.Count = 0;

			if(cannister.count < cannister.maxCapacity)
				cannister.countText.color = Color.green;
			else
				cannister.countText.color = Color.red;
		}
	}

	public static void AddCritter()
	{
		if(cannister)
		{
			// Capacity is not checked here. SuckTrap tests hasRoom before calling this.
			cannister.Count++;
		}
	}

	public static void Upgrade()
	{
		TrapRef tRef = TrapsList.GetTrap(Enums.TRAPS.Suck);

		if(cannister.upgradeLevel >= tRef.MaxUpgradeLevel)
			return;

		// UpgradeLevel still holds the current level here, so the cost paid is the cost of that
		// level.
		if(Inventory.Money < tRef.UpgradeCost[UpgradeLevel])
			return;

		Inventory.Money -= tRef.UpgradeCost[UpgradeLevel];

		cannister.upgradeLevel++;

		cannister.maxCapacity = tRef.MaxCapacity[cannister.upgradeLevel];
		// Assigning Count again redraws the text against the new capacity, so 5/5 in red becomes
		// 5/8 in green.
		cannister.Count = cannister.count;

		FarmLog.AddLine(FarmLog.LogAction.TRAP_UPGRADED, new string[] { "ID: -1", "X: -1", "Y -1", "Suck", "Level: " + UpgradeLevel, "Cost: " + tRef.UpgradeCost[UpgradeLevel - 1] });
		// Storing the level as a flag lets Initialize restore it.
		FarmFlags.SetFlag("Suck_Cannister_Level", (byte)UpgradeLevel);
	}

	public static void Deactivate()
	{
		if(cannister)
		{
			GameObject g = cannister.gameObject;
			// The static reference is cleared before Destroy, which Unity runs at the end of the
			// frame, so hasRoom and AddCritter see no cannister at once.
			cannister = null;
			GameObject.Destroy(g);
		}
	}
}
