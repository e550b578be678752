// Stand-in for UnityEngine's object model and run loop: objects, components, behaviours,
// transforms, Time, Input, Debug and PlayerPrefs, with only what the game's scripts call, plus
// Engine, which does the engine's part (frames, fixed steps, Invoke, pause) for whoever drives it.
// It is not the engine: no rendering, and a plain physics step (see Physics.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        /// <summary>False for null or destroyed, as the engine's objects are.</summary>
        public static implicit operator bool(Object o) => o != null && !o.destroyed && !(o is Component c && c.gameObject.destroyed);

        public static GameObject Instantiate(GameObject original) {
            GameObject go = Engine.Clone(original, null);
            go.name += "(Clone)";
            go.transform.position = original.transform.position;
            Engine.AwakeAll(go);
            return go;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            GameObject go = Instantiate(original);
            go.transform.position = position;
            go.transform.rotation = rotation;
            return go;
        }

        /// <summary>The components of type T on the active objects of the scene.</summary>
        public static T[] FindObjectsOfType<T>() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// Only a GameObject is destroyed here, and at once, unlike Unity, which also destroys
        /// components and holds every destruction until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject go) Engine.Destroy(go);
        }
    }

    public class GameObject : Object {
        public Transform transform { get; }
        internal List<Component> components = new List<Component>();
        internal bool inScene = true;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name = "GameObject") {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Beyond the flag, only activation does anything here, waking behaviours not yet awoken,
        /// unlike Unity, which also sends OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value) {
            activeSelf = value;
            if (value) Engine.AwakeAll(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            T c = new T { gameObject = this };
            components.Add(c);
            Engine.AwakeAll(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string t) => tag == t;

        /// <summary>The first active object in the scene with that name.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);

        /// <summary>
        /// Inactive children are included here, unlike Unity, whose default leaves them out.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();

        /// <summary>
        /// A shallow copy: a list or other reference-typed field is shared with the original,
        /// unlike Unity's Instantiate, which gives the clone its own copies of serialized fields.
        /// </summary>
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        /// <summary>Calls the named method, private ones too, after the delay in game time.</summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        /// <summary>Children follow their parent's position; the parent's rotation is not applied.</summary>
        public Vector3 position {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Transform parent {
            get => parentTransform;
            set {
                Vector3 p = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
            }
        }

        /// <summary>
        /// Only a direct child's exact name matches here, unlike Unity, which also takes a path
        /// such as parent/child.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        public void LookAt(Vector3 target) {
            Vector3 f = target - position;
            float m = f.magnitude;
            if (m == 0) return;
            float pitch = -(float)Math.Asin(f.y / m), yaw = (float)Math.Atan2(f.x, f.z);
            rotation = Quaternion.Euler(pitch / Mathf.Deg2Rad, yaw / Mathf.Deg2Rad, 0);
        }
    }

    public class SerializeField : Attribute { }

    public static class Time {
        public static float time, fixedTime, fixedDeltaTime = 0.02f, timeScale = 1;
        internal static float frameDeltaTime;
        internal static bool inFixedStep;
        /// <summary>Inside FixedUpdate this is the fixed step, as in the engine.</summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDeltaTime;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>The mouse and touches, as the driver of the run loop gives them.</summary>
    public static class Input {
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        static bool down, up;
        public static int touchCount => touches.Length;
        /// <summary>
        /// The button argument is ignored here, so every button reads as the one set by
        /// SetMouseButton, unlike Unity, which tells buttons apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;

        /// <summary>The left button goes down (press true) or up (press false) at a point.</summary>
        public static void SetMouseButton(bool press, Vector3 position) {
            down = press;
            up = !press;
            mousePosition = position;
        }

        internal static void EndFrame() { down = up = false; }
    }

    public static class Screen {
        public static int width = 1080, height = 1920;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in one file outside the repository; written on Save.</summary>
    public static class PlayerPrefs {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".balloon-game-prefs");
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).GroupBy(p => p[0]).ToDictionary(g => g.Key, g => g.Last()[1])
            : new Dictionary<string, string>();

        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string v) ? v : defaultValue;
        /// <summary>
        /// Values reach the file only through Save, unlike Unity, which also writes them when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
    }

    /// <summary>
    /// The engine's part for whoever drives the game: Awake, Start, FixedUpdate with the physics
    /// step, Update, Invoke, pause and scene loads, in the engine's order.
    /// </summary>
    public static class Engine {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour mb, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static bool loading;
        static bool paused;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Takes a built object out of the scene, as an asset that Instantiate copies.</summary>
        public static void MakePrefab(GameObject go) {
            go.inScene = false;
            objects.Remove(go);
            foreach (Transform c in go.transform.children) MakePrefab(c.gameObject);
        }

        internal static void Send(MonoBehaviour mb, string method, params object[] args) {
            Type t = mb.GetType();
            if (!methods.TryGetValue((t, method), out MethodInfo m))
                methods[(t, method)] = m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length) m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static IEnumerable<MonoBehaviour> Behaviours() => objects.ToArray().Where(g => !g.destroyed && g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).Where(b => b.enabled && !b.gameObject.destroyed);

        internal static void AwakeAll(GameObject go) {
            if (loading || !go.inScene || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray()) {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            foreach (Transform c in go.transform.children.ToArray()) AwakeAll(c.gameObject);
        }

        internal static GameObject Clone(GameObject src, Transform parent) {
            GameObject go = new GameObject(src.name) { tag = src.tag };
            go.activeSelf = src.activeSelf;
            go.transform.parent = parent;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.rotation = src.transform.rotation;
            foreach (Component c in src.components.Where(c => !(c is Transform))) {
                Component k = c.Copy();
                k.gameObject = go;
                if (k is MonoBehaviour mb) mb.awoken = mb.started = false;
                go.components.Add(k);
            }
            foreach (Transform c in src.transform.children.ToArray()) Clone(c.gameObject, go.transform);
            return go;
        }

        internal static void Destroy(GameObject go) {
            go.destroyed = true;
            objects.Remove(go);
            invokes.RemoveAll(i => i.mb.gameObject == go);
            go.transform.parent = null;
            foreach (Transform c in go.transform.children.ToArray()) Destroy(c.gameObject);
        }

        /// <summary>Builds a scene: objects made by build get their Awake once all are made, then their Start.</summary>
        internal static void Load(Action build) {
            foreach (GameObject go in objects.ToArray()) go.destroyed = true;
            objects.Clear();
            invokes.Clear();
            Physics.touching.Clear();
            loading = true;
            build();
            loading = false;
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray()) AwakeAll(go);
            StartAll();
        }

        static void StartAll() {
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started)) {
                mb.started = true;
                Send(mb, "Start");
            }
        }

        /// <summary>Runs one frame of deltaTime seconds; nothing runs while paused.</summary>
        public static void Frame(float deltaTime = 1f / 60) {
            if (paused) return;
            Time.frameDeltaTime = deltaTime * Time.timeScale;
            Time.time += Time.frameDeltaTime;
            StartAll();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-4f) {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) Send(mb, "FixedUpdate");
                Physics.Step(objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList());
                Time.inFixedStep = false;
            }
            // Only Update is sent, unlike Unity, which also calls LateUpdate after every Update.
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started)) Send(mb, "Update");
            foreach (var i in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToArray()) {
                invokes.Remove(i);
                if (!i.mb.gameObject.destroyed) Send(i.mb, i.method);
            }
            Input.EndFrame();
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool pause) {
            paused = pause;
            foreach (MonoBehaviour mb in Behaviours()) Send(mb, "OnApplicationPause", pause);
        }
    }
}
