/*
 * Places a trap on one farm plot using its TrapRef entry, then flings each critter that shows up
 * on that plot at night. Initialize loads the oil and parts maxima, the reset time for the current
 * level and the per-mesh materials. NightCycle handles one critter at a time in this order:
 * removal, then ResetTrap's timed slider, then WearDown. Upgrade takes the cost from
 * Inventory.Money and reloads the reset time and materials for the new level.
 */
using System.Collections;
using UnityEngine;

public class FlingTrap : Trap
{
	[SerializeField]
	private float			resetDelay = 5f;

	public override void Initialize(FarmPlot plot)
	{
		this.plot = plot;
		this.position = new Vector2Int(plot.x, plot.y);

		this.TrapType = Enums.TRAPS.Fling;

		TrapRef tRef = TrapsList.GetTrap(this.TrapType);

		this.oilMax = tRef.MaxOil;
		this.partsMax = tRef.MaxParts;

		// ResetSpeed is indexed by upgrade level, so Upgrade reads it again after the level rises.
		this.resetDelay = tRef.ResetSpeed[this.UpgradeLevel];

		this.OilLevel	= this.oilMax;
		this.PartsLevel = this.partsMax;

		if(this.oilSlider != null)
		{
			this.oilSlider.maxValue				= oilMax;
			this.oilSlider.transform.SetParent(FarmUIManager.Instance.TrapSliderContent);
			this.oilSlider.transform.localScale = Vector3.one;
		}

		if(this.partsSlider != null)
		{
			this.partsSlider.maxValue				= partsMax;
			this.partsSlider.transform.SetParent(FarmUIManager.Instance.TrapSliderContent);
			this.partsSlider.transform.localScale = Vector3.one;
		}

		if(this.resetSlider != null)
		{
			this.resetSlider.transform.SetParent(FarmUIManager.Instance.TrapSliderContent);
			this.resetSlider.transform.localScale = Vector3.one;
		}

		for(int i = 0; i < this.trapMeshes.Length; i++)
		{
			// Each level has one material per mesh. With three meshes at level 1, meshes 0 to 2
			// get stages 3, 4 and 5.
			this.trapMeshes[i].GetComponent<Renderer>().material = tRef.GetMaterialAtStage((this.UpgradeLevel * this.trapMeshes.Length) + i);
		}
	}

	protected override IEnumerator NightCycle()
	{
		Renderer	r		= GetComponent<Renderer>();
		Critter		critter = null;

		// The loop ends at daybreak or when the oil runs out. A trap whose oil capacity is zero
		// never enters it.
		while(!DayCycleManager.Instance.IsDay && OilLevel > 0 && oilMax != 0)
		{
			// The critter grid is offset by one from plot coordinates, so plot (0,0) reads
			// Farm[1,1].
			if(CrittersManager.Instance.Farm[position.x + 1, position.y + 1].occupied)
			{
				critter = CrittersManager.Instance.GetCritterInPlot(position);

				if(critter != null)
				{
					FarmLog.AddLine(FarmLog.LogAction.TRAP_TRIGGERED, new string[] { "ID: " + this.TrapIndex, "X: " + position.x, "Y: " + position.y, this.TrapType.ToString(), critter.CritterType.ToString(), "Fled: TRUE" });
					yield return StartCoroutine(critter.TrapRemoval(Enums.TRAPS.Fling, aPlayer));
					// Removal and reset are awaited one after the other, so no other critter on
					// this plot is handled until both finish.
					yield return ResetTrap();

					WearDown();
				}
				else
					yield return null;
			}
			else
				yield return null;
		}
	}

	protected override IEnumerator ResetTrap()
	{
		// The slider counts half-second ticks. A resetDelay of 5 gives a maximum of 10 and ten
		// waits, about five seconds. A delay of 2.25 gives a maximum of 4.5 and five ticks.
		resetSlider.maxValue = resetDelay * 2;
		resetSlider.value	 = 0f;
		resetSlider.gameObject.SetActive(true);

		int count = 0;
		while(count < resetDelay * 2)
		{
			resetSlider.value = ++count;
			yield return new WaitForSeconds(0.5f);
		}

		resetSlider.gameObject.SetActive(false);
	}

	public override void Upgrade()
	{
		TrapRef tRef = TrapsList.GetTrap(Enums.TRAPS.Fling);

		if(this.UpgradeLevel >= tRef.MaxUpgradeLevel)
			return;

		if(Inventory.Money < tRef.UpgradeCost[this.UpgradeLevel])
			return;

		Inventory.Money -= tRef.UpgradeCost[this.UpgradeLevel];

		this.UpgradeLevel++;

		this.resetDelay = tRef.ResetSpeed[this.UpgradeLevel];

		for(int i = 0; i < this.trapMeshes.Length; i++)
		{
			this.trapMeshes[i].GetComponent<Renderer>().material = tRef.GetMaterialAtStage((this.UpgradeLevel * this.trapMeshes.Length) + i);
		}

		// The cost is indexed with UpgradeLevel - 1 because the level has already been raised, so
		// it logs the amount just paid.
		FarmLog.AddLine(FarmLog.LogAction.TRAP_UPGRADED, new string[] { "ID: " + this.TrapIndex, "X: " + position.x, "Y: " + position.y, this.TrapType.ToString(), "Level: " + this.UpgradeLevel, "Cost: " + tRef.UpgradeCost[this.UpgradeLevel - 1] });
	}
}
