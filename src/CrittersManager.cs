using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Holds the critters' grid and the trap prefabs, and brings the night's critters onto the farm.
/// Its position is the farm's centre, which flung critters are thrown away from.
/// SceneController does not clear this singleton: the next farm scene's instance takes the place
/// of the destroyed one in Awake.
/// </summary>
public class CrittersManager : MonoBehaviour
{
    private static CrittersManager instance;

    [Header("Critters")]
    [Tooltip("One prefab per Enums.CRITTERS value, in that order: Rat, Slug, Squirrel, Rabbit, Gopher, Crow")]
    [SerializeField]
    private Critter[] critterPrefabs;
    [Tooltip("The lane's entrances, used to come in and to leave")]
    [SerializeField]
    private CritterSpawn[] spawns;
    [Tooltip("Critters each night, until the dev menu changes it")]
    [SerializeField]
    private int crittersToSpawn = 5;
    [Tooltip("Seconds between two critters arriving")]
    [SerializeField]
    private float spawnInterval = 1f;

    [Header("Traps")]
    [Tooltip("Trap prefabs indexed by (int)Enums.TRAPS - 1: Fling, Whirl, Suck, Scarecrow")]
    [SerializeField]
    private Trap[] traps;
    [SerializeField]
    private SuckCannister suckCannister;

    private List<Critter> critters;
    private int cropsEaten;
    private int waitingToSpawn;
    private Coroutine spawning;

    public static CrittersManager Instance { get { return instance; } }

    /// <summary>
    /// The critters' grid, [FARM_LENGTH + 2, FARM_WIDTH + 2]: cell (i, j) is plot (i - 1, j - 1),
    /// and the outer ring is the lane around the plots.
    /// </summary>
    public FarmCell[,] Farm { get; private set; }

    /// <summary>
    /// Trap prefabs indexed by (int)Enums.TRAPS - 1.
    /// </summary>
    public Trap[] Trap { get { return traps; } }

    public int CrittersToSpawn
    {
        get { return crittersToSpawn; }
        set { crittersToSpawn = Mathf.Max(0, value); }
    }

    /// <summary>
    /// The night's critters not yet gone: those on the farm and those still to arrive.
    /// </summary>
    public int RemainingCritters
    {
        get
        {
            PruneCritters();
            return critters.Count + waitingToSpawn;
        }
    }

    private void Awake()
    {
        // The instance of an earlier farm scene has been destroyed by now and compares equal to
        // null, so this one takes its place.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Made before any Start, since FarmPlotManager and FencingManager fill it from theirs.
        Farm = new FarmCell[Constants.FARM_LENGTH + 2, Constants.FARM_WIDTH + 2];
        critters = new List<Critter>();
        cropsEaten = 0;
        waitingToSpawn = 0;
    }

