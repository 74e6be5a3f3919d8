// Stand-in for the engine's Input: a touch screen with no keyboard; it reports what the host injects, one frame at a time.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly List<Touch> _touches = new List<Touch>();
        static bool _down;
        static bool _held;
        static bool _up;

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static DeviceOrientation deviceOrientation => DeviceOrientation.LandscapeLeft;
        public static int touchCount => _touches.Count;
        public static Touch[] touches => _touches.ToArray();

        public static Touch GetTouch(int index) => _touches[index];

        /// <summary>Button 0 is the finger on the screen; there is no other button.</summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && _down;
        public static bool GetMouseButton(int button) => button == 0 && _held;
        public static bool GetMouseButtonUp(int button) => button == 0 && _up;

        /// <summary>The device has no keyboard.</summary>
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;

        /// <summary>Sets what this frame reports: the finger at a screen position, in the given phase, or no finger.</summary>
        internal static void SetFrame(TouchPhase? phase, Vector2 position)
        {
            _touches.Clear();
            _down = phase == TouchPhase.Began;
            _held = phase == TouchPhase.Began || phase == TouchPhase.Moved || phase == TouchPhase.Stationary;
            _up = phase == TouchPhase.Ended;
            if (phase == null)
            {
                return;
            }
            mousePosition = new Vector3(position.x, position.y, 0f);
            _touches.Add(new Touch { fingerId = 0, phase = phase.Value, position = position });
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public enum DeviceOrientation
    {
        Unknown = 0,
        LandscapeLeft = 3,
    }

    public enum KeyCode
    {
        A = 97,
        C = 99,
        K = 107,
        L = 108,
        O = 111,
        P = 112,
        U = 117,
        V = 118,
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
    }
}
