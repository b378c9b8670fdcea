/*
 * Marks a spawn tile in farm grid coordinates and the side the critter's run point lies on.
 */
using UnityEngine;

public class CritterSpawn : MonoBehaviour {
	[SerializeField] Vector2 tile;
	[SerializeField] Enums.DIRECTION direction;

	public Vector2 TileCoords => tile;
	public Enums.DIRECTION Direction => direction;
}
