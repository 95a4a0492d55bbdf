// Stand-in for the Unity engine: Input (touches, mouse, keys), read from the state the driver injects (InputEngine.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        internal int m_FingerId;
        internal Vector2 m_Position;
        internal Vector2 m_PositionDelta;
        internal float m_TimeDelta;
        internal int m_TapCount;
        internal TouchPhase m_Phase;

        public int fingerId { get { return m_FingerId; } }
        public Vector2 position { get { return m_Position; } }
        public Vector2 deltaPosition { get { return m_PositionDelta; } }
        public float deltaTime { get { return m_TimeDelta; } }
        public int tapCount { get { return m_TapCount; } }
        public TouchPhase phase { get { return m_Phase; } }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        CapsLock = 301, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        public static int touchCount { get { return Engine.inputTouches.Count; } }
        public static Touch GetTouch(int index) { return Engine.inputTouches[index]; }
        public static Touch[] touches { get { return Engine.inputTouches.ToArray(); } }

        public static Vector3 mousePosition { get { return Engine.inputMousePosition; } }
        public static bool GetMouseButton(int button) { return Engine.MouseHeld(button); }
        public static bool GetMouseButtonDown(int button) { return Engine.MouseWentDown(button); }
        public static bool GetMouseButtonUp(int button) { return Engine.MouseWentUp(button); }

        public static bool GetKey(KeyCode key) { return Engine.inputKeysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.inputKeysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Engine.inputKeysUp.Contains(key); }

        // "Horizontal" and "Vertical" from the arrow keys and A/D, W/S: -1, 0 or 1.
        public static float GetAxisRaw(string axisName)
        {
            // Only these two axes exist here, with fixed keys, while Unity reads axes and their
            // bindings, including joysticks, from the project's Input Manager settings.
            switch (axisName)
            {
                case "Horizontal": return Axis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
                case "Vertical": return Axis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
            }
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        static float Axis(KeyCode neg1, KeyCode neg2, KeyCode pos1, KeyCode pos2)
        {
            float v = 0f;
            if (GetKey(neg1) || GetKey(neg2)) v -= 1f;
            if (GetKey(pos1) || GetKey(pos2)) v += 1f;
            return v;
        }
    }
}
