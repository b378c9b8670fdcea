/*
 * At night it shows its active material and checks its plot every frame. Each critter found there
 * is sent into the shared SuckCannister while it has room. The loop ends at daybreak or when the
 * cannister is full. Upgrade goes to the cannister, so all suck traps share one level and one
 * capacity.
 */
using System.Collections;
using UnityEngine;

public class SuckTrap : Trap
{
	public override void Initialize(FarmPlot plot)
	{
		this.plot = plot;
		this.position = new Vector2Int(plot.x, plot.y);

		this.TrapType = Enums.TRAPS.Suck;
	}

	protected override IEnumerator NightCycle()
	{
		// change model state
		Renderer	r		= GetComponent<Renderer>();
		r.material = activeMat;

		Critter critter = null;
		while(!DayCycleManager.Instance.IsDay && SuckCannister.hasRoom)
		{
			if(CrittersManager.Instance.Farm[position.x + 1, position.y + 1].occupied)
			{
				critter = CrittersManager.Instance.GetCritterInPlot(position);

				if(critter != null && SuckCannister.hasRoom)
				{
					FarmLog.AddLine(FarmLog.LogAction.TRAP_TRIGGERED, new string[] { "ID: " + this.TrapIndex, "X: " + position.x, "Y: " + position.y, this.TrapType.ToString(), critter.CritterType.ToString(), "Fled: TRUE" });

					// The catch is counted before the removal coroutine is awaited, so hasRoom
					// already includes it.
					SuckCannister.AddCritter();
					yield return StartCoroutine(critter.TrapRemoval(Enums.TRAPS.Suck, aPlayer));
				}
			}

			yield return null;
		}
	}

	protected override IEnumerator ResetTrap()
	{
		// ResetTrap only waits one frame.
		yield return null;
	}

	public override void Upgrade()
	{
		SuckCannister.Upgrade();
	}
}
