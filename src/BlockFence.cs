/*
 * Picks the mesh and Y rotation for one fence block from a 3x3 grid of fenced neighbours. The four
 * side neighbours decide the basic shape: single, end, straight, corner, tee or cross. With three
 * or four sides fenced, the diagonal corners can swap in a simpler shape so solid stretches of
 * fence merge. As HandleTee names them, the first index runs west to east and the second south to
 * north, so [1,0] is south and [0,2] is north-west.
 */
using UnityEngine;

public class BlockFence : Fencing {
	/// <summary>
	/// These are Euler angles about Y: down 0, left 90, up 180 and right 270 degrees.
	/// </summary>
	private static Vector3 down = new Vector3(0, 0, 0);
	private static Vector3 left = new Vector3(0, 90, 0);
	private static Vector3 right = new Vector3(0, 270, 0);
	private static Vector3 up = new Vector3(0, 180, 0);

	[SerializeField] MeshFilter mesh;
	[SerializeField] Mesh singleBlock;
	[SerializeField] Mesh endBlock;
	[SerializeField] Mesh cornerBlock;
	[SerializeField] Mesh straightBlock;
	[SerializeField] Mesh teeBlock;
	[SerializeField] Mesh crossBlock;


	/*
	 * Handle rotations on block meshes based on a 3x3 array of adjacent fences, with Core at center
	 * | NW   N    NE |
	 * | W   Core   E |
	 * | SW   S    SE |
	 */
	public override void ShowFencing(bool[,] adjacency) {
		// Only the four side neighbours are counted, so the result is 0 to 4 and every value has a
		// case.
		var count = CountAdjacency(adjacency);
		switch(count) {
			case 0:
				mesh.mesh = singleBlock;
				transform.rotation = Quaternion.Euler(down);
				break;
			case 1:
				mesh.mesh = endBlock;
				RotateOrientation(adjacency, count);
				break;
			case 2:
				// Two opposite sides (west and east, or south and north) make a straight run, and
				// any other pair makes a corner.
				if (adjacency[0, 1] && adjacency[2, 1] || adjacency[1, 0] && adjacency[1, 2])
					mesh.mesh = straightBlock;
				else
					mesh.mesh = cornerBlock;

				RotateOrientation(adjacency, count);
				break;
			case 3:
				HandleTee(adjacency);
				break;
			case 4:
				HandleCross(adjacency);
				break;
		}
	}

	private int CountAdjacency(bool[,] adjacency) {
		var count = 0;
		if (adjacency[0, 1])
			count++;
		if (adjacency[2, 1])
			count++;
		if (adjacency[1, 0])
			count++;
		if (adjacency[1, 2])
			count++;
		return count;
	}

	private void RotateOrientation(bool[,] adjacency, int count) {
		if (count == 1) {
			// An end block is turned by its single neighbour, checked in the order south, west,
			// north, east.
			if (adjacency[1, 0]) {
				transform.rotation = Quaternion.Euler(down);
			} else if (adjacency[0, 1]) {
				transform.rotation = Quaternion.Euler(left);
			} else if (adjacency[1, 2]) {
				transform.rotation = Quaternion.Euler(up);
			} else if (adjacency[2, 1]) {
				transform.rotation = Quaternion.Euler(right);
			}
		} else if (count == 2) {
			// Straight runs use left for west-east and down for south-north, and each of the four
			// corner pairs has its own angle.
			if (adjacency[0, 1] && adjacency[2, 1])
				transform.rotation = Quaternion.Euler(left);
			else if (adjacency[1, 0] && adjacency[1, 2])
				transform.rotation = Quaternion.Euler(down);
			else if (adjacency[1, 0] && adjacency[2, 1])
				transform.rotation = Quaternion.Euler(down);
			else if (adjacency[0, 1] && adjacency[1, 0])
				transform.rotation = Quaternion.Euler(left);
			else if (adjacency[1, 2] && adjacency[0, 1])
				transform.rotation = Quaternion.Euler(up);
			else if (adjacency[2, 1] && adjacency[1, 2])
				transform.rotation = Quaternion.Euler(right);
		}
	}

