using UnityEngine;

/// <summary>
/// Farm camera singleton. By day the camera follows the player; by night it is left to the
/// FreeCam on the same camera (panned with Move, zoomed with Zoom) unless a critter clicked at
/// night is being followed. It keeps the offset from the player that the scene gives it.
/// </summary>
public class CameraController : MonoBehaviour
{
    private static CameraController instance;

    [SerializeField] private Camera camera;

    private FreeCam freeCam;
    private Critter followedCritter;
    private Vector3 offset;
    private bool isOverhead;

    public static CameraController Instance
    {
        get { return instance; }
    }

    public Camera Camera
    {
        get { return camera; }
    }

    /// <summary>
    /// A followed critter that has been destroyed (for example at daybreak) counts as not
    /// followed, by Unity's null check.
    /// </summary>
    public bool IsFollowing
    {
        get { return followedCritter != null; }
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
        }

        freeCam = camera.GetComponent<FreeCam>();
    }

    private void Start()
    {
        // The scene places the camera where it should sit relative to the player, and that offset
        // is kept for whatever the camera follows.
        if (PlayerController.Instance != null)
        {
            offset = camera.transform.position - PlayerController.Instance.transform.position;
        }
        UpdateFreeCam();
    }

    /// <summary>
    /// Runs after the Updates of the frame, so the camera follows where its target went this
    /// frame.
    /// </summary>
    private void LateUpdate()
    {
        // After SceneController's Deactivate calls in this frame the managers read below are gone;
        // this object is destroyed at the end of the frame.
        if (instance != this || DayCycleManager.Instance == null)
        {
            return;
        }

        UpdateFreeCam();

        Transform target = null;
        if (IsFollowing)
        {
            target = followedCritter.transform;
        }
        else if (DayCycleManager.Instance.IsDay && PlayerController.Instance != null)
        {
            target = PlayerController.Instance.transform;
        }

        // With no target it is night and FreeCam moves the camera.
        if (target != null)
        {
            // Closes the gap with a time constant of CAMERA_SPEED seconds of game time, so the
            // camera holds still while time is stopped.
            Vector3 goal = target.position + offset;
            camera.transform.position = Vector3.Lerp(camera.transform.position, goal, Time.deltaTime / Constants.CAMERA_SPEED);
        }
    }

    /// <summary>
    /// Follows the given critter and marks it as followed, unmarking the one followed before;
    /// null stops following.
    /// </summary>
    public void FollowCritter(Critter critter)
    {
        if (followedCritter != null && followedCritter != critter)
        {
            followedCritter.Following = false;
        }

        followedCritter = critter;

        if (followedCritter != null)
        {
            followedCritter.Following = true;
        }

        UpdateFreeCam();
    }

    /// <summary>
    /// Toggles the overhead view: the camera pitches down by CAMERA_ANGLE_CHANGE and swings over
    /// its target, and the player's Move keys take the camera's up axis as forward.
    /// </summary>
    public void SwitchPerspective()
    {
        isOverhead = !isOverhead;
        Quaternion turn = Quaternion.Euler(isOverhead ? Constants.CAMERA_ANGLE_CHANGE : -Constants.CAMERA_ANGLE_CHANGE, 0f, 0f);
        camera.transform.rotation = turn * camera.transform.rotation;
        offset = turn * offset;
        PlayerController.Instance.SwitchPerspective();
    }

    /// <summary>
    /// FreeCam reads Move and Zoom only while enabled, so it is on only at night with no critter
    /// followed; by day the same Move keys walk the player.
    /// </summary>
    private void UpdateFreeCam()
    {
        if (freeCam == null)
        {
            return;
        }

        bool free = !DayCycleManager.Instance.IsDay && !IsFollowing;
        if (freeCam.enabled != free)
        {
            freeCam.enabled = free;
        }
    }

    public static void Deactivate()
    {
        GameObject go = instance.gameObject;
        instance = null;
        Destroy(go);
    }
}
