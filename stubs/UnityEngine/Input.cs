// Stand-in for the Unity engine's input: Fire1 held at a point, a key down for one frame, one
// touch for one frame. The host feeds it in screen pixels from the top-left; the scripts read the
// engine's bottom-left origin.
namespace UnityEngine
{
    public static class Input
    {
        private static bool fire1;
        private static Vector3 mouse;
        private static KeyCode keyDown;
        private static Touch[] touchList = new Touch[0];

        public static bool GetButton(string buttonName) { return buttonName == "Fire1" && fire1; }
        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static Touch[] touches { get { return touchList; } }

        /// <summary>Holds Fire1 at a screen point (pixels from the top-left) until Release.</summary>
        public static void Hold(float x, float y)
        {
            fire1 = true;
            mouse = new Vector3(x, Screen.height - y, 0);
        }

        public static void Release() { fire1 = false; }

        public static void PressKey(KeyCode key) { keyDown = key; }

        /// <summary>One touch for the next frame, at a screen point and moved by (dx, dy), both from the top-left.</summary>
        public static void SetTouch(TouchPhase phase, float x, float y, float dx, float dy, int taps)
        {
            mouse = new Vector3(x, Screen.height - y, 0);
            touchList = new[] { new Touch { phase = phase, position = new Vector2(x, Screen.height - y), deltaPosition = new Vector2(dx, -dy), deltaTime = Time.deltaTime, tapCount = taps } };
        }

        internal static void EndFrame()
        {
            keyDown = KeyCode.None;
            touchList = new Touch[0];
        }

        internal static void Reset()
        {
            EndFrame();
            fire1 = false;
            mouse = Vector3.zero;
        }
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
        public float deltaTime;
        public int tapCount;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return }
}
