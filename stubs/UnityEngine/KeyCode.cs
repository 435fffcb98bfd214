// Stand-in for UnityEngine.KeyCode and Input (Unity engine): keys come from the host (EngineLoop.Press/Hold/Scroll).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        /// <summary>
        /// Members are numbered from zero in order here, whereas Unity's values follow character
        /// codes, so casting a key to int gives different numbers.
        /// </summary>
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        internal static float scroll, pendingScroll;

        internal static void NextFrame()
        {
            down.Clear(); down.UnionWith(pressed); pressed.Clear();
            scroll = pendingScroll; pendingScroll = 0f;
        }
        internal static void Reset() { held.Clear(); down.Clear(); pressed.Clear(); scroll = pendingScroll = 0f; }

        public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static Vector2 mouseScrollDelta { get { return new Vector2(0f, scroll); } }
    }
}
