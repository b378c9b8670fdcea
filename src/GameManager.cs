/*
 * Runs the farm's per-frame mouse and keyboard interaction. Each Update it handles keyboard
 * shortcuts, then casts a ray from the mouse through the camera. On a collider tagged Farmplot it
 * either validates the selected action or, with no action, opens that plot's info on a click.
 * CheckHoverTile checks in a fixed order: reach distance, then a fence-blocking ray (skipped for
 * Fencing), then energy, then the action's own Check method. Each stage tints the shared selection
 * material and, on a left click, reports the failure or calls Interact or FencingManager. The
 * selected action, seed, fertilizer and trap are set through the public Select methods and read
 * here every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Single registered instance, set by the first Awake and cleared by Deactivate.
    /// </summary>
    private static GameManager instance;

    [Header("Actions and Selection")]
    [SerializeField] private Color32 selectionNeg = Color.red;
    [SerializeField] private Color32 selectionPos = Color.white;
    /// <summary>
    /// Marker that CheckHoverTile moves onto the hovered plot; TurnOnHovering and TurnOffHovering
    /// show and hide it.
    /// </summary>
    [SerializeField] private GameObject selectionLine;
    /// <summary>
    /// Its color is rewritten on every frame a plot is hovered with an action selected, so it
    /// always shows the result of the latest check.
    /// </summary>
    [SerializeField] private Material selectionMat;
    /// <summary>
    /// Created in Awake and enabled in OnEnable; Keybinds reads its Keyboard actions every frame.
    /// </summary>
    private PlayerControls controls;
    private bool isHovering;
    private bool shortcutHeld;

    #region Getters and Setters

    public static GameManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// None means no action is active; Update then opens plot info on a click instead of running
    /// the checks.
    /// </summary>
    public Enums.ACTIONS SelectedAction { get; private set; }

    /// <summary>
    /// Read by CheckPlanting, where None blocks planting; it is set to None in Awake and when
    /// Planting is selected a second time.
    /// </summary>
    public Enums.CROPS SelectedSeed { get; private set; }
    public Enums.FERTILIZER SelectedFert { get; private set; }
    /// <summary>
    /// Null means no trap is chosen; CheckTinkering then only accepts clicks on plots that already
    /// hold a trap.
    /// </summary>
    public TrapInfo SelectedTrap { get; private set; }

    /// <summary>
    /// Bit mask for Unity's Default layer, which is layer 0, so the mask is 1 &lt;&lt; 0 = 1. Both
    /// raycasts in Update use it, so colliders on other layers are ignored; the fence test in
    /// CheckHoverTile builds its own mask.
    /// </summary>
    public int DefaultLayerMask { get; private set; }
    #endregion

    #region Base methods

    /// <summary>
    /// Registers the first instance and destroys the GameObject of any later duplicate. controls
    /// has to exist before OnEnable, which Unity calls right after Awake and which enables its
    /// Keyboard map.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        controls = new PlayerControls();

        SelectedSeed = Enums.CROPS.None;

        DefaultLayerMask = LayerMask.GetMask("Default");
    }

    /// <summary>
    /// Keybinds runs before the pause check, so Escape still works while paused. When the pointer
    /// is over a UI element the method returns early, which also skips the critter click below, so
    /// clicks on UI never reach the world.
    /// </summary>
    private void Update()
    {
        Keybinds();
        if (!Global.isPaused)
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            RaycastHit hit;
            Ray ray = CameraController.Instance.Camera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, DefaultLayerMask))
            {
                // While an action is selected, the hovered plot is checked on every frame, so the
                // tint follows the mouse. With no action, only a left click matters, and it opens
                // the plot's info.
                if (hit.collider.tag == "Farmplot")
                {
                    // These rays only draw in the Scene view: green for a plot hit, red for any
                    // other hit, white for a miss.
                    Debug.DrawRay(ray.origin, hit.point - ray.origin, Color.green);
                    if (SelectedAction != Enums.ACTIONS.None)
                    {
                        CheckHoverTile(hit.transform.GetComponent<FarmPlot>());
                    }
                    else if (Input.GetMouseButtonDown(0))
                    {
                        FarmUIManager.Instance.ShowPlotInfo(hit.transform.GetComponent<FarmPlot>());
                    }
                }
                else
                {
                    Debug.DrawRay(ray.origin, hit.point - ray.origin, Color.red);
                }
            }
            else
            {
                Debug.DrawRay(ray.origin, ray.direction, Color.white);
            }

            // At night, a left click on a Critter-tagged collider makes the camera follow that
            // critter; this is skipped while the camera is already following. It casts a fresh ray
            // from the same mouse position and runs apart from the plot branch above.
            if (!DayCycleManager.Instance.IsDay && !CameraController.Instance.IsFollowing && Input.GetMouseButtonDown(0))
            {
                RaycastHit critHit;
                if (Physics.Raycast(CameraController.Instance.Camera.ScreenPointToRay(Input.mousePosition), out critHit, Mathf.Infinity, DefaultLayerMask))
                {
                    if (critHit.collider.tag == "Critter") CameraController.Instance.FollowCritter(critHit.transform.GetComponent<Critter>());
                }
            }
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Works as a toggle. Passing None, or the action already active, turns hovering off; selecting
    /// Planting a second time also clears the seed. Any other action turns hovering on.
    /// TurnOnHovering has already stored newAction, so the Tinkering test sees the new action. For
    /// example, going from Watering to Tinkering leaves SelectedTrap null, and any trap chosen
    /// earlier is dropped.
    /// </summary>
    public void SelectAction(Enums.ACTIONS newAction)
    {
        if (newAction == Enums.ACTIONS.None)
        {
            TurnOffHovering();
        }

        else if (SelectedAction == newAction)
        {
            if (SelectedAction == Enums.ACTIONS.Planting)
            {
                SelectSeed(Enums.CROPS.None);
            }
            TurnOffHovering();
        }
        else
        {
            TurnOnHovering(newAction);
            if (SelectedAction == Enums.ACTIONS.Tinkering)
            {
                SelectTrap(null);
            }
        }
    }

    public void SelectSeed(Enums.CROPS seedType)
    {
        SelectedSeed = seedType;
    }

    public void SelectTrap(TrapInfo trap)
    {
        SelectedTrap = trap;
    }

    public void SelectFertilizer(Enums.FERTILIZER fert)
    {
        SelectedFert = fert;
    }

    /// <summary>
    /// Runs each frame for the plot under the mouse. The checks stop at the first failure, which
    /// sets the negative tint and, on a click, reports the reason. The action's own Check method
    /// runs only after reach, fence and energy have all passed, and it sets the final tint.
    /// </summary>
    private void CheckHoverTile(FarmPlot selPlot)
    {
        // The marker moves before any check, so it follows the hovered plot whether or not the
        // action is allowed.
        selectionLine.transform.position = selPlot.transform.position + Constants.SELECT_LINE_OFFSET;

        if ((selPlot.transform.position - PlayerController.Instance.transform.position).magnitude < Constants.INTERACTION_DISTANCE)
        {
            // Fencing skips the blocking test, so a fence can be placed or removed even when
            // another fence lies between the plot and the player.
            if (SelectedAction != Enums.ACTIONS.Fencing)
            {
                Vector3 dir = PlayerController.Instance.transform.position - selPlot.transform.position;

                RaycastHit hit;
                // Only colliders on the Fence layer can block the line between plot and player.
                int mask = LayerMask.GetMask("Fence");
                // The ray runs from the plot and stops at the player, so only a fence between the
                // two counts as blocking.
                if (Physics.Raycast(selPlot.transform.position, dir, out hit, dir.magnitude, mask))
                {
                    Debug.DrawRay(selPlot.transform.position, dir, Color.red);
                    selectionMat.color = selectionNeg;
                    if (Input.GetMouseButtonDown(0))
                    {
                        FarmUIManager.Instance.InvalidAction("Fence in the way");
                    }
                    // Returning here skips the energy and action checks, so the fence message wins
                    // over any other failure.
                    return;
                }
                else
                {
                    Debug.DrawRay(selPlot.transform.position, dir, Color.green);
                }
            }

            // Energy is only compared here, not spent.
            if (CheckEnergy(selPlot))
            {
                // Every action that passes CheckEnergy has a case here, because CheckEnergy
                // returns false for any action it does not list.
                switch (SelectedAction)
                {
                    case Enums.ACTIONS.Tilling:
                        {
                            CheckTilling(selPlot);
                            break;
                        }
                    case Enums.ACTIONS.Planting:
                        {
                            CheckPlanting(selPlot);
                            break;
                        }
                    case Enums.ACTIONS.Watering:
                        {
                            CheckWatering(selPlot);
                            break;
                        }
                    case Enums.ACTIONS.Ferilizing:
                        {
                            CheckFertilizing(selPlot);
                            break;
                        }
                    case Enums.ACTIONS.Harvesting:
                        {
                            CheckHarvesting(selPlot);
                            break;
                        }
                    case Enums.ACTIONS.Weeding:
                        {
                            CheckWeeding(selPlot);
                            break;
                        }
                    case Enums.ACTIONS.Tinkering:
                        {
                            CheckTinkering(selPlot);
                            break;
                        }
                    case Enums.ACTIONS.Repairing:
                        {
                            CheckRepairing(selPlot);
                            break;
                        }
                    case Enums.ACTIONS.Fencing:
                        {
                            CheckFencing(selPlot);
                            break;
                        }
                }
            }
            else
            {
                // Reached when energy is too low, and also for any action CheckEnergy does not
                // list.
                selectionMat.color = selectionNeg;
                if (Input.GetMouseButtonDown(0))
                {
                    FarmUIManager.Instance.InvalidAction("You are too tired");
                }
            }
        } 
        else
        {
            selectionMat.color = selectionNeg;
            if (Input.GetMouseButtonDown(0))
            {
                FarmUIManager.Instance.InvalidAction("Too far away");
            }
        }
    }

    /// <summary>
    /// Clears the action and hides the marker. The marker is also moved to (0, -10, 0), so it does
    /// not reappear over the last hovered plot when hovering is turned back on. The FarmUIManager
    /// calls come after SelectedAction has changed.
    /// </summary>
    public void TurnOffHovering()
    {
        SelectedAction = Enums.ACTIONS.None;
        isHovering = false;
        selectionLine.SetActive(false);
        selectionLine.transform.position = new Vector3(0, -10, 0);
        FarmUIManager.Instance.ToggleMenus(false);
        FarmUIManager.Instance.HighlightAction();
    }

    /// <summary>
    /// Stores the action before the UI calls. The marker starts at (0, -10, 0) until the next
    /// CheckHoverTile moves it onto a plot.
    /// </summary>
    public void TurnOnHovering(Enums.ACTIONS hType)
    {

        SelectedAction = hType;
        isHovering = true;
        selectionLine.transform.position = new Vector3(0, -10, 0);
        selectionLine.SetActive(true);
        FarmUIManager.Instance.ToggleMenus(true);
        FarmUIManager.Instance.HighlightAction();
    }


    /// <summary>
    /// Called only from a Check method after its tests passed on a click. For Planting, Harvesting
    /// and Tinkering it tests the plot again and shows its info instead of interacting when the
    /// plot is planted, not ripe, or already trapped. For example, with Tinkering and no trap
    /// selected, CheckTinkering lets a click through on a trapped plot, and this opens its info.
    /// Every other action except Repairing goes to FarmPlot.Interact.
    /// </summary>
    private void Interact(FarmPlot selPlot)
    {
        if (SelectedAction == Enums.ACTIONS.Planting)
        {
            if (selPlot.CropType == Enums.CROPS.None)
            {
                selPlot.Interact();
            }
            else
            {
                FarmUIManager.Instance.ShowPlotInfo(selPlot);
            }
        }
        else if (SelectedAction == Enums.ACTIONS.Harvesting)
        {
            if (selPlot.isReadyToHarvest)
            {
                selPlot.Interact();
            }
            else
            {
                FarmUIManager.Instance.ShowPlotInfo(selPlot);
            }
        }
        else if (SelectedAction == Enums.ACTIONS.Tinkering)
        {
            if (selPlot.Trap == Enums.TRAPS.None)
            {
                selPlot.Interact();
            }
            else
            {
                FarmUIManager.Instance.ShowPlotInfo(selPlot);
            }
        }
        else if (SelectedAction == Enums.ACTIONS.Repairing)
        {
            // PlacedTrap is only reached after CheckRepairing found a trap on this plot that needs
            // repairs.
            selPlot.PlacedTrap.Repair();
        }
        else
        {
            selPlot.Interact();
        }
    }

    #endregion
    #region Action Checks

    /// <summary>
    /// Compares Inventory.Energy with the cost of SelectedAction, and an equal amount counts as
    /// enough. Any action not listed returns false, which CheckHoverTile reports as being too
    /// tired.
    /// </summary>
    private bool CheckEnergy(FarmPlot plot)
    {
        switch (SelectedAction)
        {
            case Enums.ACTIONS.Tilling:
                {
                    if (!plot.isTilled)
                    {
                        // Tilling a weedy untilled plot also pays the weeding cost, for example a
                        // tilling cost of 5 plus a weeding cost of 3 needs 8 energy.
                        if (plot.hasWeeds)
                        {
                            return Inventory.Energy >= Constants.TILLING_ENERGY + Constants.WEEDING_ENERGY;
                        } else
                        {
                            return Inventory.Energy >= Constants.TILLING_ENERGY;
                        }
                        
                    }
                    // Tilled plots are untilled, at the separate untilling cost.
                    return Inventory.Energy >= Constants.UNTILLING_ENERGY;
                }
            case Enums.ACTIONS.Planting:
                {
                    return Inventory.Energy >= Constants.PLANTING_ENERGY;
                }
            case Enums.ACTIONS.Watering:
                {
                    return Inventory.Energy >= Constants.WATERING_ENERGY;
                }
            case Enums.ACTIONS.Ferilizing:
                {
                    return Inventory.Energy >= Constants.FERTILIZING_ENERGY;
                }
            case Enums.ACTIONS.Harvesting:
                {
                    return Inventory.Energy >= Constants.HARVESTING_ENERGY;
                }
            case Enums.ACTIONS.Weeding:
                {
                    return Inventory.Energy >= Constants.WEEDING_ENERGY;
                }
            case Enums.ACTIONS.Tinkering:
                {
                    return Inventory.Energy >= Constants.TRAP_SETUP_ENERGY;
                }
            case Enums.ACTIONS.Repairing:
                {
                    return Inventory.Energy >= Constants.TRAP_REPAIR_ENERGY;
                }
            case Enums.ACTIONS.Fencing:
                {
                    return Inventory.Energy >= Constants.FENCING_ENERGY;
                }
            default: return false;
        }
    }

    /// <summary>
    /// Tilling is allowed on any plot that is unplanted and has no trap; the tilled and weedy
    /// states only change the energy cost.
    /// </summary>
    private void CheckTilling(FarmPlot selPlot)
    {
        if (!selPlot.isPlanted)
        {
            if (selPlot.Trap == Enums.TRAPS.None)
            {
                selectionMat.color = selectionPos;
                if (Input.GetMouseButtonDown(0))
                {
                    Interact(selPlot);
                }
            }
            else
            {
                selectionMat.color = selectionNeg;
                if (Input.GetMouseButtonDown(0))
                {
                    FarmUIManager.Instance.InvalidAction("Plot is occupied");
                }
            }
        }
        else
        {
            selectionMat.color = selectionNeg;
            if (Input.GetMouseButtonDown(0))
            {
                FarmUIManager.Instance.InvalidAction("Plot already planted");
            }
        }
    }

    /// <summary>
    /// The tests run in this order: a seed is chosen, the plot's cell has no fence, there is no
    /// trap, and the plot is not already planted. The first one that fails sets the message.
    /// </summary>
    private void CheckPlanting(FarmPlot selPlot)
    {
        if (SelectedSeed != Enums.CROPS.None)
        {
            // CheckFencing returns true when a fence occupies the cell (CheckFencing below stores
            // it as fenceExist), so fenced cells refuse planting.
            if (!FencingManager.Instance.CheckFencing(selPlot.x, selPlot.y))
            {
                if (selPlot.Trap == Enums.TRAPS.None)
                {
                    if (!selPlot.isPlanted)
                    {
                        selectionMat.color = selectionPos;
                        if (Input.GetMouseButtonDown(0))
                        {
                            Interact(selPlot);
                        }
                    }
                    else
                    {
                        selectionMat.color = selectionNeg;
                        if (Input.GetMouseButtonDown(0))
                        {
                            FarmUIManager.Instance.InvalidAction("Seed already planted");
                        }
                    }
                }
                else
                {
                    selectionMat.color = selectionNeg;
                    if (Input.GetMouseButtonDown(0))
                    {
                        FarmUIManager.Instance.InvalidAction("Cannot plant on trap");

                    }
                }
            } else
            {
                selectionMat.color = selectionNeg;
                if (Input.GetMouseButtonDown(0))
                {
                    FarmUIManager.Instance.InvalidAction("Cannot plant on wall");

                }
            }
            
        }
        else
        {
            selectionMat.color = selectionNeg;
            if (Input.GetMouseButtonDown(0))
            {
                FarmUIManager.Instance.InvalidAction("No seed selected");
            }
        }
    }

    /// <summary>
    /// Only the water supply is checked, not the plot's state. Any plot within reach can be watered
    /// once Inventory.Water reaches WATER_PER_ACTION.
    /// </summary>
    private void CheckWatering(FarmPlot selPlot)
    {
        if (Inventory.Water >= Constants.WATER_PER_ACTION)
        {
            selectionMat.color = selectionPos;
            if (Input.GetMouseButtonDown(0))
            {
                Interact(selPlot);
            }
        }
        else
        {
            selectionMat.color = selectionNeg;
            if (Input.GetMouseButtonDown(0))
            {
                FarmUIManager.Instance.InvalidAction("Not enough water");
            }
        }
    }

    /// <summary>
    /// Each fertilizer type needs at least one unit in stock; for example, NitFertilizer at 0 fails
    /// and at 1 passes. A FERTILIZER value with no case leaves isEnough false and reports not
    /// enough fertilizer.
    /// </summary>
    private void CheckFertilizing(FarmPlot selPlot)
    {
        if (SelectedFert != Enums.FERTILIZER.None)
        {
            bool isEnough = false;
            switch (SelectedFert)
            {
                case Enums.FERTILIZER.Nitrogen:
                    {
                        if (Inventory.NitFertilizer > 0)
                        {
                            isEnough = true;
                        }
                        break;
                    }
                case Enums.FERTILIZER.Phosphorus:
                    {
                        if (Inventory.PhoFertilizer > 0)
                        {
                            isEnough = true;
                        }
                        break;
                    }
                case Enums.FERTILIZER.Potassium:
                    {
                        if (Inventory.PotFertilizer > 0)
                        {
                            isEnough = true;
                        }
                        break;
                    }
            }

            if (isEnough)
            {
                selectionMat.color = selectionPos;
                if (Input.GetMouseButtonDown(0))
                {
                    Interact(selPlot);
                }
            }
            else
            {
                selectionMat.color = selectionNeg;
                if (Input.GetMouseButtonDown(0))
                {
                    FarmUIManager.Instance.InvalidAction("Not enough fertilizer");
                }
            }
        }
        else
        {
            selectionMat.color = selectionNeg;
            if (Input.GetMouseButtonDown(0))
            {
                FarmUIManager.Instance.InvalidAction("No fertilizer selected");
            }
        }
    }

    /// <summary>
    /// Readiness is tested here for the tint and again in Interact.
    /// </summary>
    private void CheckHarvesting(FarmPlot selPlot)
    {
        if (selPlot.isReadyToHarvest)
        {
            selectionMat.color = selectionPos;
            if (Input.GetMouseButtonDown(0))
            {
                Interact(selPlot);
            }
        }
        else
        {
            selectionMat.color = selectionNeg;
            if (Input.GetMouseButtonDown(0))
            {
                FarmUIManager.Instance.InvalidAction("Crop not ready to harvest");
            }
        }
    }

    /// <summary>
    /// No plot condition is tested, so any plot that passed the reach, fence and energy checks gets
    /// the positive tint and goes to Interact on a click.
    /// </summary>
    private void CheckWeeding(FarmPlot selPlot)
    {
        selectionMat.color = selectionPos;
        if (Input.GetMouseButtonDown(0))
        {
            Interact(selPlot);
        }
    }

    /// <summary>
    /// With a trap selected it checks placement: no fence, no crop, no weeds. With no trap
    /// selected, plots that already hold a trap stay clickable so Interact can show their info. Any
    /// other plot reports that no trap is selected.
    /// </summary>
    private void CheckTinkering(FarmPlot selPlot)
    {
        if (SelectedTrap != null)
        {
            if (!FencingManager.Instance.CheckFencing(selPlot.x, selPlot.y))
            {
                if (!selPlot.isPlanted)
                {
                    if (!selPlot.hasWeeds)
                    {
                        selectionMat.color = selectionPos;
                        if (Input.GetMouseButtonDown(0))
                        {
                            Interact(selPlot);
                        }
                    }
                    else
                    {
                        selectionMat.color = selectionNeg;
                        if (Input.GetMouseButtonDown(0))
                        {
                            FarmUIManager.Instance.InvalidAction("Plot must be weeded");
                        }
                    }
                }
                else
                {
                    selectionMat.color = selectionNeg;
                    if (Input.GetMouseButtonDown(0))
                    {
                        FarmUIManager.Instance.InvalidAction("Cannot place on crop");
                    }
                }
            } else
            {
                selectionMat.color = selectionNeg;
                if (Input.GetMouseButtonDown(0))
                {
                    FarmUIManager.Instance.InvalidAction("Cannot place on wall");
                }
            }
        }
        else if (selPlot.Trap != Enums.TRAPS.None)
        {
            selectionMat.color = selectionPos;
            if (Input.GetMouseButtonDown(0))
            {
                Interact(selPlot);
            }
        }
        else
        {
            selectionMat.color = selectionNeg;
            if (Input.GetMouseButtonDown(0))
            {
                FarmUIManager.Instance.InvalidAction("No trap selected");
            }
        }
    }

    /// <summary>
    /// Needs a trap on the plot that reports NeedsRepairs; the repair energy test has already run
    /// in CheckHoverTile.
    /// </summary>
    private void CheckRepairing(FarmPlot selPlot)
    {
        if (selPlot.Trap != Enums.TRAPS.None)
        {
            if (selPlot.PlacedTrap.NeedsRepairs)
            {
                selectionMat.color = selectionPos;
                if (Input.GetMouseButtonDown(0))
                {
                    Interact(selPlot);
                }
            }
            else
            {
                selectionMat.color = selectionNeg;
                if (Input.GetMouseButtonDown(0))
                {
                    FarmUIManager.Instance.InvalidAction("Trap fully repaired");
                }
            }
        }
        else
        {
            selectionMat.color = selectionNeg;
            if (Input.GetMouseButtonDown(0))
            {
                FarmUIManager.Instance.InvalidAction("Must select a trap");
            }
        }
    }

    /// <summary>
    /// Crops and traps block both placing and removing fences. FencingManager.placeFence picks the
    /// mode. Placing needs an empty, valid cell and fencing in the inventory. Removing needs an
    /// existing fence and at least FENCE_REMOVAL_PRICE in money. Both modes pass the plot to
    /// FencingManager.SelectTile on a click.
    /// </summary>
    private void CheckFencing(FarmPlot selPlot)
    {
        if (!selPlot.isPlanted)
        {
            if (selPlot.Trap == Enums.TRAPS.None)
            {
                // Read once and used by both the placing and removing branches.
                bool fenceExist = FencingManager.Instance.CheckFencing(selPlot.x, selPlot.y);
                if (FencingManager.Instance.placeFence)
                {
                    if (!fenceExist)
                    {
                        if (FencingManager.Instance.isValidPlacement(selPlot.x, selPlot.y))
                        {
                            if (FencingManager.Instance.InInventory())
                            {
                                selectionMat.color = selectionPos;
                                if (Input.GetMouseButtonDown(0))
                                {
                                    FencingManager.Instance.SelectTile(selPlot);

                                }
                            }
                            else
                            {
                                selectionMat.color = selectionNeg;
                                if (Input.GetMouseButtonDown(0))
                                {
                                    FarmUIManager.Instance.InvalidAction("Not enough fencing");
                                }
                            }
                        }
                        else
                        {
                            selectionMat.color = selectionNeg;
                            if (Input.GetMouseButtonDown(0))
                            {
                                FarmUIManager.Instance.InvalidAction("Fence cannot be placed here");
                            }
                        }
                    }
                    else
                    {
                        selectionMat.color = selectionNeg;
                        if (Input.GetMouseButtonDown(0))
                        {
                            FarmUIManager.Instance.InvalidAction("Fence already placed");
                        }
                    }
                }
                else
                {
                    if (fenceExist)
                    {
                        // For example, with a removal price of 10, Money 10 passes and Money 9
                        // shows not enough money.
                        if (Inventory.Money >= Constants.FENCE_REMOVAL_PRICE)
                        {
                            selectionMat.color = selectionPos;
                            if (Input.GetMouseButtonDown(0))
                            {
                                FencingManager.Instance.SelectTile(selPlot);

                            }
                        }
                        else
                        {
                            selectionMat.color = selectionNeg;
                            if (Input.GetMouseButtonDown(0))
                            {
                                FarmUIManager.Instance.InvalidAction("Not enough money");
                            }
                        }
                    }
                    else
                    {
                        selectionMat.color = selectionNeg;
                        if (Input.GetMouseButtonDown(0))
                        {
                            FarmUIManager.Instance.InvalidAction("No fence placed");
                        }
                    }
                }
            }
            else
            {
                selectionMat.color = selectionNeg;
                if (Input.GetMouseButtonDown(0))
                {
                    FarmUIManager.Instance.InvalidAction("Cannot place on trap");
                }
            }
        }
        else
        {
            selectionMat.color = selectionNeg;
            if (Input.GetMouseButtonDown(0))
            {
                FarmUIManager.Instance.InvalidAction("Cannot place on crop");
            }
        }
    }
    #endregion

    /// <summary>
    /// Each shortcut fires once per press: shortcutHeld latches after a trigger and only resets on
    /// a frame with no listed key held. Keys other than Escape only work by day and when not
    /// paused.
    /// </summary>
    private void Keybinds()
    {
        // Any exception from the input reads or the manager calls is logged here, so Update still
        // goes on to the raycasts.
        try
        {
            // Escape is tested first and outside the day and pause condition, so it works at night
            // and while paused. Holding it keeps shortcutHeld set, because neither reset branch
            // runs.
            if (controls.Keyboard.Escape.ReadValue<float>() != 0)
            {
                if(!shortcutHeld)
                {
                    FarmUIManager.Instance.Escape();
                    shortcutHeld = true;
                }

            } else if (DayCycleManager.Instance.IsDay && !Global.isPaused)
            {
                // Keys are tested in a fixed order and only the first held one counts, so holding
                // Plant and Water together triggers only Plant.
                if (controls.Keyboard.Plant.ReadValue<float>() != 0)
                {
                    if(!shortcutHeld)
                    {
                        FarmUIManager.Instance.TogglePlantCrop();
                        shortcutHeld = true;
                    }
                }
                else if (controls.Keyboard.Water.ReadValue<float>() != 0)
                {
                    if (!shortcutHeld)
                    {
                        FarmUIManager.Instance.ToggleWaterCrop();
                        shortcutHeld = true;
                    }
                }
                else if (controls.Keyboard.Fertilize.ReadValue<float>() != 0)
                {
                    if (!shortcutHeld)
                    {
                        FarmUIManager.Instance.ToggleFertilizeCrop();
                        shortcutHeld = true;
                    }
                }
                else if (controls.Keyboard.Harvest.ReadValue<float>() != 0)
                {
                    if (!shortcutHeld)
                    {
                        FarmUIManager.Instance.ToggleHarvestCrop();
                        shortcutHeld = true;
                    }
                }
                else if (controls.Keyboard.Weed.ReadValue<float>() != 0)
                {
                    if (!shortcutHeld)
                    {
                        FarmUIManager.Instance.ToggleWeeding();
                        shortcutHeld = true;
                    }
                }
                else if (controls.Keyboard.Tinker.ReadValue<float>() != 0)
                {
                    if (!shortcutHeld)
                    {
                        FarmUIManager.Instance.ToggleTinkering();
                        shortcutHeld = true;
                    }
                }
                else if (controls.Keyboard.Fence.ReadValue<float>() != 0)
                {
                    if (!shortcutHeld)
                    {
                        FarmUIManager.Instance.ToggleFencing();
                        shortcutHeld = true;
                    }
                }
                else if (controls.Keyboard.FarmHouse.ReadValue<float>() != 0)
                {
                    if (!shortcutHeld)
                    {
                        FarmUIManager.Instance.ToggleShop();
                        shortcutHeld = true;
                    }
                }
                else if (controls.Keyboard.Spacebar.ReadValue<float>() != 0)
                {
                    if (!shortcutHeld)
                    {
                        PlayerController.Instance.EnvInteraction();
                        shortcutHeld = true;
                    }
                }
                else shortcutHeld = false;
            }
            else shortcutHeld = false;
        }
        catch (Exception e) { Debug.LogError(e); }
    }


    #region On Enable and Disable

    /// <summary>
    /// Only the Keyboard map is enabled, and it must be on for the ReadValue calls in Keybinds to
    /// report pressed keys.
    /// </summary>
    public void OnEnable()
    {
        controls.Keyboard.Enable();
    }

    /// <summary>
    /// While the object is disabled the shortcuts stop, until OnEnable runs again.
    /// </summary>
    public void OnDisable()
    {
        controls.Keyboard.Disable();
    }

    #endregion

    /// <summary>
    /// Clears the static reference before destroying the object. Instance then returns null at
    /// once, and a later Awake can register a new instance instead of destroying itself.
    /// </summary>
    public static void Deactivate()
    {
        GameObject toDestroy = instance.gameObject;
        instance = null;
        Destroy(toDestroy);
    }
}
