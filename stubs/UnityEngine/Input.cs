// Stand-in for the engine's Input and Time: keys come from the terminal (or a test) through one queue; time steps 1/60 s a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, Home, End, PageUp, PageDown,
        UpArrow, DownArrow, RightArrow, LeftArrow, KeypadEnter,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public static class Time
    {
        public static float timeScale = 1f;

        /// <summary>Scaled time since the start, in seconds.</summary>
        public static float time;

        /// <summary>
        /// This is fixed at a sixtieth of a second times timeScale, however long the real frame
        /// took; with timeScale 0.5 it gives about 0.0083 every frame. Unity measures each frame
        /// instead.
        /// </summary>
        public static float deltaTime
        {
            get { return timeScale / 60f; }
        }
    }

    /// <summary>
    /// A key is down in the frame it arrives in and counts as held for about a quarter second after: a terminal reports
    /// no key-up, and its auto-repeat keeps a held key held. A tap stays shorter than the leaderboard's 0.3 s before it
    /// scrolls on by itself. The virtual buttons and axes are a gamepad's, and there is none.
    /// </summary>
    public static class Input
    {
        private const int HeldFrames = 16;
        private static readonly Queue<(KeyCode[] keys, char ch)> queue = new Queue<(KeyCode[], char)>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> heldUntil = new Dictionary<KeyCode, int>();

        /// <summary>
        /// Holds at most one character per frame here, because NextFrame takes one queued entry per
        /// frame, while Unity gives every character typed during the frame.
        /// </summary>
        public static string inputString = string.Empty;

        public static bool anyKeyDown
        {
            get { return down.Count > 0; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return heldUntil.TryGetValue(key, out int until) && until >= Engine.frameCount;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return false;
        }

        public static bool GetButton(string buttonName)
        {
            return false;
        }

        /// <summary>
        /// Always 0 in this stub, even for axes that Unity's default input settings bind to the
        /// keyboard, such as the arrow keys for the horizontal axis.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        /// <summary>
        /// Always false in this stub: no mouse is read, while Unity reports whether the button went
        /// down in this frame.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        internal static void Enqueue(KeyCode[] keys, char ch)
        {
            lock (queue)
            {
                queue.Enqueue((keys, ch));
            }
        }

        internal static void Clear()
        {
            lock (queue)
            {
                queue.Clear();
            }
            down.Clear();
            heldUntil.Clear();
            inputString = string.Empty;
        }

        /// <summary>Takes one key from the queue for this frame.</summary>
        internal static void NextFrame()
        {
            down.Clear();
            inputString = string.Empty;
            lock (queue)
            {
                if (queue.Count == 0)
                {
                    return;
                }
                (KeyCode[] keys, char ch) = queue.Dequeue();
                foreach (KeyCode key in keys)
                {
                    down.Add(key);
                    heldUntil[key] = Engine.frameCount + HeldFrames;
                }
                if (ch != '\0')
                {
                    inputString = ch.ToString();
                }
            }
        }

        internal static KeyCode[] KeysOf(char ch)
        {
            char upper = char.ToUpperInvariant(ch);
            if (upper >= 'A' && upper <= 'Z')
            {
                return new[] { KeyCode.A + (upper - 'A') };
            }
            if (ch >= '0' && ch <= '9')
            {
                // A terminal does not tell the keypad's digits from the others.
                return new[] { KeyCode.Alpha0 + (ch - '0'), KeyCode.Keypad0 + (ch - '0') };
            }
            switch (ch)
            {
                case ' ': return new[] { KeyCode.Space };
                case '\r':
                case '\n': return new[] { KeyCode.Return };
                case '\b':
                case (char)127: return new[] { KeyCode.Backspace };
                case '\t': return new[] { KeyCode.Tab };
                case (char)27: return new[] { KeyCode.Escape };
                default: return new KeyCode[0];
            }
        }

        internal static void ReadTerminal()
        {
            if (Console.IsInputRedirected)
            {
                int read;
                while ((read = Console.In.Read()) >= 0)
                {
                    Enqueue(KeysOf((char)read), (char)read);
                }
                return;
            }
            while (true)
            {
                ConsoleKeyInfo info = Console.ReadKey(true);
                KeyCode key = KeyCode.None;
                switch (info.Key)
                {
                    case ConsoleKey.UpArrow: key = KeyCode.UpArrow; break;
                    case ConsoleKey.DownArrow: key = KeyCode.DownArrow; break;
                    case ConsoleKey.LeftArrow: key = KeyCode.LeftArrow; break;
                    case ConsoleKey.RightArrow: key = KeyCode.RightArrow; break;
                    case ConsoleKey.Home: key = KeyCode.Home; break;
                    case ConsoleKey.End: key = KeyCode.End; break;
                    case ConsoleKey.Delete: key = KeyCode.Delete; break;
                    case ConsoleKey.PageUp: key = KeyCode.PageUp; break;
                    case ConsoleKey.PageDown: key = KeyCode.PageDown; break;
                    case ConsoleKey.Escape: key = KeyCode.Escape; break;
                    case ConsoleKey.Enter: key = KeyCode.Return; break;
                    case ConsoleKey.Backspace: key = KeyCode.Backspace; break;
                    case ConsoleKey.Tab: key = KeyCode.Tab; break;
                }
                if (info.Key >= ConsoleKey.F1 && info.Key <= ConsoleKey.F12)
                {
                    key = KeyCode.F1 + (info.Key - ConsoleKey.F1);
                }
                if (info.Key >= ConsoleKey.NumPad0 && info.Key <= ConsoleKey.NumPad9)
                {
                    key = KeyCode.Keypad0 + (info.Key - ConsoleKey.NumPad0);
                }
                char ch = char.IsControl(info.KeyChar) ? '\0' : info.KeyChar;
                if (key != KeyCode.None)
                {
                    Enqueue(new[] { key }, key == KeyCode.Return ? '\n' : key == KeyCode.Backspace ? '\b' : ch);
                }
                else if (ch != '\0')
                {
                    Enqueue(KeysOf(ch), ch);
                }
            }
        }
    }
}
