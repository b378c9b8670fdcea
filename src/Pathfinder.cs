using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grid pathfinder for one critter. The open and closed lists and the end node are fields reset by
/// each search, so one instance must not run two searches at once.
/// </summary>
public class Pathfinder
{
    private List<Enums.CRITTER_ABILITIES> abilities;
    private List<PathNode> openList;
    private List<PathNode> closedList;
    private PathNode endNode;
    /// <summary>
    /// Straight steps cost 2 and diagonals 2.82, roughly 2 times the square root of 2, so a
    /// diagonal is dearer than one straight step but cheaper than two.
    /// </summary>
    private float MoveCostStraight = 2f;
    private float MoveCostDiagonal = 2.82f;
    private float CropChewCost = 6f;

    private Pathfinder() { }
    /// <summary>
    /// The crop chew cost passed here replaces the default of 6 and is added on top of the move
    /// cost for every crop tile entered.
    /// </summary>
    public Pathfinder(int CropChewCost, List<Enums.CRITTER_ABILITIES> Abilities)
    {
        this.CropChewCost = CropChewCost;
        this.abilities = Abilities;
    }

    /// <summary>
    /// Update abilities for code reference.
    /// </summary>
    /// <param name="Abilities">New abilities that the critter is bestowed.</param>
    public void UpdateAbilities(List<Enums.CRITTER_ABILITIES> Abilities)
    {
        this.abilities = Abilities;
    }

    /// <summary>
    /// Returns the given position when it is open, else the first open neighbour; when every
    /// check fails it returns (0,0), which callers cannot tell apart from a real tile at the
    /// origin.
    /// </summary>
    public Vector2Int FindClosestOpenSpace(Vector2Int currentPos, bool ignoreCrops)
    {
        // Check current position
        if (!CrittersManager.Instance.Farm[currentPos.x, currentPos.y].occupied && !CrittersManager.Instance.Farm[currentPos.x, currentPos.y].fenced)
        {
            // The neighbours below are checked in turn when the current tile is taken, fenced, or
            // holds a crop that is not ignored.
            if (ignoreCrops || CrittersManager.Instance.Farm[currentPos.x, currentPos.y].crop == Enums.CROPS.None) return currentPos;
        }

        // Check Right.
        if(Constants.IsInBounds(currentPos.x + 1, currentPos.y))
        {
            if (!CrittersManager.Instance.Farm[currentPos.x + 1, currentPos.y].occupied && !CrittersManager.Instance.Farm[currentPos.x + 1, currentPos.y].fenced)
            {
                if (ignoreCrops || CrittersManager.Instance.Farm[currentPos.x + 1, currentPos.y].crop == Enums.CROPS.None) return new Vector2Int(currentPos.x + 1, currentPos.y);
            }
        }

        // Check Left.
        if(Constants.IsInBounds(currentPos.x - 1, currentPos.y))
        {
            if (!CrittersManager.Instance.Farm[currentPos.x - 1, currentPos.y].occupied && !CrittersManager.Instance.Farm[currentPos.x - 1, currentPos.y].fenced)
            {
                if (ignoreCrops || CrittersManager.Instance.Farm[currentPos.x - 1, currentPos.y].crop == Enums.CROPS.None) return new Vector2Int(currentPos.x - 1, currentPos.y);
            }
        }

        // Check Up.
        if(Constants.IsInBounds(currentPos.x, currentPos.y + 1))
        {
            if (!CrittersManager.Instance.Farm[currentPos.x, currentPos.y + 1].occupied && !CrittersManager.Instance.Farm[currentPos.x, currentPos.y + 1].fenced)
            {
                if (ignoreCrops || CrittersManager.Instance.Farm[currentPos.x, currentPos.y + 1].crop == Enums.CROPS.None) return new Vector2Int(currentPos.x, currentPos.y + 1);
            }
        }

        // Check Down.
        if(Constants.IsInBounds(currentPos.x, currentPos.y - 1))
        {
            if (!CrittersManager.Instance.Farm[currentPos.x, currentPos.y - 1].occupied && !CrittersManager.Instance.Farm[currentPos.x, currentPos.y - 1].fenced)
            {
                if (ignoreCrops || CrittersManager.Instance.Farm[currentPos.x, currentPos.y - 1].crop == Enums.CROPS.None) return new Vector2Int(currentPos.x, currentPos.y - 1);
            }
        }

        // Check Diagonals.
        if (Constants.IsInBounds(currentPos.x + 1, currentPos.y + 1))
        {
            if (!CrittersManager.Instance.Farm[currentPos.x + 1, currentPos.y + 1].occupied && !CrittersManager.Instance.Farm[currentPos.x + 1, currentPos.y + 1].fenced)
            {
                if (ignoreCrops || CrittersManager.Instance.Farm[currentPos.x + 1, currentPos.y + 1].crop == Enums.CROPS.None) return new Vector2Int(currentPos.x + 1, currentPos.y + 1);
            }
        }
        if (Constants.IsInBounds(currentPos.x + 1, currentPos.y - 1))
        {
            if (!CrittersManager.Instance.Farm[currentPos.x + 1, currentPos.y - 1].occupied && !CrittersManager.Instance.Farm[currentPos.x + 1, currentPos.y - 1].fenced)
            {
                if (ignoreCrops || CrittersManager.Instance.Farm[currentPos.x + 1, currentPos.y - 1].crop == Enums.CROPS.None) return new Vector2Int(currentPos.x + 1, currentPos.y - 1);
            }
        }
        if (Constants.IsInBounds(currentPos.x - 1, currentPos.y + 1))
        {
            if (!CrittersManager.Instance.Farm[currentPos.x - 1, currentPos.y + 1].occupied && !CrittersManager.Instance.Farm[currentPos.x - 1, currentPos.y + 1].fenced)
            {
                if (ignoreCrops || CrittersManager.Instance.Farm[currentPos.x - 1, currentPos.y + 1].crop == Enums.CROPS.None) return new Vector2Int(currentPos.x - 1, currentPos.y + 1);
            }
        }
        if (Constants.IsInBounds(currentPos.x - 1, currentPos.y - 1))
        {
            if (!CrittersManager.Instance.Farm[currentPos.x - 1, currentPos.y - 1].occupied && !CrittersManager.Instance.Farm[currentPos.x - 1, currentPos.y - 1].fenced)
            {
                if (ignoreCrops || CrittersManager.Instance.Farm[currentPos.x - 1, currentPos.y - 1].crop == Enums.CROPS.None) return new Vector2Int(currentPos.x - 1, currentPos.y - 1);
            }
        }

        // Reached when neither the current tile nor any in-bounds neighbour is open.
        return Vector2Int.zero;
    }

