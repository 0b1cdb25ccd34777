// Stand-in for the Unity engine (UnityEngine): the scene registry, lifecycle and frame loop, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public static float FrameTime = 0.05f;
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static List<string> GuiDrawn { get; } = new List<string>();
        internal static double now;
        internal static int frame;
        static bool loading;
        internal static string guiClick;
        internal static float? guiSlide;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Component> comps = new List<Component>();
        static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> cos = new List<Coroutine>();
        internal static readonly List<Inv> invokes = new List<Inv>();
        internal static readonly List<(Object o, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal sealed class Inv { public MonoBehaviour owner; public string method; public double due; public float rate; public bool dead; }
        const double Eps = 1e-6;

        public static void BeginScene() => loading = true;
        public static void EndScene()
        {
            loading = false;
            var l = pending.ToList(); pending.Clear();
            foreach (var m in l) if (m && m.gameObject.activeInHierarchy) Awake(m);
        }

        /// <summary>
        /// A frame sends only Start, Update and OnGUI; FixedUpdate and LateUpdate, which Unity also
        /// calls each physics step or frame, are never sent.
        /// </summary>
        public static void Step()
        {
            frame++; now += FrameTime;
            foreach (var m in Live()) if (!m.started && m.awoke && Runs(m))
            {
                m.started = true;
                if (Call(m, "Start") is IEnumerator e) m.StartCoroutine(e);
            }
            foreach (var m in Live()) if (m.started && Runs(m)) Call(m, "Update");
            foreach (var c in cos.ToList())
            {
                if (c.done || c.frame >= frame) continue;
                if (!c.owner) { c.done = true; continue; }
                bool ready;
                try { ready = c.wait(); } catch (Exception e) { Log(e); c.done = true; continue; }
                if (ready) Advance(c);
            }
            cos.RemoveAll(c => c.done);
            foreach (var i in invokes.ToList())
                while (!i.dead && i.due <= now + Eps)
                {
                    if (!i.owner) { i.dead = true; break; }
                    if (i.rate > 0) i.due += i.rate; else i.dead = true;
                    var mi = Find(i.owner.GetType(), i.method);
                    if (mi == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                    else Call(i.owner, i.method);
                }
            invokes.RemoveAll(i => i.dead);
            DG.Tweening.DOTween.ManualUpdate(FrameTime, FrameTime);
            GuiDrawn.Clear();
            foreach (var m in Live()) if (m.started && Runs(m)) Call(m, "OnGUI");
            guiClick = null; guiSlide = null;
            var due = destroys.Where(d => d.due <= now + Eps).ToList();
            destroys.RemoveAll(d => d.due <= now + Eps);
            foreach (var d in due) Kill(d.o);
            comps.RemoveAll(c => c.destroyed);
        }

        public static void Run(float seconds) { for (double end = now + seconds - Eps; now < end;) Step(); }

        /// <summary>
        /// Sends down, up and click only to the enabled components on this object, with no raycast
        /// and no search up its parents as Unity's event system makes, then invokes the onClick of
        /// an enabled, interactable Button.
        /// </summary>
        public static void Click(GameObject go)
        {
            if (!go || !go.activeInHierarchy) return;
            EventSystem.current.currentSelectedGameObject = go;
            var d = Pointer(go);
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(d));
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(d));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(d));
            var b = go.GetComponent<Button>();
            if (b && b.enabled && b.interactable) Safe(b.onClick.Invoke);
        }
        public static void PointerEnter(GameObject go) { var d = Pointer(go); Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(d)); }
        public static void PointerExit(GameObject go) { var d = Pointer(go); Send<IPointerExitHandler>(go, h => h.OnPointerExit(d)); }
        public static void GuiClick(string label) => guiClick = label;
        public static void GuiSlide(float value) => guiSlide = value;
        public static List<GameObject> Roots() => roots.Select(t => t.gameObject).ToList();

        static PointerEventData Pointer(GameObject go)
        {
            Input.mousePosition = go.transform.position;
            return new PointerEventData(EventSystem.current) { position = go.transform.position };
        }
        static void Send<T>(GameObject go, Action<T> a)
        {
            if (!go) return;
            foreach (var c in go.comps.ToList())
                if (c is T h && !c.destroyed && !(c is Behaviour b && !b.enabled)) Safe(() => a(h));
        }

        static List<MonoBehaviour> Live() => comps.OfType<MonoBehaviour>().ToList();
        static bool Runs(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;

        internal static void Added(Component c, bool wake)
        {
            comps.Add(c);
            if (c is MonoBehaviour m)
            {
                if (loading) pending.Add(m);
                else if (wake && c.gameObject.activeInHierarchy) Awake(m);
            }
        }
        /// <summary>
        /// Only Awake is sent when a component wakes; this engine never calls OnEnable or
        /// OnDisable, which Unity sends on each activation and deactivation.
        /// </summary>
        static void Awake(MonoBehaviour m) { if (m.awoke || m.destroyed) return; m.awoke = true; Call(m, "Awake"); }
        // Wakes the components of an object that has just become active, and of its active children.
        internal static void Wake(GameObject g)
        {
            if (loading || !g || !g.activeInHierarchy) return;
            foreach (var m in g.comps.OfType<MonoBehaviour>().ToList()) Awake(m);
            foreach (var t in g.transform.kids.ToList()) if (t.gameObject.active) Wake(t.gameObject);
        }
        internal static void StopInactive()
        {
            foreach (var c in cos) if (!c.done && !(c.owner && c.owner.gameObject.activeInHierarchy)) c.done = true;
        }

        /// <summary>
        /// No OnDisable or OnDestroy runs for anything destroyed here, unlike Unity.
        /// </summary>
        internal static void Kill(Object o)
        {
            if (!o) return;
            if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            if (o is GameObject g)
            {
                foreach (var t in g.transform.kids.ToList()) Kill(t.gameObject);
                g.transform.Siblings.Remove(g.transform);
                foreach (var c in g.comps) c.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c) c.gameObject.comps.Remove(c);
            o.destroyed = true;
        }

        internal static Coroutine StartCo(MonoBehaviour m, IEnumerator e)
        {
            if (e == null) return null;
            if (!m.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = m };
            c.stack.Push(e); cos.Add(c);
            Advance(c);
            return c;
        }
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); } catch (Exception e) { Log(e); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); if (c.stack.Count == 0) c.done = true; continue; }
                object y = top.Current;
                if (y is IEnumerator n) { c.stack.Push(n); continue; }
                c.frame = frame;
                // WaitForSecondsRealtime reads the same simulated clock as WaitForSeconds here,
                // unlike Unity, where it counts unscaled real time.
                c.wait = y switch
                {
                    WaitForSeconds w => Until(now + w.t),
                    WaitForSecondsRealtime r => Until(now + r.t),
                    WaitUntil u => u.f,
                    Coroutine o => () => o.done,
                    _ => () => true
                };
                return;
            }
        }
        static Func<bool> Until(double t) => () => now >= t - Eps;

        static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var mi)) return mi;
            for (var k = t; k != null && k != typeof(MonoBehaviour) && mi == null; k = k.BaseType)
                mi = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(t, name)] = mi;
        }
        static object Call(MonoBehaviour m, string name)
        {
            var mi = Find(m.GetType(), name);
            if (mi == null) return null;
            try { return mi.Invoke(m, null); }
            catch (TargetInvocationException e) { Log(e.InnerException); return null; }
        }
        internal static void Safe(Action a) { try { a(); } catch (Exception e) { Log(e); } }
        static void Log(Exception e) => Console.Error.WriteLine(e);
    }
}
