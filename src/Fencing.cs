/*
 * A fence visual is drawn from a 3x3 grid that marks which neighbouring tiles are fenced.
 * ConnectedFenceBlock tracks one group of grid tiles joined through edge-sharing neighbours. It
 * has helpers to add, remove and deduplicate tiles, and to list every tile a group touches.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Fencing : MonoBehaviour
{
    /// <summary>
    /// Receives a 3x3 grid indexed [dx + 1, dy + 1] around the fence's own tile, as built by the
    /// fencing manager's GetAdjacency.
    /// </summary>
    public abstract void ShowFencing(bool[,] adjacency);
}

public class ConnectedFenceBlock
{
    public List<Vector2Int> fenceTiles;

    public ConnectedFenceBlock()
    {
        fenceTiles = new List<Vector2Int>();
    }

    /// <summary>
    /// Returns true without adding when the tile is already in the block, and adds it only when it
    /// shares an edge with a member; diagonal contact does not count. With {(2,2)}, the tile (2,3)
    /// is added, while (3,3) returns false until (2,3) or (3,2) is present.
    /// </summary>
    public bool AddTile(Vector2Int tile)
    {
        if (fenceTiles.Contains(tile))
        {
            return true;
        }
        for (int i = 0; i < fenceTiles.Count; i++)
        {
            if (fenceTiles[i].x == tile.x && fenceTiles[i].y + 1 == tile.y)
            {
                fenceTiles.Add(tile);
                return true;
            }
            if (fenceTiles[i].x == tile.x && fenceTiles[i].y - 1 == tile.y)
            {
                fenceTiles.Add(tile);
                return true;
            }
            if (fenceTiles[i].x + 1 == tile.x && fenceTiles[i].y == tile.y)
            {
                fenceTiles.Add(tile);
                return true;
            }
            if (fenceTiles[i].x - 1 == tile.x && fenceTiles[i].y == tile.y)
            {
                fenceTiles.Add(tile);
                return true;
            }
        }
        return false;
    }

    public bool RemoveTile(Vector2Int tile)
    {
        for (int i = 0; i < fenceTiles.Count; i++)
        {
            if (fenceTiles[i].Equals(tile))
            {
                fenceTiles.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the member tiles followed by every edge neighbour not yet listed, with no
    /// duplicates; the coordinates may fall outside the farm. A single tile at (0,0) yields five
    /// entries, including (-1,0) and (0,-1).
    /// </summary>
    public List<Vector2Int> GetAllAdjacencies()
    {
        List<Vector2Int> allTiles = new List<Vector2Int>(fenceTiles);

        for (int i = 0; i < fenceTiles.Count; i++)
        {
            for (int x = -1; x <= 1; x++)
            {
                for (int y = -1; y <= 1; y++)
                {
                    // Keeps the four offsets where exactly one of x and y is zero, skipping the
                    // diagonals and the centre.
                    if ((x == 0 || y == 0) && (x != 0 || y != 0))
                    {
                        Vector2Int check = new Vector2Int(fenceTiles[i].x + x, fenceTiles[i].y + y);
                        if (!allTiles.Contains(check))
                        {
                            allTiles.Add(check);
                        }
                    }
                }
            }
        }

        return allTiles;
    }

    /// <summary>
    /// Removes later copies of any repeated tile and keeps the first occurrence.
    /// </summary>
    public void CheckForDuplicates()
    {
        for (int i = 0; i < fenceTiles.Count; i++)
        {
            for (int j = i + 1; j < fenceTiles.Count; j++)
            {
                if (fenceTiles[i] == fenceTiles[j])
                {
                    fenceTiles.RemoveAt(j);
                    // Stepping j back rechecks the element that shifted into the removed slot.
                    j--;
                }
            }
        }
    }
}
