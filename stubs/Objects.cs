// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform and the
// simple components). Only what the game's scripts, the example and the tests call. The host (the
// example or a test) runs the lifecycle by calling SendMessage("Awake"), ("Update") and so on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum FindObjectsSortMode { None }

    public struct EntityId
    {
        internal ulong id;
        public static ulong ToULong(EntityId entityId) => entityId.id;
    }

    public class Object
    {
        // Every component ever added; the finders look at those whose object is active, newest first.
        static readonly List<Component> live = new List<Component>();
        static ulong lastId;
        ulong id = ++lastId;
        public string name;

        public EntityId GetEntityId() => new EntityId { id = id };

        internal static void Register(Component component) => live.Add(component);

        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object
        {
            return live.Where(c => c.gameObject.activeInHierarchy).OfType<T>().Reverse().ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsByType<T>(FindObjectsSortMode.None).FirstOrDefault();

        /// <summary>Clones the component's GameObject with all its components, at the root.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = ((Component)(Object)original).gameObject;
            var clone = new GameObject(source.name + "(Clone)") { layer = source.layer };
            clone.transform.position = source.transform.position;
            clone.transform.rotation = source.transform.rotation;
            clone.transform.localScale = source.transform.localScale;
            // The source's Transform is always the first component, so it is skipped. Unlike
            // Unity, children are not copied, Awake is not called and the clone is always active.
            // After MemberwiseClone, fields still point at the source's objects.
            foreach (var component in source.components.Skip(1))
            {
                var copy = (Component)component.MemberwiseClone();
                copy.id = ++lastId;
                clone.Attach(copy);
            }
            return (T)(Object)clone.components[source.components.IndexOf((Component)(Object)original)];
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Register(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the named method, public or not, on every component that has one.</summary>
        public void SendMessage(string methodName)
        {
            foreach (var component in components.ToArray())
            {
                // Only parameterless methods match. A message that no component receives is
                // dropped silently, whereas Unity by default logs an error. An exception thrown
                // inside comes out wrapped in TargetInvocationException.
                var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                method?.Invoke(component, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.GetComponent<T>();
                if (found != null) { return found; }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            void collect(Transform t)
            {
                if (!includeInactive && !t.gameObject.activeSelf) { return; }
                found.AddRange(t.gameObject.components.OfType<T>());
                foreach (var child in t.children) { collect(child); }
            }
            collect(transform);
            return found.ToArray();
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Position, rotation and scale belong to each object alone. Unlike in Unity, moving or
        /// turning a parent leaves its children where they were.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 forward
        {
            get => rotation * new Vector3(0, 0, 1);
            set => rotation = Quaternion.LookRotation(value);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Camera : Behaviour
    {
        /// <summary>Set by the host to the camera that renders the scene.</summary>
        public static Camera main;
    }

    public class Light : Behaviour { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>
        /// Any name can be set or read, and bool and float share one store. Unity warns about
        /// parameters that the controller doesn't define.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public bool GetBool(string name) => parameters.GetValueOrDefault(name) != 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.GetValueOrDefault(name);
    }

    public class Material { }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetVector(string name, Vector4 value) => values[name] = value;
        public float GetFloat(string name) => (float)values[name];
        public Vector4 GetVector(string name) => (Vector4)values[name];
    }

    public class MeshRenderer : Component
    {
        public Material material;
        readonly Dictionary<int, MaterialPropertyBlock> blocks = new Dictionary<int, MaterialPropertyBlock>();

        public void GetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            properties.values = new Dictionary<string, object>(blocks.GetValueOrDefault(materialIndex, new MaterialPropertyBlock()).values);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            blocks[materialIndex] = new MaterialPropertyBlock { values = new Dictionary<string, object>(properties.values) };
        }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxGradient { public Color color; }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value; }
        }

        MinMaxGradient startColor;
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }
        public MainModule main => new MainModule(this);

        public void Play() { isPlaying = true; particleCount++; }
        public void Stop() => isPlaying = false;
        public void Clear() => particleCount = 0;
    }

    public static class Input
    {
        /// <summary>The keys the host presses for the current frame.</summary>
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        /// <summary>
        /// True on every frame the host lists the key, whereas Unity reports only the frame the key
        /// goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public enum KeyCode { E, O, Q, U, W }

    public static class Time
    {
        /// <summary>
        /// Plain fields set by the host. In Unity, deltaTime is a read-only property.
        /// </summary>
        public static float deltaTime = 1 / 60f;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void Assert(bool condition, string message)
        {
            if (!condition) { Console.WriteLine("Assertion failed: " + message); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAs : Attribute
    {
        public FormerlySerializedAs(string oldName) { }
    }
}
