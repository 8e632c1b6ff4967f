// Stand-in for DOTween (outside code): a small working replacement with only what the game's scripts call.
// Shortcuts move, scale, rotate, fade and type text over their duration with a real ease, a delay, loops
// (-1 = infinite, Restart or Yoyo), From(), and scaled or unscaled time (SetUpdate(true)). Start values are
// taken when the tween starts playing (after its delay). OnComplete fires when the tween ends (never for
// infinite loops). A tween whose target has been destroyed is dropped. The engine's frame loop calls
// TweenRunner.Tick once per frame after Update; a tween first advances on the Tick after its creation.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut goes through To, which builds a Tween whose startup, makeFrom and apply
    /// closures share one start and one end value. The Tween's constructor adds it to TweenRunner's
    /// list, and Tick advances each live tween. Advance counts the time past the delay and applies
    /// the eased progress; at the end Complete applies the final value and fires the callbacks.
    /// </summary>
    public delegate void TweenCallback();

    /// <summary>
    /// Only ten of DOTween's eases exist here; the default that each tween starts with, OutQuad,
    /// matches DOTween's default.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InBack, OutBack, InOutBack, OutElastic, InOutElastic, InOutExpo }

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { FastBeyond360 }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal Action startup;      // takes the start value
        internal Action makeFrom;     // From(): the given value becomes the start, the current one the end
        internal Action<float> apply; // sets the value at an eased progress (0 is the start, 1 the end)

        float duration, delay;
        double elapsed; // seconds since creation, summed in double so that 60 frames of 1/60 s make a second
        int loops = 1;
        LoopType loopType = LoopType.Restart;
        Ease ease = Ease.OutQuad;
        bool unscaled, autoKill = true, started, isFrom, done;
        internal bool killed;
        const double Epsilon = 1e-5;
        TweenCallback onUpdate, onComplete;

        internal Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            TweenRunner.Add(this);
        }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops == 0 ? 1 : loops; this.loopType = loopType; return this; }
        public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tween SetAutoKill(bool autoKill) { this.autoKill = autoKill; return this; }
        public Tween OnUpdate(TweenCallback action) { onUpdate = action; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        public Tween From()
        {
            if (!started && !isFrom)
            {
                isFrom = true;
                makeFrom();
            }
            return this;
        }

        public void Complete()
        {
            if (killed || done || loops < 0) return;
            if (!started) Start();
            apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
            Finish();
        }

        /// <summary>
        /// This Kill takes no argument, unlike DOTween's Kill(bool complete = false); as with a
        /// plain Kill there, OnComplete does not fire.
        /// </summary>
        public void Kill()
        {
            killed = true;
            TweenRunner.Remove(this);
        }

        internal void Advance(float deltaTime, float unscaledDeltaTime)
        {
            if (target == null) { Kill(); return; }
            if (done) return;
            elapsed += unscaled ? unscaledDeltaTime : deltaTime;
            if (elapsed < delay - Epsilon) return;
            if (!started) Start();

            float position = (float)Math.Max(0.0, elapsed - delay);
            if (duration <= 0f || (loops > 0 && position >= duration * loops - Epsilon))
            {
                Complete();
                return;
            }
            int loop = (int)(position / duration);
            float p = (position - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            apply(Eased(p));
            if (onUpdate != null) onUpdate();
        }

        void Start()
        {
            started = true;
            if (!isFrom) startup();
        }

        void Finish()
        {
            done = true;
            if (autoKill) Kill();
            if (onUpdate != null) onUpdate();
            if (onComplete != null) onComplete();
        }

        float Eased(float t)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InOutBack:
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((s2 + 1f) * t - s2));
                    t -= 2f;
                    return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
                case Ease.OutElastic:
                {
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    const double period = 0.3;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4) * (2 * Math.PI) / period) + 1);
                }
                case Ease.InOutElastic:
                {
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    const double period = 0.3 * 1.5;
                    double u = t * 2 - 1;
                    double wave = Math.Sin((u - period / 4) * (2 * Math.PI) / period);
                    if (u < 0) return (float)(-0.5 * Math.Pow(2, 10 * u) * wave);
                    return (float)(0.5 * Math.Pow(2, -10 * u) * wave + 1);
                }
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return t < 0.5f ? (float)(0.5 * Math.Pow(2, 20 * t - 10)) : (float)(1 - 0.5 * Math.Pow(2, -20 * t + 10));
                default: return t;
            }
        }
    }

    internal static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t) { tweens.Add(t); }
        internal static void Remove(Tween t) { tweens.Remove(t); }

        internal static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
                if (!t.killed) t.Advance(deltaTime, unscaledDeltaTime);
        }

        internal static void KillTarget(UnityEngine.Object target)
        {
            foreach (Tween t in tweens.ToArray())
                if (ReferenceEquals(t.target, target)) t.Kill();
        }
    }

    public static class ShortcutExtensions
    {
        static Tween To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            var t = new Tween(target, duration);
            t.startup = () => start = get();
            t.makeFrom = () => { start = end; end = get(); set(start); };
            t.apply = p => set(p == 0f ? start : p == 1f ? end : lerp(start, end, p));
            return t;
        }

        static float Lerp(float a, float b, float p) { return a + (b - a) * p; }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, (a, b, p) =>
            {
                Vector3 v = Vector3.LerpUnclamped(a, b, p);
                return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
            });
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localPosition.y, y =>
            {
                Vector3 v = target.localPosition;
                v.y = y;
                target.localPosition = v;
            }, endValue, duration, Lerp);
        }

        // FastBeyond360: the euler angles go all the way to the given values (0 to 360 is a full turn).
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return To(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return To(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, Lerp);
        }

        // Types the text: the first characters of the new text, more of them as the tween goes on.
        public static Tween DOText(this Text target, string endValue, float duration)
        {
            return To(target, () => target.text, s => target.text = s, endValue, duration, (a, b, p) =>
            {
                int n = (int)Math.Round(Math.Clamp(p, 0f, 1f) * b.Length);
                return b.Substring(0, n);
            });
        }

        /// <summary>
        /// This DOKill returns nothing and takes no complete argument, unlike DOTween's, which
        /// returns the number of tweens it killed and can complete them first.
        /// </summary>
        public static void DOKill(this Transform target)
        {
            TweenRunner.KillTarget(target);
        }
    }
}
