// Stand-in for the Unity engine: the legacy Input class and the Input System's actions, fed by the host.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public static class Input
    {
        static Vector3 mouse;
        static bool clickPending, clickNow;

        public static Vector3 mousePosition { get { return mouse; } }

        /// <summary>
        /// Only button 0 can report a press here, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && clickNow; }

        // Host side.
        public static void SetMousePosition(Vector3 screen) { mouse = screen; }
        public static void QueueClick() { clickPending = true; }

        // Hooks called by EngineHost.Frame.
        public static void BeginFrame()
        {
            clickNow = clickPending;
            clickPending = false;
            InputState.BeginFrame();
        }

        public static void EndFrame(float unscaledDeltaTime)
        {
            clickNow = false;
            InputState.EndFrame(unscaledDeltaTime);
        }

        // For EngineHost.Reset: forgets all input (mouse, clicks, held actions).
        public static void Reset()
        {
            mouse = Vector3.zero;
            clickPending = clickNow = false;
            InputState.Clear();
        }
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value = 0, Button = 1, PassThrough = 2 }

    // Host side: what the input device holds, by binding.
    public static class InputState
    {
        class Held
        {
            public Vector2 value;
            public float remaining;
            public bool fresh; // pressed since the current frame began: visible from the next frame
        }

        static readonly Dictionary<string, Held> held = new Dictionary<string, Held>(StringComparer.OrdinalIgnoreCase);

        // Holds binding at value for seconds of unscaled time; 0 = exactly one frame (the next one).
        public static void Press(string binding, Vector2 value, float seconds)
        {
            held[binding] = new Held { value = value, remaining = Math.Max(0f, seconds), fresh = true };
        }

        internal static bool TryRead(string binding, out Vector2 value)
        {
            value = default(Vector2);
            if (binding == null || !held.TryGetValue(binding, out Held h) || h.fresh) return false;
            value = h.value;
            return true;
        }

        internal static void BeginFrame()
        {
            foreach (Held h in held.Values) h.fresh = false;
        }

        internal static void EndFrame(float unscaledDeltaTime)
        {
            var done = new List<string>();
            foreach (var kv in held)
            {
                if (kv.Value.fresh) continue;
                kv.Value.remaining -= unscaledDeltaTime;
                if (kv.Value.remaining <= 1e-4f) done.Add(kv.Key);
            }
            foreach (string k in done) held.Remove(k);
        }

        internal static void Clear() { held.Clear(); }
    }

    public class InputActionMap
    {
        readonly List<InputAction> actions = new List<InputAction>();

        public InputActionMap(string name = null) { this.name = name; }

        public string name { get; private set; }
        public bool enabled { get; private set; }

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(name, type, binding) { map = this };
            actions.Add(action);
            return action;
        }

        public void Enable()
        {
            enabled = true;
            foreach (InputAction a in actions) a.enabled = true;
        }

        public void Disable()
        {
            enabled = false;
            foreach (InputAction a in actions) a.enabled = false;
        }
    }

    public class InputAction
    {
        readonly string binding;
        internal InputActionMap map;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            this.type = type;
            // With no binding, the action reads held input under its own name; Unity's InputAction
            // given a null binding has no binding and reads nothing.
            this.binding = binding ?? name;
        }

        public string name { get; private set; }
        public InputActionType type { get; private set; }
        public bool enabled { get; internal set; }

        public void Enable() { enabled = true; }
        public void Disable() { enabled = false; }

        // float: the held value's x (1 for a plain press); Vector2: the held value; default when disabled or not held.
        public TValue ReadValue<TValue>() where TValue : struct
        {
            Vector2 v = default(Vector2);
            // An action enabled on its own still reads default while its map is disabled; in
            // Unity, enabling a single action of a map makes that action read input.
            bool on = enabled && (map == null || map.enabled) && InputState.TryRead(binding, out v);
            if (typeof(TValue) == typeof(float)) return (TValue)(object)(on ? v.x : 0f);
            if (typeof(TValue) == typeof(Vector2)) return (TValue)(object)(on ? v : default(Vector2));
            throw new InvalidOperationException("InputAction.ReadValue: unsupported type " + typeof(TValue).Name);
        }
    }
}
