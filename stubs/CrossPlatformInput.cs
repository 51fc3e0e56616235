// Stand-in for Unity Standard Assets' CrossPlatformInputManager: the virtual axes and buttons that
// on-screen controls set (SetAxis, SetButtonDown, SetButtonUp) and the scripts read. A Down or Up
// is true for the frame it is set in, until the frame ends.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly ControlState state = new ControlState();

        public static float GetAxis(string name) => state.Axis(name);
        public static float GetAxisRaw(string name) => state.Axis(name);
        public static bool GetButton(string name) => state.Held(name);
        public static bool GetButtonDown(string name) => state.Down(name);
        public static bool GetButtonUp(string name) => state.Up(name);

        public static void SetAxis(string name, float value) => state.SetAxis(name, value);
        public static void SetButtonDown(string name) => state.Press(name);
        public static void SetButtonUp(string name) => state.Release(name);

        internal static void EndFrame() => state.EndFrame();
        internal static void Clear() => state.Clear();
    }
}