    /// <summary>
    /// Random walk of up to steps moves from startPos, each move to one of the eight neighbours. A
    /// blocked or occupied pick adds nothing, but an in-bounds pick still counts toward the search
    /// cap, so a critter boxed in returns a shorter path.
    /// </summary>
    public List<Vector2Int> FindRandomPath(Vector2Int startPos, int steps)
    {
        openList = new List<PathNode>();
        PathNode startNode = new PathNode(startPos.x, startPos.y, null);
        openList.Add(startNode);
        int stepCount = 0;

        // Out-of-bounds picks add nothing and leave stepCount unchanged, so the loop ends only
        // once the list fills or the cap trips.
        while (openList.Count < steps + 1) // +1 because we need the start node added as well.
        {
            PathNode last = openList[openList.Count - 1];
            PathNode newNode;

            int ran = UnityEngine.Random.Range(0, 8);
            Vector2Int VecNode = new Vector2Int();
            switch (ran)
            {
                default:
                case 0: // Left
                    VecNode = new Vector2Int(last.x - 1, last.y);
                    break;
                case 1: // Left Up
                    VecNode = new Vector2Int(last.x - 1, last.y + 1);
                    break;
                case 2: // Left Down
                    VecNode = new Vector2Int(last.x - 1, last.y - 1);
                    break;
                case 3: // Down
                    VecNode = new Vector2Int(last.x, last.y - 1);
                    break;
                case 4: // Right
                    VecNode = new Vector2Int(last.x + 1, last.y);
                    break;
                case 5: // Right Up
                    VecNode = new Vector2Int(last.x + 1, last.y + 1);
                    break;
                case 6: // Right Down
                    VecNode = new Vector2Int(last.x + 1, last.y - 1);
                    break;
                case 7: // Up
                    VecNode = new Vector2Int(last.x, last.y + 1);
                    break;
            }

            if (Constants.IsInBounds(VecNode))
            {
                newNode = new PathNode(VecNode.x, VecNode.y, last);
                // The walk may revisit tiles, so the path can double back on itself.
                if (!newNode.isWall && !CrittersManager.Instance.Farm[newNode.x, newNode.y].occupied) openList.Add(newNode);
                stepCount++;

                // With steps 5 and a cap of 100, a walk that keeps hitting walls or occupied tiles
                // ends after 101 in-bounds picks with whatever length it reached.
                if (stepCount > Constants.CRITTER_MAX_PATH_SEARCH) return CalculatePathBack(openList[openList.Count - 1]);
            }
        }

        // The path excludes the start node because CalculatePathBack stops at the node with no
        // parent.
        return CalculatePathBack(openList[openList.Count - 1]); // Last one is the final node created which is the farthest away it could get
    }

