using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Runs the farm's clock: the day from DAY_START to NIGHT_START, then the night until DAY_START of
/// the next day. Nightfall and dawn hand the farm's work to the other managers, and the light
/// follows a DaytimePreset.
/// </summary>
public class DayCycleManager : MonoBehaviour
{
    private static DayCycleManager instance;

    [Tooltip("Seconds of play per game hour")]
    [SerializeField]
    private float secondsPerHour = 10f;
    [Tooltip("How much faster the night runs after SpeedToDay")]
    [SerializeField]
    private float nightSpeedMultiplier = 6f;
    [Tooltip("Where the player walks to at nightfall and comes out at dawn")]
    [SerializeField]
    private Transform houseDoor;
    [Tooltip("Light colours over the day; loaded from Resources \"DaytimePreset\" when left empty")]
    [SerializeField]
    private DaytimePreset preset;
    [SerializeField]
    private Light sun;

    private bool nightStarted;
    private bool speedingToDay;
    private bool pastMidnight;
    private Coroutine walkingHome;

    public static DayCycleManager Instance { get { return instance; } }

    public bool IsDay { get; private set; }

    /// <summary>
    /// The hour of the day, 0 to 24 with fractions; 13.5 is half past one in the afternoon.
    /// </summary>
    public float TimeOfDay { get; private set; }

    /// <summary>
    /// Days since the farm was made, from 0.
    /// </summary>
    public int CurrentDay { get; private set; }

    /// <summary>
    /// DAYS_PER_SEASON days a season, four seasons a year, counted as FarmUIManager.UpdateInfos
    /// counts them.
    /// </summary>
    public Enums.SEASON CurrentSeason
    {
        get { return (Enums.SEASON)(CurrentDay % (Constants.DAYS_PER_SEASON * 4) / Constants.DAYS_PER_SEASON); }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // The date is restored here rather than in Start, since other scripts read IsDay and
        // CurrentDay from their own Start (MusicPlayer, the farm log of loaded plots).
        if (SaveData.farmSave != null)
        {
            CurrentDay = SaveData.farmSave.CurrentDay;
            IsDay = SaveData.farmSave.dayStart;
        }
        else
        {
            CurrentDay = 0;
            IsDay = true;
        }

        TimeOfDay = IsDay ? Constants.DAY_START : Constants.NIGHT_START;
        nightStarted = false;
        speedingToDay = false;
        pastMidnight = false;

        if (preset == null)
        {
            preset = Resources.Load<DaytimePreset>("DaytimePreset");
        }

        UpdateLighting();
    }

    private void Start()
    {
        FarmUIManager.Instance.CloseAllMenus();
        FarmUIManager.Instance.UpdateInfos();

        if (IsDay)
        {
            Global.isPaused = true;
            FarmUIManager.Instance.WaitForDayConfirmation();
        }
    }

    private void Update()
    {
        if (Global.isPaused)
        {
            return;
        }

        // A farm loaded at night starts its night here, once every manager has run Start.
        if (!IsDay && !nightStarted)
        {
            StartNight();
        }

        float hours = Time.deltaTime / secondsPerHour;

        if (IsDay)
        {
            TimeOfDay += hours;
            if (TimeOfDay >= Constants.NIGHT_START)
            {
                TimeOfDay = Constants.NIGHT_START;
                StartNight();
            }
        }
        else
        {
            if (speedingToDay)
            {
                // Nothing is left to watch once the night's critters are all gone.
                if (CrittersManager.Instance.RemainingCritters == 0)
                {
                    StartDay();
                    UpdateLighting();
                    return;
                }
                hours *= nightSpeedMultiplier;
            }

            TimeOfDay += hours;
            if (TimeOfDay >= 24f)
            {
                TimeOfDay -= 24f;
                pastMidnight = true;
            }

            if (pastMidnight && TimeOfDay >= Constants.DAY_START)
            {
                StartDay();
            }
        }

        UpdateLighting();
    }

