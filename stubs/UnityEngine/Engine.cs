// Stand-in for Unity's engine: the frame loop, time, input, scenes and the log of what a player sees
// or hears. Engine is the host's side, not Unity's API: Step runs one frame in Unity's order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(GameObject obj, float at)> doomed = new List<(GameObject, float)>();
        internal static bool loading;
        internal static int frame;
        public static bool quit;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Step()
        {
            foreach (MonoBehaviour b in Live().Where(b => !b.started && b.enabled))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Live().Where(b => b.started && b.enabled))
            {
                Call(b, "FixedUpdate");
            }
            Physics2D.Step();
            foreach (MonoBehaviour b in Live().Where(b => b.started && b.enabled))
            {
                Call(b, "Update");
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && c.owner && c.owner.gameObject.activeInHierarchy && Time.time >= c.until - 1e-4f)
                {
                    c.Resume();
                }
            }
            coroutines.RemoveAll(c => c.done || !c.owner);
            foreach (var d in doomed.Where(d => d.at <= Time.time + 1e-4f).ToList())
            {
                doomed.Remove(d);
                Kill(d.obj);
            }
            SceneManager.Load();
            Input.space = false;
            frame++;
        }

        // Unity calls OnDrawGizmos and OnDrawGizmosSelected in the editor; the host asks for them here.
        public static void DrawGizmos()
        {
            foreach (MonoBehaviour b in Live())
            {
                Call(b, "OnDrawGizmos");
                Call(b, "OnDrawGizmosSelected");
            }
        }

        // Forgets every object and starts the clock again, as a new run of the player does.
        public static void Reset()
        {
            objects.ToList().ForEach(Kill);
            coroutines.Clear();
            doomed.Clear();
            Physics2D.touching.Clear();
            SceneManager.Clear();
            Input.horizontal = 0;
            Input.vertical = 0;
            frame = 0;
            quit = false;
        }

        internal static void Print(string line) => Console.WriteLine($"{Time.time:0.00} {line}");

        internal static IEnumerable<MonoBehaviour> Behaviours(GameObject go) =>
            go.components.OfType<MonoBehaviour>().Concat(go.transform.children.SelectMany(t => Behaviours(t.gameObject)));

        static List<MonoBehaviour> Live() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();

        // Awake, once, for the behaviours of an object and its children that are active.
        internal static void Wake(GameObject go)
        {
            foreach (MonoBehaviour b in Behaviours(go).ToList().Where(b => !b.awoken && b.gameObject.activeInHierarchy))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        // Sends a message to a script by name, whether its method is private or public.
        internal static void Call(MonoBehaviour b, string message, params object[] args)
        {
            Type t = b.GetType();
            if (!methods.TryGetValue((t, message), out MethodInfo m))
            {
                m = methods[(t, message)] = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (m == null || b.destroyed)
            {
                return;
            }
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void Kill(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
            go.transform.parent?.children.Remove(go.transform);
            go.transform.children.ToList().ForEach(t => Kill(t.gameObject));
        }
    }

    public static class Time
    {
        public static float time => Engine.frame * 0.02f;
        public static float deltaTime => 0.02f;
    }

    // What the host sets for the frame: the axes it holds and a space press for one frame.
    public static class Input
    {
        public static float horizontal, vertical;
        public static bool space;

        public static float GetAxisRaw(string axisName) => axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0f;

        // No smoothing: the same as the raw value.
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Space && space;

        public static bool GetKeyDown(string name) => name == "space" && space;
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active;
        static int pending = -1;

        // The host registers the scenes in build order, each with the method that creates its objects.
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count)
            {
                Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded");
                return;
            }
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));

        // At the end of the frame: every root object not kept goes, then the new scene is built and woken.
        internal static void Load()
        {
            if (pending < 0)
            {
                return;
            }
            active = new Scene { name = scenes[pending].name, buildIndex = pending };
            pending = -1;
            Engine.Print($"scene {active.name}");
            Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToList().ForEach(Engine.Kill);
            Engine.loading = true;
            scenes[active.buildIndex].build();
            Engine.loading = false;
            Engine.objects.ToList().ForEach(Engine.Wake);
        }

        internal static void Clear()
        {
            scenes.Clear();
            pending = -1;
            active = new Scene();
        }
    }
}
