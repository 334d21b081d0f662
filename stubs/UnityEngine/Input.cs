// Stand-in for the Unity engine: Input, Time, Screen and their enums, fed by Engine's input queue.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27, Mouse0 = 323 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public struct Touch
    {
        public TouchPhase phase { get; internal set; }
        public Vector2 position { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static Vector2 guiMouse;

        /// <summary>Bottom-left origin, as in Unity.</summary>
        public static Vector3 mousePosition => new Vector3(guiMouse.x, Screen.height - guiMouse.y, 0);

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        /// <summary>Always empty: the host plays mouse input only.</summary>
        public static Touch[] touches => Array.Empty<Touch>();
    }

    public static class Time
    {
        /// <summary>Frames run since the last Engine.Reset; the first frame is 1.</summary>
        public static int frameCount => Engine.frameCount;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 480;
        public static int height { get; internal set; } = 800;

        /// <summary>Only stored: width and height do not change with it.</summary>
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }
}
