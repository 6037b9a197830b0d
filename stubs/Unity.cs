// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.UI and
// UnityEngine.SceneManagement), which no registry serves: the members that src/ calls, and a
// frame loop (Engine) with which a host plays the engine's part. No rendering, no collider
// geometry, no transform hierarchy maths.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static int Abs(int value) { return Math.Abs(value); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
    }

    public static class Time
    {
        /// <summary>A frame lasts 1/50 of a second, as a physics step does, unless the host sets another length.</summary>
        public static float deltaTime = 0.02f;
    }

    public enum KeyCode { W, A, S, D }

    /// <summary>
    /// The keys that the host holds down.
    /// </summary>
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool anyKey { get { return held.Count > 0; } }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        public static void Press(KeyCode key) { held.Add(key); }
        public static void Release(KeyCode key) { held.Remove(key); }

        internal static void Clear() { held.Clear(); }
    }

    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>
        /// Copies the object with its children and components. A field that pointed at the
        /// original's own objects or components points at the copy's; the copy joins the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = original.Copy(map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from)
                {
                    for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            object value = f.GetValue(from);
                            f.SetValue(pair.Value, value != null && map.TryGetValue(value, out object mapped) ? mapped : value);
                        }
                    }
                    if (pair.Value is UI.Button button)
                    {
                        button.onClick = new Events.UnityEvent();
                    }
                }
            }
            return copy;
        }

        /// <summary>Takes the object, with its children, out of the scene at once.</summary>
        public static void Destroy(GameObject obj)
        {
            (obj.parent == null ? Engine.roots : obj.parent.children).Remove(obj);
        }
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector2 position;
        public Vector2 localScale = new Vector2(1, 1);
        public Transform parent { get { return gameObject.parent == null ? null : gameObject.parent.transform; } }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            GameObject self = gameObject;
            (self.parent == null ? Engine.roots : self.parent.children).Remove(self);
            self.parent = parent == null ? null : parent.gameObject;
            (self.parent == null ? Engine.roots : self.parent.children).Add(self);
        }
    }

    public sealed class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        internal GameObject parent;
        internal readonly List<GameObject> children = new List<GameObject>();

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (parent == null || parent.activeInHierarchy); } }

        /// <summary>A new object joins the running scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return Engine.Tree(this).Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
        }

        /// <summary>Looks at the object itself first, then its children.</summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponent<T>() ?? children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>Calls the named method, private ones too, on every component of the object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                Engine.Call(c, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.All().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal GameObject Copy(Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components.Skip(1))
            {
                var k = (Component)Activator.CreateInstance(c.GetType());
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (GameObject child in children)
            {
                child.Copy(map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    /// <summary>
    /// The host's side of the engine: the running scene and its frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        const float physicsStep = 0.02f;
        static float physicsTime;

        /// <summary>Every object of the running scene, parents before their children.</summary>
        public static IEnumerable<GameObject> All()
        {
            return roots.ToArray().SelectMany(Tree);
        }

        internal static IEnumerable<GameObject> Tree(GameObject o)
        {
            return new[] { o }.Concat(o.children.ToArray().SelectMany(Tree));
        }

        /// <summary>Takes an object out of the scene: it gets no Start or Update and is only copied.</summary>
        public static GameObject Prefab(GameObject o)
        {
            roots.Remove(o);
            return o;
        }

        public static void Clear()
        {
            roots.Clear();
            physicsTime = 0;
            Input.Clear();
            SceneManagement.SceneManager.loaded = null;
        }

        /// <summary>
        /// One frame: Start for components that have not started, then for each physics step of
        /// 1/50 second that the frames have reached FixedUpdate and each Rigidbody2D moved by its
        /// velocity, then Update, then Start for what this frame made.
        /// </summary>
        public static void Frame()
        {
            StartAll();
            for (physicsTime += Time.deltaTime; physicsTime >= physicsStep; physicsTime -= physicsStep)
            {
                foreach (Component c in Running())
                {
                    Call(c, "FixedUpdate");
                }
                foreach (Rigidbody2D rb in Running().OfType<Rigidbody2D>())
                {
                    rb.position = new Vector2(rb.position.x + rb.velocity.x * physicsStep, rb.position.y + rb.velocity.y * physicsStep);
                }
            }
            foreach (Component c in Running())
            {
                Call(c, "Update");
            }
            StartAll();
        }

        static void StartAll()
        {
            foreach (Component c in Running().Where(c => !c.started))
            {
                c.started = true;
                Call(c, "Start");
            }
        }

        static Component[] Running()
        {
            return All().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>())
                .Where(c => !(c is Behaviour b) || b.enabled).ToArray();
        }

        internal static void Call(Component c, string methodName, params object[] args)
        {
            MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length)
            {
                try
                {
                    m.Invoke(c, args);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { flags[name] = value; }
        public bool GetBool(string name) { return flags.TryGetValue(name, out bool value) && value; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public Vector2 position { get { return transform.position; } set { transform.position = value; } }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public void Play() { Console.WriteLine("sound: " + name); }
    }

    public class Collider2D : Behaviour { }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
    }

    public class Canvas : Behaviour { }

    public class TextAsset : Object
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public Image image;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        /// <summary>The scene last loaded, for the host: none of the scenes that the code loads is in it.</summary>
        public static string loaded;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.Clear();
            loaded = sceneName;
            Console.WriteLine("scene: " + sceneName);
        }
    }
}
