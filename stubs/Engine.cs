// Stand-in for the Unity engine's player loop: not Unity. It keeps the live objects, runs the
// messages (Awake, OnEnable, Start, Update, OnApplicationPause), coroutines and invokes on a fixed
// frame step, and loads scenes by calling the builder that the start hands in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each Frame call advances the clock by exactly this step, so thirty frames always make
        /// one second, whereas Unity's frame times follow real elapsed time.
        /// </summary>
        public const float FrameStep = 1f / 30f;
        public static string[] Scenes = new string[0];
        public static Action<string> SceneBuilder = s => { };
        public static Action<string> Output = Console.WriteLine;

        internal static long frame;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<Component> deferred;
        internal static string pendingLoad;

        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed);

        public static void Print(string line) => Output(line);

        /// <summary>Forgets every object, coroutine, invoke, the clock and the input (a fresh start).</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) Object.Destroy(g);
            objects.Clear(); coroutines.Clear(); invokes.Clear();
            frame = 0; pendingLoad = null; Application.loadedLevelName = null;
            Input.acceleration = default(Vector3); Input.touches = new Touch[0]; Input.mouseButtonDown = false;
        }

        /// <summary>Loads a scene at once: what the player does at boot.</summary>
        public static void Load(string scene)
        {
            if (Array.IndexOf(Scenes, scene) < 0)
            {
                Print("Scene '" + scene + "' is not in the build; staying in " + Application.loadedLevelName);
                return;
            }
            foreach (var g in objects.ToArray())
                if (!g.destroyed && !g.Root.dontDestroy) Object.Destroy(g);
            objects.RemoveAll(g => g.destroyed);
            Application.loadedLevelName = scene;
            Print("scene " + scene);
            deferred = new List<Component>();
            try { SceneBuilder(scene); }
            finally
            {
                var list = deferred; deferred = null;
                foreach (var c in list) if (c.gameObject.activeInHierarchy) Wake(c);
            }
        }

        /// <summary>Runs one frame: Start, Update, coroutines and invokes, then a pending scene load.</summary>
        public static void Frame()
        {
            frame++;
            var behaviours = Live().ToList();
            foreach (var b in behaviours)
                if (!b.started && b.awoken && Runs(b)) { b.started = true; Send(b, "Start"); }
            foreach (var b in behaviours)
                if (b.started && Runs(b)) Send(b, "Update");
            foreach (var c in coroutines.ToArray()) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var i in invokes.ToArray())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.due) continue;
                invokes.Remove(i);
                Send(i.owner, i.method);
            }
            if (pendingLoad != null) { var s = pendingLoad; pendingLoad = null; Load(s); }
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameStep); n > 0; n--) Frame();
        }

        /// <summary>Sends a message to every live behaviour that has it (OnApplicationPause).</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (var b in Live().ToList()) if (Runs(b)) Send(b, method, args);
        }

        static IEnumerable<MonoBehaviour> Live() =>
            objects.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>());

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        public static MethodInfo FindMethod(Type t, string name, int args)
        {
            for (; t != null; t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Count(p => !p.IsOptional) <= args && args <= x.GetParameters().Length);
                if (m != null) return m;
            }
            return null;
        }

        /// <summary>Calls a message by name, as Unity does; optional parameters left out take their defaults, and an IEnumerator result runs as a coroutine.</summary>
        public static bool Send(MonoBehaviour b, string method, params object[] args)
        {
            var m = FindMethod(b.GetType(), method, args.Length);
            if (m == null) return false;
            args = args.Concat(m.GetParameters().Skip(args.Length).Select(p => p.DefaultValue)).ToArray();
            object r;
            try { r = m.Invoke(b, args); }
            catch (TargetInvocationException e) { Error(b, method, e.InnerException); return true; }
            if (r is IEnumerator e2) StartCoroutine(b, e2);
            return true;
        }

        /// <summary>As in Unity, an exception in a script is printed and the rest of the frame runs on.</summary>
        static void Error(MonoBehaviour b, string method, Exception e)
        {
            Print("error " + b.GetType().Name + "." + method + ": " + e.GetType().Name + ": " + e.Message);
            var at = e.StackTrace?.Split('\n').FirstOrDefault();
            if (at != null) Print("  " + at.Trim());
        }

        internal static void Register(GameObject g) => objects.Add(g);

        internal static void Added(Component c)
        {
            if (deferred != null) deferred.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void Activated(GameObject g)
        {
            foreach (var c in g.components.ToArray()) Wake(c);
            foreach (var child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activated(child.gameObject);
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour b) || b.destroyed) return;
            if (deferred != null) return;
            // Wake sends only Awake and OnEnable; Unity also sends OnDisable when a behaviour goes
            // inactive and OnDestroy when it is destroyed, and this stub sends neither at those
            // points.
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            // A coroutine stops here only when it ends or its owner is destroyed; in Unity,
            // deactivating the owner's game object also stops its coroutines, while here they keep
            // running.
            if (c.owner.destroyed) { c.done = true; return; }
            if (c.frame == frame) return;
            if (Time.time < c.wakeAt || (c.waitFor != null && !c.waitFor.done)) return;
            c.frame = frame; c.waitFor = null;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Error(c.owner, c.routine.GetType().Name, e); more = false; }
            if (!more) { c.done = true; return; }
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.wakeAt = Time.time + w.seconds; break;
                case Coroutine other: c.waitFor = other; break;
                case IEnumerator nested: c.waitFor = StartCoroutine(c.owner, nested); break;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add((owner, method, Time.time + delay));

        internal static Object FindObjectOfType(Type t) =>
            objects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components).FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal float wakeAt;
        internal Coroutine waitFor;
        internal long frame = -1;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
