// Stand-in for Unity's Input and KeyCode: only the members the project calls, plus the setters a
// host uses to deliver the keyboard, gamepad and mouse.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The keys the project names.
    /// </summary>
    public enum KeyCode
    {
        A,
        D,
        F,
        S,
        V,
        W,
        X,
        Tab,
        Escape,
        LeftControl,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
        BackQuote
    }

    /// <summary>
    /// Keys go by Unity's names ("a", "space", "return", "left ctrl", "`"); "down" is true in the
    /// one frame after a key or mouse button was pressed.
    /// </summary>
    public static class Input
    {
        private static HashSet<string> heldKeys = new HashSet<string>();
        private static HashSet<string> downKeys = new HashSet<string>();
        private static HashSet<string> heldButtons = new HashSet<string>();
        private static Dictionary<string, float> axes = new Dictionary<string, float>();
        private static bool[] heldMouseButtons = new bool[3];
        private static bool[] downMouseButtons = new bool[3];

        public static Vector3 mousePosition { get; set; }

        private static string keyName(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.LeftControl:
                    return "left ctrl";
                case KeyCode.BackQuote:
                    return "`";
                default:
                    return key.ToString().Replace("Arrow", "").ToLowerInvariant();
            }
        }

        public static bool GetKey(KeyCode key) { return heldKeys.Contains(keyName(key)); }
        /// <summary>
        /// An unknown key name gives false in this stub, whereas Unity throws an ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string name) { return downKeys.Contains(name); }
        public static bool GetKeyDown(KeyCode key) { return downKeys.Contains(keyName(key)); }
        public static bool GetButton(string buttonName) { return heldButtons.Contains(buttonName); }
        public static bool GetMouseButton(int button) { return heldMouseButtons[button]; }
        public static bool GetMouseButtonDown(int button) { return downMouseButtons[button]; }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis never set gives 0 here, unlike Unity, which throws for an axis not defined
            // in its input settings; the set value is returned as is, with no smoothing.
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static void SetKey(string name, bool pressed)
        {
            if (!pressed)
                heldKeys.Remove(name);
            else if (heldKeys.Add(name))
                downKeys.Add(name);
        }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed)
                heldButtons.Add(buttonName);
            else
                heldButtons.Remove(buttonName);
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            downMouseButtons[button] |= pressed && !heldMouseButtons[button];
            heldMouseButtons[button] = pressed;
        }

        internal static void EndFrame()
        {
            downKeys.Clear();
            Array.Clear(downMouseButtons);
        }

        internal static void Reset()
        {
            EndFrame();
            heldKeys.Clear();
            heldButtons.Clear();
            axes.Clear();
            Array.Clear(heldMouseButtons);
            mousePosition = Vector3.zero;
        }
    }
}
