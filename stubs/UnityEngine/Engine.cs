// Stand-in for the Unity engine, not the engine: only the members that src/ calls, plus the host's
// part (Player). Objects live in one process-wide list; nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad, AfterAssembliesLoaded, BeforeSplashScreen, SubsystemRegistration }

    public enum FindObjectsInactive { Exclude, Include }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType = RuntimeInitializeLoadType.AfterSceneLoad) => this.loadType = loadType;
        public RuntimeInitializeLoadType loadType { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public static class Mathf
    {
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public string ToString(string format) => "(" + x.ToString(format) + ", " + y.ToString(format) + ", " + z.ToString(format) + ")";
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min => new Vector3(center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2);
        public Vector3 max => new Vector3(center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2);
    }

    /// <summary>Advanced by the host through Player.Advance; unscaledTime ignores timeScale.</summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
    }

    /// <summary>Each call prints one line on standard output with its level.</summary>
    public static class Debug
    {
        /// <summary>
        /// Unity sends log messages to its console and player log, not to standard output with
        /// these bracketed level prefixes as this stub does.
        /// </summary>
        public static void Log(object message) => Console.WriteLine("[Log] " + message);
        public static void LogWarning(object message) => Console.WriteLine("[Warning] " + message);
        public static void LogError(object message) => Console.WriteLine("[Error] " + message);
        public static void LogException(Exception e) => Console.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message);
    }

    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        private static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static T FindAnyObjectByType<T>(FindObjectsInactive inactive = FindObjectsInactive.Exclude) where T : Object =>
            GameObject.all.Where(g => inactive == FindObjectsInactive.Include || g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<T>()).FirstOrDefault();

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).root.kept = true;

        /// <summary>
        /// This stub destroys at once: the object, its components and its children leave the lists
        /// within this call. Unity marks the object and destroys it only after the current frame's
        /// update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            else if (obj is GameObject go)
            {
                GameObject.all.Remove(go);
                foreach (Object o in go.components.ToArray().Concat<Object>(GameObject.all.Where(g => g.transform.parent == go.transform).ToArray()))
                {
                    Destroy(o);
                }
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Transform parent { get; set; }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Renderer : Component
    {
        public Bounds bounds { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        /// <summary>The first camera on an active object tagged MainCamera.</summary>
        public static Camera main => GameObject.all.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            all.Add(this);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;
        private string path => transform.parent == null ? name : transform.parent.gameObject.path + "/" + name;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component
        {
            var c = Activator.CreateInstance<T>();
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>An active object by its name, or by its path in the hierarchy ("Arena/Ground").</summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeInHierarchy && ("/" + g.path).EndsWith("/" + name));
    }

    public sealed class Shader : Object
    {
        private static Dictionary<string, Shader> built;

        /// <summary>A shader the build holds: URP's two and every src/Shaders file copied beside the program.</summary>
        public static Shader Find(string name)
        {
            if (built == null)
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Shaders");
                var names = new[] { "Universal Render Pipeline/Unlit", "Universal Render Pipeline/Lit" }.Concat(
                    Directory.Exists(dir) ? Directory.GetFiles(dir, "*.shader").Select(f => Regex.Match(File.ReadAllText(f), "Shader\\s+\"([^\"]+)\"").Groups[1].Value) : new string[0]);
                built = names.ToDictionary(n => n, n => new Shader { name = n });
            }
            return built.TryGetValue(name, out Shader s) ? s : null;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object o) ? o as T : null;
    }

    /// <summary>The host's part: what the Unity player does around the scripts.</summary>
    public static class Player
    {
        /// <summary>
        /// Starts a play session: clears every object and asset, runs the scripts' load hooks in the
        /// engine's order, loads the first scene that <paramref name="buildScene"/> fills, then runs
        /// the AfterSceneLoad hooks. The clock runs on across sessions in one process.
        /// </summary>
        public static void Start(Assembly scripts, string firstScene, Action buildScene)
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                Object.Destroy(go);
            }
            Resources.assets.Clear();
            foreach (var when in new[] { RuntimeInitializeLoadType.SubsystemRegistration, RuntimeInitializeLoadType.AfterAssembliesLoaded,
                RuntimeInitializeLoadType.BeforeSplashScreen, RuntimeInitializeLoadType.BeforeSceneLoad })
            {
                RunHooks(scripts, when);
            }
            SceneManager.LoadScene(firstScene);
            buildScene?.Invoke();
            RunHooks(scripts, RuntimeInitializeLoadType.AfterSceneLoad);
        }

        private static void RunHooks(Assembly scripts, RuntimeInitializeLoadType when)
        {
            foreach (MethodInfo m in scripts.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
            {
                if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == when)
                {
                    m.Invoke(null, null);
                }
            }
        }

        /// <summary>Moves the clock: unscaled time by <paramref name="seconds"/>, game time by seconds x timeScale.</summary>
        public static void Advance(float seconds)
        {
            Time.unscaledTime += seconds;
            Time.time += seconds * Time.timeScale;
        }

        /// <summary>Puts an asset in the build's Resources at <paramref name="path"/>.</summary>
        public static void AddResource(string path, Object asset) => Resources.assets[path] = asset;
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
        private static Scene active;

        public static Scene GetActiveScene() => active;

        /// <summary>Destroys every object that DontDestroyOnLoad does not keep, and makes the scene active.</summary>
        public static void LoadScene(string sceneName)
        {
            // Unity's LoadScene completes in the next frame and fills the scene from its asset.
            // Here the unload happens inside the call, only the name changes, and no objects are
            // created.
            foreach (GameObject go in GameObject.all.Where(g => !g.root.kept).ToArray())
            {
                Object.Destroy(go);
            }
            active.name = sceneName;
        }
    }
}
