// The stand-in engine's own driver, not a Unity API: the start program and the tests use it to
// build scenes, register prefabs, set the pointer, run frames and clear everything between runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly SortedDictionary<string, Object> assets = new SortedDictionary<string, Object>(StringComparer.Ordinal);
        internal static int frameCount;
        internal static int pendingScene = -1;

        /// <summary>Builds the objects of scene i; set by the start program.</summary>
        public static Action<int> SceneBuilder;

        public static IReadOnlyList<GameObject> Roots => roots;
        public static IReadOnlyList<GameObject> Children(GameObject g) => g.children;
        public static IReadOnlyList<Component> Components(GameObject g) => g.components;

        public static T Attach<T>(GameObject g, T component) where T : Component
        {
            component.gameObject = g;
            if (component is Transform t)
            {
                g.components.Remove(g.transform);
                g.transform = t;
                g.components.Insert(0, t);
            }
            else
                g.components.Add(component);
            return component;
        }

        /// <summary>Keeps an asset for Resources.Load; a GameObject becomes a prefab, out of the scene.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject g)
                roots.Remove(g);
            asset.name ??= path;
            assets[path] = asset;
        }

        internal static Object Asset(string path, Type type)
        {
            if (!assets.TryGetValue(path, out Object asset))
                Register(path, asset = type == typeof(GameObject) ? new GameObject(path) : (Object)Activator.CreateInstance(type));
            return asset;
        }

        internal static IEnumerable<Object> Assets(string folder) => assets.Where(a => a.Key.StartsWith(folder + "/")).Select(a => a.Value);

        /// <summary>Active objects, parents before children, in sibling order.</summary>
        internal static IEnumerable<GameObject> Active() => Active(roots);

        static IEnumerable<GameObject> Active(List<GameObject> list)
        {
            foreach (GameObject g in list.ToList())
                if (g.active)
                {
                    yield return g;
                    foreach (GameObject child in Active(g.children))
                        yield return child;
                }
        }

        public static void Pointer(float x, float y, bool pressed)
        {
            Input.position = new Vector3(x, y, 0);
            Input.pressed = pressed;
        }

        /// <summary>One frame of 1/60 s: Start once then Update on every behaviour of every active
        /// object, then the tweens, then a scene load asked for during the frame.</summary>
        public static void Frame()
        {
            frameCount++;
            foreach (MonoBehaviour b in Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (b == null || !b.gameObject.activeInHierarchy)
                    continue;
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
                Call(b, "Update");
            }
            Tweener.Step(Time.deltaTime);
            Input.wasPressed = Input.pressed;
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                Load(index);
            }
        }

        /// <summary>Removes every object not kept by DontDestroyOnLoad and builds scene index.</summary>
        public static void Load(int index)
        {
            foreach (GameObject g in roots.Where(g => !g.kept).ToList())
                Object.Destroy(g);
            SceneBuilder(index);
        }

        public static void Reset()
        {
            foreach (GameObject g in roots.ToList())
                Object.Destroy(g);
            assets.Clear();
            Tweener.running.Clear();
            Input.pressed = Input.wasPressed = false;
            pendingScene = -1;
        }

        /// <summary>Calls method on each behaviour of target that has it, as a button or a message
        /// would; returns how many had it.</summary>
        public static int Send(GameObject target, string method, params object[] args) =>
            target.components.OfType<MonoBehaviour>().ToList().Sum(b => Call(b, method, args));

        /// <summary>other's body struck target's: OnCollisionEnter2D on target's behaviours.</summary>
        public static void Collide(GameObject target, GameObject other) => Send(target, "OnCollisionEnter2D", new Collision2D(other.transform));

        static int Call(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return 0;
            Run(() => m.Invoke(b, args.Length == 0 ? null : args));
            return 1;
        }

        /// <summary>As in Unity, an exception is printed and the frame goes on.</summary>
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}
