/*
 * Base for traps placed on farm plots, holding oil and parts levels that wear down during night
 * cycles and are refilled from the inventory. Initialize sets up a new trap from the shared
 * TrapRef data, while LoadTrap overwrites upgrade, oil and parts for a saved trap. Subclasses set
 * TrapType and supply the night and reset coroutines that SetTrap starts. The oil and parts
 * sliders are moved into a shared UI container, so Update positions them over the trap each frame
 * and CleanUpTrap must destroy them before the trap is removed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public abstract class Trap : MonoBehaviour
{
    [SerializeField] protected GameObject[] trapMeshes;
    [SerializeField] protected Animator animator;
    [SerializeField] protected Material activeMat;
    [SerializeField] protected Material deactiveMat;
    [SerializeField] protected Slider oilSlider;
    [SerializeField] protected Slider partsSlider;
    [SerializeField] protected Slider resetSlider;
    [SerializeField] protected AudioPlayer aPlayer;

    [SerializeField] protected Vector3 oilOffset = new Vector3(0, 40, 0);
    [SerializeField] protected Vector3 partsOffset = new Vector3(0, 29, 0);
    [SerializeField] protected Vector3 resetOffset = new Vector3(0, 0, 0);

    //done when the trap is placed on the board
    public virtual void Initialize(FarmPlot plot) {
        this.plot = plot;
        this.position = new Vector2Int(plot.x, plot.y);
        UpgradeLevel = 0;

        TrapRef globalTrapRef = TrapsList.GetTrap(TrapType);

        Debug.Log(TrapType.ToString() + ": " + globalTrapRef);

        oilMax = globalTrapRef.MaxOil;
        partsMax = globalTrapRef.MaxParts;

        if (oilSlider != null)
        {
            oilSlider.maxValue = oilMax;
            oilSlider.transform.SetParent(FarmUIManager.Instance.TrapSliderContent);
        }

        if (partsSlider != null)
        {
            partsSlider.maxValue = partsMax;
            partsSlider.transform.SetParent(FarmUIManager.Instance.TrapSliderContent);
        }

        // Setting the levels through the properties also moves the slider values, so this runs
        // after maxValue has been set.
        OilLevel = oilMax;
        PartsLevel = partsMax;
    }

    //done when loading a farm
    public void LoadTrap(int upgradeLevel, int oilLevel, int partsLevel) {
        UpgradeLevel = upgradeLevel;
        OilLevel = oilLevel;
        PartsLevel = partsLevel;
    }

    protected abstract IEnumerator NightCycle();

    public void SetTrap() {
        StartCoroutine(NightCycle());
    }

    protected abstract IEnumerator ResetTrap();

    //trap upgrade method
    public abstract void Upgrade();

    public void Repair() {
        // Each refill is capped by both the missing amount and the inventory stock; e.g. oilMax
        // 10, OilLevel 4 and 3 oil in stock add 3 oil, leaving OilLevel 7 and stock 0.
        int oilToAdd = Mathf.Min(oilMax - OilLevel, Inventory.Oil);
        int partsToAdd = Mathf.Min(partsMax - PartsLevel, Inventory.Parts);

        OilLevel += oilToAdd;
        PartsLevel += partsToAdd;

        Inventory.Oil -= oilToAdd;
        Inventory.Parts -= partsToAdd;

        FarmLog.AddLine(FarmLog.LogAction.TRAP_REPAIRED,
            "ID: " + TrapIndex.ToString(),
            "X: " + position.x.ToString(),
            "Y: " + position.y.ToString(),
            TrapType.ToString(),
            "Oil Level: " + OilLevel.ToString(),
            "Parts Level: " + PartsLevel.ToString(),
            "Oil Used: " + oilToAdd.ToString(),
            "Parts Used: " + partsToAdd.ToString());
    }

    //call before removing any trap to cleanup any possibly left over UI sliders
    public void CleanUpTrap() {
        if (oilSlider != null) {
            Destroy(oilSlider.gameObject);
        }

        if (partsSlider != null) {
            Destroy(partsSlider.gameObject);
        }
    }

    protected void WearDown() {
        this.OilLevel -= Constants.OIL_USE[UpgradeLevel];

        // Parts loss grows as oil drops below REPAIR_OIL_MAX: the shortfall divided by
        // OIL_TO_PART_USE_RATIO is rounded up and reduced by one, so a quotient of 2.5 rounds to 3
        // and costs 2 parts.
        this.PartsLevel -= Mathf.CeilToInt((Constants.REPAIR_OIL_MAX - OilLevel) / Constants.OIL_TO_PART_USE_RATIO) - 1;

        // A trap with partsMax 0 is never removed here; any other trap is logged and taken off its
        // plot once its parts reach zero.
        if (PartsLevel <= 0 && partsMax != 0) {
            FarmLog.AddLine(FarmLog.LogAction.TRAP_DESTROYED,
                    "ID: " + TrapIndex.ToString(),
                    "X: " + position.x.ToString(),
                    "Y: " + position.y.ToString(),
                    TrapType.ToString());

            plot.RemoveTrap();
        }
    }

    private void Update() {
        // Oil and parts sliders show only while tinkering or repairing, and only for traps with a
        // nonzero maximum; they sit in screen space at the trap's projected position plus their
        // offset.
        if (FarmUIManager.Instance != null
            && (GameManager.Instance.SelectedAction == Enums.ACTIONS.Tinkering || GameManager.Instance.SelectedAction == Enums.ACTIONS.Repairing)
            && (oilMax != 0 || partsMax != 0)) {
            if (this.oilSlider != null) {
                this.oilSlider.gameObject.SetActive(true);
                this.oilSlider.transform.position = CameraController.Instance.Camera.WorldToScreenPoint(transform.position) + oilOffset;
            }

            if (this.partsSlider != null) {
                this.partsSlider.gameObject.SetActive(true);
                this.partsSlider.transform.position = CameraController.Instance.Camera.WorldToScreenPoint(transform.position) + partsOffset;
            }
        } else {
            if (this.oilSlider != null) {
                this.oilSlider.gameObject.SetActive(false);
            }

            if (this.partsSlider != null) {
                this.partsSlider.gameObject.SetActive(false);
            }
        }
        
        // The reset slider follows the trap whatever the selected action is; showing and hiding it
        // is left to the subclass.
        if (this.resetSlider != null) {
            this.resetSlider.transform.position = CameraController.Instance.Camera.WorldToScreenPoint(transform.position) + resetOffset;
        }
    }

    public uint TrapIndex {
        get; private set;
    }

    public int oilMax {
        get; protected set;
    }

    public int partsMax {
        get; protected set;
    }

    private int oilLevel;
    public int OilLevel {
        get {
            return oilLevel;
        } protected set {
            oilLevel = value;

            if (oilSlider != null) {
                oilSlider.value = oilLevel;
            }
        }
    }

    private int partsLevel;
    public int PartsLevel {
        get {
            return partsLevel;
        } protected set {
            partsLevel = value;

            if (partsSlider != null) {
                partsSlider.value = partsLevel;
            }
        }
    }

    public int UpgradeLevel { get; protected set; }

    public Enums.TRAPS TrapType {
        get; protected set;
    }

    protected FarmPlot plot;
    protected Vector2Int position;

    /// <summary>
    /// True when either level is below its maximum, the same deficit that Repair fills.
    /// </summary>
    public bool NeedsRepairs {
        get {
            return (OilLevel < oilMax || PartsLevel < partsMax);
        }
    }

    public void SetIndex(uint index) {
        TrapIndex = index;
    }
}
