/*
 * Holds one grid cell for a path search: its coordinates, its search costs, the parent it was
 * reached from, and the Farm tile's crop and fencing read at construction.
 */
using UnityEngine;

public class PathNode
{
    public int x;
    public int y;
    public float gCost;
    public float hCost;
    public float fCost;

    public PathNode parent;
    public Enums.CROPS crop;
    public bool isWall;

    public PathNode(int x, int y, PathNode parent)
    {
        this.x = x;
        this.y = y;
        this.parent = parent;
        crop = CrittersManager.Instance.Farm[x, y].crop;
        // Fencing is queried at (x - 1, y - 1), one less on each axis than the Farm index.
        isWall = FencingManager.Instance.CheckFencing(x - 1, y - 1);
    }

    /// <summary>
    /// Setting costs for the node.
    /// </summary>
    /// <param name="g">gCost</param>
    /// <param name="h">hCost</param>
    public void SetCosts(float g, float h)
    {
        gCost = g;
        hCost = h;
        fCost = gCost + hCost;
    }
}
