// Stand-in for the game engine's player loop: life cycle, coroutines, Invoke, trigger physics, animation and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal struct PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float at;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly HashSet<Component> awoken = new HashSet<Component>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool loading;

        /// <summary>True once a scene has loaded: what changes after that is printed.</summary>
        internal static bool loaded;

        public static int frameCount;
        public static bool quit;

        /// <summary>Where each line a player would see or hear goes; the console unless a test catches it.</summary>
        public static Action<string> output = Console.WriteLine;

        public static void Print(string line)
        {
            output(line);
        }

        /// <summary>Builds a scene: fields are wired before any Awake or OnEnable runs, as when the engine loads a scene.</summary>
        public static void Load(Action build)
        {
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent is null)
                {
                    RefreshActive(go);
                }
            }
            loaded = true;
        }

        /// <summary>Destroys every object and forgets the frame state, so that a new scene can be loaded.</summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent is null)
                {
                    DestroyGameObject(go);
                }
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            touching.Clear();
            awoken.Clear();
            started.Clear();
            Input.Clear();
            Time.timeScale = 1f;
            quit = false;
            loaded = false;
        }

        public static void Press(params KeyCode[] keys)
        {
            Input.Enqueue(keys, '\0');
        }

        /// <summary>Types each character as a key of its own frame, as a terminal reports it.</summary>
        public static void Type(string text)
        {
            foreach (char ch in text)
            {
                Input.Enqueue(Input.KeysOf(ch), ch);
            }
        }

        /// <summary>Runs one frame at once.</summary>
        public static void Step()
        {
            Time.time += Time.deltaTime;
            Input.NextFrame();
            foreach (Component c in Live())
            {
                if (c is Behaviour b && b.enabled && !started.Contains(c))
                {
                    started.Add(c);
                    Call(c, "Start");
                }
            }
            // Trigger messages go out once per frame here, between Start and Update, and no
            // FixedUpdate is ever called; Unity runs physics and FixedUpdate on a fixed clock of
            // their own, which can run several times or not at all in a rendered frame.
            Triggers();
            foreach (Component c in Live())
            {
                if (c is Behaviour b && b.enabled && started.Contains(c))
                {
                    Call(c, "Update");
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.lastFrame != frameCount && Ready(co))
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
            foreach (PendingInvoke pi in invokes.Where(i => i.at <= Time.time + 1e-4f).ToArray())
            {
                invokes.Remove(pi);
                if (pi.target)
                {
                    Call(pi.target, pi.method);
                }
            }
            foreach (Component c in Live())
            {
                if (c is ClipPlayer player && player.enabled)
                {
                    player.Tick();
                }
            }
            foreach (Component c in Live())
            {
                if (c is Behaviour b && b.enabled && started.Contains(c))
                {
                    Call(c, "LateUpdate");
                }
            }
            frameCount++;
        }

        /// <summary>Runs 60 frames a second in real time, with keys from the terminal, until the game quits.</summary>
        public static void Run()
        {
            Thread reader = new Thread(Input.ReadTerminal) { IsBackground = true };
            reader.Start();
            var clock = System.Diagnostics.Stopwatch.StartNew();
            long frame = 0;
            while (!quit)
            {
                Step();
                frame++;
                int wait = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
                if (wait > 0)
                {
                    Thread.Sleep(wait);
                }
            }
        }

        private static IEnumerable<Component> Live()
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && go.activeInHierarchy)
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                        .OrderBy(m => m.GetParameters().Length)
                        .FirstOrDefault();
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        /// <summary>Calls a script method by name, as the engine does; an exception is printed and the loop goes on.</summary>
        internal static bool Call(Component target, string name, object argument = null)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null)
            {
                return false;
            }
            try
            {
                object[] args = method.GetParameters().Length == 0 ? null : new[] { argument };
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
            return true;
        }

        private static void Report(Exception e)
        {
            // Only the top line of the stack trace is printed, while Unity's console logs the
            // whole trace of an uncaught script exception.
            string frame = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Print("exception: " + e.GetType().Name + ": " + e.Message + " " + frame);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!loading && c.gameObject.activeCached)
            {
                Awake(c);
                if (c is Behaviour b && b.enabled)
                {
                    Call(c, "OnEnable");
                }
            }
        }

        private static void Awake(Component c)
        {
            if (awoken.Add(c))
            {
                Call(c, "Awake");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!loading && !b.destroyed && b.gameObject.activeCached)
            {
                Call(b, b.enabled ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>Sends Awake, OnEnable and OnDisable where an object's active state in the hierarchy changed.</summary>
        internal static void RefreshActive(GameObject go)
        {
            if (loading || go.destroyed)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (now != go.activeCached)
            {
                go.activeCached = now;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed)
                    {
                        continue;
                    }
                    if (now)
                    {
                        Awake(c);
                    }
                    if (c is Behaviour b && b.enabled && go.activeCached == now)
                    {
                        Call(c, now ? "OnEnable" : "OnDisable");
                    }
                    if (!now && c is MonoBehaviour mb)
                    {
                        StopCoroutines(mb, null);
                    }
                    if (!now && c is ClipPlayer player)
                    {
                        player.Stop();
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                RefreshActive(child.gameObject);
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyGameObject(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            go.destroyed = true;
            go.activeCached = false;
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.enabled && c.gameObject.activeCached)
            {
                Call(c, "OnDisable");
            }
            if (awoken.Contains(c))
            {
                Call(c, "OnDestroy");
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, null);
            }
            c.destroyed = true;
        }

        internal static void QuitApplication()
        {
            foreach (Component c in Live())
            {
                Call(c, "OnApplicationQuit");
            }
            Print("quit");
            quit = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Print("log: Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, name = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == (object)owner && (name == null || co.name == name))
                {
                    co.done = true;
                }
            }
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.waitingFor)
            {
                case WaitForSeconds _:
                    return Time.time >= co.resumeAt - 1e-4f;
                case WWW www:
                    return www.isDone;
                case Coroutine other:
                    return other.done;
                default:
                    return true;
            }
        }

        /// <summary>Runs a coroutine to its next yield.</summary>
        private static void Advance(Coroutine co)
        {
            co.lastFrame = frameCount;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co.done = true;
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = top.Current;
                if (top.Current is WaitForSeconds wait)
                {
                    co.resumeAt = Time.time + wait.seconds;
                }
                return;
            }
        }

        private static void Triggers()
        {
            List<BoxCollider> boxes = Live().OfType<BoxCollider>().Where(b => b.enabled).ToList();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // In this stub, two enabled boxes that overlap, one of them a trigger, are
                    // enough for the messages; Unity also needs a Rigidbody on one of the two
                    // objects and sends no trigger message between colliders that have none.
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].Overlaps(boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach ((BoxCollider a, BoxCollider b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(a, b, message);
            }
            foreach ((BoxCollider a, BoxCollider b) in touching)
            {
                if (!now.Contains((a, b)) && a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Send(a, b, "OnTriggerExit");
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        private static void Send(BoxCollider a, BoxCollider b, string message)
        {
            foreach (Component c in a.gameObject.components.ToArray())
            {
                if (!c.destroyed)
                {
                    Call(c, message, b);
                }
            }
            foreach (Component c in b.gameObject.components.ToArray())
            {
                if (!c.destroyed)
                {
                    Call(c, message, a);
                }
            }
        }
    }
}
