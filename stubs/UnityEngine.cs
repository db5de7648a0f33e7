// Stand-in for the Unity engine, which does not run here. It holds only the members that the
// scripts of src/ call, and EngineHost, the host's side: it runs frames, sends
// OnApplicationPause, sets [SerializeField] fields as a scene file would, and empties the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        public string name;
        internal bool destroyed;

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies a GameObject with copies of its components' fields.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { activeSelf = false };
            copy.transform.position = position;
            // Only the root's own components are copied, with no child objects, unlike Unity,
            // which clones the whole hierarchy; because the copy stays inactive while its fields
            // are set, an active original's Awake and OnEnable run after the copying.
            foreach (var component in source.components.Skip(1))
            {
                var clone = copy.AddComponent(component.GetType());
                for (var type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(Members))
                        field.SetValue(clone, field.GetValue(component));
            }
            copy.SetActive(source.activeSelf);
            return copy;
        }

        /// <summary>
        /// Components on inactive objects are found too, unlike Unity's FindObjectOfType, which
        /// skips them.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object => EngineHost.scene.SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        public static void Destroy(Object target)
        {
            // Takes effect at once and accepts only a GameObject, unlike Unity, which also
            // destroys single components and delays destruction until after the current Update
            // loop.
            foreach (var gameObject in ((GameObject)target).Tree().ToList())
            {
                if (gameObject.activeInHierarchy)
                    gameObject.Behaviours().ForEach(b => b.Disable());
                gameObject.Behaviours().ForEach(b => { if (b.awoken) b.Call("OnDestroy"); });
                EngineHost.scene.Remove(gameObject);
                gameObject.components.ForEach(c => c.destroyed = true);
                gameObject.destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public bool active => activeInHierarchy;
        public Transform transform => (Transform)components[0];

        /// <summary>Every GameObject has a transform, here always a RectTransform.</summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            EngineHost.scene.Add(this);
            AddComponent(typeof(RectTransform));
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
                behaviour.Enable();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            var before = Tree().Where(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            foreach (var gameObject in Tree().Where(g => before.Contains(g) != g.activeInHierarchy).ToList())
                gameObject.Behaviours().ForEach(b => { if (value) b.Enable(); else b.Disable(); });
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            Behaviours().ForEach(b => received |= b.Call(methodName));
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal List<MonoBehaviour> Behaviours() => components.OfType<MonoBehaviour>().ToList();

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched too, unlike Unity's default, which returns only
            // components on active objects.
            for (var t = transform; t is not null; t = t.parent)
                foreach (var component in t.gameObject.components.OfType<T>())
                    return component;
            return default;
        }

        /// <summary>Counts the object's own components too, as in Unity.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            gameObject.Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Here this is the same as position, unlike Unity, where it is relative to the anchors;
        /// position is also not moved by a parent.
        /// </summary>
        public Vector2 anchoredPosition { get => position; set => position = value; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        private readonly List<(string method, float due)> invokes = new List<(string, float)>();
        private readonly List<(IEnumerator routine, float due)> routines = new List<(IEnumerator, float)>();

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.realtimeSinceStartup + time));

        /// <summary>Runs to the first yield now; null and 0 resume next frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, Time.realtimeSinceStartup + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        public static void print(object message) => Debug.Log(message);

        /// <summary>
        /// Runs only for active objects, so a deactivated object's coroutines wait and resume when
        /// it is active again, whereas Unity stops them.
        /// </summary>
        internal void Tick()
        {
            float now = Time.realtimeSinceStartup;
            foreach (var invoke in invokes.Where(i => i.due <= now).ToList())
            {
                invokes.Remove(invoke);
                Call(invoke.method);
            }
            foreach (var routine in routines.Where(r => r.due < now).ToList())
            {
                routines.Remove(routine);
                StartCoroutine(routine.routine);
            }
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            Call("OnEnable");
        }

        internal void Disable()
        {
            if (awoken)
                Call("OnDisable");
        }

        /// <summary>Calls the script's own method of that name, of any access, as the engine does.</summary>
        internal bool Call(string methodName, params object[] args)
        {
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(methodName, Members);
                if (method == null)
                    continue;
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
                return true;
            }
            return false;
        }
    }

    /// <summary>The host's side of the engine.</summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();

        private static List<MonoBehaviour> Live() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.Behaviours()).ToList();

        /// <summary>One frame: Start for new behaviours, then Update, Invoke and coroutines.</summary>
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = Time.unscaledDeltaTime = seconds;
            // The clock moves only by the given seconds, not by wall time as Unity's
            // realtimeSinceStartup does, and deltaTime has no time scale.
            Time.realtimeSinceStartup += seconds;
            var live = Live();
            foreach (var behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in live.Where(b => b.gameObject.activeInHierarchy && !b.destroyed))
            {
                behaviour.Call("Update");
                behaviour.Tick();
            }
        }

        public static void Pause(bool paused) => Live().ForEach(b => b.Call("OnApplicationPause", paused));

        /// <summary>Sets a serialized field; object[] fills a list, an anonymous object a [Serializable] entry.</summary>
        public static void Set(Object target, string field, object value)
        {
            var type = target.GetType();
            FieldInfo info;
            while ((info = type.GetField(field, Object.Members)) == null)
                type = type.BaseType;
            info.SetValue(target, Deserialize(info.FieldType, value));
        }

        private static object Deserialize(Type type, object value)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (value is object[] entries)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var entry in entries)
                    list.Add(Deserialize(type.GetGenericArguments()[0], entry));
                return list;
            }
            var item = Activator.CreateInstance(type, true);
            foreach (var property in value.GetType().GetProperties())
            {
                var field = type.GetField(property.Name);
                field.SetValue(item, Deserialize(field.FieldType, property.GetValue(value)));
            }
            return item;
        }

        /// <summary>Empties the scene and starts the clock, PlayerPrefs and the ad SDK afresh.</summary>
        public static void Clear()
        {
            scene.Where(g => g.transform.parent is null).ToList().ForEach(Object.Destroy);
            PlayerPrefs.values.Clear();
            Time.realtimeSinceStartup = 0;
            Advertisements.Advertisement.isInitialized = false;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// Never returns max, as NextDouble stays below 1, unlike Unity's float Range, which
        /// includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here; in Unity it is true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var value) ? (T)value : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Application
    {
        /// <summary>
        /// These only write a line: no browser opens and the process keeps running.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
        public static void Quit() => Debug.Log("Application.Quit");
    }

    /// <summary>Keeps the triggers it got, so they can be read.</summary>
    public class Animator : Component
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Sprite : Object { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Quaternion
    {
        /// <summary>
        /// All four components are zero, unlike Unity's identity, whose w is 1.
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public class SerializeField : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }
}