    private void Start()
    {
        if (suckCannister != null)
        {
            suckCannister.Initialize();
            // Shows the empty cannister's count and capacity.
            SuckCannister.ResetTrap();
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Called at nightfall: frees every cell, then sends in CrittersToSpawn critters, one every
    /// spawnInterval seconds.
    /// </summary>
    public void StartNight()
    {
        // Critters removed at daybreak never free their cells.
        for (int i = 0; i < Constants.FARM_LENGTH + 2; i++)
        {
            for (int j = 0; j < Constants.FARM_WIDTH + 2; j++)
            {
                Farm[i, j].occupied = false;
            }
        }

        PruneCritters();
        cropsEaten = 0;

        if (spawning != null)
        {
            StopCoroutine(spawning);
        }
        waitingToSpawn = crittersToSpawn;
        spawning = StartCoroutine(SpawnCritters());
    }

    private IEnumerator SpawnCritters()
    {
        while (waitingToSpawn > 0 && !DayCycleManager.Instance.IsDay)
        {
            waitingToSpawn--;
            SpawnCritter();

            if (waitingToSpawn > 0)
            {
                yield return new WaitForSeconds(spawnInterval);
            }
        }

        // Critters not yet arrived at daybreak never come.
        waitingToSpawn = 0;
        spawning = null;
    }

    private void SpawnCritter()
    {
        List<Critter> allowed = AllowedCritters();
        if (allowed.Count == 0)
        {
            Debug.LogWarning("No critter prefab can come tonight.");
            return;
        }

        Critter prefab = allowed[Random.Range(0, allowed.Count)];
        CritterBehaviour behaviour = prefab.GetComponent<CritterBehaviour>();
        bool farmSpawn = behaviour != null && behaviour.Abilities != null && behaviour.Abilities.Contains(Enums.CRITTER_ABILITIES.FarmSpawn);

        Critter critter;
        if (farmSpawn)
        {
            Vector2Int cell;
            if (!FindOpenFarmCell(out cell))
            {
                Debug.LogWarning("No open cell for a " + prefab.CritterType + " to come up in.");
                return;
            }

            critter = Instantiate(prefab);
            Place(critter, CellToWorld(cell), critter.transform.rotation);
            critters.Add(critter);

            // Claimed like a cell it walked into; its first Move frees it.
            Farm[cell.x, cell.y].occupied = true;
            critter.SetStartingPosition(cell);
        }
        else
        {
            if (spawns == null || spawns.Length == 0)
            {
                Debug.LogWarning("No critter spawn on the lane for a " + prefab.CritterType + ".");
                return;
            }

            CritterSpawn spawn = spawns[Random.Range(0, spawns.Length)];
            critter = Instantiate(prefab);
            Place(critter, spawn.transform.position, spawn.transform.rotation);
            critters.Add(critter);

            critter.SetStartingPosition(spawn);
        }
    }

    /// <summary>
    /// The prefabs allowed tonight. Rabbits, squirrels, crows and gophers come only once a crop
    /// they follow has been planted (its FarmFlags spawn flag set); rats and slugs always.
    /// </summary>
    private List<Critter> AllowedCritters()
    {
        List<Critter> allowed = new List<Critter>();
        if (critterPrefabs == null)
        {
            return allowed;
        }

        for (int i = 0; i < critterPrefabs.Length; i++)
        {
            if (critterPrefabs[i] == null)
            {
                continue;
            }

            string flag = SpawnFlag((Enums.CRITTERS)i);
            if (flag == null || FarmFlags.GetFlag(flag) != 0)
            {
                allowed.Add(critterPrefabs[i]);
            }
        }

        return allowed;
    }

    private static string SpawnFlag(Enums.CRITTERS type)
    {
        switch (type)
        {
            case Enums.CRITTERS.Squirrel:
                return "Squirrels_Spawning";
            case Enums.CRITTERS.Rabbit:
                return "Rabbits_Spawning";
            case Enums.CRITTERS.Gopher:
                return "Gophers_Spawning";
            case Enums.CRITTERS.Crow:
                return "Crows_Spawning";
            default:
                return null;
        }
    }

    /// <summary>
    /// A random cell over a plot with no crop, trap or fence, that no critter holds.
    /// </summary>
    private bool FindOpenFarmCell(out Vector2Int cell)
    {
        List<Vector2Int> open = new List<Vector2Int>();
        for (int i = 1; i <= Constants.FARM_LENGTH; i++)
        {
            for (int j = 1; j <= Constants.FARM_WIDTH; j++)
            {
                if (Farm[i, j].occupied || Farm[i, j].crop != Enums.CROPS.None)
                {
                    continue;
                }

                FarmPlot plot = FarmPlotManager.Instance.GetFarmplot(i - 1, j - 1);
                if (plot == null || plot.isFenced || plot.Trap != Enums.TRAPS.None)
                {
                    continue;
                }

                open.Add(new Vector2Int(i, j));
            }
        }

        if (open.Count == 0)
        {
            cell = Vector2Int.zero;
            return false;
        }

        cell = open[Random.Range(0, open.Count)];
        return true;
    }

    private static Vector3 CellToWorld(Vector2Int cell)
    {
        float step = Constants.FARM_PLOT_SIZE + Constants.FARM_PLOT_SPACING;
        return new Vector3((cell.x - 1) * step, 0, (cell.y - 1) * step) + Constants.FARM_PLOT_OFFSET;
    }

    private void Place(Critter critter, Vector3 position, Quaternion rotation)
    {
        critter.transform.SetParent(transform);
        critter.transform.rotation = rotation;

        NavMeshAgent agent = critter.GetComponent<NavMeshAgent>();
        if (agent != null && agent.enabled)
        {
            agent.Warp(position);
        }
        else
        {
            critter.transform.position = position;
        }

        if (agent != null)
        {
            // The walking pace; ExitFarm doubles it to leave.
            agent.speed = critter.Speed;
        }
    }

    /// <summary>
    /// Drops critters destroyed without being removed, e.g. when the trap running their removal
    /// was destroyed first.
    /// </summary>
    private void PruneCritters()
    {
        critters.RemoveAll(c => c == null);
    }

    /// <summary>
    /// One of the lane's entrances, where a leaving critter heads.
    /// </summary>
    public CritterSpawn GetRandomExitPos()
    {
        return spawns[Random.Range(0, spawns.Length)];
    }

    /// <summary>
    /// The critter standing on plot (x, y), whose grid position is (x + 1, y + 1), or null.
    /// </summary>
    public Critter GetCritterInPlot(Vector2Int plot)
    {
        Vector2Int cell = new Vector2Int(plot.x + 1, plot.y + 1);
        for (int i = 0; i < critters.Count; i++)
        {
            if (critters[i] != null && critters[i].Position == cell)
            {
                return critters[i];
            }
        }
        return null;
    }

    public void RemoveCritter(Critter critter)
    {
        critters.Remove(critter);
    }

    /// <summary>
    /// Called when critters have eaten a crop to death; the plot clears the grid cell itself.
    /// Counts and reports the night's losses.
    /// </summary>
    public void RemoveCrop(Enums.CROPS crop)
    {
        if (crop == Enums.CROPS.None)
        {
            return;
        }

        cropsEaten++;
        Debug.Log("<color=orange>Critters ate a " + crop + ".</color> " + cropsEaten + " crop(s) lost tonight.");
    }
}
