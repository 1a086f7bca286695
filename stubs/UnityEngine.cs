// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, behaviours, input,
// camera, resources, physics bodies, audio and the Android bridge, as the game's scripts call them.
// Not Unity: written from those calls. Engine.cs runs the frames; physics is not simulated, sound
// has no device, and the Android bridge only prints the calls that would show ads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Gone => destroyed;

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.Gone) && (b is null || b.Gone);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject is copied here: for a component the cast gives null. Unity also
        /// accepts a component, copies its whole GameObject and returns the copy's matching
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Place(original, parent, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Place(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Place(original, parent, position, rotation);

        static T Place<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject copy = Copy(original as GameObject);
            copy.name += "(Clone)";
            copy.transform.SetParent(parent, false);
            if (position != null)
            {
                copy.transform.position = position.Value;
                copy.transform.localRotation = rotation;
            }
            return copy as T;
        }

        static GameObject Copy(GameObject original)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            foreach (Component component in original.components)
                Engine.Attach(copy, component.Copy());
            foreach (GameObject child in original.children)
                Copy(child).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>
        /// This destroys at once and only a GameObject, detaching it and marking it and its
        /// descendants gone, and it leaves a component that is passed in as it is. Unity also
        /// removes components, and it waits until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g)
            {
                g.Siblings.Remove(g);
                g.Kill();
            }
        }

        public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject).kept = true;

        public static T FindObjectOfType<T>() where T : Object => Engine.Active().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parent;
        internal bool active = true, kept;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Engine.Attach(this, new Transform());
            Engine.roots.Add(this);
        }

        public Transform transform { get; internal set; }
        internal bool activeInHierarchy => active && (parent == null || parent.activeInHierarchy);
        internal List<GameObject> Siblings => parent?.children ?? Engine.roots;

        internal void Kill()
        {
            destroyed = true;
            children.ForEach(c => c.Kill());
        }

        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => Engine.Attach(this, System.Activator.CreateInstance<T>());

        /// <summary>An active object by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/', 2);
            foreach (GameObject g in Engine.Active().Where(g => g.name == path[0]))
            {
                if (path.Length == 1)
                    return g;
                Transform t = g.transform.Find(path[1]);
                if (t != null && t.gameObject.activeInHierarchy)
                    return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        internal override bool Gone => destroyed || gameObject.Gone;

        internal Component Copy()
        {
            // This is a shallow copy, so fields that refer to objects inside the original
            // hierarchy still point at the originals. Unity's clone points them at the matching
            // copies.
            Component copy = (Component)MemberwiseClone();
            if (copy is MonoBehaviour behaviour)
                behaviour.started = false;
            return copy;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>World position is the parent's world position plus the local one; scale and
    /// rotation are kept but not composed.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Transform parent => gameObject.parent?.transform;
        public int childCount => gameObject.children.Count;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        /// <summary>A child by name or by a path of names, active or not.</summary>
        public Transform Find(string path)
        {
            GameObject g = gameObject;
            foreach (string part in path.Split('/'))
            {
                g = g.children.FirstOrDefault(c => c.name == part);
                if (g == null)
                    return null;
            }
            return g.transform;
        }

        /// <summary>
        /// With worldPositionStays only the world position is kept, whereas Unity also keeps the
        /// world rotation and scale.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            gameObject.Siblings.Remove(gameObject);
            gameObject.parent = parent?.gameObject;
            gameObject.Siblings.Add(gameObject);
            if (worldPositionStays)
                position = world;
        }

        public void SetSiblingIndex(int index)
        {
            List<GameObject> siblings = gameObject.Siblings;
            siblings.Remove(gameObject);
            siblings.Insert(Math.Min(index, siblings.Count), gameObject);
        }
    }

    /// <summary>A UI transform: its rect is centred on its position and sized by sizeDelta.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            // This ignores pivot, scale and rotation, which Unity's test takes into account.
            Vector2 centre = cam.WorldToScreenPoint(rect.position);
            return Math.Abs(screenPoint.x - centre.x) <= rect.sizeDelta.x / 2 && Math.Abs(screenPoint.y - centre.y) <= rect.sizeDelta.y / 2;
        }
    }

    /// <summary>Maps screen to world one to one, z carried as given.</summary>
    public class Camera : Object
    {
        /// <summary>
        /// This is always one fixed camera, whereas Unity's main is the enabled camera tagged
        /// MainCamera, or null when there is none.
        /// </summary>
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed portrait size of 720 by 1280, not the real window size that Unity
        /// reports.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame counts as exactly one sixtieth of a second, whereas Unity reports the
        /// measured time since the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    /// <summary>The pointer that the start program or a test sets through Engine.Pointer.</summary>
    public static class Input
    {
        internal static Vector3 position;
        internal static bool pressed, wasPressed;

        public static Vector3 mousePosition => position;
        /// <summary>
        /// The button number is ignored here, so one pointer stands for all buttons, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => pressed && !wasPressed;
        public static bool GetMouseButton(int button) => pressed;
        public static bool GetMouseButtonUp(int button) => !pressed && wasPressed;
    }

    /// <summary>What Engine.Register holds under a path; art, sound and effects that nothing
    /// registered are blank placeholders named after their path.</summary>
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance) => Engine.Asset(path, systemTypeInstance);
        public static T[] LoadAll<T>(string path) where T : Object => Engine.Assets(path).OfType<T>().ToArray();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class GUILayout
    {
        public static void Label(string text) => Console.WriteLine(text);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Sprite : Object
    {
        public Rect textureRect;
    }

    public class AudioClip : Object { }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class LineRenderer : Component
    {
        public int positionCount;
        public Color startColor = Color.white, endColor = Color.white;
        internal Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] positions) => this.positions = (Vector3[])positions.Clone();
    }

    /// <summary>Keeps and prints what it plays; there is no audio device.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        internal bool playing;

        public void Play()
        {
            playing = true;
            Console.WriteLine("[sound] " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (playing)
                Console.WriteLine("[sound] stop " + clip.name);
            playing = false;
        }

        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] " + clip.name);
    }

    /// <summary>Stands in for the Android bridge behind the ad service, which is not rebuilt: it
    /// prints the call.</summary>
    public class AndroidJavaClass
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) =>
            Console.WriteLine("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    /// <summary>Holds its values; physics is not simulated.</summary>
    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float mass = 1;
        public bool useAutoMass;

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 anchor;
    }

    public class Collision2D
    {
        internal Collision2D(Transform transform) { this.transform = transform; }

        public Transform transform { get; }
    }
}
