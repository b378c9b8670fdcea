/*
 * The baseline ground behaviour. It steps every half second, chews only from an adjacent cell,
 * enters free cells, waits on occupied ones, and looks for another crop if still hungry at night.
 */
using System.Collections;
using UnityEngine;

public class BehaviourDefault : CritterBehaviour {
	public override IEnumerator MoveToCrop() {
		while (path.Count >= 1) {
			while (isStunned) {
				yield return null;
			}

			yield return new WaitForSeconds(0.5f);
			nextPosition = path[0];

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

			// Three blocked ticks in a row clear the path, and any successful Move resets the
			// count.
			if (DayCycleManager.Instance.IsDay || critter.Hunger == 0 || waiting > 2)
				path.Clear();
		}
		isDazed = false;
		dazedEffect.SetActive(false);

		if (!DayCycleManager.Instance.IsDay && critter.Hunger != 0) {
			yield return FindNextCrop();
		}

		CrittersManager.Instance.Farm[position.x, position.y].occupied = false;
	}
}
