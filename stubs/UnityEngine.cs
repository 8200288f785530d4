// Stand-in for the game engine (UnityEngine), which these machines lack: a plain object
// hierarchy, the MonoBehaviour life cycle on a fixed time step, coroutines, invokes, input set
// by the host, resources and scenes read from plain-text descriptions, 2D trigger overlaps.
// It draws and plays nothing. Only the members that the game's scripts call are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = string.Empty;
        internal bool destroyed;
        public virtual string name { get { return _name; } set { _name = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent); }
        /// <summary>
        /// The rotation argument is ignored here, while Unity applies it to the new object.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var o = Engine.Clone(original, null);
            Engine.GameObjectOf(o).transform.position = position;
            return (T)o;
        }
        /// <summary>
        /// As above, the rotation is ignored and only the world position is set, unlike Unity.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var o = Engine.Clone(original, parent);
            Engine.GameObjectOf(o).transform.position = position;
            return (T)o;
        }
        public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }
        /// <summary>
        /// The delay t is ignored here: the object is queued for the end of the current frame,
        /// while Unity destroys it only after t seconds.
        /// </summary>
        public static void Destroy(Object obj, float t) { Engine.destroyQueue.Add(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = Engine.GameObjectOf(obj);
            if (go != null) go.transform.root.gameObject.keep = true;
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// This identity is an all-zero struct, unlike Unity's identity, whose w component is 1.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true, keep, isTemplate;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every object here gets a RectTransform, while Unity gives a plain GameObject a plain
            // Transform.
            transform = new RectTransform();
            transform.go = this;
            components.Add(transform);
            if (Engine.building == 0) Engine.roots.Add(this);
        }

        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy
        {
            get { return activeSelf_ && !isTemplate && (transform.parent == null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (activeSelf_ == value) return;
            bool was = activeInHierarchy;
            activeSelf_ = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            c.go = this;
            components.Add(c);
            if (activeInHierarchy && Engine.building == 0) Engine.Awaken(c);
            return c;
        }
        public T GetComponent<T>() { return (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed); }
        public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }

        public void SendMessage(string method) { SendMessage(method, null); }
        public void SendMessage(string method, object value)
        {
            // A method that no component has is silently skipped here, while Unity's default
            // SendMessage logs an error when nothing receives it.
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour) Engine.Call(c, method, value == null ? null : new[] { value });
        }
        public bool CompareTag(string t) { return tag == t; }

        /// <summary>The first active object at this path; the path may start at any object.</summary>
        public static GameObject Find(string path)
        {
            var parts = path.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var g in Engine.AllObjects().ToList())
            {
                if (g.name != parts[0] || !g.activeInHierarchy) continue;
                var t = parts.Length == 1 ? g.transform : g.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string t)
        {
            return Engine.AllObjects().FirstOrDefault(g => g.tag == t && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }
        public void SendMessage(string method, object value) { go.SendMessage(method, value); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (go.activeInHierarchy && this is MonoBehaviour)
                    Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && go.activeInHierarchy; } }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one, localEulerAngles;

        public Transform parent { get { return parent_; } set { SetParent(value, true); } }
        public Transform root { get { return parent_ == null ? this : parent_.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        public int GetSiblingIndex() { return parent_ == null ? 0 : parent_.children.IndexOf(this); }
        public void SetAsFirstSibling() { if (parent_ != null) { parent_.children.Remove(this); parent_.children.Insert(0, this); } }
        public void SetAsLastSibling() { if (parent_ != null) { parent_.children.Remove(this); parent_.children.Add(this); } }

        public Vector3 lossyScale
        {
            // Scale here multiplies down the hierarchy with rotation ignored, while Unity folds
            // parent rotations into lossyScale.
            get { var p = parent_ == null ? Vector3.one : parent_.lossyScale; return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z); }
        }
        /// <summary>
        /// World position here is the parent's position plus the local position scaled by the
        /// parent's scale, with no rotation applied, unlike Unity.
        /// </summary>
        public Vector3 position
        {
            get
            {
                if (parent_ == null) return localPosition;
                var s = parent_.lossyScale;
                return parent_.position + new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
            }
            set
            {
                if (parent_ == null) { localPosition = value; return; }
                var s = parent_.lossyScale;
                var d = value - parent_.position;
                localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        /// <summary>
        /// This returns the local angles, while Unity's eulerAngles is the world rotation.
        /// </summary>
        public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }
        /// <summary>
        /// Both rotations here are stored values tied to nothing else, so setting them neither
        /// turns the object nor changes eulerAngles, unlike Unity.
        /// </summary>
        public Quaternion rotation { get; set; }
        public Quaternion localRotation { get; set; }

        public void SetParent(Transform p) { SetParent(p, true); }
        /// <summary>
        /// With worldPositionStays, only the position is kept here, while Unity also keeps the
        /// world rotation and scale.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            bool was = go.activeInHierarchy;
            if (parent_ != null) parent_.children.Remove(this); else Engine.roots.Remove(go);
            parent_ = p;
            if (p != null) p.children.Add(this); else if (!go.isTemplate) Engine.roots.Add(go);
            if (worldPositionStays) position = world;
            bool now = go.activeInHierarchy;
            if (!was && now) Engine.Activate(go); else if (was && !now) Engine.Deactivate(go);
        }

        /// <summary>The first object at this path; where children share a name, each is tried in turn.</summary>
        public Transform Find(string path)
        {
            var parts = path.Split(new[] { '/' }, 2);
            foreach (var c in children.Where(c => c.go.name == parts[0] && !c.go.destroyed))
            {
                var t = parts.Length == 1 ? c : c.Find(parts[1]);
                if (t != null) return t;
            }
            return null;
        }
        /// <summary>
        /// The vector is added to localPosition here, so a parent scale of 2 doubles the move,
        /// while Unity moves by v along the object's own axes in world units.
        /// </summary>
        public void Translate(Vector3 v) { localPosition += v; }
        /// <summary>
        /// The Space argument is ignored: the move is always in world space.
        /// </summary>
        public void Translate(Vector3 v, Space space) { position += v; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Translate(float x, float y, float z, Space space) { position += new Vector3(x, y, z); }
        public void Rotate(Vector3 e) { localEulerAngles += e; }
        public void Rotate(float x, float y, float z) { localEulerAngles += new Vector3(x, y, z); }
        /// <summary>
        /// The rotation here is only in the XY plane: any axis counts as +z or -z by the sign of
        /// its z, unlike Unity's turn about an arbitrary axis.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float r = angle * Mathf.Deg2Rad * (axis.z < 0 ? -1 : 1);
            var d = position - point;
            position = point + new Vector3(d.x * Mathf.Cos(r) - d.y * Mathf.Sin(r), d.x * Mathf.Sin(r) + d.y * Mathf.Cos(r), d.z);
            localEulerAngles += axis * angle;
        }

        public new T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }
        public new T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, List<T> list)
        {
            if (!t.go.activeInHierarchy && !t.go.isTemplate) return;
            list.AddRange(t.go.components.Where(c => !c.destroyed).OfType<T>());
            foreach (var c in t.children) Collect(c, list);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100), anchoredPosition;
        /// <summary>
        /// The rect here always starts at (0, 0) and has the size sizeDelta, while Unity's depends
        /// on anchors and pivot.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float w, float h) { this.x = x; this.y = y; width = w; height = h; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Engine.Routine> routines = new List<Engine.Routine>();
        internal readonly List<Engine.Pending> invokes = new List<Engine.Pending>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { owner = this };
            r.stack.Push(routine);
            routines.Add(r);
            Engine.Step(r);
            return r.handle;
        }
        public Coroutine StartCoroutine(string method) { return StartCoroutine((IEnumerator)Engine.Call(this, method, null)); }
        public void StopCoroutine(Coroutine c) { routines.RemoveAll(r => r.handle == c); }
        /// <summary>
        /// This does nothing here, while Unity stops the coroutines started by that method name.
        /// </summary>
        public void StopCoroutine(string method) { }
        public void StopAllCoroutines() { routines.Clear(); }

        public void Invoke(string method, float time) { invokes.Add(new Engine.Pending { method = method, at = Time.time + time, rate = -1 }); }
        public void InvokeRepeating(string method, float time, float rate) { invokes.Add(new Engine.Pending { method = method, at = Time.time + time, rate = rate }); }
        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string method) { invokes.RemoveAll(p => p.method == method); }
        public bool IsInvoking(string method) { return invokes.Any(p => p.method == method); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine : YieldInstruction { internal bool done; }
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string s) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public static class Debug
    {
        public static readonly List<string> lines = new List<string>();
        public static Action<string> output = Console.WriteLine;
        public static void Log(object message) { lines.Add("" + message); output("" + message); }
        /// <summary>
        /// Warnings and errors are logged here exactly like plain messages, with no level attached,
        /// unlike Unity.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { Log(message); }
    }

    public static class Time
    {
        public const float step = 0.02f;
        public static float timeScale = 1;
        public static float deltaTime { get { return step * timeScale; } }
        public static float time { get; internal set; }
        public static float unscaledDeltaTime { get { return step; } }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static int targetFrameRate;
        public static string persistentDataPath = System.IO.Path.GetFullPath("save");
        public static string streamingAssetsPath = System.IO.Path.Combine(Engine.ResourcesPath, "..", "StreamingAssets");
        /// <summary>
        /// Always a Linux player here, whatever the host.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isQuit;
        /// <summary>
        /// Only a flag is set and a line logged here: unlike Unity, nothing stops running.
        /// </summary>
        public static void Quit() { isQuit = true; Debug.Log("Application.Quit"); }
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public static class Handheld
    {
        /// <summary>
        /// It only logs here, with no vibration.
        /// </summary>
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }

    public static class Random
    {
        /// <summary>
        /// A fixed seed of 1 makes every run give the same sequence unless InitState is called,
        /// while Unity seeds differently on each start.
        /// </summary>
        static System.Random rnd = new System.Random(1);
        public static void InitState(int seed) { rnd = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : rnd.Next(min, max); }
        /// <summary>
        /// The max is never returned here, because NextDouble is below 1, while Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rnd.NextDouble() * (max - min); }
        public static float value { get { return (float)rnd.NextDouble(); } }
        public static Vector3 insideUnitSphere
        {
            // The points here fill a cube of half-side 0.57, not the whole unit ball, so they are
            // not spread evenly over the sphere as in Unity.
            get { return new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)) * 0.57f; }
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI, Deg2Rad = PI / 180f;
        public static float Abs(float v) { return Math.Abs(v); }
        public static int Abs(int v) { return Math.Abs(v); }
        public static float Sin(float v) { return (float)Math.Sin(v); }
        public static float Cos(float v) { return (float)Math.Cos(v); }
        public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
        public static float Clamp(float v, float a, float b) { return v < a ? a : v > b ? b : v; }
        public static int Clamp(int v, int a, int b) { return v < a ? a : v > b ? b : v; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static int RoundToInt(float v) { return (int)Math.Round(v); }
        public static int FloorToInt(float v) { return (int)Math.Floor(v); }
        public static float Sqrt(float v) { return (float)Math.Sqrt(v); }
        public static float Pow(float v, float p) { return (float)Math.Pow(v, p); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        public float magnitude { get { return Mathf.Sqrt(x * x + y * y); } }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }
        public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { var m = magnitude; return m == 0 ? zero : this / m; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
        public static Vector3 operator *(float f, Vector3 a) { return a * f; }
        public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public static Vector3 MoveTowards(Vector3 a, Vector3 b, float d) { var v = b - a; var m = v.magnitude; return m <= d || m == 0 ? b : a + v / m * d; }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }
    }

    /// <summary>Reads a local file (file path or file:// URL) at once.</summary>
    public class WWW
    {
        public readonly string text;
        public float progress { get { return 1; } }
        public bool isDone { get { return true; } }
        /// <summary>
        /// Only a local file is read, synchronously and at construction, while Unity fetches the
        /// URL over the network in the background.
        /// </summary>
        public WWW(string url) { text = System.IO.File.ReadAllText(url.StartsWith("file://") ? url.Substring(7) : url); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string s, out Color c)
        {
            c = Color.white;
            s = (s ?? "").TrimStart('#');
            // Only six or eight hex digits are taken here, with the '#' optional, while Unity also
            // accepts the three- and four-digit forms and colour names.
            if ((s.Length != 6 && s.Length != 8) || !uint.TryParse(s, System.Globalization.NumberStyles.HexNumber, null, out uint v)) return false;
            if (s.Length == 6) v = (v << 8) | 0xff;
            c = new Color((v >> 24) / 255f, ((v >> 16) & 0xff) / 255f, ((v >> 8) & 0xff) / 255f, (v & 0xff) / 255f);
            return true;
        }
    }

    /// <summary>Art and sound have no files here: a Sprite, AudioClip or Material is a blank placeholder named after its path.</summary>
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Material : Object { }
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public bool orthographic = true;
        public static Camera main
        {
            get
            {
                // If no camera is tagged MainCamera, any active camera is returned here, while
                // Unity returns null in that case.
                var all = Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Camera>().ToList();
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }
    }

    public class Animator : Behaviour
    {
        public string current;
        public float speed = 1;
        public void Play(string state) { Play(state, 0, 0); }
        /// <summary>
        /// Playing only records the state name here: there are no states, transitions or layers.
        /// </summary>
        public void Play(string state, int layer, float normalizedTime) { current = state; }
        /// <summary>
        /// A trigger here becomes the current state name at once, and SetBool below does nothing.
        /// </summary>
        public void SetTrigger(string n) { current = n; }
        public void SetBool(string n, bool v) { }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool loop, mute, playOnAwake;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public int playCount;
        /// <summary>
        /// isPlaying stays true until Stop or Pause is called, because no clip ever finishes here.
        /// </summary>
        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int playCount;
        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>2D collider: a box of `size` (scaled by the object's scale) around its position.</summary>
    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Colliders default to triggers here, while Unity's default is false.
        /// </summary>
        public bool isTrigger = true;
        public Vector2 size = Vector2.one, offset;
    }
    public class BoxCollider2D : Collider2D { }
    /// <summary>
    /// A circle here is the same box of size as BoxCollider2D, with no radius.
    /// </summary>
    public class CircleCollider2D : Collider2D { }
    public class Rigidbody2D : Component { }

    public enum KeyCode { None, Escape, W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow, Space, Return }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Input that the host or a test sets before a frame; "down"/"up" states last one frame.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>();
        public static readonly bool[] mouseDown = new bool[3], mouseUp = new bool[3], mouseHeld = new bool[3];
        public static Vector3 mousePosition;
        public static Vector3 lastMousePosition;
        public static bool multiTouchEnabled = true;
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int i) { return touches[i]; }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        public static bool GetKey(KeyCode k) { return keysHeld.Contains(k) || keysDown.Contains(k); }
        public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
        public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
        public static bool GetMouseButton(int b) { return mouseHeld[b]; }
        public static float GetAxis(string axis)
        {
            // Only the two mouse axes are known here: any other name, such as a keyboard axis,
            // gives 0.
            if (axis == "Mouse X") return (mousePosition.x - lastMousePosition.x) * 0.1f;
            if (axis == "Mouse Y") return (mousePosition.y - lastMousePosition.y) * 0.1f;
            return 0;
        }
        internal static void EndFrame()
        {
            keysDown.Clear();
            for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
            lastMousePosition = mousePosition;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.Load(path, typeof(GameObject)); }
        public static Object Load(string path, Type type) { return Engine.Load(path, type); }
        public static T Load<T>(string path) where T : Object { return (T)Engine.Load(path, typeof(T)); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress here stays at 0.9 until the scene loads, without the climb from 0 that Unity
        /// shows.
        /// </summary>
        public float progress { get { return isDone ? 1 : allowSceneActivation ? 0.9f : 0.9f; } }
    }

    /// <summary>
    /// The frame loop and the reflection that the engine does for the scripts: life-cycle
    /// messages, coroutines, invokes, triggers, deferred destruction and scene loading.
    /// </summary>
    public static class Engine
    {
        public static string ResourcesPath = FindResources();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static int building;
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static string pendingScene;
        internal static AsyncOperation pendingOp;
        public static string sceneName;

        static string FindResources()
        {
            var dir = AppContext.BaseDirectory;
            for (var d = new System.IO.DirectoryInfo(dir); d != null; d = d.Parent)
            {
                var p = System.IO.Path.Combine(d.FullName, "src", "Resources");
                if (System.IO.Directory.Exists(p)) return p;
            }
            return System.IO.Path.Combine(dir, "Resources");
        }

        /// <summary>Clears every object and loaded resource: a fresh start of the engine.</summary>
        public static void Reset()
        {
            roots.Clear(); destroyQueue.Clear(); loaded.Clear(); touching.Clear();
            pendingScene = null; pendingOp = null; sceneName = null;
            Time.time = 0; Time.timeScale = 1; Time.frameCount = 0; Time.realtimeSinceStartup = 0;
            Application.isQuit = false;
            Input.keysDown.Clear(); Input.keysHeld.Clear();
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t.go;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        internal static GameObject GameObjectOf(Object o)
        {
            return o as GameObject ?? (o as Component)?.gameObject;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out var m))
            {
                for (var c = t; c != null && m == null; c = c.BaseType)
                    m = c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(x => x.Name == name);
                methods[(t, name)] = m;
            }
            return m;
        }
        internal static object Call(Component c, string name, object[] args)
        {
            var m = Method(c.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            if (args == null || ps.Length == 0) args = ps.Length == 0 ? null : new object[ps.Length];
            object result;
            try { result = m.Invoke(c, args); }
            catch (TargetInvocationException e) { throw new Exception(c.GetType().Name + "." + name + ": " + e.InnerException.Message, e.InnerException); }
            if (result is IEnumerator en && c is MonoBehaviour mb && name != "StartCoroutine" && (name == "Start" || name == "OnEnable" || name == "Awake"))
            {
                mb.StartCoroutine(en);
                return null;
            }
            return result;
        }

        internal static void Awaken(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake", null);
            if (mb.enabled && mb.go.activeInHierarchy && !mb.destroyed) Call(mb, "OnEnable", null);
        }

        internal static void Activate(GameObject go)
        {
            foreach (var t in Subtree(go.transform))
            {
                if (!t.go.activeSelf) continue;
                foreach (var c in t.go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || !t.go.activeInHierarchy) continue;
                    if (!mb.awoken) Awaken(mb);
                    else if (mb.enabled) Call(mb, "OnEnable", null);
                }
            }
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (var t in Subtree(go.transform))
                foreach (var c in t.go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken)
                    {
                        mb.routines.Clear();
                        if (mb.enabled) Call(mb, "OnDisable", null);
                    }
        }
        static IEnumerable<Transform> Subtree(Transform t)
        {
            yield return t;
            foreach (var c in t.children.ToArray())
                foreach (var d in Subtree(c)) yield return d;
        }

        // ---- instantiation ----
        internal static Object Clone(Object original, Transform parent)
        {
            var srcGo = GameObjectOf(original);
            var map = new Dictionary<object, object>();
            building++;
            GameObject copy;
            try { copy = CopyTree(srcGo, map); }
            finally { building--; }
            foreach (var pair in map.ToList())
                if (pair.Value is Component comp && !(comp is Transform)) Remap(comp, map);
            copy.name = srcGo.name + "(Clone)";
            if (parent != null) { copy.transform.parent_ = parent; parent.children.Add(copy.transform); }
            else roots.Add(copy);
            if (copy.activeInHierarchy) Activate(copy);
            return original is GameObject ? copy : (Object)map[original];
        }
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, activeSelf_ = src.activeSelf_ };
            map[src] = go;
            map[src.transform] = go.transform;
            var t = go.transform;
            t.localPosition = src.transform.localPosition; t.localScale = src.transform.localScale; t.localEulerAngles = src.transform.localEulerAngles;
            ((RectTransform)t).sizeDelta = ((RectTransform)src.transform).sizeDelta;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed || c.GetType().Name == "iTween") continue;
                var n = (Component)MemberwiseCopy(c);
                n.go = go;
                if (n is MonoBehaviour mb) { mb.awoken = mb.started = false; }
                if (n is UI.Button button) button.onClick = new UI.Button.ButtonClickedEvent();
                go.components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.go, map);
                cc.transform.parent_ = t;
                t.children.Add(cc.transform);
            }
            return go;
        }
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object MemberwiseCopy(object o) { return memberwise.Invoke(o, null); }
        static void Remap(Component c, Dictionary<object, object> map)
        {
            if (c is MonoBehaviour mb)
            {
                typeof(MonoBehaviour).GetField("routines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mb, new List<Routine>());
                typeof(MonoBehaviour).GetField("invokes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mb, new List<Pending>());
            }
            for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    var v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var m)) f.SetValue(c, m);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out var me)) na.SetValue(me, i);
                        f.SetValue(c, na);
                    }
                }
        }

        // ---- destruction ----
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (var t in Subtree(go.transform).ToList())
                {
                    foreach (var c in t.go.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
                    foreach (var c in t.go.components) c.destroyed = true;
                    t.go.destroyed = true;
                }
                if (go.transform.parent_ != null) go.transform.parent_.children.Remove(go.transform);
                else roots.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.go.activeInHierarchy) Call(mb, "OnDisable", null);
                    Call(mb, "OnDestroy", null);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
        }

        // ---- resources ----
        internal static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out var cached)) return cached;
            Object result = null;
            string file = System.IO.Path.Combine(ResourcesPath, path);
            if (type == typeof(TextAsset) || (type == typeof(Object) && System.IO.File.Exists(file + ".xml")))
            {
                foreach (var ext in new[] { ".xml", ".txt", ".json", "" })
                    if (System.IO.File.Exists(file + ext))
                    {
                        result = new TextAsset { name = System.IO.Path.GetFileName(path), text = System.IO.File.ReadAllText(file + ext) };
                        break;
                    }
            }
            else if (type == typeof(GameObject) || type == typeof(Object))
            {
                if (System.IO.File.Exists(file + ".prefab.txt"))
                {
                    var go = Describe.Build(System.IO.File.ReadAllLines(file + ".prefab.txt"), System.IO.Path.GetFileName(path), true);
                    result = go;
                }
            }
            else if (typeof(Object).IsAssignableFrom(type))
            {
                // Any other resource type gives a new blank object even when no file is at the
                // path, while Unity returns null.
                result = (Object)Activator.CreateInstance(type);
                result.name = System.IO.Path.GetFileName(path);
            }
            if (result == null) Debug.Log("Resources.Load: nothing at " + path);
            loaded[key] = result;
            return result;
        }

        // ---- scenes ----
        internal static void LoadSceneNow(string name)
        {
            var file = System.IO.Path.Combine(ResourcesPath, "Scenes", name + ".scene.txt");
            if (!System.IO.File.Exists(file)) throw new Exception("no scene " + name);
            foreach (var r in roots.ToArray())
                if (!r.keep) DestroyNow(r);
            touching.Clear();
            sceneName = name;
            Debug.Log("Scene loaded: " + name);
            var root = Describe.Build(System.IO.File.ReadAllLines(file), name, false);
            // a scene's top objects are roots: awake them all once the whole scene is built
            var tops = root.transform.children.ToList();
            roots.Remove(root);
            foreach (var t in tops) { t.parent_ = null; roots.Add(t.go); }
            foreach (var t in tops) if (t.go.activeInHierarchy) Activate(t.go);
        }

        // ---- the frame ----
        public class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waiting;
            public float until;
            public readonly Coroutine handle = new Coroutine();
        }
        public class Pending { public string method; public float at, rate; }

        internal static void Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                var top = r.stack.Peek();
                if (!top.MoveNext()) { r.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.waiting = y;
                if (y is WaitForSeconds w) r.until = Time.time + w.seconds;
                return;
            }
            r.handle.done = true;
            r.owner.routines.Remove(r);
        }
        static bool Ready(Routine r)
        {
            switch (r.waiting)
            {
                case WaitForSeconds _: return Time.time >= r.until - 1e-4f;
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.done;
                // WaitForEndOfFrame and WaitForFixedUpdate resume in the next frame's coroutine
                // pass, while Unity resumes WaitForEndOfFrame at the end of the same frame.
                default: return true;
            }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>Runs one frame of the game.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += Time.step;
            foreach (var mb in Live())
                if (!mb.destroyed && mb.enabled && mb.go.activeInHierarchy && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            foreach (var mb in Live())
                if (!mb.destroyed && mb.enabled && mb.go.activeInHierarchy && mb.started) Call(mb, "Update", null);
            foreach (var mb in AllObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                foreach (var p in mb.invokes.ToArray())
                {
                    if (mb.destroyed || Time.time < p.at - 1e-4f || !mb.invokes.Contains(p)) continue;
                    if (p.rate < 0) mb.invokes.Remove(p); else p.at += Math.Max(p.rate, Time.step);
                    Call(mb, p.method, null);
                }
                foreach (var r in mb.routines.ToArray())
                    if (!mb.destroyed && mb.routines.Contains(r) && Ready(r)) Step(r);
            }
            foreach (var mb in Live())
                if (!mb.destroyed && mb.enabled && mb.go.activeInHierarchy && mb.started) Call(mb, "LateUpdate", null);
            Triggers();
            foreach (var o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            Input.EndFrame();
            if (pendingScene != null)
            {
                var s = pendingScene; var op = pendingOp;
                if (op == null || op.allowSceneActivation)
                {
                    pendingScene = null; pendingOp = null;
                    LoadSceneNow(s);
                    if (op != null) op.isDone = true;
                }
            }
        }

        static void Triggers()
        {
            var cols = AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var isBody = cols.Select(c => c.GetComponent<Rigidbody2D>() != null).ToArray();
            for (int bi = 0; bi < cols.Count; bi++)
                for (int j = 0; isBody[bi] && j < cols.Count; j++)
                {
                    if (j == bi || (j < bi && isBody[j])) continue;
                    Collider2D a = cols[Math.Min(bi, j)], b = cols[Math.Max(bi, j)];
                    if (a.go == b.go) continue;
                    if (!Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // OnTriggerEnter2D is sent here whether or not isTrigger is set, and no
                    // OnTriggerStay2D or OnTriggerExit2D is ever sent, unlike Unity.
                    foreach (var c in a.go.components.OfType<MonoBehaviour>().ToArray()) if (!c.destroyed && c.enabled) Call(c, "OnTriggerEnter2D", new object[] { b });
                    foreach (var c in b.go.components.OfType<MonoBehaviour>().ToArray()) if (!c.destroyed && c.enabled) Call(c, "OnTriggerEnter2D", new object[] { a });
                }
            touching.Clear();
            touching.UnionWith(now);
        }
        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.transform.lossyScale, sb = b.transform.lossyScale;
            float wx = (Math.Abs(a.size.x * sa.x) + Math.Abs(b.size.x * sb.x)) / 2, wy = (Math.Abs(a.size.y * sa.y) + Math.Abs(b.size.y * sb.y)) / 2;
            return Math.Abs(pa.x + a.offset.x - pb.x - b.offset.x) < wx - 1e-3f && Math.Abs(pa.y + a.offset.y - pb.y - b.offset.y) < wy - 1e-3f;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) { Engine.pendingScene = name; Engine.pendingOp = null; }
        /// <summary>
        /// The index is used as a scene file name here, while Unity looks it up in the build's
        /// scene list.
        /// </summary>
        public static void LoadScene(int index) { LoadScene(index.ToString()); }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            Engine.pendingScene = name;
            Engine.pendingOp = new AsyncOperation();
            return Engine.pendingOp;
        }
        public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; }
    }
    public struct Scene { public string name; }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
