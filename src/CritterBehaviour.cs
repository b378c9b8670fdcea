/*
 * Base movement for critters on a grid that mirrors the farm with a one-cell border. Activate
 * finds the nearest preferred crop, builds a path and hands it to the subclass's MoveToCrop, which
 * calls Move and ChewCrop. If the critter is still hungry at night, FindNextCrop re-enters
 * MoveToCrop. Occupancy and crops live in the shared CrittersManager farm grid, so each step
 * claims and frees cells that other critters read. Activate's run finishes in ExitFarm, which
 * frees the cell, walks to an exit and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public abstract class CritterBehaviour : MonoBehaviour {

	[SerializeField] protected List<Enums.CRITTER_ABILITIES> CritterAbilities;
	/// <summary>
	/// Passed to the pathfinder, with the abilities, when it is built in Awake.
	/// </summary>
	[SerializeField] protected int ChewBarrierWeight = 8;
	[SerializeField] protected GameObject dazedEffect;

	protected Critter critter;
	protected NavMeshAgent agent;
	protected Pathfinder pathfinder;

	/// <summary>
	/// Grid cells still to visit, where index 0 is the next step and Move removes it on arrival.
	/// </summary>
	protected List<Vector2Int> path;
	protected Vector2Int nextPosition;
	protected Vector2Int position;
	protected Vector2Int targetPosition;
	/// <summary>
	/// Counts ticks spent blocked by an occupied cell. Move resets it, and each subclass clears the
	/// path past its own limit.
	/// </summary>
	protected int waiting = 0;
	// False while the critter is over a cell it has not claimed (a flyer, or a lander sent on
	// from a taken cell), so that it does not free that cell.
	protected bool holdsCell = true;

	public List<Enums.CRITTER_ABILITIES> Abilities => CritterAbilities;
	public NavMeshAgent Agent => agent;
	public Enums.CRITTERS CritterType => critter.CritterType;
	public Vector2Int Position => position;
	public bool isStunned = false;
	public bool isDazed = false;

	public abstract IEnumerator MoveToCrop();

	private void Awake() {
		agent = GetComponent<NavMeshAgent>();
		critter = GetComponent<Critter>();
		pathfinder = new Pathfinder(ChewBarrierWeight, CritterAbilities);
	}

	public void RunToStartPosition(CritterSpawn spawn) {
		// Grid to world: tile x=3 gives 2*(FARM_PLOT_SIZE+FARM_PLOT_SPACING) on X, plus
		// FARM_PLOT_OFFSET, then two units past the tile on the side the spawn faces.
		Vector3 destination = new Vector3(
		(spawn.TileCoords.x - 1) * Constants.FARM_PLOT_SIZE + (spawn.TileCoords.x - 1) * Constants.FARM_PLOT_SPACING,
		0,
		(spawn.TileCoords.y - 1) * Constants.FARM_PLOT_SIZE + (spawn.TileCoords.y - 1) * Constants.FARM_PLOT_SPACING)
		+ Constants.FARM_PLOT_OFFSET;

		switch (spawn.Direction) {
			case Enums.DIRECTION.North:
				destination += Vector3.forward * 2.0f;
				break;
			case Enums.DIRECTION.East:
				destination += Vector3.right * 2.0f;
				break;
			case Enums.DIRECTION.South:
				destination += Vector3.back * 2.0f;
				break;
			case Enums.DIRECTION.West:
				destination += Vector3.left * 2.0f;
				break;
		}

		agent.SetDestination(destination);
		position = new Vector2Int((int)spawn.TileCoords.x, (int)spawn.TileCoords.y);

		StartCoroutine(Activate());
	}

	public void SetToStartPosition(Vector2Int startPos) {
		position = new Vector2Int(startPos.x, startPos.y);
		StartCoroutine(Activate());
	}

	private IEnumerator Activate() {
		while (agent.remainingDistance > 0) {
			yield return new WaitForSeconds(1f);
		}

		// A result equal to the current position means nothing preferred is left, so the walk is
		// skipped and the critter exits.
		Vector2Int targetPos = critter.FindPreferredCrop(position);

		yield return new WaitForSeconds(2f);

		if (targetPos.x == position.x && targetPos.y == position.y) {
			yield return null;
		} else {
			// A null path also goes straight to the exit.
			path = pathfinder.FindPath(position, targetPos, critter);

			if (path != null) {
				yield return MoveToCrop();
			}
		}

		yield return ExitFarm();
	}

	protected IEnumerator FindNextCrop() {
		Vector2Int targetPos = critter.FindPreferredCrop(position);

		yield return new WaitForSeconds(2f);

		if (targetPos.x == position.x && targetPos.y == position.y) {
			yield return null;
		} else {
			// Unlike Activate, this uses FindClearPath. The nested MoveToCrop runs to the end
			// before the caller's loop resumes.
			path = pathfinder.FindClearPath(position, targetPos);

			if (path != null) {
				yield return MoveToCrop();
			}
		}
	}

	virtual protected IEnumerator Move() {
		// The cell it is moving to is marked before its old cell is released.
		CrittersManager.Instance.Farm[nextPosition.x, nextPosition.y].occupied = true;
		CrittersManager.Instance.Farm[position.x, position.y].occupied = false;
		waiting = 0;

		position = nextPosition;
		var destination = 
			new Vector3((nextPosition.x - 1) * Constants.FARM_PLOT_SIZE + (nextPosition.x-1) * Constants.FARM_PLOT_SPACING,
			0,
			(nextPosition.y - 1) * Constants.FARM_PLOT_SIZE + (nextPosition.y - 1) * Constants.FARM_PLOT_SPACING)
			+ Constants.FARM_PLOT_OFFSET;
		agent.SetDestination(destination);

		// Polls until the agent has a path and then until it reaches the cell, and only then drops
		// the path head.
		while (agent.pathPending)
			yield return new WaitForSeconds(0.25f);

		while (agent.remainingDistance > 0) {
			yield return new WaitForSeconds(0.25f);
		}

		path.RemoveAt(0);
	}

	virtual protected IEnumerator ChewCrop(Vector2Int position) {
		try {
			FarmPlot farmplot = FarmPlotManager.Instance.GetFarmplot(position.x - 1, position.y - 1);
			farmplot.ChewCrop(CritterType);
			// Base critters bite any crop, whereas the aggressive subclass checks preferences
			// first.
			critter.TakeBite();

			if (farmplot.CropType == Enums.CROPS.None)
				CrittersManager.Instance.Farm[position.x, position.y].crop = Enums.CROPS.None;
		}
		catch (System.Exception) { }

		// Any exception above is swallowed, and the chew delay is still waited.
		yield return new WaitForSeconds(Global.CritterChewSpeed);
	}

	public IEnumerator ExitFarm() {
		FarmLog.AddLine(FarmLog.LogAction.CRITTER_LEAVE, CritterType.ToString(), "Hunger: " + critter.Hunger.ToString());
		if (holdsCell)
			CrittersManager.Instance.Farm[position.x, position.y].occupied = false;
		var dest = CrittersManager.Instance.GetRandomExitPos();
		var destination = dest.transform.position;

		agent.SetDestination(destination);
		// Leaves at twice its speed and is removed after a fixed five seconds, whether or not it
		// has reached the exit.
		agent.speed = critter.Speed * 2;

		yield return new WaitForSeconds(5f);

		CrittersManager.Instance.RemoveCritter(critter);
		if (critter.Following) {
			CameraController.Instance.FollowCritter(null);
		}

		Destroy(gameObject);
	}

	public void Dizzy() {
		try {
			// A five-step random walk from the current cell. While dazed, MoveToCrop walks over
			// crops instead of chewing and clears the flag when its loop ends. If the search
			// throws, the path and dazed state stay as they were.
			path = pathfinder.FindRandomPath(Position, 5);
			isDazed = true;
			dazedEffect.SetActive(true);
		}
		catch (Exception) { }
	}

	virtual protected IEnumerator Land() {
		yield return null;
	}
}