    /// <summary>
    /// Ends the day at once: the clock jumps to NIGHT_START and night falls.
    /// </summary>
    public void SkipToNight()
    {
        if (!IsDay)
        {
            return;
        }

        TimeOfDay = Constants.NIGHT_START;
        StartNight();
        UpdateLighting();
    }

    /// <summary>
    /// Runs the rest of the night nightSpeedMultiplier times faster, and ends it as soon as no
    /// critter is left.
    /// </summary>
    public void SpeedToDay()
    {
        if (IsDay)
        {
            return;
        }

        speedingToDay = true;
    }

    public void SetDate(int totalDays)
    {
        CurrentDay = Mathf.Max(0, totalDays);
    }

    private void StartNight()
    {
        IsDay = false;
        nightStarted = true;
        speedingToDay = false;
        pastMidnight = false;

        // Runs after IsDay changes, so the HUD switches to the critter count.
        FarmUIManager.Instance.CloseAllMenus();

        PlayerController player = PlayerController.Instance;
        if (player != null && player.gameObject.activeSelf)
        {
            walkingHome = StartCoroutine(player.RunToHouse(houseDoor.position));
        }

        // The critters come before the traps are armed: their start clears every occupied flag,
        // and the scarecrow marks its cell when it is armed.
        CrittersManager.Instance.StartNight();
        FarmPlotManager.Instance.EndDay();
        FencingManager.Instance.SetObstacle(true);
        SuckCannister.ResetTrap();
    }

    private void StartDay()
    {
        IsDay = true;
        nightStarted = false;
        speedingToDay = false;
        pastMidnight = false;
        CurrentDay++;
        TimeOfDay = Constants.DAY_START;

        if (walkingHome != null)
        {
            StopCoroutine(walkingHome);
            walkingHome = null;
        }

        if (CameraController.Instance.IsFollowing)
        {
            CameraController.Instance.FollowCritter(null);
        }

        FarmPlotManager.Instance.NewDay();
        Inventory.SpoilHarvest();
        // After NewDay, whose untilling can charge energy.
        Inventory.Energy = Constants.DAILY_ENERGY;
        FarmYardManager.Instance.OrderCrates.SetActive(Inventory.Order != null && Inventory.Order.Count > 0);

        ReturnPlayer();
        FencingManager.Instance.SetObstacle(false);

        FarmUIManager.Instance.CloseAllMenus();
        FarmUIManager.Instance.UpdateInfos();

        SaveLoad.Save();
        FarmLog.PushLog();

        Global.isPaused = true;
        FarmUIManager.Instance.WaitForDayConfirmation();
    }

    /// <summary>
    /// RunToHouse hides the player on arrival; at dawn the player comes back out at the door.
    /// </summary>
    private void ReturnPlayer()
    {
        PlayerController player = PlayerController.Instance;
        if (player == null)
        {
            return;
        }

        player.gameObject.SetActive(true);

        NavMeshAgent agent = player.GetComponent<NavMeshAgent>();
        if (agent != null && agent.enabled)
        {
            agent.Warp(houseDoor.position);
            agent.ResetPath();
        }
        else
        {
            player.transform.position = houseDoor.position;
        }
    }

    private void UpdateLighting()
    {
        if (preset == null)
        {
            return;
        }

        float dayFraction = TimeOfDay / 24f;

        RenderSettings.ambientLight = preset.AmbientColor.Evaluate(dayFraction);
        RenderSettings.fogColor = preset.FogColor.Evaluate(dayFraction);

        if (sun != null)
        {
            sun.color = preset.DirectionalColor.Evaluate(dayFraction);
            // Level with the horizon at 06:00 and 18:00, overhead at noon.
            sun.transform.localRotation = Quaternion.Euler(dayFraction * 360f - 90f, 170f, 0f);
        }
    }

    public static void Deactivate()
    {
        GameObject go = instance.gameObject;
        instance = null;
        Destroy(go);
    }
}
