/*
 * Moves a critter that starts out flying. While flying it passes over crops and occupied cells
 * without claiming any, and it lands once a single path entry remains. After landing it chews or
 * walks like the ground behaviours, except that it chews from any distance. It steps every half
 * second and gives up after three blocked waits.
 */
using System.Collections;
using UnityEngine;

public class BehaviorCrafty : CritterBehaviour {
	private bool isFlying = true;

	public override IEnumerator MoveToCrop() {
		while (path.Count >= 1) {
			while (isStunned) {
				yield return null;
			}

			yield return new WaitForSeconds(0.5f);
			nextPosition = path[0];

			// While flying, every step is a move, whatever the cell holds.
			if (isFlying)
				yield return Move();
			else if (CrittersManager.Instance.Farm[nextPosition.x, nextPosition.y].crop != Enums.CROPS.None) {
				if (isDazed)
					yield return Move();
				else
					yield return ChewCrop(nextPosition);
			}
			else if (!CrittersManager.Instance.Farm[nextPosition.x, nextPosition.y].occupied) {
				yield return Move();
			}
			else
				waiting++;

			if (DayCycleManager.Instance.IsDay || critter.Hunger == 0 || waiting > 2)
				path.Clear();
		}
		isDazed = false;
		dazedEffect.SetActive(false);

		if (!DayCycleManager.Instance.IsDay && critter.Hunger != 0) {
			yield return FindNextCrop();
		}

		if (holdsCell)
			CrittersManager.Instance.Farm[position.x, position.y].occupied = false;
	}

	protected override IEnumerator Move() {
		if (!isFlying) {
			CrittersManager.Instance.Farm[nextPosition.x, nextPosition.y].occupied = true;
			if (holdsCell)
				CrittersManager.Instance.Farm[position.x, position.y].occupied = false;
			waiting = 0;
		}
		// A flyer holds no cell, and the first grounded move sets this back to true.
		holdsCell = !isFlying;

		position = nextPosition;
		var destination =
			new Vector3((nextPosition.x - 1) * Constants.FARM_PLOT_SIZE + (nextPosition.x - 1) * Constants.FARM_PLOT_SPACING,
			0,
			(nextPosition.y - 1) * Constants.FARM_PLOT_SIZE + (nextPosition.y - 1) * Constants.FARM_PLOT_SPACING)
			+ Constants.FARM_PLOT_OFFSET;

		agent.SetDestination(destination);
		
		while (agent.pathPending)
			yield return new WaitForSeconds(0.25f);

		while (agent.remainingDistance > 0) {
			yield return new WaitForSeconds(0.25f);
		}

		path.RemoveAt(0);

		// After popping, one entry left means the next step is the target, so landing happens one
		// cell short of it.
		if (path.Count == 1)
			yield return Land();
	}

	protected override IEnumerator Land() {
		// Landing runs once. Dropping Fly and updating the pathfinder makes later paths follow
		// ground rules.
		if (isFlying && CritterAbilities.Contains(Enums.CRITTER_ABILITIES.Fly)) {
			CritterAbilities.Remove(Enums.CRITTER_ABILITIES.Fly);
			pathfinder.UpdateAbilities(CritterAbilities);

			if (!CrittersManager.Instance.Farm[position.x, position.y].occupied &&
				!CrittersManager.Instance.Farm[position.x, position.y].fenced) {
				CrittersManager.Instance.Farm[position.x, position.y].occupied = true;
				holdsCell = true;
			} else {
				// The cell below is taken or fenced, so the remaining path becomes the nearest
				// open cell. The search repeats each second while it returns Vector2Int.zero.
				var newDest = pathfinder.FindClosestOpenSpace(position, true);

				while (newDest == Vector2Int.zero) {
					newDest = pathfinder.FindClosestOpenSpace(position, true);
					yield return new WaitForSeconds(1f);
				}
				
				path.Clear();
				path.Add(newDest);
			}

			isFlying = false;
		}
	}
}
