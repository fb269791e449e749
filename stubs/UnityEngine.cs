// Stand-in for the Unity engine (UnityEngine), a host program that is not rebuilt here: objects,
// components and the frame loop, with only the members that the game's scripts call. Host is the
// stand-in's own handle for the program that plays the game (example/) and for the tests: it runs
// frames, sets keys and mouse, keeps prefabs out of the scene and builds the scenes that
// Application.LoadLevel asks for. Sound and animation are printed; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        // A destroyed object counts as null, as in Unity.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object o) => ReferenceEquals(this, o);

        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Destroy(obj, 0);

        public static void Destroy(Object obj, float t) => Host.destroys.Add((obj, Time.time + t));

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Host.Clone(original, position, rotation);

        public static Object FindObjectOfType(Type type) =>
            Host.scene.Where(g => g.active).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;

        // The object's own flag: a child of an inactive object keeps its own.
        public bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            Host.scene.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
        public AudioSource audio => (AudioSource)GetComponent(typeof(AudioSource));
        public Animation animation => (Animation)GetComponent(typeof(Animation));

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.type) == null)
                    AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour script)
                Host.pending.Add(script);
            return component;
        }

        public static GameObject Find(string name) => Host.scene.FirstOrDefault(g => g.active && g.name == name);

        /// <summary>
        /// A method that no script has is skipped in silence here, where Unity's SendMessage logs
        /// an error by default.
        /// </summary>
        public void SendMessage(string methodName) => Host.Message(this, methodName, null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public Transform transform => gameObject.transform;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public Renderer renderer => gameObject.renderer;
        public AudioSource audio => gameObject.audio;
        public Animation animation => gameObject.animation;

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        public void StartCoroutine(IEnumerator routine) => Host.Step(new Host.Routine { owner = this, body = routine });

        public void StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type) => this.type = type;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        // Setting a parent keeps the local values.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Unity's parent setter keeps the world position and rotation instead of the local
                // values.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        private Vector3 lossyScale => parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale;

        public Vector3 position
        {
            get => parent ? parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition) : localPosition;
            set => localPosition = parent ? parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

        public void Rotate(Vector3 eulerAngles) => localRotation = localRotation * Quaternion.Euler(eulerAngles);

        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var scale = lossyScale;
            var local = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        internal List<Transform> Children() => children.ToList();
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// No gravity acts here, unlike a default Unity Rigidbody, and nothing turns a body: only
        /// velocity, force, mass and drag are used.
        /// </summary>
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public bool freezeRotation;
        internal Vector3 force;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        // A force, spread over the next physics step.
        public void AddForce(Vector3 f) => force += f;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    // The host's speaker: a played clip is printed.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound " + clip.name);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine("sound " + oneShot.name);
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("animation " + name);
        }
    }

    public class Material
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    [RequireComponent(typeof(Renderer))]
    public class TextMesh : Component
    {
        public string text;
    }

    public class Light : Behaviour
    {
    }

    public class Camera : Behaviour
    {
    }

    public static class Time
    {
        public static float time { get; internal set; }

        /// <summary>
        /// Fixed here. In Unity, deltaTime changes from frame to frame, and 0.02 s is only the
        /// default fixed step.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode
    {
        None,
        Space,
        Escape,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        LeftControl
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static float mouseX, mouseY;

        public static bool anyKey => held.Count > 0;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>
        /// The name must spell a KeyCode member, case aside, so Unity key names such as "up" or
        /// "left ctrl" throw here.
        /// </summary>
        public static bool GetKeyUp(string name) => up.Contains(Enum.Parse<KeyCode>(name, true));

        /// <summary>
        /// Keyboard axes jump straight to -1, 0 or 1 here, while Unity by default eases them toward
        /// the target over several frames.
        /// </summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => Axis(KeyCode.RightArrow, KeyCode.LeftArrow),
            "Vertical" => Axis(KeyCode.UpArrow, KeyCode.DownArrow),
            "Mouse X" => mouseX,
            "Mouse Y" => mouseY,
            _ => throw new ArgumentException("Input axis " + axisName + " is not set up"),
        };

        private static float Axis(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
    }

    // Kept in a file in the working folder, so a saved game survives a restart.
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";

        private static Dictionary<string, int> Load() => File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Load().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            var prefs = Load();
            prefs[key] = value;
            File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll() => File.Delete(FileName);
    }

    public static class Application
    {
        public static void LoadLevel(int index) => Host.levelToLoad = index;

        // No browser here: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float at;
            public int frame;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static int levelToLoad = -1;
        private static int frame;

        // Builds scene n when the game calls Application.LoadLevel(n).
        public static Action<int> loadLevel;

        public static IEnumerable<GameObject> objects => scene;

        public static void Press(KeyCode key)
        {
            if (Input.held.Add(key))
                Input.down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            if (Input.held.Remove(key))
                Input.up.Add(key);
        }

        // Mouse movement for the next frame.
        public static void Mouse(float dx, float dy)
        {
            Input.mouseX = dx;
            Input.mouseY = dy;
        }

        // Keeps an object and its children out of the scene until Instantiate puts a copy in.
        public static void Prefab(GameObject prefab)
        {
            prefab.inScene = false;
            scene.Remove(prefab);
            foreach (var child in prefab.transform.Children())
                Prefab(child.gameObject);
        }

        public static void Reset()
        {
            ClearScene();
            Input.held.Clear();
            Input.down.Clear();
            Input.up.Clear();
        }

        public static void Frame()
        {
            Time.time = ++frame * Time.deltaTime;
            var starting = pending.Where(s => s.gameObject.inScene).ToList();
            pending.Clear();
            // Awake waits for the next frame here. Unity calls it as soon as a component is added
            // to an active object or instantiated.
            foreach (var script in starting)
                Send(script, "Awake", null);
            foreach (var script in starting)
            {
                script.started = true;
                Send(script, "Start", null);
            }
            // FixedUpdate runs exactly once per frame here, where Unity may run it zero or several
            // times in one frame.
            Each("FixedUpdate");
            Physics();
            Each("Update");
            foreach (var routine in routines.ToList())
                if (routine.frame < frame && Time.time + 1e-4f >= routine.at)
                {
                    routines.Remove(routine);
                    if (routine.owner)
                        Step(routine);
                }
            foreach (var due in destroys.Where(d => d.at <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(due);
                Kill(due.obj);
            }
            Input.down.Clear();
            Input.up.Clear();
            Mouse(0, 0);
            if (levelToLoad >= 0)
            {
                int level = levelToLoad;
                ClearScene();
                loadLevel(level);
            }
        }

        // Runs a coroutine to its next yield and keeps it until then.
        internal static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
                return;
            routine.at = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            routine.frame = frame;
            routines.Add(routine);
        }

        private static void Each(string methodName)
        {
            foreach (var obj in scene.ToList())
                if (obj.active && obj)
                    foreach (var script in obj.components.OfType<MonoBehaviour>().ToList())
                        if (script.started && script)
                            Send(script, methodName, null);
        }

        internal static void Message(GameObject obj, string methodName, object arg)
        {
            foreach (var script in obj.components.OfType<MonoBehaviour>().ToList())
                Send(script, methodName, arg);
        }

        // Calls a message method that takes its argument or none; one that returns IEnumerator
        // runs as a coroutine.
        private static void Send(MonoBehaviour script, string methodName, object arg)
        {
            var method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || !script)
                return;
            object result = null;
            try
            {
                result = method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // A script's exception leaves Frame and skips the rest of the frame. Unity logs it
                // and keeps running the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            if (result is IEnumerator routine)
                script.StartCoroutine(routine);
        }

        // Moves every rigidbody, then tells the scripts of spheres that begin or end to overlap.
        private static void Physics()
        {
            var live = scene.Where(g => g.active).ToList();
            foreach (var body in live.Select(g => g.rigidbody).Where(b => b))
            {
                body.velocity = (body.velocity + body.force * (Time.deltaTime / body.mass)) * Mathf.Clamp01(1 - body.drag * Time.deltaTime);
                body.force = Vector3.zero;
                body.position += body.velocity * Time.deltaTime;
            }
            var spheres = live.SelectMany(g => g.components.OfType<SphereCollider>()).ToList();
            for (int i = 0; i < spheres.Count; i++)
                for (int j = i + 1; j < spheres.Count; j++)
                {
                    SphereCollider a = spheres[i], b = spheres[j];
                    if (!a || !b || a.gameObject == b.gameObject || !a.rigidbody && !b.rigidbody)
                        continue;
                    bool touch = Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius;
                    if (touch ? !touching.Add((a, b)) : !touching.Remove((a, b)))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = touch ? "OnTriggerEnter" : "OnTriggerExit";
                        Message(a.gameObject, message, b);
                        Message(b.gameObject, message, a);
                    }
                    else if (touch)
                    {
                        Message(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                        Message(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
                    }
                }
        }

        // Copies the original's object with its children and components; references inside the
        // copy to the original's own parts point at the copy's parts.
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var root = Copy(original as GameObject ?? ((Component)original).gameObject, map);
            foreach (var component in map.Values.OfType<Component>())
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out var copy))
                            field.SetValue(component, copy);
            root.transform.position = position;
            root.transform.rotation = rotation;
            return map[original];
        }

        private static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Skip(1))
            {
                var clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
                if (clone is MonoBehaviour script)
                {
                    script.started = false;
                    pending.Add(script);
                }
            }
            foreach (var child in original.transform.Children())
                Copy(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        private static void Kill(Object obj)
        {
            if (obj is GameObject gone)
            {
                foreach (var child in gone.transform.Children())
                    Kill(child.gameObject);
                foreach (var component in gone.components)
                    component.destroyed = true;
                gone.transform.parent = null;
                scene.Remove(gone);
            }
            else if (obj is Component component)
                component.gameObject.components.Remove(component);
            obj.destroyed = true;
        }

        private static void ClearScene()
        {
            foreach (var obj in scene.ToList())
                Kill(obj);
            pending.Clear();
            routines.Clear();
            destroys.Clear();
            touching.Clear();
            levelToLoad = -1;
        }
    }
}
