// Part of the plain stand-in for the Unity engine: Input (touches and mouse, set by the host per frame).
namespace UnityEngine
{
    /// <summary>
    /// Touch and mouse state come from host calls, not a device, and each value queued for a frame
    /// is shown for that frame only.
    /// </summary>
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }

        public Touch(Vector2 position, TouchPhase phase, int fingerId = 0, Vector2 deltaPosition = default(Vector2))
        {
            this.position = position;
            this.phase = phase;
            this.fingerId = fingerId;
            this.deltaPosition = deltaPosition;
            deltaTime = 0f;
            tapCount = 1;
        }
    }

    public static class Input
    {
        static Touch[] pendingTouches = new Touch[0];
        static Touch[] currentTouches = new Touch[0];
        static readonly bool[] held = new bool[3];
        static readonly bool[] pendingHeld = new bool[3];
        static readonly bool[] down = new bool[3];
        static readonly bool[] up = new bool[3];
        static Vector3 mouse;

        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }

        public static int touchCount { get { return currentTouches.Length; } }

        public static Touch GetTouch(int index) { return currentTouches[index]; }

        /// <summary>
        /// Always true here; Unity reports whether the device running the player supports touch.
        /// </summary>
        public static bool touchSupported { get { return true; } }

        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition { get { return mouse; } }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && held[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && down[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && up[button]; }

        // ---- host side ----

        internal static void SetTouches(Touch[] touches) { pendingTouches = touches ?? new Touch[0]; }

        static readonly bool[] tapped = new bool[3];

        internal static void SetMouse(Vector3 position, int button, bool isDown)
        {
            mouse = position;
            if (button >= 0 && button < 3) pendingHeld[button] = isDown;
        }

        // A press and release within the next frame (a click).
        internal static void Tap(Vector3 position, int button)
        {
            mouse = position;
            tapped[button] = true;
        }

        internal static void BeginFrame()
        {
            currentTouches = pendingTouches;
            pendingTouches = new Touch[0];
            for (int i = 0; i < 3; i++)
            {
                // A tap sets down but not held, so GetMouseButton stays false in that frame,
                // unlike Unity.
                down[i] = (pendingHeld[i] && !held[i]) || tapped[i];
                tapped[i] = false;
                up[i] = !pendingHeld[i] && held[i];
                held[i] = pendingHeld[i];
            }
        }

        internal static void EndFrame()
        {
            currentTouches = new Touch[0];
            for (int i = 0; i < 3; i++) { down[i] = false; up[i] = false; }
        }

        internal static void Reset()
        {
            pendingTouches = new Touch[0];
            currentTouches = new Touch[0];
            for (int i = 0; i < 3; i++) { held[i] = pendingHeld[i] = down[i] = up[i] = tapped[i] = false; }
            mouse = Vector3.zero;
        }
    }
}
