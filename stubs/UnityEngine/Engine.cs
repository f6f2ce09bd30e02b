// Stand-in for the Unity engine, which no registry serves: objects, components and the frame loop,
// only the members the game's scripts call, really run, printing what a player would see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs objects, components and a frame loop in plain C#. Each Frame advances a fixed sixtieth
    /// of a second, wakes and starts components, sends Update, moves bodies and checks triggers,
    /// then runs due timers, coroutines and animation events. It then sends LateUpdate, removes
    /// destroyed objects and loads a pending scene. This differs from Unity, which calls Awake as
    /// soon as an object is created or activated.
    /// </summary>
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;

        /// <summary>
        /// Only a GameObject can be passed here, because a component fails the cast with
        /// InvalidCastException. Unity's Destroy on a component removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.destroyQueue.Add((GameObject)obj);

        /// <summary>
        /// Marks the root of any object, even when a child is passed. Unity keeps only root objects
        /// and ignores a child with a warning.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) => Engine.Of(obj).transform.root.gameObject.keep = true;

        public static T FindObjectOfType<T>() where T : Object => Engine.Components<T>().FirstOrDefault();

        // Clones the object with its children; a field pointing at a part of the original points at the clone's part.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone(Engine.Of(original).transform, map);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var (from, to) in map.Where(p => p.Value is Component && p.Value is not Transform))
                for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every instance field is copied, private unserialized ones included,
                        // whereas Unity copies only serialized state. The clone also wakes on the
                        // next Frame rather than during Instantiate.
                        var value = field.GetValue(from);
                        field.SetValue(to, value is Object part && map.TryGetValue(part, out var partCopy) ? partCopy : value);
                    }
            Engine.Print($"{copy.name} appears at {position}");
            return (T)map[original];
        }

        static GameObject Clone(Transform from, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(from.gameObject.name) { tag = from.gameObject.tag, layer = from.gameObject.layer, active = from.gameObject.active };
            map[from.gameObject] = copy;
            map[from] = copy.transform;
            foreach (var component in from.gameObject.components.Where(c => c is not Transform))
                map[component] = copy.AddComponent(component.GetType());
            foreach (var child in from.children)
            {
                var part = Clone(child, map).transform;
                part.SetParent(copy.transform);
                part.localPosition = child.localPosition;
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, keep, destroyed;
        internal readonly List<Component> components = new();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active != value) Engine.Print($"{name} {(value ? "shown" : "hidden")}");
            active = value;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // What a UI button's click and an animation event do: the method is called by name on every script.
        public void SendMessage(string method, object value = null)
        {
            // A method that no script has is skipped silently, while Unity's default reports an
            // error. The argument is converted to the parameter's type, which Unity does not do.
            foreach (var component in components.ToList()) Engine.Call(component, method, value);
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(go => go.name == name);

        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(go => go.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;

        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        public void Invoke(string method, float time) => Engine.Later(this, time, () => Engine.Call(this, method));
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new();

        public Vector3 position
        {
            // World position is just the sum of local offsets. Parent rotation and scale, which
            // Unity applies, are ignored here.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 right => rotation * Vector3.right;
        public Transform root => parent == null ? this : parent.root;

        public void SetParent(Transform newParent)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public bool IsChildOf(Transform other) => this == other || parent != null && parent.IsChildOf(other);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The host's side of the stand-in: the objects of the scene, the frame loop and the printout.</summary>
    public static class Engine
    {
        public const float Step = 1f / 60;
        public static readonly List<GameObject> objects = new();
        public static readonly List<string> log = new();
        internal static readonly List<GameObject> destroyQueue = new();
        static readonly List<(int frame, float time, Component owner, Action run)> timers = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        static int frame;

        public static void Print(string line)
        {
            log.Add(line);
            Console.WriteLine(line);
        }

        public static void Reset()
        {
            objects.Clear();
            log.Clear();
            timers.Clear();
            destroyQueue.Clear();
            Physics2D.pairs.Clear();
            Input.axes.Clear();
            Input.down.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Application.quit = false;
            SceneManagement.SceneManager.loading = null;
            SceneManagement.SceneManager.pending = null;
        }

        /// <summary>Takes a built object out of the scene as a prefab: it never wakes, and Find does not see it.</summary>
        public static void Prefab(GameObject original) => objects.RemoveAll(go => go.transform.IsChildOf(original.transform));

        /// <summary>Sets a serialized field as the Inspector would.</summary>
        public static T Set<T>(this T component, string field, object value) where T : Component
        {
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
            return component;
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            SceneManagement.SceneManager.Progress();
            foreach (var c in Components<Component>().Where(c => !c.awoken && c.gameObject.activeInHierarchy))
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            foreach (var c in Components<Behaviour>().Where(c => c.enabled && !c.started && c.gameObject.activeInHierarchy))
            {
                c.started = true;
                Call(c, "Start");
            }
            Send("Update");
            Physics2D.Simulate();
            foreach (var timer in timers.Where(t => t.frame <= frame && t.time <= Time.time).ToList())
            {
                timers.Remove(timer);
                if (timer.owner.gameObject.activeInHierarchy) timer.run();
            }
            Send("LateUpdate");
            foreach (var go in destroyQueue.Where(go => !go.destroyed).ToList())
            {
                Remove(go);
                Print($"{go.name} destroyed");
            }
            destroyQueue.Clear();
            SceneManagement.SceneManager.LoadPending();
            Input.down.Clear();
        }

        internal static GameObject Of(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

        internal static List<GameObject> Live() => objects.Where(go => go.activeInHierarchy).ToList();

        internal static List<T> Components<T>() => Live().SelectMany(go => go.components).OfType<T>().ToList();

        internal static void Remove(GameObject root)
        {
            foreach (var go in objects.Where(go => go.transform.IsChildOf(root.transform)).ToList())
            {
                go.destroyed = true;
                objects.Remove(go);
            }
        }

        internal static void Later(Component owner, float delay, Action run) => timers.Add((frame + 1, Time.time + delay, owner, run));

        // Runs a coroutine to its next yield; null waits a frame, WaitForSeconds waits in scaled time.
        internal static void Resume(Component owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                Later(owner, (routine.Current as WaitForSeconds)?.seconds ?? 0, () => Resume(owner, routine));
        }

        static void Send(string message)
        {
            foreach (var c in Components<Behaviour>().Where(c => c.enabled && c.started && c.gameObject.activeInHierarchy))
                Call(c, message);
        }

        // Messages reach private methods by name, as the engine's do; an exception is logged, not thrown.
        internal static void Call(Component component, string name, object value = null)
        {
            var key = (component.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            var parameters = method.GetParameters();
            try
            {
                method.Invoke(component, parameters.Length == 0 ? null
                    : new[] { value is IConvertible ? Convert.ChangeType(value, parameters[0].ParameterType) : value });
            }
            catch (TargetInvocationException e)
            {
                Print($"error in {component.gameObject.name}.{name}: {e.InnerException?.Message}");
            }
        }
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public enum KeyCode { Space, RightShift }

    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new();
        /// <summary>Keys and buttons down in this frame.</summary>
        public static readonly HashSet<string> down = new();

        /// <summary>
        /// Returns the set value at once, and 0 for an unknown name. Unity smooths keyboard axes
        /// over time and throws for an axis that is not defined.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message.ToString());
    }

    public static class Application
    {
        public static bool quit;

        public static void Quit()
        {
            quit = true;
            Engine.Print("the game quits");
        }
    }

    public static class Resources
    {
        // An asset exists only when the project ships a file of that name in Resources/ beside the build.
        public static Object Load(string path, Type systemTypeInstance)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, path + ".*").Length == 0) return null;
            var asset = (Object)Activator.CreateInstance(systemTypeInstance);
            asset.name = path;
            return asset;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new();

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * random.Next(0x1000001) / 0x1000000;

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }
}
