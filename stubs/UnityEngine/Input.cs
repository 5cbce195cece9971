// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode, written for this project from the calls its
// scripts make. The host sets the touches and keys of the coming frame; they last that one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only two of Unity's five phases; Stationary, Ended and Canceled never occur here.
    /// </summary>
    public enum TouchPhase
    {
        Began,
        Moved
    }

    public enum KeyCode
    {
        Escape
    }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static Touch[] s_touches = new Touch[0];
        private static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

        public static int touchCount => s_touches.Length;

        public static Touch[] touches => (Touch[])s_touches.Clone();

        public static Touch GetTouch(int index)
        {
            return s_touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return s_keys.Contains(key);
        }

        // Host side: the fingers on the screen during the coming frame.
        public static void SetTouches(params Touch[] touches)
        {
            s_touches = touches;
        }

        // Host side: a key held during the coming frame.
        public static void PressKey(KeyCode key)
        {
            s_keys.Add(key);
        }

        internal static void EndFrame()
        {
            s_touches = new Touch[0];
            s_keys.Clear();
        }
    }
}
