// Stand-in for the Unity engine (UnityEngine): objects, components, the scene and the player loop,
// driven frame by frame by the host. There is no renderer: objects hold state only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object o)
        {
            // Destroy acts at once here, dropping the object from the scene and from every find;
            // Unity destroys at the end of the current frame.
            if (o is GameObject g && g != null) g.destroy();
            else if (o is Component c && c != null) { c.destroyed = true; c.gameObject.components.Remove(c); }
        }

        public static void DestroyImmediate(Object o) => Destroy(o);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be copied here; Unity can also clone from a component and then
            // returns the copy's component.
            GameObject copy = Engine.copy(((GameObject)original).transform, null, map).gameObject;
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    Engine.copyFields(c, (Component)pair.Value, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.awaken(copy);
            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.active().SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, inScene = true;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // Only a Transform type among those given is used here; Unity adds every listed
            // component.
            transform = (Transform)Activator.CreateInstance(types.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            transform.gameObject = this;
            components.Add(transform);
            Engine.scene.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.awaken(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>
        /// The name is matched whole here, "/" included; Unity reads a name containing "/" as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.active().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.active().Where(g => g.tag == tag).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        internal void destroy()
        {
            foreach (var c in transform.children.ToArray()) c.gameObject.destroy();
            transform.parent = null;
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            Engine.scene.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component
    {
        Vector3 pos;
        Transform up;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// Setting rotation or localScale leaves the children untouched here; in Unity they turn
        /// and scale with their parent.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => pos;
            set
            {
                Vector3 d = value - pos;
                pos = value;
                foreach (var c in children) c.position = c.position + d;
            }
        }

        public Transform parent
        {
            get => up;
            set
            {
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
        /// <summary>
        /// Euler angles are simply added here, which matches Unity only for turns about z alone;
        /// Translate in Self space likewise uses only the z angle.
        /// </summary>
        public void Rotate(Vector3 eulers) => rotation = Quaternion.Euler(rotation.eulerAngles + eulers);
        public void Rotate(Vector3 axis, float angle) => Rotate(axis * angle);

        public void Translate(Vector3 v, Space space)
        {
            float a = space == Space.Self ? rotation.eulerAngles.z * Mathf.Deg2Rad : 0;
            position = position + new Vector3(v.x * MathF.Cos(a) - v.y * MathF.Sin(a), v.x * MathF.Sin(a) + v.y * MathF.Cos(a), v.z);
        }
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.start(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.e == routine);
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class ContextMenuAttribute : Attribute { public ContextMenuAttribute(string item) { } }
    public class ExecuteInEditMode : Attribute { }

    /// <summary>The player loop: the host launches a scene through its builder and runs frames.</summary>
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator e; public int frame; public float wake; public WWW www; }

        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static float time;
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static List<Action> later = new List<Action>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Action builder;
        static bool loading;
        static int frames;
        public static bool editMode;

        /// <summary>Starts the game as a fresh launch: saved preferences are read back and the scene is built.</summary>
        public static void Launch(Action build, bool edit = false)
        {
            PlayerPrefs.Load();
            // Random starts from seed 1 on each launch here, so runs repeat; Unity seeds it
            // differently on each run.
            Random.rng = new System.Random(1);
            builder = build;
            editMode = edit;
            Load();
        }

        internal static void Load()
        {
            foreach (var g in scene.ToArray()) g.destroy();
            routines.Clear();
            later.Clear();
            touching.Clear();
            loading = true;
            builder();
            loading = false;
            foreach (var g in scene.ToArray()) awaken(g);
        }

        /// <summary>Takes an object built in the scene out of it, as a prefab that only Instantiate copies.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.inScene = false;
            scene.Remove(g);
            foreach (var c in g.transform.children) Prefab(c.gameObject);
            return g;
        }

        public static void Press(KeyCode key) => pressed.Add(key);

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Frame();
        }

        public static void Frame()
        {
            frames++;
            down = pressed;
            pressed = new HashSet<KeyCode>();
            foreach (var a in later.ToArray()) { later.Remove(a); a(); }
            var behaviours = active().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(runs).ToArray();
            foreach (var b in behaviours)
                if (!b.started && live(b)) { b.started = true; call(b, "Start"); }
            foreach (var b in behaviours)
                if (live(b)) call(b, "Update");
            foreach (var r in routines.ToArray())
                if (r.owner.destroyed) routines.Remove(r);
                else if (r.frame < frames && time >= r.wake && (r.www == null || r.www.isDone) && !step(r)) routines.Remove(r);
            // Triggers are checked once a frame, after Update and coroutines; Unity runs 2D
            // physics in its fixed step.
            physics();
            time += Time.deltaTime;
        }

        internal static IEnumerable<GameObject> active() => scene.Where(g => g.activeInHierarchy).ToArray();
        internal static void Later(Action a) => later.Add(a);
        static bool live(Component c) => !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy;
        static bool runs(MonoBehaviour b) => !editMode || b.GetType().IsDefined(typeof(ExecuteInEditMode), false);

        internal static void awaken(GameObject g)
        {
            if (loading || !g.inScene || !g.activeInHierarchy) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().Where(runs).ToArray())
                if (!b.awoken) { b.awoken = true; call(b, "Awake"); }
            foreach (var c in g.transform.children.ToArray()) awaken(c.gameObject);
        }

        static MethodInfo find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
                methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m;
        }

        internal static void call(MonoBehaviour b, string name, params object[] args)
        {
            try { find(b.GetType(), name)?.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        internal static Coroutine start(MonoBehaviour owner, IEnumerator e)
        {
            var r = new Routine { owner = owner, e = e };
            if (step(r)) routines.Add(r);
            return new Coroutine();
        }

        static bool step(Routine r)
        {
            try { if (!r.e.MoveNext()) return false; }
            catch (Exception x) { Debug.Log(x); return false; }
            r.frame = frames;
            r.wake = time + (r.e.Current is WaitForSeconds w ? w.seconds : 0);
            r.www = r.e.Current as WWW;
            return true;
        }

        internal static Collider2D[] colliders() =>
            active().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToArray();

        internal static bool touch(Collider2D c, Vector3 p, float radius) =>
            new Vector3(c.transform.position.x - p.x, c.transform.position.y - p.y, 0).magnitude <= radius + c.radius;

        static void physics()
        {
            var all = colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in all.Where(x => x.gameObject.components.Any(m => find(m.GetType(), "OnTriggerEnter2D") != null)))
                foreach (var c in all)
                    if (c.gameObject != a.gameObject && live(a) && live(c) && touch(c, a.transform.position, a.radius) && now.Add((a, c)) && !touching.Contains((a, c)))
                        foreach (var b in a.gameObject.components.OfType<MonoBehaviour>().ToArray())
                            if (live(b)) call(b, "OnTriggerEnter2D", c);
            touching = now;
        }

        internal static Transform copy(Transform t, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(t.name, t.GetType()) { tag = t.tag, active = t.gameObject.active };
            map[t.gameObject] = g;
            map[t] = g.transform;
            g.transform.position = t.position;
            g.transform.rotation = t.rotation;
            g.transform.localScale = t.localScale;
            g.transform.parent = parent;
            foreach (var c in t.gameObject.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var c in t.children) copy(c, g.transform, map);
            return g.transform;
        }

        internal static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every field of the component's own classes is copied here, including private ones
            // without SerializeField, and Lists and non-Object arrays stay shared with the
            // original; Unity copies serialized fields only, into new collections.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (v is Object o && map.ContainsKey(o)) v = map[o];
                    else if (v is Object[] a)
                    {
                        var items = (Object[])a.Clone();
                        for (int i = 0; i < items.Length; i++)
                            if (items[i] is object && map.ContainsKey(items[i])) items[i] = map[items[i]];
                        v = items;
                    }
                    f.SetValue(to, v);
                }
        }
    }
}
