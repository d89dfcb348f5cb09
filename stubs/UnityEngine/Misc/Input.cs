// Stand-in for Unity's UnityEngine.Input and KeyCode (keyboard state): not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keyboard keys (the values Unity gives them).
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Z = 122,
        RightArrow = 275,
        LeftArrow = 276,
    }

    /// <summary>
    /// Key states, set by the host between frames.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Released = new HashSet<KeyCode>();

        /// <summary>
        /// True while the key is held down.
        /// </summary>
        public static bool GetKey(KeyCode key)
        {
            return Held.Contains(key);
        }

        /// <summary>
        /// True during the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Pressed.Contains(key);
        }

        /// <summary>
        /// True during the frame the key went up.
        /// </summary>
        public static bool GetKeyUp(KeyCode key)
        {
            return Released.Contains(key);
        }

        /// <summary>
        /// Presses or releases a key; the next frame sees the change.
        /// </summary>
        internal static void SetKey(KeyCode key, bool down)
        {
            if (down && Held.Add(key))
            {
                Pressed.Add(key);
            }
            else if (!down && Held.Remove(key))
            {
                Released.Add(key);
            }
        }

        /// <summary>
        /// Ends the frame: keys pressed or released before it are no longer "this frame".
        /// </summary>
        internal static void EndFrame()
        {
            Pressed.Clear();
            Released.Clear();
        }

        /// <summary>
        /// Releases every key.
        /// </summary>
        internal static void Reset()
        {
            Held.Clear();
            Pressed.Clear();
            Released.Clear();
        }
    }
}
