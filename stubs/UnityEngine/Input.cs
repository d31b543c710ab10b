// Stand-in for Unity's input (UnityEngine.Input, KeyCode) and the Input System's PlayerInput
// (UnityEngine.InputSystem). The device is the set of tokens the start program holds each frame:
// PlayerInput action names (a gamepad: "A" is also JoystickButton0), KeyCode names, and
// MouseX=v / MouseY=v for mouse motion.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityStub;

namespace UnityEngine
{
    /// <summary>
    /// Only a subset of Unity's key codes, numbered from zero in the order listed, so their integer
    /// values differ from Unity's, where A is 97.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Print,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0, Mouse1,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
        Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
    }

    public static class Input
    {
        /// <summary>The gamepad's actions and the joystick button each one also presses.</summary>
        static readonly Dictionary<string, int> actions = new Dictionary<string, int>
        {
            { "Dup", -1 }, { "Ddown", -1 }, { "Dleft", -1 }, { "Dright", -1 },
            { "A", 0 }, { "B", 1 }, { "X", 2 }, { "Y", 3 }, { "LB", 4 }, { "RB", 5 }, { "ST", 7 },
        };

        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        static HashSet<string> held = new HashSet<string>();
        static HashSet<string> lastHeld = new HashSet<string>();
        static float mouseX, mouseY;
        static int resetFrame = -1;

        internal static void Clear()
        {
            keys.Clear();
            lastKeys.Clear();
            held.Clear();
            lastHeld.Clear();
            resetFrame = -1;
        }

        /// <summary>True for a token the device stand-in understands.</summary>
        public static bool IsToken(string token) =>
            actions.ContainsKey(token) || token.StartsWith("MouseX=") || token.StartsWith("MouseY=")
            || Enum.TryParse(token, true, out KeyCode _);

        internal static void BeginFrame(IEnumerable<string> tokens)
        {
            var nowKeys = new HashSet<KeyCode>();
            var nowHeld = new HashSet<string>();
            float mx = 0, my = 0;
            foreach (string token in tokens)
            {
                if (!IsToken(token)) throw new ArgumentException("unknown input token: " + token);
                if (actions.TryGetValue(token, out int button))
                {
                    nowHeld.Add(token);
                    if (button >= 0)
                    {
                        nowKeys.Add(KeyCode.JoystickButton0 + button);
                        nowKeys.Add(KeyCode.Joystick1Button0 + button);
                    }
                }
                else if (token.StartsWith("MouseX=")) mx = float.Parse(token.Substring(7), CultureInfo.InvariantCulture);
                else if (token.StartsWith("MouseY=")) my = float.Parse(token.Substring(7), CultureInfo.InvariantCulture);
                else nowKeys.Add(Enum.Parse<KeyCode>(token, true));
            }
            lastKeys = keys;
            keys = nowKeys;
            lastHeld = held;
            held = nowHeld;
            mouseX = mx;
            mouseY = my;
            foreach (string action in actions.Keys)
            {
                bool down = held.Contains(action), was = lastHeld.Contains(action);
                if (down != was) Dispatch(action, down);
            }
        }

        static void Dispatch(string action, bool performed)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var input in go.GetComponents<InputSystem.PlayerInput>())
                        if (input.enabled) input.Invoke(action, performed);
        }

        static bool Reset => resetFrame == Engine.Frame;

        public static bool GetKey(KeyCode key) => !Reset && keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => !Reset && keys.Contains(key) && !lastKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !Reset && !keys.Contains(key) && lastKeys.Contains(key);
        public static bool GetKey(string name) => GetKey(KeyOf(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyOf(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyOf(name));
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        /// <summary>Unity's key names: "a", "left", "return", "f1", ...</summary>
        static KeyCode KeyOf(string name)
        {
            switch (name)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
            }
            if (Enum.TryParse(name, true, out KeyCode key)) return key;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        /// <summary>Keyboard axes as Unity's default input settings define them; no smoothing.</summary>
        public static float GetAxisRaw(string axisName)
        {
            if (Reset) return 0;
            switch (axisName)
            {
                case "Horizontal": return Axis(KeyCode.LeftArrow, KeyCode.A, KeyCode.RightArrow, KeyCode.D);
                case "Vertical": return Axis(KeyCode.DownArrow, KeyCode.S, KeyCode.UpArrow, KeyCode.W);
                case "Mouse X": return mouseX;
                case "Mouse Y": return mouseY;
            }
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        /// <summary>
        /// Returns the raw value, unlike Unity, which smooths keyboard axes toward -1, 0 or 1 by
        /// the axis's gravity and sensitivity settings.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        static float Axis(KeyCode neg1, KeyCode neg2, KeyCode pos1, KeyCode pos2)
        {
            float v = 0;
            if (keys.Contains(neg1) || keys.Contains(neg2)) v -= 1;
            if (keys.Contains(pos1) || keys.Contains(pos2)) v += 1;
            return v;
        }

        /// <summary>All keys and axes read as released for the rest of this frame.</summary>
        public static void ResetInputAxes() => resetFrame = Engine.Frame;
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public struct CallbackContext
        {
            public bool performed { get; internal set; }
        }
    }

    /// <summary>Calls the handlers bound to each action, as "Invoke Unity Events" does: performed on
    /// press, canceled on release.</summary>
    public class PlayerInput : MonoBehaviour
    {
        readonly Dictionary<string, List<Action<InputAction.CallbackContext>>> events =
            new Dictionary<string, List<Action<InputAction.CallbackContext>>>();

        /// <summary>Binds a handler to an action, as the editor's event list does.</summary>
        public void Bind(string action, Action<InputAction.CallbackContext> handler)
        {
            if (!events.TryGetValue(action, out var list)) events[action] = list = new List<Action<InputAction.CallbackContext>>();
            list.Add(handler);
        }

        /// <summary>
        /// Each handler is called once per change, with performed true on press and false on
        /// release. Unity's PlayerInput in Invoke Unity Events mode also calls handlers for the
        /// started phase, so there a press reaches a handler more than once.
        /// </summary>
        internal void Invoke(string action, bool performed)
        {
            if (!events.TryGetValue(action, out var list)) return;
            var context = new InputAction.CallbackContext { performed = performed };
            foreach (var handler in list) handler(context);
        }
    }
}
