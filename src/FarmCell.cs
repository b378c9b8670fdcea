/// <summary>
/// One cell of the critters' grid (CrittersManager.Farm). Cell (i, j) is plot (i - 1, j - 1); the
/// outer ring of cells is the lane around the plots, where critters come in and leave.
/// A struct, so the grid needs no per-cell allocation and Farm[x, y].field = value writes straight
/// into the array.
/// </summary>
public struct FarmCell
{
    /// <summary>
    /// Crop growing on the cell's plot, None when nothing grows there (and always on the lane).
    /// </summary>
    public Enums.CROPS crop;

    /// <summary>
    /// Claimed by a critter standing on or moving into the cell, or marked by a scarecrow.
    /// Cleared for every cell at nightfall.
    /// </summary>
    public bool occupied;

    /// <summary>
    /// A fence stands on the cell's plot.
    /// </summary>
    public bool fenced;
}
