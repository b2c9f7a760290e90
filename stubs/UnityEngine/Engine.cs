// Stand-in for the Unity engine's player loop: scenes, frames, messages, coroutines and time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    internal class Routine
    {
        public MonoBehaviour owner;
        public string name;
        public IEnumerator body;
        public float wakeAt;
        public int frame;
        public bool done;
    }

    /// <summary>
    /// Not Unity's API: the start and the tests register scene builders, load a scene and run frames.
    /// </summary>
    public static class Engine
    {
        public const float FrameSeconds = 1f / 60, FixedStep = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool loading;
        internal static string sceneName, pending;
        private static List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static double fixedTime;

        public static void Register(string name, Action build) { scenes[name] = build; }

        // A new run: time starts again from zero and the scene is built.
        public static void Load(string name)
        {
            Time.timeScale = 1;
            Time.time = 0;
            Time.frameCount = 0;
            fixedTime = 0;
            Build(name);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameSeconds); i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            // deltaTime is always FrameSeconds times timeScale, so 60 frames make one scaled
            // second; Unity measures real frame time.
            Time.deltaTime = FrameSeconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Running(false))
            {
                b.started = true;
                Send(b, "Start");
            }
            fixedTime += Time.deltaTime;
            while (fixedTime >= FixedStep)
            {
                fixedTime -= FixedStep;
                foreach (MonoBehaviour b in Running(true))
                {
                    Send(b, "FixedUpdate");
                }
                Physics.Step();
            }
            // No LateUpdate is sent, unlike Unity's player loop.
            foreach (MonoBehaviour b in Running(true))
            {
                Send(b, "Update");
            }
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                agent.Move(Time.deltaTime);
            }
            foreach (Routine r in routines.ToArray())
            {
                if (!r.done && r.frame < Time.frameCount && Time.time >= r.wakeAt)
                {
                    Step(r);
                }
            }
            routines.RemoveAll(r => r.done);
            if (pending != null)
            {
                string name = pending;
                pending = null;
                Build(name);
            }
        }

        private static void Build(string name)
        {
            foreach (GameObject g in objects)
            {
                // These objects get no OnDisable or OnDestroy, which Unity sends when a scene
                // unloads.
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects = new List<GameObject>();
            routines = new List<Routine>();
            Physics.touching.Clear();
            sceneName = name;
            loading = true;
            scenes[name]();
            loading = false;
            // Every Awake and OnEnable of the active objects comes before any Start.
            foreach (MonoBehaviour b in objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>())
            {
                if (!b.awake)
                {
                    Wake(b);
                }
            }
        }

        // The active and enabled behaviours that have run Start, or that have not yet.
        private static IEnumerable<MonoBehaviour> Running(bool started)
        {
            return objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray()
                .Where(b => b.started == started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awake)
            {
                b.awake = true;
                Send(b, "Awake");
            }
            if (b.enabled)
            {
                Send(b, "OnEnable");
            }
        }

        // Runs OnEnable (and Awake the first time) or stops the coroutines, down the hierarchy.
        internal static void Activated(GameObject g, bool on)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (on)
                {
                    Wake(b);
                }
                else
                {
                    // Deactivation only stops coroutines here; Unity also sends OnDisable.
                    StopRoutines(r => r.owner == b);
                }
            }
            foreach (Transform child in g.transform.children.ToArray().Where(c => c.gameObject.activeSelf))
            {
                Activated(child.gameObject, on);
            }
        }

        internal static MethodInfo Message(Type type, string name, int parameters)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                method = type.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                messages[(type, name)] = method;
            }
            return method;
        }

        internal static void Send(MonoBehaviour b, string name, params object[] args)
        {
            Message(b.GetType(), name, args.Length)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            var r = new Routine { owner = owner, body = body, name = name };
            routines.Add(r);
            Step(r);
        }

        internal static void StopRoutines(Predicate<Routine> match)
        {
            routines.Where(r => match(r)).ToList().ForEach(r => r.done = true);
        }

        private static void Step(Routine r)
        {
            r.frame = Time.frameCount;
            if (!r.body.MoveNext())
            {
                r.done = true;
                return;
            }
            r.wakeAt = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; }

        // At the end of the frame the scene is destroyed and built again.
        public static void LoadScene(string sceneName) { Engine.pending = sceneName; }
    }
}
