// Stand-in for the Steamworks.NET API: the client's start and stop, the callback pump, Callback<T> and CallResult<T>.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamAPI
    {
        /// <summary>Set by the start (--steam): whether a Steam client runs beside the game.</summary>
        public static bool ClientRunning;

        /// <summary>Set by the start (--persona): the local user's persona name.</summary>
        public static string PersonaName = "Player";

        internal static bool IsRunning;

        /// <summary>Frames a call result takes to come back, as over a network: about 0.1 s.</summary>
        private const int CallResultFrames = 6;

        private static List<(int due, Action deliver)> posted = new List<(int, Action)>();
        private static ulong lastCall;

        public static bool Init()
        {
            if (!ClientRunning)
            {
                return false;
            }
            SteamStore.Open(PersonaName);
            IsRunning = true;
            Engine.Print("steam: signed in as " + PersonaName);
            return true;
        }

        public static void RunCallbacks()
        {
            if (!IsRunning)
            {
                return;
            }
            // What the handlers post now arrives on the next call, a call result once its frames have passed.
            List<(int due, Action deliver)> due = posted.FindAll(p => p.due <= Engine.frameCount);
            posted.RemoveAll(p => p.due <= Engine.frameCount);
            foreach ((int _, Action deliver) in due)
            {
                if (!IsRunning)
                {
                    break;
                }
                deliver();
            }
        }

        public static void Shutdown()
        {
            if (!IsRunning)
            {
                return;
            }
            IsRunning = false;
            posted.Clear();
            Engine.Print("steam: shut down");
        }

        internal static void PostCallback<T>(T data) where T : struct
        {
            posted.Add((0, () => Callback<T>.Dispatch(data)));
        }

        internal static SteamAPICall_t PostCallResult<T>(T data) where T : struct
        {
            SteamAPICall_t call = new SteamAPICall_t(++lastCall);
            posted.Add((Engine.frameCount + CallResultFrames, () => CallResult<T>.Dispatch(call, data)));
            return call;
        }
    }

    public class Callback<T> where T : struct
    {
        private static List<Callback<T>> listeners = new List<Callback<T>>();

        private Action<T> handler;

        public static Callback<T> Create(Action<T> handler)
        {
            // The scripts create again in each OnEnable: the same handler is registered once.
            listeners.RemoveAll(c => c.handler.Equals(handler));
            Callback<T> callback = new Callback<T>();
            callback.handler = handler;
            listeners.Add(callback);
            return callback;
        }

        internal static void Dispatch(T data)
        {
            // A destroyed object's listener is gone with it.
            listeners.RemoveAll(c => c.handler.Target is UnityEngine.Object owner && !owner);
            foreach (Callback<T> callback in listeners.ToArray())
            {
                callback.handler(data);
            }
        }
    }

    public class CallResult<T> where T : struct
    {
        private static Dictionary<ulong, CallResult<T>> waiting = new Dictionary<ulong, CallResult<T>>();

        private Action<T, bool> handler;
        private ulong call;

        public static CallResult<T> Create(Action<T, bool> handler)
        {
            CallResult<T> result = new CallResult<T>();
            result.handler = handler;
            return result;
        }

        /// <summary>Waits for the given call's result; a new Set replaces the earlier one.</summary>
        public void Set(SteamAPICall_t hAPICall)
        {
            if (call != 0)
            {
                waiting.Remove(call);
            }
            call = hAPICall.value;
            if (call != 0)
            {
                waiting[call] = this;
            }
        }

        internal static void Dispatch(SteamAPICall_t hAPICall, T data)
        {
            CallResult<T> result;
            if (waiting.TryGetValue(hAPICall.value, out result))
            {
                waiting.Remove(hAPICall.value);
                result.call = 0;
                result.handler(data, false);
            }
        }
    }
}
