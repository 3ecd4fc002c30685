// Stand-in for Unity's Input, Touch, KeyCode and TouchScreenKeyboard: input comes from the host's
// Input.SimulateKey / SimulateTouch calls, each applied to the next frame (not the real engine)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static List<KeyCode> pendingKeys = new List<KeyCode>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static List<Touch> pendingTouches = new List<Touch>();
        static Touch[] frameTouches = new Touch[0];
        static Dictionary<int, Vector2> lastTouchPos = new Dictionary<int, Vector2>();
        static bool mouseDown, mouseHeld, mouseUp;
        static Vector3 m_mousePosition;

        /// <summary>Host API: the key is down (GetKeyDown/GetKey) during the next frame and up (GetKeyUp) the frame after.</summary>
        public static void SimulateKey(KeyCode key) { pendingKeys.Add(key); }

        /// <summary>Host API: a finger at screen point (x, y) in the given phase during the next frame
        /// (finger 0 also drives the mouse: Began = button 0 down, Ended = button 0 up).</summary>
        public static void SimulateTouch(float x, float y, TouchPhase phase, int fingerId = 0)
        {
            Vector2 pos = new Vector2(x, y);
            Vector2 last;
            Touch t = new Touch();
            t.fingerId = fingerId;
            t.position = pos;
            t.rawPosition = pos;
            t.deltaPosition = phase != TouchPhase.Began && lastTouchPos.TryGetValue(fingerId, out last) ? pos - last : Vector2.zero;
            t.deltaTime = Time.frameStep;
            t.tapCount = 1;
            t.phase = phase;
            lastTouchPos[fingerId] = pos;
            pendingTouches.Add(t);
        }

        internal static void BeginFrame()
        {
            keysUp = keysHeld;
            keysHeld = new HashSet<KeyCode>(pendingKeys);
            keysDown = new HashSet<KeyCode>(pendingKeys);
            keysUp.ExceptWith(keysHeld);
            pendingKeys.Clear();

            frameTouches = pendingTouches.ToArray();
            pendingTouches.Clear();
            bool wasHeld = mouseHeld;
            mouseDown = mouseUp = false;
            foreach (Touch t in frameTouches)
            {
                if (t.fingerId != 0) continue;
                m_mousePosition = t.position;
                if (t.phase == TouchPhase.Began) { mouseDown = true; mouseHeld = true; }
                else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { mouseUp = wasHeld || mouseHeld; mouseHeld = false; }
            }
        }

        internal static void EndFrame() { }

        internal static void Reset()
        {
            pendingKeys.Clear();
            keysDown.Clear();
            keysHeld.Clear();
            keysUp.Clear();
            pendingTouches.Clear();
            frameTouches = new Touch[0];
            lastTouchPos.Clear();
            mouseDown = mouseHeld = mouseUp = false;
            m_mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>
        /// Only button 0 can report true here, and only from finger 0 touches fed in through
        /// SimulateTouch, while in Unity every button reflects the real mouse.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static Vector3 mousePosition { get { return m_mousePosition; } }

        public static int touchCount { get { return frameTouches.Length; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= frameTouches.Length) throw new ArgumentException("Index out of bounds.");
            return frameTouches[index];
        }

        /// <summary>
        /// Always 0 here for any name, unlike Unity, which returns the current value of a
        /// configured axis and throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
    }

    public enum TouchScreenKeyboardType
    {
        Default = 0,
        ASCIICapable = 1,
        NumbersAndPunctuation = 2,
        URL = 3,
        NumberPad = 4,
        PhonePad = 5,
        NamePhonePad = 6,
        EmailAddress = 7
    }

    public class TouchScreenKeyboard
    {
        static TouchScreenKeyboard current;

        public string text { get; set; }
        public bool active { get; set; }
        public bool done { get; private set; }

        TouchScreenKeyboard(string text) { this.text = text ?? ""; active = true; }

        /// <summary>
        /// Every argument except text is ignored here and no keyboard appears; the text is only
        /// written out through EngineHost, and done stays false, unlike Unity, where done becomes
        /// true once the user finishes input.
        /// </summary>
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            current = new TouchScreenKeyboard(text);
            EngineHost.Write("[Keyboard] Open \"" + text + "\"");
            return current;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }
}