    /// <summary>
    /// Finds a path from Start to End using A*.
    /// </summary>
    /// <param name="startPos">Where the critter is located.</param>
    /// <param name="endPos">Where the critter wants to go to.</param>
    public List<Vector2Int> FindPath(Vector2Int startPos, Vector2Int endPos, Critter critter)
    {
        openList = new List<PathNode>();
        closedList = new List<PathNode>();
        endNode = new PathNode(endPos.x, endPos.y, null);

        PathNode firstNode = new PathNode(startPos.x, startPos.y, null);
        firstNode.SetCosts(0, CalculateDistance(firstNode, endNode));

        openList.Add(firstNode);

        int stepCount = 0;
        // Each pass expands the cheapest open node, so the cap limits expansions, not path length.
        while (openList.Count > 0)
        {
            PathNode currentNode = GetLowestFCost();
            if (currentNode.x == endPos.x && currentNode.y == endPos.y)
            {
                // This map contains the last node needin to find the next node.
                return CalculatePathBack(currentNode);
            }

            openList.Remove(currentNode);
            closedList.Add(currentNode);

            List<PathNode> neighbors = GetNeighbors(currentNode);
            for (int i = 0; i < neighbors.Count; i++)
            { SearchNode(neighbors[i], false); }

            stepCount++;
            if (stepCount > Constants.CRITTER_MAX_PATH_SEARCH) { return null; }
        }
        return null;
    }

