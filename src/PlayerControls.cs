using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, shaped like the class Unity's Input System generates from the
/// PlayerControls input asset: one "Keyboard" action map whose actions are reached through the
/// Keyboard property. Each action is bound to its own name, so pressing the binding "Plant"
/// triggers the Plant action. Every user makes its own instance and enables the map in OnEnable.
/// </summary>
public class PlayerControls
{
    // Keyboard
    private readonly InputActionMap m_Keyboard;
    private readonly InputAction m_Keyboard_Move;
    private readonly InputAction m_Keyboard_Zoom;
    private readonly InputAction m_Keyboard_DevMenu;
    private readonly InputAction m_Keyboard_Interact;
    private readonly InputAction m_Keyboard_Escape;
    private readonly InputAction m_Keyboard_Plant;
    private readonly InputAction m_Keyboard_Water;
    private readonly InputAction m_Keyboard_Fertilize;
    private readonly InputAction m_Keyboard_Harvest;
    private readonly InputAction m_Keyboard_Weed;
    private readonly InputAction m_Keyboard_Tinker;
    private readonly InputAction m_Keyboard_Fence;
    private readonly InputAction m_Keyboard_FarmHouse;
    private readonly InputAction m_Keyboard_Spacebar;

    public PlayerControls()
    {
        m_Keyboard = new InputActionMap("Keyboard");

        // Move is a 2D value (x right, y forward) and Zoom the scroll amount; the rest are
        // buttons that read 1 while pressed and 0 otherwise.
        m_Keyboard_Move = AddKeyboardAction("Move", InputActionType.Value);
        m_Keyboard_Zoom = AddKeyboardAction("Zoom", InputActionType.Value);
        m_Keyboard_DevMenu = AddKeyboardAction("DevMenu", InputActionType.Button);
        m_Keyboard_Interact = AddKeyboardAction("Interact", InputActionType.Button);
        m_Keyboard_Escape = AddKeyboardAction("Escape", InputActionType.Button);
        m_Keyboard_Plant = AddKeyboardAction("Plant", InputActionType.Button);
        m_Keyboard_Water = AddKeyboardAction("Water", InputActionType.Button);
        m_Keyboard_Fertilize = AddKeyboardAction("Fertilize", InputActionType.Button);
        m_Keyboard_Harvest = AddKeyboardAction("Harvest", InputActionType.Button);
        m_Keyboard_Weed = AddKeyboardAction("Weed", InputActionType.Button);
        m_Keyboard_Tinker = AddKeyboardAction("Tinker", InputActionType.Button);
        m_Keyboard_Fence = AddKeyboardAction("Fence", InputActionType.Button);
        m_Keyboard_FarmHouse = AddKeyboardAction("FarmHouse", InputActionType.Button);
        m_Keyboard_Spacebar = AddKeyboardAction("Spacebar", InputActionType.Button);
    }

    public KeyboardActions Keyboard
    {
        get { return new KeyboardActions(this); }
    }

    /// <summary>
    /// The action's binding is its own name.
    /// </summary>
    private InputAction AddKeyboardAction(string name, InputActionType type)
    {
        return m_Keyboard.AddAction(name, type, name);
    }

    /// <summary>
    /// The Keyboard map's actions. The map starts disabled, and a disabled map's actions read as
    /// zero.
    /// </summary>
    public struct KeyboardActions
    {
        private PlayerControls m_Wrapper;

        public KeyboardActions(PlayerControls wrapper)
        {
            m_Wrapper = wrapper;
        }

        public InputAction Move { get { return m_Wrapper.m_Keyboard_Move; } }
        public InputAction Zoom { get { return m_Wrapper.m_Keyboard_Zoom; } }
        public InputAction DevMenu { get { return m_Wrapper.m_Keyboard_DevMenu; } }
        public InputAction Interact { get { return m_Wrapper.m_Keyboard_Interact; } }
        public InputAction Escape { get { return m_Wrapper.m_Keyboard_Escape; } }
        public InputAction Plant { get { return m_Wrapper.m_Keyboard_Plant; } }
        public InputAction Water { get { return m_Wrapper.m_Keyboard_Water; } }
        public InputAction Fertilize { get { return m_Wrapper.m_Keyboard_Fertilize; } }
        public InputAction Harvest { get { return m_Wrapper.m_Keyboard_Harvest; } }
        public InputAction Weed { get { return m_Wrapper.m_Keyboard_Weed; } }
        public InputAction Tinker { get { return m_Wrapper.m_Keyboard_Tinker; } }
        public InputAction Fence { get { return m_Wrapper.m_Keyboard_Fence; } }
        public InputAction FarmHouse { get { return m_Wrapper.m_Keyboard_FarmHouse; } }
        public InputAction Spacebar { get { return m_Wrapper.m_Keyboard_Spacebar; } }

        public void Enable()
        {
            m_Wrapper.m_Keyboard.Enable();
        }

        public void Disable()
        {
            m_Wrapper.m_Keyboard.Disable();
        }
    }
}
