// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement and the
// Android bridge), not Unity itself: it holds only the members that the game's scripts, the example
// and the tests call, with Unity's meaning where the scripts depend on it. There is no rendering and
// no audio; physics is plain (velocities, circle overlaps on the ground plane, rays), and rotation
// is about the vertical axis. UnityHost is the host's side: it runs frames, builds scenes and
// prefabs, and passes on input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o) => UnityHost.Destroy(o, false);
        public static void DestroyImmediate(Object o) => UnityHost.Destroy(o, true);
        public static void DontDestroyOnLoad(Object o) => UnityHost.RootOf(o).keep = true;

        /// <summary>Deep-copies the hierarchy into the scene, as "(Clone)", and wakes its behaviours.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = UnityHost.Copy(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object value && map.TryGetValue(value, out Object mapped)) f.SetValue(c, mapped);
                    }
                }
            }
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>().ToList()) UnityHost.Wake(b);
            return (T)map[original];
        }

        /// <summary>The components of that type on active scene objects.</summary>
        public static T[] FindObjectsOfType<T>() => UnityHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class HideInInspector : Attribute { }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true, keep;
        bool self = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            UnityHost.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active { get => self; set => self = value; }
        public void SetActive(bool value) => self = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            // Unity's serializer leaves a behaviour's public strings empty, not null.
            foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(string) && f.GetValue(c) == null)) f.SetValue(c, "");
            if (c is MonoBehaviour b && !UnityHost.loading) UnityHost.Wake(b);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Inactive children are included here, unlike Unity, whose GetComponentsInChildren skips
        /// them by default.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>Calls the named method, public or not, on each behaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // A missing method is skipped silently, unlike Unity's SendMessage, which by
                // default logs an error when no receiver is found.
                if (m == null) continue;
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value ?? m.GetParameters()[0].DefaultValue };
                UnityHost.Invoke(m, b, args);
            }
        }

        /// <summary>
        /// Only whole names match here: a path such as "a/b" never matches, unlike Unity, which
        /// treats slashes in GameObject.Find as a hierarchy path.
        /// </summary>
        public static GameObject Find(string name) => UnityHost.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        /// <summary>
        /// Any string works as a tag here, unlike Unity, which throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => UnityHost.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal override Component Clone()
        {
            MonoBehaviour b = (MonoBehaviour)base.Clone();
            b.awoken = b.started = false;
            return b;
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 pos = position, euler = eulerAngles;
                SetParentLocal(value);
                position = pos;
                eulerAngles = euler;
            }
        }
        internal void SetParentLocal(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
        public Vector3 position
        {
            // World position is the parent's position plus the local position, ignoring the
            // parent's rotation and scale, unlike Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        public Vector3 eulerAngles
        {
            get => parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles;
            set => localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles;
        }
        public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }
        public Vector3 forward => rotation * Vector3.forward;
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(Vector3 euler) => localEulerAngles += euler;
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            eulerAngles = new Vector3(0, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    /// <summary>A rotation kept as Euler angles; vectors are turned about the vertical axis.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float a = q.eulerAngles.y * Mathf.Deg2Rad;
            return new Vector3(v.x * Mathf.Cos(a) + v.z * Mathf.Sin(a), v.y, v.z * Mathf.Cos(a) - v.x * Mathf.Sin(a));
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
        public static float Abs(float f) => Math.Abs(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Clamp01(float f) => Math.Clamp(f, 0, 1);
        public static float LerpAngle(float a, float b, float t)
        {
            float d = ((b - a) % 360 + 540) % 360 - 180;
            return a + d * Clamp01(t);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// The frame time is fixed at 0.02 s, unlike Unity, where deltaTime varies from frame to
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are lost when the process ends, unlike Unity's
        /// PlayerPrefs, which persist between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Input
    {
        internal static bool held, wasHeld;
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>
        /// The button index is ignored, so every button reads the same held flag, unlike Unity,
        /// which tracks each button separately.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonUp(int button) => wasHeld && !held;
        /// <summary>
        /// An axis reads 0 whenever the stick is released, whatever value it was last set to.
        /// </summary>
        public static float GetAxis(string name) => held && axes.TryGetValue(name, out float v) ? v : 0;
    }

    public enum SystemLanguage { English, Russian, Arabic, French, Vietnamese, Portuguese, ChineseSimplified }
    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        /// <summary>
        /// The language and platform are settable, with fixed defaults, unlike Unity, where both
        /// come from the device and are read-only.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.ChineseSimplified;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string loadedLevelName { get; internal set; } = "";
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) => UnityHost.levelToLoad = name;
    }

    public class Sprite : Object { }
    public class Material : Object { }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The default orthographic size is 16 here, against 5 for a new Unity camera.
        /// </summary>
        public float orthographicSize = 16;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// No clip ever ends, so isPlaying stays true after Play until Stop, unlike Unity, where it
        /// turns false when the sound finishes.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value) => bools[name] = value;
        internal override Component Clone()
        {
            Animator a = (Animator)base.Clone();
            a.bools = new Dictionary<string, bool>(bools);
            return a;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public int sortingOrder;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { public bool emitting; }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class TextMesh : Component { public string text = ""; }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force * (1 / mass) * (mode == ForceMode.Impulse ? 1 : Time.fixedDeltaTime);
    }

    /// <summary>A collider is a circle of the given radius on the ground plane.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;
    }
    public class CapsuleCollider : Collider { }
    public class SphereCollider : Collider { }
    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public struct LayerMask
    {
        internal static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Wall" };
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
    }

    public static class Physics
    {
        /// <summary>True when a collider on a layer in the mask lies on the ray within the distance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Vector3 d = new Vector3(direction.x, 0, direction.z);
            if (d.magnitude == 0) return false;
            d = d * (1 / d.magnitude);
            foreach (Collider c in UnityHost.Colliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                Vector3 to = c.transform.position - origin;
                to.y = 0;
                float along = to.x * d.x + to.z * d.z;
                float side = (to - d * along).magnitude;
                if (side > c.radius) continue;
                // enter is the distance along the ray to the circle's edge. With the origin at
                // zero, a +z direction and a wall at z 12 with radius 2: along is 12, side is 0
                // and enter is 10, so the ray hits once maxDistance is at least 10.
                float enter = along - Mathf.Sqrt(c.radius * c.radius - side * side);
                if (to.magnitude <= c.radius || (enter >= 0 && enter <= maxDistance)) return true;
            }
            return false;
        }
    }

    /// <summary>The Android bridge: the game's Java activity is a plain stand-in that logs each call.</summary>
    public class AndroidJavaObject
    {
        /// <summary>
        /// Any field name yields a fresh object, and AndroidJavaClass ignores its class name,
        /// unlike Unity, which looks the Java class up and throws when it is missing.
        /// </summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();

        /// <summary>"GameVideo1" is a rewarded video that ends watched: the Java side answers with
        /// AdSuccessCallBack(type) sent to "AndroidObj".</summary>
        public void Call(string methodName, params object[] args)
        {
            UnityHost.androidCalls.Add(methodName);
            Debug.Log("Android: " + methodName + " " + string.Join(" ", args));
            if (methodName == "GameVideo1") GameObject.Find("AndroidObj")?.SendMessage("AdSuccessCallBack", args[0]);
        }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }

    /// <summary>The host's side of the engine: frames, scenes, prefabs and input.</summary>
    public static class UnityHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static bool loading;
        internal static string levelToLoad;
        public static readonly List<string> androidCalls = new List<string>();
        /// <summary>Builds the scene of that name once the game has loaded it.</summary>
        public static Action<string> sceneBuilder;

        /// <summary>Removes every object, input and pending work: a new start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToList()) DestroyNow(o);
            toDestroy.Clear();
            touching.Clear();
            androidCalls.Clear();
            levelToLoad = null;
            Input.held = Input.wasHeld = false;
            Input.axes.Clear();
        }

        /// <summary>Objects made between BeginScene and EndScene wake together at its end.</summary>
        public static void BeginScene() => loading = true;
        public static void EndScene()
        {
            loading = false;
            foreach (MonoBehaviour b in Behaviours()) Wake(b);
        }

        /// <summary>Takes the object out of the scene as a template: never found, never run.</summary>
        public static T MakePrefab<T>(T o) where T : Object
        {
            GameObject g = RootOf(o);
            g.transform.SetParentLocal(null);
            foreach (Transform t in g.GetComponentsInChildren<Transform>())
            {
                t.gameObject.inScene = false;
                objects.Remove(t.gameObject);
            }
            return o;
        }

        /// <summary>The host loads a scene, as when the game is started anew at it.</summary>
        public static void LoadScene(string name)
        {
            levelToLoad = name;
            EndOfFrame();
        }

        public static void Stick(float x, float y)
        {
            Input.held = true;
            Input.axes["Horizontal"] = x;
            Input.axes["Vertical"] = y;
        }
        public static void Release() => Input.held = false;

        /// <summary>One frame of 0.02 s: Start, FixedUpdate, physics, Update, LateUpdate, then the
        /// frame's end (late starts, destruction, scene loading).</summary>
        public static void Frame()
        {
            RunStarts();
            Call("FixedUpdate");
            PhysicsStep();
            Call("Update");
            Call("LateUpdate");
            EndOfFrame();
            Input.wasHeld = Input.held;
        }
        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        static void EndOfFrame()
        {
            RunStarts();
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            if (levelToLoad == null) return;
            string name = levelToLoad;
            levelToLoad = null;
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyNow(o);
            Application.loadedLevelName = name;
            sceneBuilder?.Invoke(name);
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        static bool Live(MonoBehaviour b) => !b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy;

        static void RunStarts()
        {
            List<MonoBehaviour> waiting;
            while ((waiting = Behaviours().Where(b => !b.started && b.enabled && Live(b)).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in waiting)
                {
                    if (b.started || !b.enabled || !Live(b)) continue;
                    Wake(b);
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        static void Call(string method)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.enabled && Live(b)) Call(b, method);
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.awoken || !Live(b)) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), method), out MethodInfo m))
            {
                m = methods[(b.GetType(), method)] = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (m != null) Invoke(m, b, m.GetParameters().Length == 0 ? null : args);
        }

        internal static void Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // The inner exception is rethrown and stops the frame, unlike Unity, which logs an
                // exception from a script callback and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static IEnumerable<Collider> Colliders() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled).ToList();

        static Rigidbody BodyOf(Transform t) => t == null ? null : t.GetComponent<Rigidbody>() ?? BodyOf(t.parent);

        /// <summary>Bodies move by their velocity, which dies away; overlapping colliders, one of
        /// them on a body, get trigger or collision messages.</summary>
        static void PhysicsStep()
        {
            foreach (Rigidbody rb in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Rigidbody>().ToList())
            {
                rb.transform.position += rb.velocity * Time.fixedDeltaTime;
                // There is no gravity, and horizontal speed drops by a tenth each step: a velocity
                // of 10 moves a body 0.2, then 0.18, and so on. Unity's bodies behave differently
                // on both counts.
                rb.velocity = new Vector3(rb.velocity.x * 0.9f, rb.velocity.y, rb.velocity.z * 0.9f);
            }
            List<Collider> colliders = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    if (a.destroyed || b.destroyed || (BodyOf(a.transform) == null && BodyOf(b.transform) == null)) continue;
                    if (new Vector3(d.x, 0, d.z).magnitude >= a.radius + b.radius) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            // Enter fires once while a pair keeps overlapping, and Stay fires
                            // every frame, including the first. No Exit messages or collision
                            // Enter and Exit messages are ever sent, unlike Unity.
                            Send(a, "OnTriggerEnter", b);
                            Send(b, "OnTriggerEnter", a);
                        }
                        Send(a, "OnTriggerStay", b);
                        Send(b, "OnTriggerStay", a);
                    }
                    else
                    {
                        Send(a, "OnCollisionStay", new Collision { collider = b });
                        Send(b, "OnCollisionStay", new Collision { collider = a });
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>Physics messages reach every behaviour of the object, enabled or not.</summary>
        static void Send(Collider to, string method, object arg)
        {
            foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.destroyed) Call(b, method, arg);
            }
        }

        internal static GameObject RootOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        internal static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            Transform t = copy.transform, s = source.transform;
            t.SetParentLocal(parent);
            t.localPosition = s.localPosition;
            t.localEulerAngles = s.localEulerAngles;
            t.localScale = s.localScale;
            map[source] = copy;
            map[s] = t;
            foreach (Component c in source.components.Where(c => c != s))
            {
                Component clone = c.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in s.children) Copy(child.gameObject, t, map);
            return copy;
        }

        internal static void Destroy(Object o, bool now)
        {
            if (o == null) return;
            if (now) DestroyNow(o);
            else toDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject g = (GameObject)o;
            foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
            g.transform.SetParentLocal(null);
            foreach (Component component in g.components) component.destroyed = true;
            objects.Remove(g);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class InputField : Behaviour { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The scripts name this namespace; scenes load through Application.LoadLevel.</summary>
    public static class SceneManager { }
}
