// Part of the Unity engine stand-in (see README.md): Input, fed by the Player through PlayerInput, and
// the on-screen keyboard that the Player's `type` answers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        private static Vector3 _mousePosition;
        private static bool _pressed;
        private static bool _wasPressed;
        private static bool _down;
        private static bool _up;
        private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        private static bool _taken;

        // A native dialog of the plug-in stand-in (stubs/Engine/Native) over the game: asked at the start
        // of each frame, it answers true while one is open, and the game then sees no touch and no key.
        internal static Func<bool> TakenByDialog;

        public static Vector3 mousePosition { get { return _mousePosition; } }

        // A phone: one touch while the finger (the Player's mouse) is down.
        public static int touchCount { get { return _pressed && !_taken ? 1 : 0; } }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && _pressed && !_taken;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _down && !_taken;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && _up && !_taken;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return !_taken && _keysDown.Contains(key);
        }

        internal static void SetMouse(float x, float y, bool pressed)
        {
            _mousePosition = new Vector3(x, y, 0f);
            _pressed = pressed;
        }

        internal static void PressKey(KeyCode key)
        {
            _keys.Add(key);
        }

        internal static void BeginFrame()
        {
            _down = _pressed && !_wasPressed;
            _up = !_pressed && _wasPressed;
            _wasPressed = _pressed;
            _keysDown.UnionWith(_keys);
            _keys.Clear();
            _taken = false;
            _taken = TakenByDialog != null && TakenByDialog();
        }

        internal static void EndFrame()
        {
            _keysDown.Clear();
        }
    }

    // What the Player does with the device: the finger, the back key and the on-screen keyboard.
    public static class PlayerInput
    {
        public static void SetMouse(float x, float y, bool pressed)
        {
            Input.SetMouse(x, y, pressed);
        }

        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        // Answers the open on-screen keyboard; false when none is open.
        public static bool Type(string text)
        {
            TouchScreenKeyboard keyboard = TouchScreenKeyboard.Current;
            if (keyboard == null || !keyboard.active)
            {
                return false;
            }
            keyboard.text = text;
            keyboard.done = true;
            keyboard.active = false;
            return true;
        }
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
        internal static TouchScreenKeyboard Current;

        public string text { get; set; }
        public bool done { get; internal set; }
        public bool active { get; set; }

        private TouchScreenKeyboard(string text)
        {
            this.text = text;
            active = true;
        }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
        {
            Console.WriteLine("[Keyboard] open: " + text);
            Current = new TouchScreenKeyboard(text);
            return Current;
        }
    }
}