	private void HandleTee(bool[,] adjacency) {
		Enums.DIRECTION missingFence = Enums.DIRECTION.South;
		// With exactly three sides fenced, one of these branches always sets the gap.
		if (!adjacency[1, 0])
			missingFence = Enums.DIRECTION.South;
		else if (!adjacency[1, 2])
			missingFence = Enums.DIRECTION.North;
		else if (!adjacency[0, 1])
			missingFence = Enums.DIRECTION.West;
		else if (!adjacency[2, 1])
			missingFence = Enums.DIRECTION.East;

		// Double-sided means both corners on the side opposite the gap are fenced. For example,
		// with north open and south-west [0,0] and south-east [2,0] fenced, it draws a straight
		// block at 270 degrees instead of a tee.
		bool doublesided = false;
		switch (missingFence) {
			case Enums.DIRECTION.North:
				doublesided = adjacency[0, 0] && adjacency[2, 0];
				break;
			case Enums.DIRECTION.East:
				doublesided = adjacency[0, 2] && adjacency[0, 0];
				break;
			case Enums.DIRECTION.South:
				doublesided = adjacency[2, 2] && adjacency[0, 2];
				break;
			case Enums.DIRECTION.West:
				doublesided = adjacency[2, 0] && adjacency[2, 2];
				break;
		}

		if (doublesided)
			mesh.mesh = straightBlock;
		else
			mesh.mesh = teeBlock;

		switch (missingFence) {
			case Enums.DIRECTION.North:
				if (doublesided)
					transform.rotation = Quaternion.Euler(right);
				else
					transform.rotation = Quaternion.Euler(down);
				break;
			case Enums.DIRECTION.East:
				if (doublesided)
					transform.rotation = Quaternion.Euler(down);
				else
					transform.rotation = Quaternion.Euler(left);
				break;
			case Enums.DIRECTION.South:
				if (doublesided)
					transform.rotation = Quaternion.Euler(left);
				else
					transform.rotation = Quaternion.Euler(up);
				break;
			case Enums.DIRECTION.West:
				if (doublesided)
					transform.rotation = Quaternion.Euler(up);
				else
					transform.rotation = Quaternion.Euler(right);
				break;
		}
	}

	private void HandleCross(bool[,] adjacency) {
		// The diagonals are repacked as [west/east, south/north]: [0,0] south-west, [0,1]
		// north-west, [1,0] south-east, [1,1] north-east.
		bool[,] corners = new bool[2,2];
		corners[0, 0] = adjacency[0, 0];
		corners[0, 1] = adjacency[0, 2];
		corners[1, 0] = adjacency[2, 0];
		corners[1, 1] = adjacency[2, 2];

		int count = 0;
		for (int i = 0; i < 2; i++) {
			for (int j = 0; j < 2; j++) {
				if (corners[i, j])
					count++;
			}
		}

		switch (count) {
			case 0:
				mesh.mesh = crossBlock;
				transform.rotation = Quaternion.Euler(down);
				break;
			case 1:
				mesh.mesh = crossBlock;
				transform.rotation = Quaternion.Euler(down);
				break;
			case 2:
				// Two opposite diagonals, such as south-west and north-east, still give a cross.
				// Two on the same side give a tee, rotated by which side that pair is on.
				if ((corners[0, 0] && corners[1, 1]) || (corners[0, 1] && corners[1, 0])) {
					mesh.mesh = crossBlock;
					transform.rotation = Quaternion.Euler(down);
				}
				else {
					mesh.mesh = teeBlock;
					if (corners[0, 0] && corners[1, 0])
						transform.rotation = Quaternion.Euler(up);
					else if (corners[0, 1] && corners[0, 0])
						transform.rotation = Quaternion.Euler(right);
					else if (corners[1, 1] && corners[0, 1])
						transform.rotation = Quaternion.Euler(down);
					else if (corners[1, 0] && corners[1, 1])
						transform.rotation = Quaternion.Euler(left);
				}
				break;
			case 3:
				// Three filled corners leave one open corner, and the corner block is rotated by
				// which corner is missing.
				mesh.mesh = cornerBlock;
				if (!corners[1, 0])
					transform.rotation = Quaternion.Euler(down);
				else if (!corners[0, 0])
					transform.rotation = Quaternion.Euler(left);
				else if (!corners[0, 1])
					transform.rotation = Quaternion.Euler(up);
				else if (!corners[1, 1])
					transform.rotation = Quaternion.Euler(right);
				break;
			case 4:
				// With all eight surrounding cells fenced, the block draws no mesh.
				mesh.mesh = null;
				transform.rotation = Quaternion.Euler(down);
				break;
		}

	}
}
