// Stand-in for the Unity engine (UnityEngine.Input and KeyCode): input state that the start or a test sets for a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool buttonDown, buttonUp;

        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        // The left button (0), pressed and released by the event system's clicks and drags.
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && buttonUp;

        // Stand-in only: what the start or a test makes happen in the current frame.
        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void PressMouseButton() => buttonDown = true;
        public static void ReleaseMouseButton() => buttonUp = true;
        // Called by the player loop at the end of each frame.
        public static void EndFrame() { keysDown.Clear(); buttonDown = buttonUp = false; }
    }
}
