// Stand-in for the game engine that hosts the scripts in src/ (namespace UnityEngine): objects,
// components, messages, coroutines and the frame loop, plainly, with only the members that src/
// calls and the few that the host needs (AddComponent, Engine.Frame, Engine.Live, Input.down,
// Application.levels). It is not the engine: nothing is rendered and no asset is loaded.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) =>
            Alive(a) && Alive(b) ? ReferenceEquals(a, b) : !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Only a GameObject can be copied in this stub: any other Object fails the cast. Unity's
        /// Instantiate also copies a component together with its object.
        /// </summary>
        public static Object Instantiate(Object original) => Engine.Copy((GameObject)original);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy((GameObject)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.doomed.Add((obj, Time.now + t));
        /// <summary>
        /// A component argument fails the cast in this stub. Unity's DontDestroyOnLoad also accepts
        /// a component and keeps its object.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).transform.root.gameObject.keep = true;
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, prefab;
        public string tag = "Untagged";
        public int layer;
        /// <summary>
        /// A plain field in this stub: setting it sends no OnEnable or OnDisable. In Unity, setting
        /// active switches the object and its scripts at once.
        /// </summary>
        public bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public Collider collider => GetComponent<Collider>();
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Awake and OnEnable wait for the next Engine.Frame in this stub, while Unity calls them
        /// inside AddComponent on an active object. Here, fields set right after AddComponent are
        /// already in place when Awake runs.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Inactive children are searched too in this stub, while Unity's default
        /// GetComponentsInChildren skips them.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : class =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
        }

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Live.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        /// <summary>
        /// This stub ignores options, so no error comes when nothing receives the message. Unity
        /// reports that case under RequireReceiver.
        /// </summary>
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (!(c is Behaviour b) || b.enabled) Engine.Send(c, method, value);
        }
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (Transform t = transform; t != null; t = t.parent) t.gameObject.SendMessage(method, value, options);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awake;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public Animation animation => GetComponent<Animation>();
        public Light light => GetComponent<Light>();
        public Camera camera => GetComponent<Camera>();
        public GUITexture guiTexture => GetComponent<GUITexture>();
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(method, value, options);
        public void SendMessageUpwards(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessageUpwards(method, value, options);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awake && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, steps = routine });
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : System.Attribute
    {
        /// <summary>
        /// Both types are ignored in this stub, so nothing is added. Unity adds any missing
        /// required component when the script is added.
        /// </summary>
        public RequireComponent(System.Type type, System.Type type2 = null) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class Transform : Component
    {
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parentTransform;

        // Setting the parent keeps the world position and rotation, as the engine does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }
        public Transform root => parent == null ? this : parent.root;
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 p = Quaternion.Inverse(parent.rotation) * (value - parent.position), s = parent.lossyScale;
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public void Translate(Vector3 v) => position += rotation * v;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            if (d.magnitude > 1e-5f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
    }

    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Input
    {
        // Set by the host for the next frame: the buttons pressed ("key" stands for any other key),
        // the axes held and the mouse in screen pixels.
        public static readonly HashSet<string> down = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static bool anyKeyDown => down.Count > 0;
        public static bool GetButtonDown(string name) => down.Contains(name);
        /// <summary>
        /// The held value comes back at once in this stub, without the gradual ramp Unity's input
        /// settings give keyboard axes.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
    }

    public static class Application
    {
        // The host registers a builder for each level by name.
        public static readonly Dictionary<string, System.Action> levels = new Dictionary<string, System.Action>();
        public static string loadedLevelName;
        internal static string next;
        public static void LoadLevel(string name) => next = name;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

        internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public double resumeAt; public int frame; }
        static int frames;

        // The objects of the scene: alive and not held out as prefabs.
        public static IEnumerable<GameObject> Live => objects.Where(o => !o.transform.root.gameObject.prefab).ToArray();

        // Holds the object and its children out of the scene, for Instantiate to copy.
        public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }

        // Ends the running game: every object goes, and time, input and the pending level are reset.
        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray()) Remove(o);
            routines.Clear(); doomed.Clear(); Physics.Clear();
            Input.down.Clear(); Input.axes.Clear();
            Time.now = 0; Time.timeScale = 1f; Application.next = null;
            Random.generator = new System.Random(1);
        }

        // Runs one frame of the given length in seconds.
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.now += Time.deltaTime;
            frames++;
            Component[] fresh = Behaviours(c => !c.awake);
            foreach (Component c in fresh)
            {
                c.awake = true;
                Send(c, "Awake", null);
                if (c is Behaviour b && b.enabled) Send(c, "OnEnable", null);
            }
            foreach (Component c in fresh) Send(c, "Start", null);
            if (Time.deltaTime > 0)
            {
                // FixedUpdate runs once per frame with the frame's deltaTime in this stub. Unity
                // uses a fixed timestep that may run it zero or several times per frame.
                Broadcast("FixedUpdate");
                Physics.Step();
            }
            Broadcast("Update");
            foreach (Routine r in routines.ToArray())
                if (r.frame < frames && Time.now >= r.resumeAt) { routines.Remove(r); Step(r); }
            Broadcast("LateUpdate");
            foreach (var d in doomed.ToArray())
                if (Time.now >= d.at) { doomed.Remove(d); Remove(d.obj); }
            Input.down.Clear();
            if (Application.next == null) return;
            foreach (GameObject o in objects.ToArray())
                if (!o.transform.root.gameObject.keep) Remove(o);
            Application.loadedLevelName = Application.next;
            Application.next = null;
            Application.levels[Application.loadedLevelName]();
        }

        static Component[] Behaviours(System.Func<Component, bool> which) =>
            Live.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(which).ToArray();

        static void Broadcast(string method)
        {
            foreach (Component c in Behaviours(c => c.awake && (!(c is Behaviour b) || b.enabled))) Send(c, method, null);
        }

        internal static void Step(Routine r)
        {
            if (!r.owner || !r.owner.gameObject.activeInHierarchy || !r.steps.MoveNext()) return;
            // A wait for seconds goes by game time; null and WaitForEndOfFrame wait for the next frame.
            r.resumeAt = Time.now + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
            r.frame = frames;
            routines.Add(r);
        }

        internal static void Send(Component c, string name, object value)
        {
            System.Type type = c.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (System.Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null || c.destroyed) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void Remove(Object obj)
        {
            // A child goes with its parent, so a later turn finds it gone already.
            if (obj.destroyed) return;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
            go.transform.parent?.children.Remove(go.transform);
            foreach (Component part in go.components) part.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        // Copies the object with its children and components, field values included; references
        // into the copied hierarchy point at the copies.
        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, map);
            // Every instance field below Component is copied in this stub, private and
            // non-serialized ones included. Unity's Instantiate copies only serialized data. The
            // copies' awake flags start false, so their Awake waits for the next frame.
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (System.Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Mapped(f.GetValue(pair.Key), map));
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            Transform from = original.transform, to = go.transform;
            to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
            map[original] = go;
            map[from] = to;
            foreach (Component c in original.components.Skip(1))
            {
                var made = (Component)System.Activator.CreateInstance(c.GetType(), true);
                made.gameObject = go;
                go.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in from.children)
            {
                Transform t = Clone(child.gameObject, map).transform;
                t.parentTransform = to;
                to.children.Add(t);
            }
            return go;
        }

        static object Mapped(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Object[] array)
            {
                var copy = (System.Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Mapped(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is Dictionary<string, AnimationState> states)
                return states.ToDictionary(s => s.Key, s => s.Value.Copy());
            return value;
        }
    }
}
