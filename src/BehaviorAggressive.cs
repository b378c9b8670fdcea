/*
 * Drives an aggressive critter along its path toward crops. It steps every quarter second, bites
 * only crops it prefers, chews in half the usual time, and drops its path after two blocked waits.
 */
using System.Collections;
using UnityEngine;

public class BehaviorAggressive : CritterBehaviour {
	public override IEnumerator MoveToCrop() {
		while (path.Count >= 1) {
			while (isStunned) {
				yield return null;
			}

			yield return new WaitForSeconds(0.25f);
			nextPosition = path[0];

			// A crop is chewed only when it is within one step, diagonals included. For example,
			// at (3,3) with next (5,4), max(2,1)=2, so it moves instead. The path head stays in
			// place while chewing, so it keeps biting until the crop is gone, day comes or hunger
			// reaches zero.
			if (CrittersManager.Instance.Farm[nextPosition.x, nextPosition.y].crop != Enums.CROPS.None) {
				if (isDazed)
					yield return Move();
				else if (Mathf.Max(Mathf.Abs(nextPosition.x - position.x), Mathf.Abs(nextPosition.y - position.y)) > 1)
					yield return Move();
				else
					yield return ChewCrop(nextPosition);
			}
			else if (!CrittersManager.Instance.Farm[nextPosition.x, nextPosition.y].occupied) {
				yield return Move();
			}
			else
				waiting++;

			if (DayCycleManager.Instance.IsDay || critter.Hunger == 0 || waiting > 1)
				path.Clear();
		}
		isDazed = false;
		dazedEffect.SetActive(false);

		if (!DayCycleManager.Instance.IsDay && critter.Hunger != 0) {
			yield return FindNextCrop();
		}

		CrittersManager.Instance.Farm[position.x, position.y].occupied = false;
	}

	protected override IEnumerator ChewCrop(Vector2Int position) {
		try {
			// Farm grid cells are one greater than farm plot indices, hence the subtraction.
			FarmPlot farmplot = FarmPlotManager.Instance.GetFarmplot(position.x - 1, position.y - 1);
			farmplot.ChewCrop(CritterType);

			if (critter.CropPreferences.Contains(farmplot.CropType))
				critter.TakeBite();

			if (farmplot.CropType == Enums.CROPS.None)
				CrittersManager.Instance.Farm[position.x, position.y].crop = Enums.CROPS.None;
		}
		catch (System.Exception) { }

		// This wait happens even if the lookup or chewing above threw.
		yield return new WaitForSeconds(Global.CritterChewSpeed / 2f);
	}
}
