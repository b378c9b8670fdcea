/*
 * Controls the player avatar on a NavMeshAgent. Each frame, Update reads the keyboard for direct,
 * camera-relative movement and the mouse for click-to-walk, unless the game is paused, an action
 * is running or the farmhouse menu is open. performingAction works as a lock shared by the
 * TriggerAction and BenchInteraction coroutines, so only one animation runs at a time. Trigger
 * zones report a nearby object through DisplayEnvironmentInteraction, and EnvInteraction then acts
 * on it. RunToHouse walks the player to a point and then deactivates the player object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Collections;

public class PlayerController : MonoBehaviour
{
    private static PlayerController instance;
    /// <summary>
    /// Input map created in Awake; its Keyboard map is enabled in OnEnable and disabled in
    /// OnDisable.
    /// </summary>
    private PlayerControls controls;
    private UnityEngine.AI.NavMeshAgent navMeshAgent;

    [SerializeField]
    private Animator animator;
    /// <summary>
    /// Last interaction reported by DisplayEnvironmentInteraction; EnvInteraction acts on it.
    /// </summary>
    private Enums.ENVIRONMENT_INTERACTION currentInteraction;
    private Transform envTransform;
    private Vector2 input;
    [SerializeField]
    private GameObject interactionNotifier;
    private Vector3 direction;
    /// <summary>
    /// When true, KeyboardInput uses the camera's up vector as forward instead of its forward
    /// vector.
    /// </summary>
    private bool isOverhead;
    /// <summary>
    /// Kept in a loop by BenchInteraction while true; setting it false (a second bench press or
    /// RunToHouse) makes the player stand up.
    /// </summary>
    private bool isSitting;
    /// <summary>
    /// Lock for action coroutines; while set, Update skips all input and TriggerAction exits early.
    /// </summary>
    private bool performingAction;
    /// <summary>
    /// Energy gained on benches since RunToHouse last reset it, capped at DAILY_ENERGY times
    /// MAX_RESTED_ENERGY_MODIFIER.
    /// </summary>
    private int restedEnergy;
    /// <summary>
    /// Damping velocity that SmoothDampAngle reads and updates between frames.
    /// </summary>
    private float turnSmoothVelocity;

    public static PlayerController Instance { get { return instance; } }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // Awake runs before OnEnable, so controls exists by the time OnEnable enables it.
        navMeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        controls = new PlayerControls();
        restedEnergy = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Global.isPaused && !performingAction && !FarmhouseMenuManager.Instance.IsOpen)
        {
            if (!navMeshAgent.pathPending)
            {
                // The walk animation stops once a path is computed, the agent is within stopping
                // distance, and it either has no path or has stopped moving.
                if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
                {
                    if (!navMeshAgent.hasPath || navMeshAgent.velocity.sqrMagnitude == 0f)
                    {
                        animator.SetBool("isWalking", false);
                    }
                }
            }
            KeyboardInput();
            // Keyboard input is handled first; mouse clicks over UI elements are ignored so
            // pressing a button does not also move the player.
            if (EventSystem.current.IsPointerOverGameObject())
                return;
            MouseInput();
        }
    }

    public void SwitchPerspective()
    {
        isOverhead = !isOverhead;
    }

    public void DisplayEnvironmentInteraction(Enums.ENVIRONMENT_INTERACTION interaction, Transform envTransform)
    {
        currentInteraction = interaction;
        this.envTransform = envTransform;
        // The notifier is shown for every interaction other than None.
        if (currentInteraction == Enums.ENVIRONMENT_INTERACTION.None)
            interactionNotifier.SetActive(false);
        else
            interactionNotifier.SetActive(true);
    }

    public void EnvInteraction()
    {
        switch (currentInteraction)
        {
            case Enums.ENVIRONMENT_INTERACTION.None:
                break;
            case Enums.ENVIRONMENT_INTERACTION.RefillWater:
                // Refilling plays the place animation through Tinkering, plays the watering sound,
                // and fills water to the maximum at once, without waiting for the animation.
                StartCoroutine(TriggerAction(Enums.ACTIONS.Tinkering, envTransform));
                SoundEffectManager.Instance.PlayActionEffect(Enums.ACTIONS.Watering);
                Inventory.Water = Constants.MAX_WATER;
                break;
            case Enums.ENVIRONMENT_INTERACTION.Bench:
                // The first press starts the sitting coroutine; the second only clears isSitting,
                // which that running coroutine notices to stand up.
                isSitting = !isSitting;
                if (isSitting)
                    StartCoroutine(BenchInteraction());
                break;
            case Enums.ENVIRONMENT_INTERACTION.OrderPickup:
                Inventory.CollectOrder();
                FarmYardManager.Instance.OrderCrates.SetActive(false);
                // The crates are hidden and the interaction is cleared, so the order cannot be
                // collected twice from the same prompt.
                DisplayEnvironmentInteraction(Enums.ENVIRONMENT_INTERACTION.None, null);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The player is placed 1.15 units toward -x of the bench, faces yaw -90, and the agent is
    /// disabled so it does not override these direct transform moves. The "sitting" parameter then
    /// drives the sit-down motion until something clears it.
    /// </summary>
    public IEnumerator BenchInteraction()
    {
        performingAction = true;
        animator.SetBool("isWalking", false);
        interactionNotifier.SetActive(false);
        transform.position = new Vector3(envTransform.position.x - 1.15f, transform.position.y, transform.position.z);
        transform.rotation = Quaternion.Euler(new Vector3(0f, -90f, 0f));
        navMeshAgent.enabled = false;

        animator.SetBool("sitting", true);
        animator.SetTrigger("action");
        
        while (animator.GetBool("sitting"))
        {
            // Sinks back and down in local space each frame while the sit animation plays.
            transform.Translate(Vector3.back * (Time.deltaTime * 0.5150022f));
            transform.Translate(Vector3.down * (Time.deltaTime * 0.24630542f));
            yield return null;
        }
        animator.SetBool("isSitting", true);
        int count = 0;
        // Counts whole seconds while seated, and only while under the rested cap and below daily
        // energy. If BENCH_ENERGY_REGEN were 5, each fifth such second adds one energy; capped
        // seconds do not count.
        while (isSitting)
        {
            yield return new WaitForSeconds(1f);
            if(restedEnergy < (Constants.DAILY_ENERGY * Constants.MAX_RESTED_ENERGY_MODIFIER) && Inventory.Energy < Constants.DAILY_ENERGY)
            {
                if (++count >= Constants.BENCH_ENERGY_REGEN)
                {
                    Inventory.Energy++;
                    restedEnergy++;
                    count = 0;
                }
            }
        }

        // Standing up reuses the same "sitting" flag and trigger, and moves forward and up to
        // reverse the sit.
        animator.SetBool("sitting", true);
        animator.SetTrigger("action");
        while (animator.GetBool("sitting"))
        {
            transform.Translate(Vector3.forward * (Time.deltaTime * 0.5072783f));
            transform.Translate(Vector3.up * (Time.deltaTime * 0.2426114f));
            yield return null;
        }
        animator.SetBool("isSitting", false);
        // The agent, the notifier and the input lock are restored only after standing finishes.
        navMeshAgent.enabled = true;
        interactionNotifier.SetActive(true);
        performingAction = false;

    }

    public IEnumerator TriggerAction(Enums.ACTIONS action, Transform obj)
    {
        // The player turns to face the target on its own height before the lock check, so even a
        // rejected call rotates the player.
        transform.LookAt(new Vector3(obj.position.x, transform.position.y, obj.position.z));
        if (performingAction)
            yield break;
        performingAction = true;
        // Each case sets an animator flag, fires "action", and waits frame by frame until the flag
        // is cleared. Fertilizing reuses the water animation and Repairing reuses place. Unlisted
        // actions release the lock straight away.
        switch (action)
        {
            case Enums.ACTIONS.Planting:
                if (!animator.GetBool("plant"))
                {
                    animator.SetBool("plant", true);
                    animator.SetTrigger("action");
                    while (animator.GetBool("plant"))
                    {
                        yield return null;
                    }
                }
                break;
            case Enums.ACTIONS.Watering:
                if (!animator.GetBool("water"))
                {
                    animator.SetBool("water", true);
                    animator.SetTrigger("action");
                    while (animator.GetBool("water"))
                    {
                        yield return null;
                    }
                }
                break;
            case Enums.ACTIONS.Ferilizing:
                if (!animator.GetBool("water"))
                {
                    animator.SetBool("water", true);
                    animator.SetTrigger("action");
                    while (animator.GetBool("water"))
                    {
                        yield return null;
                    }
                }
                break;
            case Enums.ACTIONS.Harvesting:
                if (!animator.GetBool("harvest"))
                {
                    animator.SetBool("harvest", true);
                    animator.SetTrigger("action");
                    while (animator.GetBool("harvest"))
                    {
                        yield return null;
                    }
                }
                break;
            case Enums.ACTIONS.Weeding:
                if (!animator.GetBool("cut"))
                {
                    animator.SetBool("cut", true);
                    animator.SetTrigger("action");
                    while (animator.GetBool("cut"))
                    {
                        yield return null;
                    }
                }
                break;
            case Enums.ACTIONS.Tinkering:
                if (!animator.GetBool("place"))
                {
                    animator.SetBool("place", true);
                    animator.SetTrigger("action");
                    while (animator.GetBool("place"))
                    {
                        yield return null;
                    }
                }
                break;
            case Enums.ACTIONS.Repairing:
                if (!animator.GetBool("place"))
                {
                    animator.SetBool("place", true);
                    animator.SetTrigger("action");
                    while (animator.GetBool("place"))
                    {
                        yield return null;
                    }
                }
                break;
            default:
                break;
        }
        performingAction = false;
    }

    /// <summary>
    /// Click-to-walk only works while no action is selected; otherwise the agent's speed is set to
    /// 0.
    /// </summary>
    private void MouseInput()
    {
        if (GameManager.Instance.SelectedAction == Enums.ACTIONS.None)
        { 
            navMeshAgent.speed = Constants.MOVE_SPEED;
            // The value is read every frame, so holding the button keeps retargeting to the
            // pointer.
            if (controls.Keyboard.Interact.ReadValue<float>() != 0)
            {
                if (Physics.Raycast(CameraController.Instance.Camera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity, GameManager.Instance.DefaultLayerMask))
                {
                    // The hit point is snapped to the nearest NavMesh point within 1 unit; clicks
                    // farther from walkable ground are ignored.
                    if (UnityEngine.AI.NavMesh.SamplePosition(hit.point, out UnityEngine.AI.NavMeshHit navHit, 1f, UnityEngine.AI.NavMesh.AllAreas))
                    {
                        if (hit.collider.tag == "Farmplot")
                        {
                            // Farm plots can only be walked onto when they are unplanted and have
                            // no trap.
                            if (!hit.transform.GetComponent<FarmPlot>().isPlanted && hit.transform.GetComponent<FarmPlot>().Trap == Enums.TRAPS.None)
                            {
                                navMeshAgent.SetDestination(navHit.position);
                                animator.SetBool("isWalking", true);
                            }
                        }
                        else
                        {
                            navMeshAgent.SetDestination(navHit.position);
                            animator.SetBool("isWalking", true);
                        }
                    }
                }
            }
        }
        else
        {
            navMeshAgent.speed = 0f;
        }
    }

    /// <summary>
    /// Builds movement from the camera's flattened right and forward vectors. For example, input
    /// (0,1) with the camera facing +z gives dir (0,0,1) and a target yaw of 0, while dir (1,0,0)
    /// gives 90.
    /// </summary>
    private void KeyboardInput()
    {
        input = controls.Keyboard.Move.ReadValue<Vector2>();
        Vector3 forward;
        if (isOverhead)
            forward = CameraController.Instance.Camera.transform.up;
        else
            forward = CameraController.Instance.Camera.transform.forward;
        Vector3 right = CameraController.Instance.Camera.transform.right;
        right.y = 0;
        // Removing the vertical part and normalizing keeps a tilted camera from slowing or lifting
        // movement.
        forward.y = 0;
        right.Normalize();
        forward.Normalize();

        Vector3 dir = (right * input.x + forward * input.y).normalized;
        // dir is normalized, so it is either zero (no input) or length 1; the threshold only
        // screens out no input.
        if (dir.magnitude >= 0.1f)
        {
            // Cancels any click destination so keyboard movement takes over.
            navMeshAgent.ResetPath();
            float targetAngle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
            // SmoothDampAngle keeps its damping velocity in turnSmoothVelocity between frames.
            float angle = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngle, ref turnSmoothVelocity, 0.1f);
            transform.rotation = Quaternion.Euler(0f, angle, 0f);
            // Movement follows the target yaw directly, while the body rotation catches up
            // smoothly.
            Vector3 moveDirection = Quaternion.Euler(0f, targetAngle, 0f) * Vector3.forward;
            navMeshAgent.Move(moveDirection * Constants.MOVE_SPEED * Time.deltaTime);
            animator.SetBool("isWalking", true);
        }

    }

    /// <summary>
    /// A seated player is first made to stand, and the coroutine waits until BenchInteraction has
    /// re-enabled the agent, because a disabled agent cannot be given a destination.
    /// </summary>
    public IEnumerator RunToHouse(Vector3 position)
    {
        if (isSitting)
        {
            isSitting = false;
            while (!navMeshAgent.enabled)
            {
                yield return null;
            }
        }
        animator.SetBool("isWalking", true);
        navMeshAgent.destination = position;
        navMeshAgent.speed = Constants.MOVE_SPEED;
        bool running = true;
        isSitting = false;
        restedEnergy = 0;

        while (running)
        {
            if (!navMeshAgent.pathPending)
            {
                if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
                {
                    if (!navMeshAgent.hasPath || navMeshAgent.velocity.sqrMagnitude == 0f)
                    {
                        running = false;
                        animator.SetBool("isWalking", false);
                        // Hides the player on arrival; this triggers OnDisable, which turns off
                        // the keyboard input map.
                        gameObject.SetActive(false);
                    }
                }
            }
            yield return null;
        }

    }

    public void OnEnable()
    {
        controls.Keyboard.Enable();
    }

    public void OnDisable()
    {
        controls.Keyboard.Disable();
    }

    /// <summary>
    /// Clears the static reference, then destroys the object.
    /// </summary>
    public static void Deactivate()
    {
        GameObject go = instance.gameObject;
        instance = null;
        Destroy(go);
    }
}
