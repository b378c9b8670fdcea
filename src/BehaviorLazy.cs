/*
 * A slow form of the ground behaviour. It waits a full second between steps and accepts up to five
 * blocked waits before clearing its path.
 */
using System.Collections;
using UnityEngine;

public class BehaviorLazy : CritterBehaviour {
	public override IEnumerator MoveToCrop() {
		while (path.Count >= 1) {
			while (isStunned) {
				yield return null;
			}

			yield return new WaitForSeconds(1f);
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

			// Daylight, a sated critter or a sixth consecutive blocked tick ends the walk, since
			// Move resets waiting.
			if (DayCycleManager.Instance.IsDay || critter.Hunger == 0 || waiting > 5)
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
