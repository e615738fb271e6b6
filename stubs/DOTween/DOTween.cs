// Stand-in for DG.Tweening (DOTween and its Sprite module): tweens, sequences, callbacks, loops,
// eases, delays and the Transform/SpriteRenderer shortcuts the game calls. Tweens advance once a
// frame through UnityEngine.Engine.AddUpdater; a callback that throws is logged and its tween
// killed (safe mode), and a tween whose target was destroyed is dropped quietly.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only Linear and OutQuad exist here, a small part of DOTween's Ease list, and RotateMode
    /// likewise has only Fast. OutQuad eases as x*(2-x), so at half the duration (0.5) a tween is
    /// 0.75 of the way to its end value.
    /// </summary>
    public enum Ease { Linear, OutQuad }
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        public TweenCallback onComplete, onUpdate, onStepComplete, onKill, onPause, onPlay;
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, completedLoops;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool active = true, started, nested;

        internal abstract void Startup();
        internal abstract void Apply(float t);

        internal float Eased(float x) => curve != null ? curve.Evaluate(x) : ease == Ease.Linear ? x : x * (2 - x);

        // Runs a callback in safe mode: an exception is logged and kills the tween without onKill.
        internal void Fire(TweenCallback cb)
        {
            if (cb == null || !active) return;
            try { cb(); }
            catch (Exception e) { TweenManager.Log(e); active = false; }
        }

        internal void Update(float dt)
        {
            if ((object)target != null && target == null) { active = false; return; }
            if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; delay = 0; }
            // onPlay fires once here, on the first update after any delay. DOTween fires it again
            // each time a paused tween resumes, but this stub has no pause, so onPause is never
            // fired.
            if (!started) { started = true; Startup(); Fire(onPlay); }
            elapsed += dt;
            bool end = elapsed >= duration - 1e-4f;
            Apply(Eased(end ? 1 : elapsed / duration));
            Fire(onUpdate);
            if (!end || !active) return;
            completedLoops++;
            Fire(onStepComplete);
            if (!active) return;
            if (loops >= 0 && completedLoops >= loops)
            {
                Fire(onComplete);
                Kill();
            }
            else elapsed = Math.Max(0, elapsed - duration);
        }

        internal virtual void Kill()
        {
            if (!active) return;
            Fire(onKill);
            active = false;
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            TweenManager.Add(this);
        }

        internal override void Startup() => apply = setup();
        internal override void Apply(float t) => apply(t);
    }

    public class Sequence : Tween
    {
        readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence() { ease = Ease.Linear; TweenManager.Add(this); }

        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        public Sequence Append(Tween t)
        {
            t.nested = true;
            items.Add((duration, t));
            duration += t.duration;
            return this;
        }

        internal override void Startup() { }

        internal override void Apply(float t)
        {
            float time = t * duration;
            foreach (var (start, tw) in items)
                if (time >= start && tw.active) tw.Update(Math.Min(time - start, tw.duration) - tw.elapsed);
        }

        internal override void Kill()
        {
            foreach (var (_, tw) in items) tw.Kill();
            base.Kill();
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            new Tweener(null, duration, () =>
            {
                int s = getter();
                return t => setter((int)Math.Round(s + (endValue - s) * t));
            });

        public static Sequence Sequence() => new Sequence();
    }

    // Keeps the running tweens and steps them from the engine's frame loop; it registers itself
    // again after every Engine.Reset (which clears the updaters), dropping the old tweens.
    static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static int resetSeen = -1;

        internal static void Add(Tween t)
        {
            if (resetSeen != Engine.ResetCount)
            {
                resetSeen = Engine.ResetCount;
                tweens.Clear();
                Engine.AddUpdater(Update);
            }
            tweens.Add(t);
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.nested) continue;
                try { t.Update(dt); }
                catch (Exception e) { Log(e); t.active = false; }
            }
            tweens.RemoveAll(t => !t.active || t.nested);
        }

        // Logged and kept in Engine.Exceptions, like the exceptions the engine's own loop catches.
        internal static void Log(Exception e)
        {
            Engine.Exceptions.Add(e);
            Debug.LogError("DOTween: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete)
            {
                if (!t.started) { t.started = true; t.Startup(); }
                t.Apply(t.Eased(1));
                t.Fire(t.onComplete);
            }
            t.Kill();
        }

        public static int CompletedLoops(this Tween t) => t.completedLoops;
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
        /// <summary>
        /// Every loop restarts from the start value, as with DOTween's LoopType.Restart. This stub
        /// takes no loop type, so there are no yoyo or incremental loops. A negative count loops
        /// for ever, as it does in DOTween.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        // Tweens play on their own from the next frame, so Play only returns the tween.
        public static T Play<T>(this T t) where T : Tween => t;
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t, bool snapping)
        {
            var v = a + (b - a) * t;
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        static Tweener Move(Transform tr, float duration, bool snapping, Func<Vector3, Vector3> end) =>
            new Tweener(tr, duration, () =>
            {
                var s = tr.localPosition;
                var e = end(s);
                return t => tr.localPosition = Lerp(s, e, t, snapping);
            });

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Move(target, duration, snapping, s => endValue);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Move(target, duration, snapping, s => new Vector3(endValue, s.y, s.z));

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Move(target, duration, snapping, s => new Vector3(s.x, endValue, s.z));

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                var s = target.localScale;
                var e = new Vector3(endValue, endValue, endValue);
                return t => target.localScale = Lerp(s, e, t, false);
            });

        // Fast: each angle turns the short way round.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            new Tweener(target, duration, () =>
            {
                var s = target.localEulerAngles;
                var e = s + new Vector3(Delta(s.x, endValue.x), Delta(s.y, endValue.y), Delta(s.z, endValue.z));
                return t => target.localEulerAngles = Lerp(s, e, t, false);
            });

        static float Delta(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;
    }

    public static class DOTweenModuleSprite
    {
        internal static Color Lerp(Color a, Color b, float t) =>
            new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                var s = target.color;
                return t => target.color = Lerp(s, endValue, t);
            });

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            new Tweener(target, duration, () =>
            {
                float s = target.color.a;
                return t => { var c = target.color; c.a = s + (endValue - s) * t; target.color = c; };
            });
    }
}
