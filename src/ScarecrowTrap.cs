/*
 * Places a scarecrow on a plot that uses no oil or parts. Its reach comes from TrapRef.Distance at
 * the current upgrade level. At night it marks its own plot occupied in the critter grid, then
 * once a second looks up the critter on each occupied plot inside the square around it. Upgrade
 * widens that square.
 */
using System.Collections;
using UnityEngine;

public class ScarecrowTrap : Trap
{
	private int areaOfEffect;

	public override void Initialize(FarmPlot plot)
	{
		this.plot = plot;
		this.position = new Vector2Int(plot.x, plot.y);

		this.TrapType = Enums.TRAPS.Scarecrow;

		TrapRef tRef = TrapsList.GetTrap(this.TrapType);

		// Both maxima are zero, so the oil and parts levels start at zero too.
		oilMax = 0;
		partsMax = 0;

		this.OilLevel = oilMax;
		this.PartsLevel = partsMax;

		this.areaOfEffect = tRef.Distance[this.UpgradeLevel];
	}

	protected override IEnumerator NightCycle()
	{
		// Don't wander onto this plot
		CrittersManager.Instance.Farm[position.x + 1, position.y + 1].occupied = true;

		while(!DayCycleManager.Instance.IsDay)
		{
			// The scan covers a square minus the centre: a reach of 1 checks 8 plots and a reach
			// of 2 checks 24.
			for(int x = -this.areaOfEffect; x <= this.areaOfEffect; x++)
			{
				for (int y = -this.areaOfEffect; y <= this.areaOfEffect; y++)
				{
					if( x == 0 && y == 0)
					{
						continue;
					}

					// Bounds are checked in plot coordinates, before the one-cell offset into the
					// critter grid is added.
					if (Constants.IsInBounds(position.x + x, position.y + y))
					{
						if (CrittersManager.Instance.Farm[position.x + x + 1, position.y + y + 1].occupied)
						{
							CrittersManager.Instance.GetCritterInPlot(new Vector2Int(position.x + x, position.y + y));
						}
					}
				}
			}

			// The scan repeats once per second, and each pass reads areaOfEffect again, so an
			// upgrade takes effect on the next pass.
			yield return new WaitForSeconds(1);
		}
	}


	public override void Upgrade()
	{
		TrapRef tRef = TrapsList.GetTrap(Enums.TRAPS.Scarecrow);

		if(this.UpgradeLevel >= tRef.MaxUpgradeLevel)
			return;

		if(Inventory.Money < tRef.UpgradeCost[this.UpgradeLevel])
			return;

		Inventory.Money -= tRef.UpgradeCost[this.UpgradeLevel];

		this.UpgradeLevel++;

		this.areaOfEffect = tRef.Distance[this.UpgradeLevel];

		FarmLog.AddLine(FarmLog.LogAction.TRAP_UPGRADED, new string[] { "ID: " + this.TrapIndex, "X: " + position.x, "Y: " + position.y, this.TrapType.ToString(), "Level: " + this.UpgradeLevel, "Cost: " + tRef.UpgradeCost[this.UpgradeLevel - 1] });
	}

	protected override IEnumerator ResetTrap()
	{
		// There is nothing to reset, so the coroutine ends at once.
		yield break;
	}
}
