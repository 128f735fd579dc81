// Stand-in for the Unity engine: Input, read from a queue that the host fills (one queued item a frame).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Queue<object> Queue = new Queue<object>();
        private static readonly Dictionary<string, KeyCode> KeyNames = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
        {
            { "up", KeyCode.UpArrow },
            { "down", KeyCode.DownArrow },
            { "left", KeyCode.LeftArrow },
            { "right", KeyCode.RightArrow },
            { "enter", KeyCode.KeypadEnter },
            { "page up", KeyCode.PageUp },
            { "page down", KeyCode.PageDown },
            { "left shift", KeyCode.LeftShift },
            { "right shift", KeyCode.RightShift },
            { "left ctrl", KeyCode.LeftControl },
            { "right ctrl", KeyCode.RightControl },
            { "left alt", KeyCode.LeftAlt },
            { "right alt", KeyCode.RightAlt },
        };

        private static KeyCode _down = KeyCode.None;
        private static KeyCode _up = KeyCode.None;
        private static string _text = string.Empty;

        /// <summary>Queues a key press: the key is down (and held) in the frame that takes it, and up in the next one.</summary>
        public static void QueueKey(KeyCode key)
        {
            Queue.Enqueue(key);
        }

        /// <summary>Queues typed text: it is Input.inputString in the frame that takes it.</summary>
        public static void QueueText(string text)
        {
            Queue.Enqueue(text ?? string.Empty);
        }

        internal static void NextFrame()
        {
            _up = _down;
            _down = KeyCode.None;
            _text = string.Empty;
            if (Queue.Count == 0)
            {
                return;
            }
            // Only one queued item is taken each frame, so two keys are never down together and a
            // modifier can't be held with another key, unlike Unity, where a held key stays down
            // across frames.
            object item = Queue.Dequeue();
            if (item is KeyCode key)
            {
                _down = key;
                if (key == KeyCode.Return || key == KeyCode.KeypadEnter)
                {
                    _text = "\n";
                }
                else if (key == KeyCode.Backspace)
                {
                    _text = "\b";
                }
            }
            else
            {
                _text = (string)item;
            }
        }

        internal static void Reset()
        {
            Queue.Clear();
            _down = KeyCode.None;
            _up = KeyCode.None;
            _text = string.Empty;
        }

        public static bool anyKey => _down != KeyCode.None || _text.Length > 0;

        public static bool anyKeyDown => _down != KeyCode.None || _text.Length > 0;

        public static string inputString => _text;

        /// <summary>
        /// Always the origin in this stub; Unity gives the pointer's position in screen pixels.
        /// </summary>
        public static Vector3 mousePosition => Vector3.zero;

        public static bool GetKey(KeyCode key)
        {
            return key != KeyCode.None && _down == key;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && _down == key;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return key != KeyCode.None && _up == key;
        }

        public static bool GetKey(string name)
        {
            return GetKey(KeyFromName(name));
        }

        public static bool GetKeyDown(string name)
        {
            return GetKeyDown(KeyFromName(name));
        }

        public static bool GetKeyUp(string name)
        {
            return GetKeyUp(KeyFromName(name));
        }

        /// <summary>The engine's key names: "a", "1", "[1]", "up", "return", "escape", "f1", "page up", ...</summary>
        private static KeyCode KeyFromName(string name)
        {
            if (KeyNames.TryGetValue(name, out KeyCode named))
            {
                return named;
            }
            if (name.Length == 1 && char.IsDigit(name[0]))
            {
                return KeyCode.Alpha0 + (name[0] - '0');
            }
            if (name.Length == 3 && name[0] == '[' && char.IsDigit(name[1]) && name[2] == ']')
            {
                return KeyCode.Keypad0 + (name[1] - '0');
            }
            // Enum.TryParse also takes any KeyCode member name and numeric strings, so some names
            // resolve here that Unity rejects with its unknown-key exception.
            if (Enum.TryParse(name, true, out KeyCode key))
            {
                return key;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
