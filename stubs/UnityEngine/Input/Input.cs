// Stand-in for Unity's UnityEngine.Input (engine not rebuilt): no device; a test sets the state through the stand-in-only Set* methods below (the first touch also drives the mouse), and "Down"/"Up" hold until the end of the frame that follows the change.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // State of one key or mouse button and the frame its last change belongs to.
        struct ButtonState
        {
            public bool pressed;
            public int changeFrame;
        }

        static readonly Dictionary<KeyCode, ButtonState> s_Keys = new Dictionary<KeyCode, ButtonState>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static Touch[] s_Touches = new Touch[0];
        static Vector3 s_MousePosition;

        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])s_Touches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length)
                throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            ButtonState state;
            return s_Keys.TryGetValue(key, out state) && state.pressed;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            ButtonState state;
            return s_Keys.TryGetValue(key, out state) && state.pressed && IsChangeFrame(state);
        }

        static bool GetKeyUp(KeyCode key)
        {
            ButtonState state;
            return s_Keys.TryGetValue(key, out state) && !state.pressed && IsChangeFrame(state);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(MouseKey(button));
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(MouseKey(button));
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(MouseKey(button));
        }

        public static bool anyKey
        {
            get
            {
                foreach (ButtonState state in s_Keys.Values)
                    if (state.pressed)
                        return true;
                return false;
            }
        }

        public static bool anyKeyDown
        {
            get
            {
                foreach (ButtonState state in s_Keys.Values)
                    if (state.pressed && IsChangeFrame(state))
                        return true;
                return false;
            }
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        // ---- Stand-in only: how a test gives input ----

        // Presses (true) or releases (false) a key; GetKeyDown/GetKeyUp answer true until the end of
        // the frame that follows the change.
        public static void SetKey(KeyCode key, bool pressed)
        {
            ButtonState state;
            s_Keys.TryGetValue(key, out state);
            if (state.pressed == pressed)
                return;
            state.pressed = pressed;
            state.changeFrame = Time.frameCount;
            s_Keys[key] = state;
        }

        // Mouse button 0 (left), 1 (right), 2 (middle); same frame rule as SetKey.
        public static void SetMouseButton(int button, bool pressed)
        {
            SetKey(MouseKey(button), pressed);
        }

        // A pointer is a place on the screen: it has no depth (z 0).
        public static void SetMousePosition(Vector3 position)
        {
            s_MousePosition = new Vector3(position.x, position.y, 0f);
        }

        // Replaces the touches the screen holds now (none when called without arguments). The first also
        // drives the mouse, as Unity's player on a phone does (simulateMouseWithTouches): its place, and
        // button 0 held until it ends.
        public static void SetTouches(params Touch[] touches)
        {
            s_Touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
            if (s_Touches.Length == 0)
                return;
            SetMousePosition(s_Touches[0].position);
            SetMouseButton(0, s_Touches[0].phase < TouchPhase.Ended);
        }

        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        // Releases every key and button, clears touches and axes, puts the mouse at (0,0,0), without
        // any Down/Up.
        public static void ResetStandIn()
        {
            s_Keys.Clear();
            s_Axes.Clear();
            s_Touches = new Touch[0];
            s_MousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }

        static KeyCode MouseKey(int button)
        {
            return KeyCode.Mouse0 + button;
        }

        // Time.frameCount moves on when a frame starts, so a change made between frames (as a test
        // does) is seen by direct calls before the next frame and during that next frame; after it,
        // Down/Up are false again.
        static bool IsChangeFrame(ButtonState state)
        {
            int frame = Time.frameCount;
            return frame == state.changeFrame || frame == state.changeFrame + 1;
        }
    }
}
