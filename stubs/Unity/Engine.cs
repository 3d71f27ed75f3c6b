// Stand-in for the Unity engine (UnityEngine): the part of the engine's loop that the host of the start drives.
// Engine is not a Unity type; it is how the host resets a launch, steps frames and reads what the stand-ins report.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator steps; public long frame; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<string> reports = new List<string>();
        static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        static long frame;

        // The live objects of the scene, in creation order.
        public static IReadOnlyList<GameObject> Objects => objects;
        public static int FrameRate => Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;

        // A fresh launch: no object, coroutine, report or service state is left, and settings come from prefsFile.
        public static void Reset(string prefsFile)
        {
            foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
            routines.Clear();
            reports.Clear();
            services.Clear();
            frame = 0;
            Application.targetFrameRate = -1;
            Input.pressed = Input.released = false;
            PlayerPrefs.Open(prefsFile);
        }

        // Takes a prefab out of the scene: it is an asset, never updated, only cloned.
        public static GameObject Asset(GameObject go)
        {
            objects.Remove(go);
            foreach (GameObject child in go.children) Asset(child);
            return go;
        }

        // One frame a step: game time moves 1/targetFrameRate seconds, then Update, then the coroutines that are due.
        public static void Step(int frames = 1)
        {
            for (int n = 0; n < frames; n++)
            {
                frame++;
                foreach (MonoBehaviour b in Behaviours(objects))
                    if (b != null && b.gameObject.activeSelf) Call(b, "Update");
                foreach (Routine r in routines.ToArray())
                    if (r.frame <= frame && routines.Remove(r) && r.owner != null) Resume(r);
                Input.pressed = Input.released = false;
            }
        }

        public static void Report(string line) => reports.Add(line);

        public static List<string> TakeReports()
        {
            List<string> taken = reports.ToList();
            reports.Clear();
            return taken;
        }

        // The state of an outside service, kept for one launch.
        public static T Service<T>() where T : new()
        {
            if (!services.TryGetValue(typeof(T), out object s)) services[typeof(T)] = s = new T();
            return (T)s;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) => Resume(new Routine { owner = owner, steps = steps });

        static void Resume(Routine r)
        {
            if (!r.steps.MoveNext()) return;
            long wait = r.steps.Current is WaitForSeconds w ? (long)Math.Ceiling(w.seconds * FrameRate - 1e-3) : 1;
            r.frame = frame + Math.Max(1, wait);
            routines.Add(r);
        }

        // Builds a scene as Unity loads it: all objects with their fields, then every Awake, then every Start.
        internal static void Load(Action build)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.persistent && go.parent == null) Object.Destroy(go);
            int first = objects.Count;
            build();
            List<MonoBehaviour> loaded = Behaviours(objects.Skip(first));
            // Awake and Start run here even on inactive objects, unlike Unity, which waits until
            // an object is activated.
            foreach (MonoBehaviour b in loaded) if (b != null) Call(b, "Awake");
            foreach (MonoBehaviour b in loaded) if (b != null) Call(b, "Start");
        }

        static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> gos) => gos.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Call(MonoBehaviour b, string message) =>
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}
