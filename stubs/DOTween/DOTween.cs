// Stand-in for the DOTween tween library (DG.Tweening): tweens and sequences over simulated time, with callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core { public static class Placeholder { } }
namespace DG.Tweening.Plugins.Options { public static class Placeholder { } }

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only these seven eases exist here; DOTween offers many more, such as the Cubic, Elastic and
    /// Bounce families.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad }
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal float delay, duration, elapsed;
        internal bool started, done;
        internal object target;
        internal Ease ease = DOTween.defaultEaseType;
        internal TweenCallback onStart, onComplete;
        internal bool Alive => !(target is UnityEngine.Object o) || o;
        internal abstract void Begin();
        internal abstract void Apply(float pos);
        // Moves to pos seconds after the (delayed) start; a dead target stops the tween without callbacks.
        internal void Goto(float pos)
        {
            if (done) return;
            if (!Alive) { done = true; return; }
            if (!started) { started = true; Begin(); if (onStart != null) Engine.Safe(() => onStart()); }
            if (done) return;
            Apply(Math.Min(pos, duration));
            if (pos >= duration && !done) { done = true; if (onComplete != null) Engine.Safe(() => onComplete()); }
        }
        public void Kill(bool complete = false) { if (complete) Goto(duration); done = true; }
        public void Complete() => Goto(duration);
    }

    public sealed class Tweener : Tween
    {
        internal Action begin;
        internal Action<float> set;
        internal override void Begin() => begin();
        internal override void Apply(float pos) => set(pos >= duration ? 1 : DOTween.Eval(ease, pos / duration));
    }

    public sealed class Sequence : Tween
    {
        internal sealed class Item { public float at; public Tween t; public TweenCallback cb; public bool fired; }
        internal readonly List<Item> items = new List<Item>();
        internal float lastAt;
        internal override void Begin() { }
        internal override void Apply(float pos)
        {
            foreach (var i in items.OrderBy(i => i.at).ToList())
            {
                if (done || pos < i.at) continue;
                if (i.t != null) i.t.Goto(pos - i.at);
                else if (!i.fired) { i.fired = true; Engine.Safe(() => i.cb()); }
            }
        }
        internal Sequence Add(float at, Tween t, TweenCallback cb)
        {
            if (t != null) { DOTween.tweens.Remove(t); at += t.delay; t.delay = 0; }
            items.Add(new Item { at = at, t = t, cb = cb });
            duration = Math.Max(duration, at + (t?.duration ?? 0));
            return this;
        }
    }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() { var s = new Sequence(); tweens.Add(s); return s; }
        /// <summary>
        /// Advances every live tween by deltaTime and ignores unscaledDeltaTime; DOTween updates
        /// tweens by itself each frame, and its ManualUpdate only moves tweens set to
        /// UpdateType.Manual.
        /// </summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToList())
            {
                if (t.done) continue;
                if (!t.Alive) { t.done = true; continue; }
                t.elapsed += deltaTime;
                if (t.elapsed >= t.delay) t.Goto(t.elapsed - t.delay);
            }
            tweens.RemoveAll(t => t.done);
        }
        public static int Kill(object target, bool complete = false)
        {
            var l = tweens.Where(t => !t.done && ReferenceEquals(t.target, target)).ToList();
            foreach (var t in l) t.Kill(complete);
            return l.Count;
        }
        public static int Complete(object target)
        {
            var l = tweens.Where(t => !t.done && ReferenceEquals(t.target, target)).ToList();
            foreach (var t in l) t.Complete();
            return l.Count;
        }
        public static int KillAll(bool complete = false)
        {
            var l = tweens.Where(t => !t.done).ToList();
            foreach (var t in l) t.Kill(complete);
            return l.Count;
        }

        internal static Tweener To(object target, float duration, Action begin, Action<float> set)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin, set = set };
            tweens.Add(t);
            return t;
        }
        internal static Tweener To(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 to)
        {
            Vector3 from = default;
            return To(target, duration, () => from = get(), f => set(f >= 1 ? to : from + (to - from) * f));
        }
        internal static float Eval(Ease e, float x)
        {
            switch (e)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(x * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine: return (1 - (float)Math.Cos(Math.PI * x)) / 2;
                case Ease.InQuad: return x * x;
                case Ease.OutQuad: return 1 - (1 - x) * (1 - x);
                case Ease.InOutQuad: return x < .5f ? 2 * x * x : 1 - 2 * (1 - x) * (1 - x);
                default: return x;
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static Sequence Append(this Sequence s, Tween t) { s.lastAt = s.duration; return s.Add(s.lastAt, t, null); }
        public static Sequence Join(this Sequence s, Tween t) => s.Add(s.lastAt, t, null);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.Add(s.duration, null, callback);
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Snapping is ignored here, whereas DOTween rounds the tweened values to integers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => // callers never snap
            DOTween.To(t, duration, () => t.position, v => t.position = v, endValue);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(t, duration, () => t.localPosition, v => t.localPosition = v, endValue);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            float from = 0;
            return DOTween.To(t, duration, () => from = t.position.y, f => { var p = t.position; p.y = f >= 1 ? endValue : from + (endValue - from) * f; t.position = p; });
        }
        /// <summary>
        /// Only the z angle is tweened, and x and y end at 0; DOTween rotates all three axes toward
        /// endValue.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            float from = 0, by = 0;
            return DOTween.To(t, duration, () =>
            {
                from = t.eulerAngles.z; by = endValue.z - from;
                if (mode == RotateMode.Fast) { by %= 360; if (by > 180) by -= 360; else if (by <= -180) by += 360; }
            }, f => t.eulerAngles = new Vector3(0, 0, f >= 1 ? endValue.z : from + by * f));
        }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(t, duration, () => t.localScale, v => t.localScale = v, endValue);
        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            float from = 0;
            return DOTween.To(g, duration, () => from = g.color.a, f => { var c = g.color; c.a = f >= 1 ? endValue : from + (endValue - from) * f; g.color = c; });
        }
        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
        public static int DOComplete(this Component c) => DOTween.Complete(c);
    }
}