    /// <summary>
    /// Same A* as FindPath, except that tiles occupied by other critters are treated as blocked for
    /// non-flyers.
    /// </summary>
    public List<Vector2Int> FindClearPath(Vector2Int startPos, Vector2Int endPos)
    {
        openList = new List<PathNode>();
        closedList = new List<PathNode>();
        endNode = new PathNode(endPos.x, endPos.y, null);

        PathNode firstNode = new PathNode(startPos.x, startPos.y, null);
        firstNode.SetCosts(0, CalculateDistance(firstNode, endNode));

        openList.Add(firstNode);

        float stepCount = 0;
        while (openList.Count > 0)
        {
            PathNode currentNode = GetLowestFCost();
            if (currentNode.x == endPos.x && currentNode.y == endPos.y)
            {
                // This map contains the last node needin to find the next node.
                return CalculatePathBack(currentNode);
            }

            openList.Remove(currentNode);
            closedList.Add(currentNode);

            List<PathNode> neighbors = GetNeighbors(currentNode);
            for (int i = 0; i < neighbors.Count; i++)
            {
                SearchNode(neighbors[i], true);
            }

            stepCount++;
            if (stepCount > Constants.CRITTER_MAX_PATH_SEARCH) { return null; }
        }
        return null;
    }
    /// <summary>
    /// Scores one neighbour and adds it to the open list or updates it. The end node is always
    /// accepted, even if walled, occupied or already closed, and inherits its parent's g cost
    /// without the step cost.
    /// </summary>
    private void SearchNode(PathNode node, bool avoidCritter)
    {
        // If the current investigated node is the endNode.
        if (node.x == endNode.x && node.y == endNode.y)
        {
            node.SetCosts(node.parent.gCost, CalculateDistance(node, endNode));
            openList.Add(node);
            return;
        }

        float gCost;

        // If the critter can't fly there are other factors in play.
        if (!abilities.Contains(Enums.CRITTER_ABILITIES.Fly))
        {
            // If critter isn't flying, look for other means to get past a fence.
            if (node.isWall)
            {
                // Hop: find a node at x+1 or y+1 to use as the node in the path. ONLY if the current node
                // is the end node, and the new node exists in the Farm grid.
                if (abilities.Contains(Enums.CRITTER_ABILITIES.Hop))
                {
                    // Hop lands one tile past the fence along a straight approach; a diagonal
                    // approach gives null and the fence blocks. The landing node is searched like
                    // any other neighbour of the node before the fence.
                    PathNode newNode = GetFarNode(node, 1);
                    if (newNode != null)
                    {
                        SearchNode(newNode, avoidCritter);
                        return;
                    }
                    else
                    {
                        return;
                    }
                }
                // Burrow: find a node at x+1 or y+1 to use as the node in the path. ONLY if the current node
                // is the end node, and the new node exists in the Farme grid.
                else if (abilities.Contains(Enums.CRITTER_ABILITIES.Burrow))
                {
                    // Burrow behaves like hop but lands two tiles past the fence.
                    PathNode newNode = GetFarNode(node, 2);
                    if (newNode != null)
                    {
                        SearchNode(newNode, avoidCritter);
                        return;
                    } else
                    {
                        return;
                    }
                } else
                {
                    return; // can't fly, hop, or burrow.
                }
            }
            else // If the node is just a grid tile with nothing much going on.
            {
                // If the critter is pathing to it's destination it wants to avoid bumping into other critters,
                // while random pathing it disregards this.
                if (avoidCritter)
                {
                    // If the node already has a critter occupying it, disregard it.
                    if (CrittersManager.Instance.Farm[node.x, node.y].occupied) return;
                }
            }
        } 

        // Is the investigated node in the closed list.
        for (int i = 0; i < closedList.Count; i++)
        {
            // Linear scans keep each expansion proportional to the list sizes, which matters as
            // the cap grows.
            if (node.x == closedList[i].x && node.y == closedList[i].y) return;
        }

        // Calculate the g cost of the node.
        gCost = node.parent.gCost + CalculateDistance(node.parent, node);

        // If the node contains a crop.
        if(node.crop != Enums.CROPS.None)
        {
            // With the default chew cost a straight crop step costs 2 + 6 = 8, so a detour of up
            // to three clear straight tiles is preferred over eating through.
            gCost += CropChewCost; // Add the extra cost for eating crops.
        }

        for (int i = 0; i < openList.Count; i++)
        {
            // Is the node already seen?
            if (node.x == openList[i].x && node.y == openList[i].y)
            {
                // If the g cost for this node is cheaper which way to get to it is cheaper, make it the new parent.
                if (gCost < openList[i].gCost)
                {
                    openList[i].SetCosts(gCost, CalculateDistance(openList[i], endNode));
                    // The found node's parent is the same node being expanded, so the rewire
                    // points at the current node.
                    openList[i].parent = node.parent;
                    return;
                } else
                {
                    return;
                }
            }
        }

        // Only if the above two checks have failed is when you add the searched node.
        node.SetCosts(gCost, CalculateDistance(node, endNode));
        openList.Add(node);
    }

    /// <summary>
    /// Bounds allow x up to FARM_LENGTH + 1 and y up to FARM_WIDTH + 1, one tile beyond the inner
    /// field, so the Farm grid must be at least that large.
    /// </summary>
    private List<PathNode> GetNeighbors(PathNode node)
    {
        List<PathNode> neighbors = new List<PathNode>();

        // Left
        if(node.x > 0)
            neighbors.Add( new PathNode(node.x - 1, node.y, node) );
        // Right
        if(node.x < (Constants.FARM_LENGTH + 1))
            neighbors.Add( new PathNode(node.x + 1, node.y, node) );
        // Down
        if(node.y > 0)
            neighbors.Add( new PathNode(node.x, node.y - 1, node) );
        // Up
        if(node.y < (Constants.FARM_WIDTH + 1))
            neighbors.Add( new PathNode(node.x, node.y + 1, node) );
        // Left down
        if (node.x > 0 && node.y > 0)
            neighbors.Add(new PathNode(node.x - 1, node.y - 1, node));
        // Right down
        if (node.x <= Constants.FARM_LENGTH && node.y > 0)
            neighbors.Add(new PathNode(node.x + 1, node.y - 1, node));
        // Left up
        if (node.x > 0 && node.y <= Constants.FARM_WIDTH)
            neighbors.Add(new PathNode(node.x - 1, node.y + 1, node));
        // Right up
        if (node.x <= Constants.FARM_LENGTH && node.y <= Constants.FARM_WIDTH)
            neighbors.Add(new PathNode(node.x + 1, node.y + 1, node));

        return neighbors;
    }

