/*
 * Holds the farm's fence layout as a grid of fence levels and spawns or destroys a fence object
 * per tile to match it. Each fence and its eight neighbours are redrawn so their shapes follow
 * adjacency. Placed tiles are also grouped into connected blocks, and after each change every
 * tile's score is rebuilt as the summed size of the blocks it belongs to or borders;
 * isValidPlacement caps that score per fence material. SelectTile applies a player's place or
 * remove action, moving fence stock and energy through Inventory, while the UI methods switch
 * between placing and removing and choose the material.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FencingManager : MonoBehaviour
{
    private static FencingManager instance;
    public static FencingManager Instance { get { return instance; } }
    #region UI Elements

    [SerializeField]
    private Transform content;

    [Header("Fence Prefabs")]
    [SerializeField]
    private Fencing stoneFencing; 
    [SerializeField]
    private Fencing woodFencing;
    [SerializeField]
    private Fencing brickFencing;

    [Header("Buttons")]
    [SerializeField]
    private Button placeFenceButton;
    [SerializeField]
    private Button removeFenceButton;
    [SerializeField]
    private Button[] fenceLevelButtons;

    [Header("Sprites")]
    [SerializeField]
    private Sprite deselectedSprite;
    [SerializeField]
    private Sprite selectedSprite;
    [SerializeField]
    private Sprite selLevelSprite;
    [SerializeField]
    private Sprite deselLevelSprite;

    [Header("Text")]
    [SerializeField]
    private TextMeshProUGUI stoneCountText;
    [SerializeField]
    private TextMeshProUGUI woodCountText;
    [SerializeField]
    private TextMeshProUGUI brickCountText;

    #endregion

    /// <summary>
    /// Defaults to stone; it is set by SetFenceLevel and compared against neighbours and inventory
    /// when placing.
    /// </summary>
    private byte selectedLevel = (byte)Enums.FENCING_LEVEL.Stone;

    /// <summary>
    /// The spawned fence object for each tile, or null; CheckPlot keeps it in step with
    /// farmFencing.
    /// </summary>
    private Fencing[,] placedFencing;

    /// <summary>
    /// Per-tile connection score, rebuilt by UpdateFenceLengths, shown in the dev overlay and read
    /// by isValidPlacement.
    /// </summary>
    private byte[,] connectedFencing;
    /// <summary>
    /// Fence level per tile; any value above zero counts as fenced.
    /// </summary>
    private byte[,] farmFencing;

    /// <summary>
    /// True while the UI is in place mode and false in remove mode; SelectTile branches on it.
    /// </summary>
    public bool placeFence { get; private set; }

    /// <summary>
    /// Connected groups of placed tiles, grown by AddFenceBlocking and shrunk by
    /// RemoveFenceBlocking.
    /// </summary>
    private List<ConnectedFenceBlock> fenceBlocks;

    /// <summary>
    /// Returns the live array rather than a copy, so writes through it change the layout without
    /// spawning or destroying any objects.
    /// </summary>
    public byte[,] FenceLevels
    {
        get { return farmFencing; }
    }

    void Awake()
    {
        //Manage Singleton
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // All grids are indexed [x, y], with x running along FARM_LENGTH and y along FARM_WIDTH.
        connectedFencing = new byte[Constants.FARM_LENGTH, Constants.FARM_WIDTH];
        farmFencing = new byte[Constants.FARM_LENGTH, Constants.FARM_WIDTH];
        placedFencing = new Fencing[Constants.FARM_LENGTH, Constants.FARM_WIDTH];

        fenceBlocks = new List<ConnectedFenceBlock>();
        
        placeFence = true;
    }

    void Start()
    {
        // For a saved farm, the loaded grid replaces the empty one. CheckPlot is then run on each
        // tile to spawn its fence, rebuild the blocks in scan order and refresh the shapes.
        if (SaveData.fieldSave != null && !SaveData.fieldSave.isNewFarm)
        {
            farmFencing = SaveData.FieldData.GetFenceData();
            for (int x = 0; x < Constants.FARM_LENGTH; x++)
            {
                for (int y = 0; y < Constants.FARM_WIDTH; y++)
                {
                    CheckPlot(x, y);
                }
            }
        }
    }

    private void Update()
    {
        // The dev overlay writes each tile's connection score into that plot's text on every
        // frame.
        if (DevMenuManager.showFenceAdj)
        {
            for (int x = 0; x < Constants.FARM_LENGTH; x++)
            {
                for (int y = 0; y < Constants.FARM_WIDTH; y++)
                {
                    FarmUIManager.Instance.SetPlotTextValue(connectedFencing[x, y].ToString(), x, y);
                }
            }

        }

        // Stock counts are refreshed on every frame rather than only when they change.
        stoneCountText.text = Inventory.StoneFencing.ToString();
        woodCountText.text = Inventory.WoodFencing.ToString();
        brickCountText.text = Inventory.BrickFencing.ToString();
    }

    /// <summary>
    /// Coordinates off the farm count as unfenced.
    /// </summary>
    public bool CheckFencing(int x, int y)
    {
        if (Constants.IsInBounds(x, y) && farmFencing[x, y] > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rejects a tile when an edge neighbour holds fence of a different material, and then rejects
    /// it when its connection score meets or exceeds the selected material's limit. With stone
    /// selected and a wood fence to the east, placement fails at once. Next to a four-tile stone
    /// block the score is 4, so any stone limit of 4 or less rejects the tile.
    /// </summary>
    public bool isValidPlacement(int x, int y)
    {
        if (Constants.IsInBounds(x + 1, y) && farmFencing[x + 1, y] > 0 && farmFencing[x + 1, y] != selectedLevel)
        {
            return false;
        }
        if (Constants.IsInBounds(x - 1, y) && farmFencing[x - 1, y] > 0 && farmFencing[x - 1, y] != selectedLevel)
        {
            return false;
        }
        if (Constants.IsInBounds(x, y + 1) && farmFencing[x, y + 1] > 0 && farmFencing[x, y + 1] != selectedLevel)
        {
            return false;
        }
        if (Constants.IsInBounds(x, y - 1) && farmFencing[x, y - 1] > 0 && farmFencing[x, y - 1] != selectedLevel)
        {
            return false;
        }

        // Off-farm tiles score 255, so any limit of 255 or less rejects them.
        byte adjacency = CheckFencingConnections(x, y);

        if (selectedLevel == (byte)Enums.FENCING_LEVEL.Stone)
        {
            if (adjacency >= Constants.MAX_STONE_FENCING_CONNECTIONS)
            {
                return false;
            }
        }
        else if (selectedLevel == (byte)Enums.FENCING_LEVEL.Wood)
        {
            if (adjacency >= Constants.MAX_WOOD_FENCING_CONNECTIONS)
            {
                return false;
            }
        }
        else if (selectedLevel == (byte)Enums.FENCING_LEVEL.Brick)
        {
            if (adjacency >= Constants.MAX_BRICK_FENCING_CONNECTIONS)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Check if the player has inventory of selected fencing.
    /// </summary>
    /// <returns></returns>
    public bool InInventory()
    {
        if (selectedLevel == (byte)Enums.FENCING_LEVEL.Stone)
        {
            return Inventory.StoneFencing > 0;
        }
        else if (selectedLevel == (byte)Enums.FENCING_LEVEL.Wood)
        {
            return Inventory.WoodFencing > 0;
        }
        else if (selectedLevel == (byte)Enums.FENCING_LEVEL.Brick)
        {
            return Inventory.BrickFencing > 0;
        }
        return false;
    }

    private byte CheckFencingConnections(int x, int y)
    {
        if (!Constants.IsInBounds(x, y))
        {
            return 255;
        }
        return connectedFencing[x, y];
    }

    /// <summary>
    /// Tilled soil is untilled in both modes. Placing pulls weeds, takes one unit of the selected
    /// material, records the level and lets CheckPlot spawn the fence. Removing refunds stone every
    /// time, refunds wood at WOOD_FENCING_RECOVERY_CHANCE percent odds and never refunds brick,
    /// then clears the tile. Energy is spent in both modes. Validity and stock are not checked
    /// here.
    /// </summary>
    public void SelectTile(FarmPlot plot)
    {
        if (plot.isTilled)
        {
            plot.TillSoil(false);
        }
        if (placeFence)
        {
            if (plot.hasWeeds)
            {
                plot.PullWeeds();
            }
            plot.Fenced(true);
            if (selectedLevel == (byte)Enums.FENCING_LEVEL.Stone)
            {
                Inventory.StoneFencing--;
            }
            else if (selectedLevel == (byte)Enums.FENCING_LEVEL.Wood)
            {
                Inventory.WoodFencing--;
            }
            else if (selectedLevel == (byte)Enums.FENCING_LEVEL.Brick)
            {
                Inventory.BrickFencing--;
            }

            farmFencing[plot.x, plot.y] = selectedLevel;
            CheckPlot(plot.x, plot.y);
            FarmLog.AddLine(FarmLog.LogAction.FENCE_PLACED, new string[] {
                    "X: " + plot.x.ToString(),
                    "Y: " + plot.y.ToString(),
                    "Energy: " + Constants.FENCING_ENERGY.ToString()
                });
        }
        else if (!placeFence)
        {
            if (farmFencing[plot.x, plot.y] == (byte)Enums.FENCING_LEVEL.Stone)
            {
                Inventory.StoneFencing++;
            }
            else if (farmFencing[plot.x, plot.y] == (byte)Enums.FENCING_LEVEL.Wood)
            {
                // Random.Range with integer bounds excludes 100 and returns 0 to 99, so a chance
                // of 30 refunds on 30 of every 100 rolls.
                if (Random.Range(0, 100) < Constants.WOOD_FENCING_RECOVERY_CHANCE)
                {
                    Inventory.WoodFencing++;
                }
            }
            // Clearing the level before CheckPlot is what makes it destroy the object and drop the
            // tile from its block.
            farmFencing[plot.x, plot.y] = (byte)Enums.FENCING_LEVEL.Empty;
            CheckPlot(plot.x, plot.y);
            FarmLog.AddLine(FarmLog.LogAction.FENCE_REMOVED, new string[] {
                    "X: " + plot.x.ToString(),
                    "Y: " + plot.y.ToString(),
                    "Energy: " + Constants.FENCING_ENERGY.ToString()
                });
            plot.Fenced(false);
        }

        plot.CheckIsGrassGrowing();
        Inventory.Energy -= Constants.FENCING_ENERGY;
        FarmUIManager.Instance.UpdateInfos();
        UpdateFenceLengths();
    }

    /// <summary>
    /// Compares the level grid with the spawned objects. A fenced tile without an object gets a
    /// prefab of its material and joins the block structure, and an empty tile that still has an
    /// object loses both. All nine tiles around it are then redrawn, because diagonal neighbours
    /// also feed ShowFencing, and the scores are rebuilt.
    /// </summary>
    private void CheckPlot(int x, int y)
    {
        if (farmFencing[x, y] > 0 && placedFencing[x, y] == null)
        {
            Fencing newFencing = null;
            switch (farmFencing[x, y])
            {
                case (byte)Enums.FENCING_LEVEL.Stone:
                    newFencing = Instantiate(stoneFencing);
                    break;
                case (byte)Enums.FENCING_LEVEL.Wood:
                    newFencing = Instantiate(woodFencing);
                    break;
                case (byte)Enums.FENCING_LEVEL.Brick:
                    newFencing = Instantiate(brickFencing);
                    break;
                default:
                    break;
            }
            placedFencing[x, y] = newFencing;
            // World x and z advance by plot size plus spacing per tile and are then shifted by
            // FARM_PLOT_OFFSET. Tile (2,3) lands at (2s, 0, 3s) plus the offset, where s is size
            // plus spacing.
            newFencing.transform.position = new Vector3((x * Constants.FARM_PLOT_SIZE) + (x * Constants.FARM_PLOT_SPACING), 0, (y * Constants.FARM_PLOT_SIZE) + (y * Constants.FARM_PLOT_SPACING)) + Constants.FARM_PLOT_OFFSET;
            newFencing.transform.SetParent(content);
            // The critter grid is read one cell further along each axis than the fence grid, so
            // tile (0,0) sets Farm[1,1].
            CrittersManager.Instance.Farm[x + 1, y + 1].fenced = true;

            AddFenceBlocking(new Vector2Int(x, y));
        }
        else if (farmFencing[x, y] <= 0 && placedFencing[x, y] != null)
        {
            Fencing toDestroy = placedFencing[x, y];
            placedFencing[x, y] = null;
            Destroy(toDestroy.gameObject);

            RemoveFenceBlocking(new Vector2Int(x, y));
            CrittersManager.Instance.Farm[x + 1, y + 1].fenced = false;
        }

        for (int checkX = x - 1; checkX <= x + 1; checkX++)
        {
            for (int checkY = y - 1; checkY <= y + 1; checkY++)
            {
                if (Constants.IsInBounds(checkX, checkY) && placedFencing[checkX, checkY] != null)
                {
                    placedFencing[checkX, checkY].ShowFencing(GetAdjacency(checkX, checkY));
                }
            }
        }
        UpdateFenceLengths();
    }

    /// <summary>
    /// Builds a 3x3 grid in which [dx + 1, dy + 1] is true when that neighbour is fenced. Cells off
    /// the farm stay false, and the centre [1,1] is never set.
    /// </summary>
    private bool[,] GetAdjacency(int x, int y)
    {
        bool[,] adjacency = new bool[3, 3];
        if (x > 0)
        {
            adjacency[0, 1] = farmFencing[x - 1, y] > 0;
        }
        if (x < Constants.FARM_LENGTH - 1)
        {
            adjacency[2, 1] = farmFencing[x + 1, y] > 0;
        }
        if (y > 0)
        {
            adjacency[1, 0] = farmFencing[x, y - 1] > 0;
        }
        if (y < Constants.FARM_WIDTH - 1)
        {
            adjacency[1, 2] = farmFencing[x, y + 1] > 0;
        }
        if (x > 0 && y > 0)
        {
            adjacency[0, 0] = farmFencing[x - 1, y - 1] > 0;
        }
        if (x < Constants.FARM_LENGTH - 1 && y > 0)
        {
            adjacency[2, 0] = farmFencing[x + 1, y - 1] > 0;
        }
        if (x > 0 && y < Constants.FARM_WIDTH - 1)
        {
            adjacency[0, 2] = farmFencing[x - 1, y + 1] > 0;
        }
        if (x < Constants.FARM_LENGTH - 1 && y < Constants.FARM_WIDTH - 1)
        {
            adjacency[2, 2] = farmFencing[x + 1, y + 1] > 0;
        }

        return adjacency;
    }

    /// <summary>
    /// Switches the NavMeshObstacle component on or off for every placed fence.
    /// </summary>
    public void SetObstacle(bool enabled)
    {
        for (int x = 0; x < Constants.FARM_LENGTH; x++)
        {
            for (int y = 0; y < Constants.FARM_WIDTH; y++)
            {
                if (placedFencing[x, y] != null)
                {
                    placedFencing[x, y].GetComponent<UnityEngine.AI.NavMeshObstacle>().enabled = enabled;
                }
            }
        }
    }

    #region UI Interactions
    /// <summary>
    /// Entering place mode reapplies the stored material so its button is highlighted again. Remove
    /// mode greys out and disables every material button but keeps selectedLevel.
    /// </summary>
    public void SetAction(bool placing)
    {
        if (placing)
        {
            removeFenceButton.image.sprite = deselectedSprite;
            placeFenceButton.image.sprite = selectedSprite;
            placeFence = true;
            SetFenceLevel(selectedLevel);
            for (int i = 0; i < fenceLevelButtons.Length; i++)
            {
                fenceLevelButtons[i].interactable = true;
            }
        }
        else
        {
            placeFenceButton.image.sprite = deselectedSprite;
            removeFenceButton.image.sprite = selectedSprite;
            placeFence = false;
            for (int i = 0; i < fenceLevelButtons.Length; i++)
            {
                fenceLevelButtons[i].interactable = false;
                fenceLevelButtons[i].image.sprite = deselLevelSprite;
            }
        }
    }

    /// <summary>
    /// Buttons 0, 1 and 2 stand for stone, wood and brick. Any other level selects Empty with every
    /// button shown as deselected, and InInventory then returns false.
    /// </summary>
    public void SetFenceLevel(int level)
    {
        for (int i = 0; i < fenceLevelButtons.Length; i++)
        {
            fenceLevelButtons[i].image.sprite = deselLevelSprite;
        }

        switch (level)
        {
            case (int)Enums.FENCING_LEVEL.Stone:
                fenceLevelButtons[0].image.sprite = selLevelSprite;
                selectedLevel = (byte)Enums.FENCING_LEVEL.Stone;
                break;
            case (int)Enums.FENCING_LEVEL.Wood:
                fenceLevelButtons[1].image.sprite = selLevelSprite;
                selectedLevel = (byte)Enums.FENCING_LEVEL.Wood;
                break;
            case (int)Enums.FENCING_LEVEL.Brick:
                fenceLevelButtons[2].image.sprite = selLevelSprite;
                selectedLevel = (byte)Enums.FENCING_LEVEL.Brick;
                break;
            default:
                selectedLevel = (byte)Enums.FENCING_LEVEL.Empty;
                break;
        }
    }
    #endregion

    /// <summary>
    /// Zeroes every score, then for each block adds the block's size to each of its tiles and to
    /// each edge neighbour that lies on the farm. A straight block of three tiles gives each member
    /// and each bordering tile a score of 3, and a tile touching both a 2-block and a 3-block
    /// scores 5.
    /// </summary>
    private void UpdateFenceLengths()
    {
        for (int x = 0; x < Constants.FARM_LENGTH; x++)
        {
            for (int y = 0; y < Constants.FARM_WIDTH; y++)
            {
                connectedFencing[x, y] = 0;
            }
        }

        for (int i = 0; i < fenceBlocks.Count; i++)
        {
            List<Vector2Int> adjacentTiles = fenceBlocks[i].GetAllAdjacencies();
            for (int j = 0; j < adjacentTiles.Count; j++)
            {
                if (Constants.IsInBounds(adjacentTiles[j]))
                {
                    connectedFencing[adjacentTiles[j].x, adjacentTiles[j].y] += (byte)fenceBlocks[i].fenceTiles.Count; 
                }
            }
        }
    }

    /// <summary>
    /// A new tile joins the first block it borders. Every further block it borders also receives
    /// the tile and is then merged into that first block, with i stepped back because the merged
    /// block leaves the list. A tile that touches no block starts a new one.
    /// </summary>
    private void AddFenceBlocking(Vector2Int tile)
    {
        if (farmFencing[tile.x, tile.y] > 0)
        {
            bool isNew = true;
            ConnectedFenceBlock primaryBlock = null;
            for (int i = 0; i < fenceBlocks.Count; i++)
            {
                if (isNew && fenceBlocks[i].AddTile(tile))
                {
                    isNew = false;
                    primaryBlock = fenceBlocks[i];
                }
                else if (!isNew && fenceBlocks[i].AddTile(tile) && primaryBlock != null)
                {
                    JoinFenceBlocking(primaryBlock, fenceBlocks[i]);
                    i--;
                }
            }
            if (isNew)
            {
                ConnectedFenceBlock newBlock = new ConnectedFenceBlock();
                newBlock.fenceTiles.Add(tile);
                fenceBlocks.Add(newBlock);
            }
        }
    }

    /// <summary>
    /// Takes the tile out of the first block that holds it, and drops that block from the list once
    /// it has no tiles left.
    /// </summary>
    private void RemoveFenceBlocking(Vector2Int tile)
    {
        for (int i = 0; i < fenceBlocks.Count; i++)
        {
            if(fenceBlocks[i].RemoveTile(tile))
            {
                if (fenceBlocks[i].fenceTiles.Count == 0)
                {
                    fenceBlocks.RemoveAt(i);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Appends all of block2's tiles to block1, removes the bridging tile that both blocks held
    /// through CheckForDuplicates, and drops block2 from the list.
    /// </summary>
    private void JoinFenceBlocking(ConnectedFenceBlock block1, ConnectedFenceBlock block2)
    {
        for (int i = 0; i < block2.fenceTiles.Count; i++)
        {
            block1.fenceTiles.Add(block2.fenceTiles[i]);
        }
        block1.CheckForDuplicates();
        fenceBlocks.Remove(block2);
    }

    /// <summary>
    /// Clears the static reference before destroying, so a manager whose Awake runs afterwards
    /// registers instead of destroying itself.
    /// </summary>
    public static void Deactivate()
    {
        GameObject toDestroy = instance.gameObject;
        instance = null;

        Destroy(toDestroy);
    }

}
