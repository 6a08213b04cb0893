// Stand-in for Unity's engine: objects, components, the frame loop, coroutines, time, input, prefs and values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

#pragma warning disable 660, 661
namespace UnityEngine
{
    public static class Engine
    {
        public static List<string> InstalledPackages = new();
        internal static List<GameObject> objects = new();
        internal static List<Object> pending = new();
        internal static List<(Object o, double at)> timed = new();
        internal static List<(MonoBehaviour b, string m, double at)> invokes = new();
        internal static List<Coroutine> coroutines = new();
        internal static double now;
        internal static long frame;
        static bool press;
        static Dictionary<(Type, string, int), MethodInfo> cache = new();

        public static void PressMouse() => press = true;

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / 0.02); i > 0; i--)
                Step();
        }

        /// <summary>
        /// Each step runs FixedUpdate exactly once and uses a fixed 0.02 s deltaTime scaled by
        /// timeScale, whereas Unity runs FixedUpdate zero or more times per frame, depending on
        /// real frame time.
        /// </summary>
        public static void Step()
        {
            frame++;
            Input.down = press;
            press = false;
            Time.deltaTime = 0.02f * Time.timeScale;
            now += Time.deltaTime;
            Time.time = (float)now;
            foreach (var b in Behaviours())
            {
                if (b.on && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (var b in Behaviours())
                if (b.on && b.started)
                    Call(b, "FixedUpdate");
            Physics.Step();
            foreach (var b in Behaviours())
                if (b.on && b.started)
                    Call(b, "Update");
            foreach (var c in coroutines.ToArray())
            {
                if (c.done)
                    continue;
                if (!c.owner || c.owner.epoch != c.epoch || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
                else if (frame >= c.frame && (c.yielded is WaitForSeconds ? Due(c.until) : !(c.yielded is Coroutine o) || o.done))
                    Advance(c);
            }
            foreach (var i in invokes.ToArray())
                if (Due(i.at) && invokes.Remove(i) && i.b)
                    Call(i.b, i.m);
            foreach (var t in timed.ToArray())
                if (Due(t.at) && timed.Remove(t))
                    pending.Add(t.o);
            Input.down = false;
            while (pending.Count > 0)
            {
                var p = pending.ToArray();
                pending.Clear();
                foreach (var o in p)
                    Kill(o);
            }
            SceneManager.Apply();
        }

        public static void Reset()
        {
            foreach (var g in objects.ToArray())
                if (!g.transform.parentTransform)
                    Kill(g);
            objects.Clear();
            pending.Clear();
            timed.Clear();
            invokes.Clear();
            coroutines.Clear();
            Physics.touching.Clear();
            now = frame = 0;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.down = press = false;
            PlayerPrefs.values.Clear();
            SceneManager.active = new Scene { name = "" };
            SceneManager.load = null;
            InstalledPackages.Clear();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        static bool Due(double at) => now >= at - 1e-6;

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();

        internal static List<T> Comps<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToList();

        internal static void Call(MonoBehaviour b, string n, params object[] a)
        {
            var k = (b.GetType(), n, a.Length);
            if (!cache.TryGetValue(k, out var m))
            {
                for (var t = k.Item1; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == n && x.GetParameters().Length == a.Length);
                cache[k] = m;
            }
            if (m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, a, null) is IEnumerator e)
                b.StartCoroutine(e);
        }

        internal static void Send(GameObject g, string m, params object[] a)
        {
            foreach (var b in g.comps.OfType<MonoBehaviour>().ToList())
                if (b)
                    Call(b, m, a);
        }

        internal static void Refresh(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c is MonoBehaviour b && b)
                {
                    bool act = g.activeInHierarchy;
                    if (!act)
                        b.epoch++;
                    else if (!b.awoken)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
                    Toggle(b);
                }
            }
            foreach (var k in g.transform.kids.ToArray())
                Refresh(k.gameObject);
        }

        internal static void Toggle(MonoBehaviour b)
        {
            bool on = b && b.enabled && b.gameObject.activeInHierarchy;
            if (on != b.on)
            {
                b.on = on;
                Call(b, on ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Destroying calls only OnDisable here and never OnDestroy, unlike Unity, which calls
        /// OnDestroy on each destroyed MonoBehaviour that had been awoken.
        /// </summary>
        internal static void Kill(Object o)
        {
            if (!o)
                return;
            if (o is GameObject g)
            {
                foreach (var c in g.comps.ToArray())
                    if (!(c is Transform))
                        Kill(c);
                foreach (var k in g.transform.kids.ToArray())
                    Kill(k.gameObject);
                g.transform.parentTransform?.kids.Remove(g.transform);
                g.transform.dead = true;
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && b.on)
                {
                    b.on = false;
                    Call(b, "OnDisable");
                }
                c.go.comps.Remove(c);
            }
            o.dead = true;
        }

        internal static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                var e = c.stack.Peek();
                if (!e.MoveNext())
                    c.stack.Pop();
                else if (e.Current is IEnumerator n)
                    c.stack.Push(n);
                else
                {
                    c.yielded = e.Current;
                    c.frame = frame + 1;
                    if (c.yielded is WaitForSeconds s)
                        c.until = now + s.seconds;
                    return;
                }
            }
            c.done = true;
            coroutines.Remove(c);
        }
    }

    public class Object
    {
        internal bool dead;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o is not null && !o.dead;
        public static bool operator ==(Object a, Object b) => !a && !b || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object o) => Engine.pending.Add(o);
        public static void Destroy(Object o, float t) => Engine.timed.Add((o, Engine.now + t));
        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;
        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>
        /// Every instance field of each cloned component is copied here, private and unserialized
        /// ones included. Lists, arrays and dictionaries get fresh copies, whereas Unity copies
        /// only the fields it serializes.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var s = original as GameObject ?? (original as Component).gameObject;
            var g = Clone(s, map);
            g.name = s.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component && !(kv.Key is Transform))
                    for (var t = kv.Key.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(kv.Value, Copy(f.GetValue(kv.Key), map));
            g.transform.SetParent(parent);
            return (T)map[original];
        }

        static GameObject Clone(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name) { self = s.self, layer = s.layer, tag = s.tag };
            Transform a = s.transform, b = g.transform;
            map[s] = g;
            map[a] = b;
            b.localPosition = a.localPosition;
            b.localEulerAngles = a.localEulerAngles;
            b.localScale = a.localScale;
            foreach (var c in s.comps)
            {
                if (!(c is Transform))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.go = g;
                    g.comps.Add(n);
                    map[c] = n;
                }
            }
            foreach (var k in a.kids)
            {
                var t = Clone(k.gameObject, map).transform;
                t.parentTransform = b;
                b.kids.Add(t);
            }
            return g;
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o)
                return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                a = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++)
                    a.SetValue(Copy(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l)
                    n.Add(Copy(e, map));
                return n;
            }
            if (v is IDictionary d)
            {
                var n = (IDictionary)Activator.CreateInstance(v.GetType());
                foreach (DictionaryEntry e in d)
                    n[Copy(e.Key, map)] = Copy(e.Value, map);
                return n;
            }
            return v;
        }
    }

    public class GameObject : Object
    {
        internal bool self = true, kept;
        internal List<Component> comps = new();
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { go = this };
            comps.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !dead && (!transform.parentTransform || transform.parentTransform.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (self == value)
                return;
            self = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            comps.Add(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps)
                if (c is T t)
                    return t;
            return default;
        }

        /// <summary>
        /// A message that no component handles does nothing here, whereas Unity's default
        /// SendMessage logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string m) => Engine.Send(this, m);
        public void SendMessage(string m, object a) => Engine.Send(this, m, new[] { a });
        public static GameObject Find(string n) => Engine.objects.FirstOrDefault(g => g.name == n && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, on;
        internal int epoch;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                if (this is MonoBehaviour b)
                    Engine.Toggle(b);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, epoch = epoch };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            Engine.Advance(c);
            return c;
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal int epoch;
        internal Stack<IEnumerator> stack = new();
        internal object yielded;
        internal double until;
        internal long frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> kids = new();
        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => kids.Count;
        public Transform GetChild(int i) => kids[i];
        /// <summary>
        /// Only the parent's position is added here, so the parent's rotation and scale are
        /// ignored, unlike Unity, which applies the full parent transform.
        /// </summary>
        public Vector3 position { get => parentTransform ? parentTransform.position + localPosition : localPosition; set => localPosition = parentTransform ? value - parentTransform.position : value; }
        public Vector3 eulerAngles { get => parentTransform ? parentTransform.eulerAngles + localEulerAngles : localEulerAngles; set => localEulerAngles = parentTransform ? value - parentTransform.eulerAngles : value; }
        /// <summary>
        /// The Space argument and any rotation are ignored here, and the vector is added to
        /// localPosition as given, whereas Unity moves along the object's own axes for Space.Self.
        /// </summary>
        public void Translate(Vector3 v, Space s = Space.Self) => localPosition += v;

        /// <summary>
        /// Local values are kept here, so the world position changes with the new parent, whereas
        /// Unity's SetParent keeps the world position by default.
        /// </summary>
        public void SetParent(Transform t)
        {
            parentTransform?.kids.Remove(this);
            parentTransform = t;
            t?.kids.Add(this);
            Engine.Refresh(go);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
        public static Vector2 zero => new(0, 0);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
        internal float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public static Vector3 zero => new(0, 0);
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 up => new(0, 1);
        public static Vector3 down => new(0, -1);
        public static Vector3 right => new(1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator /(Vector3 a, float f) => new(a.x / f, a.y / f, a.z / f);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
        public static Color white => new(1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Random
    {
        static System.Random generator = new();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
        /// <summary>
        /// The result never reaches max here, whereas Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Input
    {
        internal static bool down;
        /// <summary>
        /// Only button 0 can ever report a press here, and only on a step that follows PressMouse,
        /// whereas Unity reports every mouse button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values = new();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