    /// <summary>
    /// Last node has the parent to look at.
    /// </summary>
    /// <param name="endNode"></param>
    private List<Vector2Int> CalculatePathBack(PathNode endNode)
    {
        List<Vector2Int> path = new List<Vector2Int>();
        PathNode currentNode = endNode;
        var reversedNodes = new Stack<PathNode>();

        while (currentNode.parent != null)
        {
            reversedNodes.Push(currentNode);
            currentNode = currentNode.parent;
        }

        while (reversedNodes.Count > 0)
        {
            currentNode = reversedNodes.Pop();
            path.Add(new Vector2Int(currentNode.x, currentNode.y));
        }
        return path;
    }

    /// <summary>
    /// Ties keep the earliest open node. The open list must not be empty.
    /// </summary>
    private PathNode GetLowestFCost()
    {
        PathNode lowest = openList[0];
        for (int index = 1; index < openList.Count; index++)
        {
            if (openList[index].fCost < lowest.fCost) lowest = openList[index];
        }
        return lowest;
    }

    /// <summary>
    /// The h cost should be 2 : 4 diag.
    /// 
    /// The total cost of one node to another is the sum of the x column and y row.
    /// 
    /// Steps occur left, right, up, down, moving diagonally is only possible if there's 
    /// enough distance for each column and row.
    /// 
    /// Assume:
    /// x: 2
    /// y: 7
    /// mag: 5
    /// 
    /// At x1 y1 we have enough information. We want to find the distance between 
    /// current node to the next node.
    /// </summary>
    /// <returns></returns>
    private float CalculateDistance(PathNode a, PathNode b)
    {
        float columnDist = Mathf.Abs(a.x - b.x);
        float rowDist = Mathf.Abs(a.y - b.y);
        float mag = Mathf.Abs(columnDist - rowDist);
        return (MoveCostDiagonal * Mathf.Min(columnDist, rowDist) + (MoveCostStraight * mag));
    }
    /// <summary>
    /// Returns the tile dist steps past a fence in the direction the parent approached from,
    /// parented to the node before the fence. Returns null on a diagonal approach, on leaving
    /// bounds, on landing on a wall, or when the landing is the end tile.
    /// </summary>
    private PathNode GetFarNode(PathNode node, int dist)
    {
        Vector2Int last = new Vector2Int(node.parent.x, node.parent.y);
        Vector2Int current = new Vector2Int(node.x, node.y);
        PathNode newNode = null;

        if(last.x > current.x && last.y == current.y)
        {
            // Try to create a node beneath it.
            if(current.x - dist >= 0) newNode = new PathNode(current.x - dist, current.y, node.parent);
        }

        else if(last.x < current.x && last.y == current.y)
        {
            // The upper bound here is FARM_LENGTH exclusive, tighter than the FARM_LENGTH + 1 used
            // by GetNeighbors.
            if(current.x + dist < Constants.FARM_LENGTH) newNode = new PathNode(current.x + dist, current.y, node.parent);
        }

        else if(last.y > current.y && last.x == current.x)
        {
            if(current.y - dist >= 0) newNode = new PathNode(current.x, current.y - dist, node.parent);
        }

        else if(last.y < current.y && last.x == current.x)
        {
            if(current.y + dist < Constants.FARM_WIDTH) newNode = new PathNode(current.x, current.y + dist, node.parent);
        }

        if(newNode == null) return null;
        
        if (newNode.x == endNode.x && newNode.y == endNode.y)
        {
            Debug.Log("Hop found end tile");
            return null;
        }
        else if (!newNode.isWall) return newNode;
        return null;
    }
}
