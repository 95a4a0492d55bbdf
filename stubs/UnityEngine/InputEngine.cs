// Stand-in for the Unity engine: the driver's input injection (touches, mouse, keys) and its per-frame update, OnMouseDown.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Engine
    {
        enum InputKind { KeyDown, KeyUp, MouseDown, MouseMove, MouseUp, TouchDown, TouchMove, TouchUp }

        struct InputEvent
        {
            public InputKind kind;
            public int id; // key, mouse button or finger
            public Vector2 position;
        }

        // Injected events wait here; each frame takes them in order until one would change a key, button or
        // finger a second time in that frame, so a press and its release land in different frames.
        static readonly List<InputEvent> inputQueue = new List<InputEvent>();

        internal static readonly List<Touch> inputTouches = new List<Touch>();
        internal static Vector3 inputMousePosition;
        internal static readonly HashSet<KeyCode> inputKeysHeld = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> inputKeysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> inputKeysUp = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseHeld = new HashSet<int>();
        static readonly HashSet<int> mouseDown = new HashSet<int>();
        static readonly HashSet<int> mouseUp = new HashSet<int>();
        static readonly Dictionary<int, float> touchLastChange = new Dictionary<int, float>();
        // Touches also drive mouse button 0, as on a phone.
        static bool touchPressed, touchPressedDown, touchPressedUp;

        public static void TouchDown(int fingerId, float x, float y) { Enqueue(InputKind.TouchDown, fingerId, x, y); }
        public static void TouchMove(int fingerId, float x, float y) { Enqueue(InputKind.TouchMove, fingerId, x, y); }
        public static void TouchUp(int fingerId) { Enqueue(InputKind.TouchUp, fingerId, 0f, 0f); }
        public static void MouseDown(int button, float x, float y) { Enqueue(InputKind.MouseDown, button, x, y); }
        public static void MouseMove(float x, float y) { Enqueue(InputKind.MouseMove, 0, x, y); }
        public static void MouseUp(int button) { Enqueue(InputKind.MouseUp, button, 0f, 0f); }
        public static void KeyDown(KeyCode key) { Enqueue(InputKind.KeyDown, (int)key, 0f, 0f); }
        public static void KeyUp(KeyCode key) { Enqueue(InputKind.KeyUp, (int)key, 0f, 0f); }
        /// <summary>Presses the key for one frame: down in the next frame, released in the one after.</summary>
        public static void PressKey(KeyCode key) { KeyDown(key); KeyUp(key); }

        static void Enqueue(InputKind kind, int id, float x, float y)
        {
            inputQueue.Add(new InputEvent { kind = kind, id = id, position = new Vector2(x, y) });
        }

        internal static bool MouseHeld(int button) { return mouseHeld.Contains(button) || (button == 0 && touchPressed); }
        internal static bool MouseWentDown(int button) { return mouseDown.Contains(button) || (button == 0 && touchPressedDown); }
        internal static bool MouseWentUp(int button) { return mouseUp.Contains(button) || (button == 0 && touchPressedUp); }

        static int FindTouch(int fingerId)
        {
            for (int i = 0; i < inputTouches.Count; i++) if (inputTouches[i].m_FingerId == fingerId) return i;
            return -1;
        }

        static partial void InputBeginFrame()
        {
            float now = Time.realtimeSinceStartup;
            for (int i = 0; i < inputTouches.Count; i++)
            {
                Touch t = inputTouches[i];
                t.m_Phase = TouchPhase.Stationary;
                t.m_PositionDelta = Vector2.zero;
                inputTouches[i] = t;
            }

            HashSet<int> keysChanged = new HashSet<int>();
            HashSet<int> buttonsChanged = new HashSet<int>();
            HashSet<int> fingersChanged = new HashSet<int>();
            int taken = 0;
            for (; taken < inputQueue.Count; taken++)
            {
                InputEvent e = inputQueue[taken];
                if (!ApplyInput(e, now, keysChanged, buttonsChanged, fingersChanged)) break;
            }
            inputQueue.RemoveRange(0, taken);

            if (inputTouches.Count > 0) inputMousePosition = inputTouches[0].m_Position;
            bool pressed = false;
            foreach (Touch t in inputTouches) if (t.m_Phase != TouchPhase.Ended && t.m_Phase != TouchPhase.Canceled) pressed = true;
            touchPressedDown = pressed && !touchPressed;
            touchPressedUp = !pressed && touchPressed;
            touchPressed = pressed;

            if (MouseWentDown(0)) SendMouseDown();
        }

        // Applies one event; false when it must wait for the next frame.
        static bool ApplyInput(InputEvent e, float now, HashSet<int> keysChanged, HashSet<int> buttonsChanged, HashSet<int> fingersChanged)
        {
            switch (e.kind)
            {
                case InputKind.KeyDown:
                case InputKind.KeyUp:
                {
                    if (keysChanged.Contains(e.id)) return false;
                    keysChanged.Add(e.id);
                    KeyCode k = (KeyCode)e.id;
                    if (e.kind == InputKind.KeyDown) { if (inputKeysHeld.Add(k)) inputKeysDown.Add(k); }
                    else if (inputKeysHeld.Remove(k)) inputKeysUp.Add(k);
                    return true;
                }
                case InputKind.MouseDown:
                case InputKind.MouseUp:
                {
                    if (buttonsChanged.Contains(e.id)) return false;
                    buttonsChanged.Add(e.id);
                    if (e.kind == InputKind.MouseDown)
                    {
                        inputMousePosition = e.position;
                        if (mouseHeld.Add(e.id)) mouseDown.Add(e.id);
                    }
                    else if (mouseHeld.Remove(e.id)) mouseUp.Add(e.id);
                    return true;
                }
                case InputKind.MouseMove:
                    if (buttonsChanged.Count > 0) return false;
                    inputMousePosition = e.position;
                    return true;
                case InputKind.TouchDown:
                {
                    if (fingersChanged.Contains(e.id)) return false;
                    if (FindTouch(e.id) >= 0) return true; // already down
                    fingersChanged.Add(e.id);
                    Touch t = new Touch();
                    t.m_FingerId = e.id;
                    t.m_Position = e.position;
                    // This is always 1 here, while Unity counts quick repeated taps at the same
                    // spot.
                    t.m_TapCount = 1;
                    t.m_Phase = TouchPhase.Began;
                    inputTouches.Add(t);
                    touchLastChange[e.id] = now;
                    return true;
                }
                case InputKind.TouchMove:
                {
                    int i = FindTouch(e.id);
                    if (i < 0) return true;
                    Touch t = inputTouches[i];
                    if (t.m_Phase != TouchPhase.Stationary && t.m_Phase != TouchPhase.Moved) return false;
                    fingersChanged.Add(e.id);
                    t.m_PositionDelta += e.position - t.m_Position;
                    t.m_Position = e.position;
                    t.m_Phase = TouchPhase.Moved;
                    float last;
                    t.m_TimeDelta = touchLastChange.TryGetValue(e.id, out last) ? now - last : 0f;
                    touchLastChange[e.id] = now;
                    inputTouches[i] = t;
                    return true;
                }
                case InputKind.TouchUp:
                {
                    if (fingersChanged.Contains(e.id)) return false;
                    int i = FindTouch(e.id);
                    if (i < 0) return true;
                    fingersChanged.Add(e.id);
                    Touch t = inputTouches[i];
                    // Touches here only ever finish as Ended, and nothing sets Canceled, which
                    // Unity uses when the system stops tracking a finger.
                    t.m_Phase = TouchPhase.Ended;
                    float last;
                    t.m_TimeDelta = touchLastChange.TryGetValue(e.id, out last) ? now - last : 0f;
                    touchLastChange[e.id] = now;
                    inputTouches[i] = t;
                    return true;
                }
            }
            return true;
        }

        // OnMouseDown goes to the object whose collider is under the pointer, seen from the main camera.
        static void SendMouseDown()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            RaycastHit hit;
            Ray ray = cam.ScreenPointToRay(inputMousePosition);
            // Only OnMouseDown is sent, and only for button 0 or a touch, while Unity also sends
            // OnMouseUp, OnMouseDrag, OnMouseEnter, OnMouseOver and OnMouseExit.
            if (Physics.Raycast(ray, out hit, cam.farClipPlane, cam.cullingMask & Physics.DefaultRaycastLayers))
                hit.collider.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        }

        static partial void InputEndFrame()
        {
            inputKeysDown.Clear();
            inputKeysUp.Clear();
            mouseDown.Clear();
            mouseUp.Clear();
            touchPressedDown = false;
            touchPressedUp = false;
            for (int i = inputTouches.Count - 1; i >= 0; i--)
            {
                TouchPhase p = inputTouches[i].m_Phase;
                if (p == TouchPhase.Ended || p == TouchPhase.Canceled)
                {
                    touchLastChange.Remove(inputTouches[i].m_FingerId);
                    inputTouches.RemoveAt(i);
                }
            }
        }

        static partial void ResetInput()
        {
            inputQueue.Clear();
            inputTouches.Clear();
            inputMousePosition = Vector3.zero;
            inputKeysHeld.Clear();
            inputKeysDown.Clear();
            inputKeysUp.Clear();
            mouseHeld.Clear();
            mouseDown.Clear();
            mouseUp.Clear();
            touchLastChange.Clear();
            touchPressed = touchPressedDown = touchPressedUp = false;
        }
    }
}
