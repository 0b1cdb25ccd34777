// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal int id = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string _name = "";
        public virtual string name { get => _name; set => _name = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";
        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
        public override int GetHashCode() => id;

        public static void Destroy(Object o) => Destroy(o, 0);
        public static void Destroy(Object o, float t) { if (o is not null) Engine.destroys.Add((o, Engine.now + t)); }
        public static void DestroyImmediate(Object o) => Engine.Kill(o);
        /// <summary>
        /// Does nothing here; Unity moves the object into a scene that survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => All(typeof(T)).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type t) => All(t).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type t) => All(t).ToArray();
        static IEnumerable<Object> All(Type t) => Engine.comps.Where(c => t.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy);

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
        // Copies a GameObject (or a component's GameObject) with children and components; references into the
        // original hierarchy are re-pointed into the copy; the copy is awakened if active.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var go = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(go, map);
            copy.name = go.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            foreach (var (o, c) in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                for (var k = o.GetType(); k != typeof(Component); k = k.BaseType)
                    foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                            f.SetValue(c, Remap(f.GetValue(o), map));
            Engine.Wake(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
        {
            var c = new GameObject(g.name) { tag = g.tag, active = g.active };
            map[g] = c;
            RectTransform a = (RectTransform)g.transform, b = (RectTransform)c.transform;
            map[a] = b;
            b.localPosition = a.localPosition; b.localScale = a.localScale; b.angle = a.angle;
            b.sizeDelta = a.sizeDelta; b.anchorMin = a.anchorMin; b.anchorMax = a.anchorMax; b.pivot = a.pivot;
            foreach (var k in g.comps.Where(k => !(k is Transform)))
            {
                var n = (Component)Activator.CreateInstance(k.GetType(), true);
                c.Attach(n); Engine.Added(n, false); map[k] = n;
            }
            foreach (var t in a.kids) Copy(t.gameObject, map).transform.SetParent(b, false);
            return c;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            // Copied UnityEvents come out empty, losing the original's listeners; Unity copies the
            // persistent listeners of a serialized event.
            if (v is UnityEventBase) return Activator.CreateInstance(v.GetType());
            if (v is Array a) { var r = (Array)a.Clone(); for (int i = 0; i < r.Length; i++) r.SetValue(Remap(r.GetValue(i), map), i); return r; }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) r.Add(Remap(x, map));
                return r;
            }
            // Other values, plain serializable classes included, are shared by reference with the
            // original; Unity copies such classes by value.
            return v;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> comps = new List<Component>();
        [NonSerialized] internal bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here; in Unity a plain GameObject has a Transform,
            // and only UI objects have a RectTransform.
            transform = new RectTransform();
            Attach(transform);
            Engine.comps.Add(transform);
            Engine.roots.Add(transform);
            Engine.objects.Add(this);
        }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.par is null || transform.par.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Engine.Wake(this); else Engine.StopInactive();
        }
        public bool CompareTag(string t) => tag == t;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            Engine.Added(c, true);
            return c;
        }
        internal void Attach(Component c) { c.go = this; comps.Add(c); }
        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return comps.OfType<T>().Concat(transform.kids.SelectMany(k => k.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }
        /// <summary>
        /// Matches the whole name only; Unity also accepts a path with slashes, such as
        /// Parent/Child.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    // Position is the parent's position plus localPosition; rotation is a z angle.
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform par;
        [NonSerialized] internal readonly List<Transform> kids = new List<Transform>();
        [NonSerialized] internal float angle;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal List<Transform> Siblings => par?.kids ?? Engine.roots;
        public Transform parent { get => par; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position; float wa = World;
            bool was = gameObject.activeInHierarchy;
            Siblings.Remove(this); par = p; Siblings.Add(this);
            if (worldPositionStays) { position = wp; World = wa; }
            bool now = gameObject.activeInHierarchy;
            if (now && !was) Engine.Wake(gameObject); else if (was && !now) Engine.StopInactive();
        }
        public int childCount => kids.Count;
        public Transform GetChild(int i) => kids[i];
        public int GetSiblingIndex() => Siblings.IndexOf(this);
        public void SetSiblingIndex(int i) { var s = Siblings; s.Remove(this); s.Insert(Math.Clamp(i, 0, s.Count), this); }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public IEnumerator GetEnumerator() { for (int i = 0; i < kids.Count; i++) yield return kids[i]; }
        public Vector3 position
        {
            // Parents' rotation and scale never affect a child's position here, whereas Unity
            // turns and scales localPosition by them.
            get => par is null ? localPosition : par.position + localPosition;
            set => localPosition = par is null ? value : value - par.position;
        }
        float World { get => (par is null ? 0 : par.World) + angle; set => angle = value - (par is null ? 0 : par.World); }
        public Vector3 localEulerAngles { get => new Vector3(0, 0, Quaternion.Norm(angle)); set => angle = value.z; }
        public Vector3 eulerAngles { get => new Vector3(0, 0, Quaternion.Norm(World)); set => World = value.z; }
        public Quaternion localRotation { get => Quaternion.Euler(0, 0, angle); set => angle = value.eulerAngles.z; }
        public Quaternion rotation { get => Quaternion.Euler(0, 0, World); set => World = value.eulerAngles.z; }
        /// <summary>
        /// Only the z part is used; the x and y rotations that Unity would apply are dropped.
        /// </summary>
        public void Rotate(Vector3 eulers) => angle += eulers.z;
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100), anchorMin = new Vector2(.5f, .5f), anchorMax = new Vector2(.5f, .5f), pivot = new Vector2(.5f, .5f);
        /// <summary>
        /// Width and height are sizeDelta alone, whatever the anchors; in Unity sizeDelta adds to
        /// the span between the anchors, so stretched anchors give a larger rect.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        /// <summary>
        /// The same as localPosition here, ignoring anchors; Unity measures it from the anchor
        /// reference point.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoke, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine);
        public void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }
        public void StopAllCoroutines() { foreach (var c in Engine.cos) if (c.owner == (object)this) c.done = true; }
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Inv { owner = this, method = methodName, due = Engine.now + time, rate = repeatRate });
        public void CancelInvoke() => CancelInvoke(null);
        public void CancelInvoke(string methodName)
        {
            foreach (var i in Engine.invokes) if (i.owner == (object)this && (methodName == null || i.method == methodName)) i.dead = true;
        }
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> wait = () => true;
        internal int frame;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float t; public WaitForSeconds(float seconds) { t = seconds; } }
    public sealed class WaitForSecondsRealtime { internal float t; public WaitForSecondsRealtime(float time) { t = time; } }
    public sealed class WaitUntil { internal Func<bool> f; public WaitUntil(Func<bool> predicate) { f = predicate; } }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
