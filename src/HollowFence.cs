using UnityEngine;

public class HollowFence : Fencing
{
    [Header("Posts")]
    [SerializeField] private GameObject nwPost;
    [SerializeField] private GameObject nePost;
    [SerializeField] private GameObject swPost;
    [SerializeField] private GameObject sePost;
    [Header("Walls")]
    [SerializeField] private GameObject nWall;
    [SerializeField] private GameObject eWall;
    [SerializeField] private GameObject sWall;
    [SerializeField] private GameObject wWall;
    [Header("Connectors")]
    [SerializeField] private GameObject nwConnector;
    [SerializeField] private GameObject neConnector;
    [SerializeField] private GameObject enConnector;
    [SerializeField] private GameObject esConnector;

    /// <summary>
    /// Reads a 3x3 neighbour grid where [1,1] is this tile, the first index runs west to east and
    /// the second south to north, so [1,2] is north and [0,0] is south-west.
    /// </summary>
    public override void ShowFencing(bool[,] adjacency)
    {
        // Each post looks at its two side neighbours and the diagonal between them; a post shows
        // at an outer corner or an inner corner, never along a straight run.
        nwPost.SetActive(CheckPost(adjacency[0, 1], adjacency[1, 2], adjacency[0, 2]));
        nePost.SetActive(CheckPost(adjacency[2, 1], adjacency[1, 2], adjacency[2, 2]));
        swPost.SetActive(CheckPost(adjacency[0, 1], adjacency[1, 0], adjacency[0, 0]));
        sePost.SetActive(CheckPost(adjacency[2, 1], adjacency[1, 0], adjacency[2, 0]));

        // A wall is hidden on any side that has a neighbour, so joined fences read as one
        // continuous run.
        nWall.SetActive(!adjacency[1, 2]);
        sWall.SetActive(!adjacency[1, 0]);
        eWall.SetActive(!adjacency[2, 1]);
        wWall.SetActive(!adjacency[0, 1]);

        // Connectors exist only for the north and east sides, so each joint between two tiles is
        // drawn once, by the tile to its south or west.
        nwConnector.SetActive(CheckConnector(adjacency[1, 2], adjacency[0, 1], adjacency[0, 2]));
        neConnector.SetActive(CheckConnector(adjacency[1, 2], adjacency[2, 1], adjacency[2, 2]));
        enConnector.SetActive(CheckConnector(adjacency[2, 1], adjacency[1, 2], adjacency[2, 2]));
        esConnector.SetActive(CheckConnector(adjacency[2, 1], adjacency[1, 0], adjacency[2, 0]));
    }

    /* 
     * This is a crude method for determining if a post need to be rendered at specific corners of the fence.
     */
    bool CheckPost(bool horizontal, bool vertical, bool diagonal) //Checks if a post needs to exist
    {
        //If there are no walls adjacent, create a post
        if (!horizontal && !vertical)
        {
            // No neighbour on either side means an outer corner.
            return true;
        }
        //If only one of the two walls exist, don't render the post and stop the pass early.
        else if ((horizontal || vertical) && horizontal != vertical)
        {
            // Exactly one side neighbour means the wall runs straight through this corner.
            return false;
        }
        //If both walls exist...
        else if (horizontal && vertical)
        {
            //...and the diagonal adjacency exists...
            if (diagonal)
            {
                //...stop the pass early (as the corner is still accounted for)
                return false;
            }
            //...or it doesn't...
            else
            {
                //...place the post (as the corner is open)
                return true;
            }
        }
        // Unreachable, since the three branches above cover every combination of the two sides.
        return false;
    }

    bool CheckConnector(bool faceAdjacent, bool sideAdjacent, bool diagonal) //Checks if  connector needs to exist
    {
        //If no face points are adjacent, don't render
        if (faceAdjacent)
        {
            //If all points are adjacent, don't render
            if (sideAdjacent && diagonal)
            {
                // Side and diagonal both filled means the corner is closed and the walls already
                // meet.
                return false;
            }
            //Otherwise, connect
            else
            {
                return true;
            }
        }
        // With no neighbour across this face there is nothing to join to.
        return false;
    }
}
