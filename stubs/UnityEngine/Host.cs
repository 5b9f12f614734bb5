// Stand-in for the Unity engine's player loop and its global services (time, input, prefs,
// scenes, logging), not the engine itself. The host program builds each scene's objects through
// Host.buildScene and moves the game on with Host.Step, one fixed step of 0.02 s at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class Pending
        {
            public MonoBehaviour owner;
            public float due;
            public IEnumerator routine;
            public string method;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Pending> pending = new List<Pending>();
        static readonly List<(GameObject obj, float due)> destroys = new List<(GameObject, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int steps;
        internal static string activeScene = "";
        internal static string sceneToLoad;

        /// <summary>Builds the objects of the named scene; set by the host program.</summary>
        public static Action<string> buildScene;
        /// <summary>Set by Application.Quit.</summary>
        public static bool quit;

        /// <summary>Drops the scene's objects and builds the named one now.</summary>
        public static void Load(string scene)
        {
            foreach (GameObject o in objects.ToList())
            {
                o.destroyed = true;
            }
            objects.Clear();
            pending.Clear();
            destroys.Clear();
            sceneToLoad = null;
            activeScene = scene;
            buildScene(scene);
        }

        /// <summary>One fixed step with the named keys held.</summary>
        public static void Step(params string[] keys)
        {
            Time.time = ++steps * Time.deltaTime;
            Input.Hold(keys);
            Broadcast(null);
            Broadcast("FixedUpdate");
            Physics.Simulate();
            Broadcast("Update");
            foreach (Pending p in pending.Where(p => p.due <= Time.time + 1e-4f).ToList())
            {
                pending.Remove(p);
                if (!p.owner || !p.owner.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (p.method != null)
                {
                    Call(p.owner, p.method, null);
                }
                else
                {
                    Resume(p);
                }
            }
            foreach (var d in destroys.Where(d => d.due <= Time.time + 1e-4f).ToList())
            {
                Destroy(d.obj, 0);
            }
            if (sceneToLoad != null)
            {
                Load(sceneToLoad);
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                Send(b, message, null);
            }
        }

        /// <summary>Calls an engine message on an enabled script of an active object, after its Start.</summary>
        internal static void Send(MonoBehaviour b, string message, object arg)
        {
            if (!b || !b.enabled || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!b.started)
            {
                b.started = true;
                Call(b, "Start", null);
            }
            if (message != null)
            {
                Call(b, message, arg);
            }
        }

        static void Call(MonoBehaviour b, string message, object arg)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo m))
            {
                m = messages[(b.GetType(), message)] = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Resume(new Pending { owner = owner, routine = routine });
            return new Coroutine();
        }

        static void Resume(Pending p)
        {
            if (p.routine.MoveNext())
            {
                p.due = Time.time + (p.routine.Current is WaitForSeconds w ? w.seconds : 0);
                pending.Add(p);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            pending.Add(new Pending { owner = owner, method = method, due = Time.time + time });
        }

        internal static void Destroy(GameObject obj, float t)
        {
            if (t > 0)
            {
                destroys.Add((obj, Time.time + t));
                return;
            }
            // With t 0 the object and its children leave the scene at once here, unlike Unity,
            // where Destroy takes effect after the current Update loop.
            obj.transform.Attach(null);
            foreach (GameObject o in objects.Where(o => o == obj || IsChildOf(o.transform, obj.transform)).ToList())
            {
                o.destroyed = true;
                objects.Remove(o);
            }
        }

        static bool IsChildOf(Transform t, Transform parent) => t.parent != null && (t.parent == parent || IsChildOf(t.parent, parent));

        /// <summary>Takes an object and its children out of the scene, as a prefab to instantiate.</summary>
        public static GameObject Prefab(GameObject obj)
        {
            objects.RemoveAll(o => o == obj || IsChildOf(o.transform, obj.transform));
            return obj;
        }

        /// <summary>The active objects of the scene, in the order they were made.</summary>
        public static IEnumerable<GameObject> Active => objects.Where(o => o.activeInHierarchy).ToList();
    }

    public static class Time
    {
        /// <summary>
        /// This is always 0.02 here, unlike Unity, where deltaTime outside FixedUpdate is the
        /// measured time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        F1,
        F2,
    }

    /// <summary>Keys are held by the host, by the engine's names ("left", "space", "f1").</summary>
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>();

        internal static void Hold(string[] keys)
        {
            down = new HashSet<string>(keys.Except(held));
            held = new HashSet<string>(keys);
        }

        static string Name(KeyCode key) => key.ToString().ToLower().Replace("arrow", "");
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(Name(key));
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));

        public static float GetAxisRaw(string axisName)
        {
            // Only the arrow keys move the axes here, while Unity's default Horizontal and
            // Vertical axes also take a, d, s and w. Any other axis name reads as Vertical here,
            // where Unity throws for an axis it does not know.
            string[] keys = axisName == "Horizontal" ? new[] { "left", "right" } : new[] { "down", "up" };
            return (GetKey(keys[1]) ? 1 : 0) - (GetKey(keys[0]) ? 1 : 0);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, unlike Unity, which saves them between
        /// runs.
        /// </summary>
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        public static void Quit()
        {
            // This prints a line and sets Host.quit for the host loop, instead of closing the
            // player as Unity does.
            Console.WriteLine("Quit");
            Host.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>Scene i is named "i"; a load takes place at the end of the step.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex.ToString());
        public static void LoadScene(string sceneName) => Host.sceneToLoad = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
