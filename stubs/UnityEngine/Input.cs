// Stand-in for UnityEngine's Input and KeyCode (the engine is not here): no device; the host or a test presses
// keys with PressKey and touches with PressMouse, each down for the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Home = 278,
        Menu = 319
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static bool mouseHeld;

        public static bool GetKey(KeyCode key) => pressed.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// No joystick: every axis rests at 0.
        public static float GetAxis(string axisName) => 0f;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static Vector3 mousePosition { get; private set; }

        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        /// The first mouse button (a touch) is held at a screen point for the next frame only.
        public static void PressMouse(Vector3 screenPosition)
        {
            mousePosition = screenPosition;
            mouseHeld = true;
        }

        /// Called by Engine.Step at the end of each frame: pressed keys and the touch are released.
        internal static void EndFrame()
        {
            pressed.Clear();
            mouseHeld = false;
        }
    }
}
