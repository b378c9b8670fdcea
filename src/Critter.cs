/*
 * Holds a critter's hunger, crop tastes, speed and trap reactions, and hands movement to the
 * CritterBehaviour on the same object, which reads hunger and preferences back as it walks.
 * Spawning sets a start point and launches the behaviour's coroutine. Trap coroutines wait for the
 * agent to stop, then stun or remove the critter. Once day begins, every critter stops its
 * behaviour and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Critter : MonoBehaviour {
	[SerializeField] private float hungerMultiplier = 1f;
	[SerializeField] private float speed = 1f;
	[SerializeField] protected Enums.CRITTERS critterType;
	[SerializeField] private List<Enums.CROPS> cropPreferences;
	[SerializeField] private AudioPlayer chewEffect;

	CritterBehaviour ai;
	Rigidbody rbody;

	public Vector2Int Position => ai.Position;
	public int Hunger { get; private set; }
	public Enums.CRITTERS CritterType => critterType;
	public List<Enums.CRITTER_ABILITIES> Abilities => ai.Abilities;
	public List<Enums.CROPS> CropPreferences => cropPreferences;
	public float Speed => speed;
	public bool Following { get; set; } = false;

	private void Awake() {
		ai = GetComponent<CritterBehaviour>();
		rbody = GetComponent<Rigidbody>();
		// Starting hunger is truncated, so a multiplier of 1.5 on a base of 5 gives 7 bites.
		Hunger = (int)(hungerMultiplier * Global.CritterHunger);
	}

	private void Update() {
		if (DayCycleManager.Instance.IsDay) {
			ai.StopAllCoroutines();
			CrittersManager.Instance.RemoveCritter(this);
			Destroy(gameObject);
		}
	}

	public void SetStartingPosition(CritterSpawn spawnpoint) {
		ai.Agent.enabled = true;
		// Logged coordinates subtract one to give farm plot indices rather than grid cells.
		FarmLog.AddLine(FarmLog.LogAction.CRITTER_SPAWNED, 
			"X: " + (spawnpoint.TileCoords.x - 1f).ToString(),
			"Y: " + (spawnpoint.TileCoords.y - 1f).ToString(),
			ai.CritterType.ToString());
		ai.RunToStartPosition(spawnpoint);
	}

	public void SetStartingPosition(Vector2Int startPos) {
		ai.Agent.enabled = true;
		FarmLog.AddLine(FarmLog.LogAction.CRITTER_SPAWNED,
			"X: " + (startPos.x - 1).ToString(),
			"Y: " + (startPos.y - 1).ToString(),
			ai.CritterType.ToString());
		ai.SetToStartPosition(startPos);
	}

	public Vector2Int FindPreferredCrop(Vector2Int startingPos) {
		var farm = CrittersManager.Instance.Farm;
		Vector2Int targetPos = new Vector2Int(startingPos.x, startingPos.y);
		float closest = float.MaxValue;

		// Scans the whole grid, border included, by straight-line distance. The strict less-than
		// keeps the first of equally close cells. With no preferred crop, the start position comes
		// back unchanged, which callers treat as nothing to eat.
		for (int i = 0; i < Constants.FARM_LENGTH + 2; i++) {
			for (int j = 0; j < Constants.FARM_WIDTH + 2; j++) {
				if (cropPreferences.Contains(farm[i, j].crop)) {
					var dist = Vector2Int.Distance(startingPos, new Vector2Int(i, j));
					if (dist < closest) {
						closest = dist;
						targetPos.x = i;
						targetPos.y = j;
					}
				}
			}
		}

		return targetPos;
	}

	public void TakeBite() {
		Hunger--;
		chewEffect.Play();
	}

	public IEnumerator TrapRemoval(Enums.TRAPS removalType, AudioPlayer trapPlayer) {
		try {
			// Waits for the agent to reach its current destination before reacting to the trap.
			while (ai.Agent.remainingDistance > 0) {
				yield return null;
			}

			ai.StopAllCoroutines();

			switch (removalType) {
				case Enums.TRAPS.Fling:
					ai.Agent.enabled = false;
					trapPlayer.Play();
					// Fling hands the body to physics and throws it away from the manager's
					// position with an impulse of 30, then gives it five seconds in the air.
					Vector3 forceDir = transform.position - CrittersManager.Instance.transform.position;
					rbody.isKinematic = false;
					GetComponent<Collider>().enabled = false;
					rbody.AddForce(forceDir.normalized * 30, ForceMode.Impulse);
					yield return new WaitForSeconds(5);
					break;
				case Enums.TRAPS.Suck:
					trapPlayer.Play();
					break;
				case Enums.TRAPS.Whirl:
					// The exit coroutine frees the cell it leaves and removes the critter itself;
					// that cell may be another critter's by the time it ends.
					yield return ai.ExitFarm();
					// Leaving here still runs the finally block, which destroys the object only if
					// ExitFarm has not already done so.
					yield break;
			}

			// This runs after the switch, for the Fling and Suck removals.
			CrittersManager.Instance.Farm[ai.Position.x, Position.y].occupied = false;
			CrittersManager.Instance.RemoveCritter(this);

			if (Following) {
				CameraController.Instance.FollowCritter(null);
			}
		}
		finally {
			// A destroyed Unity object tests false here, so it is not destroyed twice.
			if (gameObject) {
				Destroy(gameObject);
			}
		}
	}

	public IEnumerator TrapStun(Enums.TRAPS stunType, float stunDuration) {
		while (ai.Agent.remainingDistance > 0) {
			yield return null;
		}

		// While stunned, each MoveToCrop loop spins without stepping.
		ai.isStunned = true;
		yield return new WaitForSeconds(stunDuration);
		ai.isStunned = false;

		if (stunType == Enums.TRAPS.Whirl) {
			// A whirl stun also sends the critter on a short, random, dazed walk.
			ai.Dizzy();
		}
	}

	public void TakeBite(int bites) {
		Hunger -= bites;
		chewEffect.Play();
	}
}
