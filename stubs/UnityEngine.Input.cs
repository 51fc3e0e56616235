// Stand-in for Unity's Input: state that the host sets (axes, buttons, keys, mouse, touches) and
// the scripts read. A Down or Up is true for the frame it is set in, until the frame ends.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { C, X, Z, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Held, pressed and released states of named controls, shared with CrossPlatformInput.</summary>
    internal sealed class ControlState
    {
        readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        public float Axis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public void SetAxis(string name, float value) => axes[name] = value;
        public bool Held(string name) => held.Contains(name);
        public bool Down(string name) => down.Contains(name);
        public bool Up(string name) => up.Contains(name);

        public void Press(string name)
        {
            held.Add(name);
            down.Add(name);
        }

        public void Release(string name)
        {
            held.Remove(name);
            up.Add(name);
        }

        public void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        public void Clear()
        {
            axes.Clear();
            held.Clear();
            EndFrame();
        }
    }

    public static class Input
    {
        static readonly ControlState state = new ControlState();
        static Touch[] touches = new Touch[0];

        public static float GetAxis(string axisName) => state.Axis(axisName);
        public static float GetAxisRaw(string axisName) => state.Axis(axisName);
        public static bool GetButton(string buttonName) => state.Held("button " + buttonName);
        public static bool GetButtonDown(string buttonName) => state.Down("button " + buttonName);
        public static bool GetKey(KeyCode key) => state.Held("key " + key);
        public static bool GetKeyDown(KeyCode key) => state.Down("key " + key);
        public static bool GetMouseButton(int button) => state.Held("mouse " + button);
        public static bool GetMouseButtonDown(int button) => state.Down("mouse " + button);
        public static bool GetMouseButtonUp(int button) => state.Up("mouse " + button);
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>Host: where the mouse is, in screen (here also world) units.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>Host: sets an axis such as "Horizontal" or "Mouse X".</summary>
        public static void SetAxis(string axisName, float value) => state.SetAxis(axisName, value);
        /// <summary>Host: presses or releases a virtual button such as "Jump".</summary>
        public static void SetButton(string buttonName, bool pressed) => Set("button " + buttonName, pressed);
        /// <summary>Host: presses or releases a key.</summary>
        public static void SetKey(KeyCode key, bool pressed) => Set("key " + key, pressed);
        /// <summary>Host: presses or releases a mouse button.</summary>
        public static void SetMouseButton(int button, bool pressed) => Set("mouse " + button, pressed);
        /// <summary>Host: the touches on the screen now.</summary>
        public static void SetTouches(params Touch[] current) => touches = current.ToArray();

        static void Set(string control, bool pressed)
        {
            if (pressed) state.Press(control);
            else state.Release(control);
        }

        internal static void EndFrame() => state.EndFrame();

        internal static void Clear()
        {
            state.Clear();
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
