using UnityEngine;
using UnityEngine.EventSystems;

public class FreeCam : MonoBehaviour
{
    [SerializeField] private Camera camera;
    [SerializeField] private Vector2 XBounds;
    [SerializeField] private Vector2 YBounds;
    [SerializeField] private float minZoom = 20f;
    [SerializeField] private float maxZoom = 50f;
    [SerializeField] private float zoomSpeed = 100f;


    private PlayerControls controls;
    private Vector2 input;
    private float zoomInput;

    public Camera Camera
    {
        get
        {
            return camera;
        }
    }

    void Awake()
    {
        controls = new PlayerControls();
    }


    void Update()
    {
        if (!Global.isPaused)
        {
            // While paused no input is read, so the camera neither moves nor zooms.
            Input(); 
            Move();

            // If pointer is over a UI element (like EntryButtonUI), don't zoom
            if (EventSystem.current.IsPointerOverGameObject())
                return;

            // Apply zoom only when not over UI
            if (zoomInput != 0)
            {
                // With zoomSpeed 100, a scroll value of 120 narrows the field of view by 1.2
                // degrees.
                camera.fieldOfView -= zoomInput / zoomSpeed;  // Negative for correct zoom direction (scroll up to zoom in)
                if (camera.fieldOfView < minZoom)
                {
                    camera.fieldOfView = minZoom; // Minimum zoom level
                }
                else if (camera.fieldOfView > maxZoom)
                {
                    camera.fieldOfView = maxZoom; // Maximum zoom level
                }
            }
        }
    }

    void Input()
    {
        input = controls.Keyboard.Move.ReadValue<Vector2>();
        zoomInput = controls.Keyboard.Zoom.ReadValue<float>();
    }

    void Move()
    {
        // Camera directional axies
        Vector3 cameraRight = camera.transform.right;
        Vector3 cameraForward = camera.transform.forward;

        // Cut out vertical motion from the combined vectors
        cameraForward.y = 0f;
        cameraRight.y = 0f;

        // Normalize and merge vectors
        cameraForward.Normalize();
        cameraRight.Normalize();

        // Normalising after combining keeps diagonal movement at the same speed as straight
        // movement.
        Vector3 combinedVector = (cameraForward * input.y + cameraRight * input.x).normalized;

        // Dead zone if needed
        if (combinedVector.magnitude >= 0.1f)
            transform.Translate(combinedVector * Constants.MOVE_SPEED * Time.deltaTime, Space.World);
        
        // Bounds are checked on this object's position but written to the camera, so the two must
        // be the same transform.
        var pos = transform.position;

        // Check X and Z against bounds
        if (pos.x < XBounds.x)
            pos.x = XBounds.x;
        if (pos.x > XBounds.y)
            pos.x = XBounds.y;

        if (pos.z < YBounds.x)
            pos.z = YBounds.x;
        if (pos.z > YBounds.y)
            pos.z = YBounds.y;

        // Apply back to camera
        camera.transform.position = pos;
    }

    public void OnEnable()
    {
        // controls is made in Awake, which Unity runs before OnEnable, so it exists here.
        controls.Keyboard.Enable();
    }
    public void OnDisable()
    {
        controls.Keyboard.Disable();
    }
}
