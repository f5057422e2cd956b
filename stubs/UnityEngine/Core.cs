// Stand-in for the Unity engine's object model and player loop: game objects, components,
// transforms, coroutines and scene loading, driven frame by frame by the host through Engine.
using System;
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

        static bool Alive(Object o) => o is not null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

        // Components of the live scene's active objects; prefabs are not in the scene.
        public static T[] FindObjectsOfType<T>() => Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// Copies the object with its children and components: serialized fields are copied, private
        /// state is fresh, and references into the original point into the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            // Unlike Unity, the copy keeps the original's name with no (Clone) suffix, and nothing
            // runs at once; its behaviours start in a later Frame.
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                        object value = f.GetValue(pair.Key);
                        f.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var inCopy) ? inCopy : value);
                    }
                }
            }
            if (parent) copy.transform.SetParent(parent);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { layer = original.layer, activeSelf = original.activeSelf };
            map[original] = copy;
            foreach (var c in original.components)
            {
                map[c] = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
            }
            foreach (var child in original.transform.children)
            {
                Copy(child.gameObject, map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Unity destroys at the end of the frame and can remove a single component. Here a
        /// GameObject goes at once, and any other object passed is ignored.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
            {
                Engine.later.Add((Time.time + t, obj));
                return;
            }
            if (obj is not GameObject g) return;
            foreach (var child in g.transform.children.ToList()) Destroy(child.gameObject);
            g.transform.SetParent(null);
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            Engine.scene.Remove(g);
        }

        public static void DestroyImmediate(Object obj) => Destroy(obj);
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public int layer;
        public bool activeSelf = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "", params Type[] types)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            foreach (var t in types) AddComponent(t);
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        /// <summary>
        /// Matches the whole name only, while Unity's Find also accepts a path with '/' separators.
        /// </summary>
        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// OnEnable runs on the started behaviours that this makes active in the hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            // Unlike Unity, deactivating calls no OnDisable, and behaviours that never started get
            // OnEnable and Start in the next Frame rather than at once.
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Engine.Enable(this);
        }
    }

    public class Component : Object
    {
        public bool enabled = true;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Unlike Unity, this returns nothing, and a yielded IEnumerator does not run as a nested
        /// coroutine: any yield other than WaitForSeconds waits one frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });
    }

    public class SerializeField : Attribute
    {
    }

    public class WaitForEndOfFrame
    {
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal List<Transform> children = new List<Transform>();
        Transform _parent;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => _parent;
            set
            {
                var (p, r) = (position, rotation);
                SetParent(value);
                (position, rotation) = (p, r);
            }
        }

        // Parent scale is not applied to positions.
        public Vector3 position
        {
            get => _parent ? _parent.position + _parent.rotation * localPosition : localPosition;
            set => localPosition = _parent ? Quaternion.Inverse(_parent.rotation) * (value - _parent.position) : value;
        }

        public Quaternion rotation
        {
            get => _parent ? _parent.rotation * localRotation : localRotation;
            set => localRotation = _parent ? Quaternion.Inverse(_parent.rotation) * value : value;
        }

        internal void SetParent(Transform value)
        {
            _parent?.children.Remove(this);
            _parent = value;
            value?.children.Add(this);
        }
    }

    /// <summary>
    /// The host's side of the stand-in: it builds scenes, sets input and calls Frame once a frame.
    /// </summary>
    public static class Engine
    {
        public class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        public static List<GameObject> scene = new List<GameObject>();
        internal static List<(float time, Object obj)> later = new List<(float, Object)>();
        static List<Routine> routines = new List<Routine>();
        const float FixedStep = 0.02f;
        static float physicsTime;

        /// <summary>Builds the named scene; set by the host.</summary>
        public static Action<string> builder;

        public static void Reset()
        {
            // Destroy takes the children with each root.
            scene.Where(g => g.transform.parent == null).ToList().ForEach(g => Object.Destroy(g));
            routines.Clear();
            later.Clear();
            Time.timeScale = 1;
        }

        static void Call(Component c, string method)
        {
            if (!c.destroyed) c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        static MonoBehaviour[] Live() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();

        internal static void Enable(GameObject g)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => b.started)) Call(b, "OnEnable");
            foreach (var child in g.transform.children.Where(c => c.gameObject.activeSelf)) Enable(child.gameObject);
        }

        internal static void Step(Routine r)
        {
            r.frame = Time.frameCount;
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            if (!routines.Contains(r)) routines.Add(r);
        }

        /// <summary>
        /// One frame: a pending scene load, Start, each fixed step's FixedUpdate and rigidbodies,
        /// Update, coroutines, then delayed destroys. Per-frame input is cleared at the end.
        /// </summary>
        public static void Frame(float dt)
        {
            if (SceneManagement.SceneManager.pending is string name)
            {
                SceneManagement.SceneManager.pending = null;
                Reset();
                builder(name);
            }
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            // Awake is never called here, unlike Unity, which calls it before OnEnable.
            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "OnEnable");
                Call(b, "Start");
            }
            var live = Live().Where(b => b.started).ToArray();
            // Physics runs in fixed steps, none or several a frame.
            for (physicsTime += Time.deltaTime; physicsTime >= FixedStep; physicsTime -= FixedStep)
            {
                foreach (var b in live) Call(b, "FixedUpdate");
                // Bodies only add force to velocity and velocity to position, with no gravity or
                // collisions as in Unity's physics.
                foreach (var body in Object.FindObjectsOfType<Rigidbody>())
                {
                    body.velocity += body.force * FixedStep;
                    body.force = Vector3.zero;
                    body.transform.position += body.velocity * FixedStep;
                }
            }
            foreach (var b in live) Call(b, "Update");
            foreach (var r in routines.ToArray())
            {
                // A coroutine stops with its owner's object.
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < Time.frameCount && Time.time >= r.until) Step(r);
            }
            foreach (var item in later.Where(l => l.time <= Time.time).ToArray())
            {
                later.Remove(item);
                Object.Destroy(item.obj);
            }
            Input.mouseDown = Input.mouseUp = false;
            Input.key = KeyCode.None;
            Input.touches = new Touch[0];
        }
    }
}
