// Stand-in for the DOTween tween library (namespace DG.Tweening): only the transform tweens, kill
// calls, callbacks and eases that the game scripts call. Tweens advance with the engine's frames:
// the engine stand-in calls DOTween.Tick(Time.deltaTime) once per frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InOutQuad, OutSine, InOutCubic, OutBounce, InBounce, OutCirc }

    // The Add modes turn by the given angles from the start; both use the same Euler angles as
    // the call (DORotate: eulerAngles, DOLocalRotate: localEulerAngles).
    public enum RotateMode { Fast, FastBeyond360 }

    // Only referenced as a type (DOTweenAnimationExtensions).
    public class DOTweenAnimation : MonoBehaviour { }

    public class Tween
    {
        internal Component target;
        internal float delay, duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Action begin;        // captures the start value
        internal Action<float> apply; // sets the value for an eased fraction; 1 sets the exact end
        internal bool started, dead;

        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tween SetDelay(float seconds) { delay = seconds; return this; }
        public Tween SetEase(Ease value) { ease = value; return this; }

        internal void Step(float dt)
        {
            if (target == null) { dead = true; return; } // destroyed target: dropped silently
            if (!started)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
                started = true;
                begin();
            }
            elapsed += dt;
            if (elapsed >= duration) Finish();
            else apply(DOTween.Eval(ease, elapsed / duration));
        }

        internal void Finish()
        {
            if (!started) { started = true; begin(); }
            apply(1f);
            dead = true;
            // As with a script's Update, an exception in the callback is reported, not thrown.
            try { onComplete?.Invoke(); } catch (Exception e) { Engine.Fail(e); }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static int KillAll()
        {
            int n = tweens.Count;
            Reset();
            return n;
        }

        // Called by the engine once per frame. Tweens started during this tick (e.g. in an
        // OnComplete) begin on the next tick.
        internal static void Tick(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
                if (!t.dead) t.Step(deltaTime);
            tweens.RemoveAll(t => t.dead);
        }

        // Drops every tween without completing it.
        internal static void Reset()
        {
            foreach (Tween t in tweens) t.dead = true;
            tweens.Clear();
        }

        internal static int Kill(Component target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.dead || !ReferenceEquals(t.target, target)) continue;
                n++;
                if (complete && !(t.target == null)) t.Finish();
                else t.dead = true;
            }
            tweens.RemoveAll(t => t.dead);
            return n;
        }

        internal static Tweener Add(Component target, float duration, Action begin, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            tweens.Add(t);
            return t;
        }

        internal static float Eval(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InBounce: return 1 - Bounce(1 - t);
                case Ease.OutCirc: return MathF.Sqrt(1 - (t - 1) * (t - 1));
                default: return t * (2 - t); // OutQuad
            }
        }

        // A ball dropped onto the end value: four parabolic bounces, each lower than the last.
        static float Bounce(float t)
        {
            const float k = 7.5625f, d = 2.75f;
            if (t < 1 / d) return k * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
            t -= 2.625f / d;
            return k * t * t + 0.984375f;
        }
    }

    public static class TransformTweenExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 s = default;
            return DOTween.Add(t, duration, () => s = t.localScale, f => t.localScale = Lerp(s, endValue, f));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 s = default;
            return DOTween.Add(t, duration, () => s = t.position, f => t.position = Snap(Lerp(s, endValue, f), snapping));
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 s = default;
            return DOTween.Add(t, duration, () => s = t.localPosition, f => t.localPosition = Snap(Lerp(s, endValue, f), snapping));
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            float s = 0;
            return DOTween.Add(t, duration, () => s = t.position.y, f =>
            {
                Vector3 p = t.position;
                p.y = f >= 1 ? endValue : s + (endValue - s) * f;
                t.position = Snap(p, snapping);
            });
        }

        // Moves to the end in world space; the height rises and falls numJumps times by jumpPower.
        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 s = default;
            return DOTween.Add(t, duration, () => s = t.position, f =>
            {
                Vector3 p = Lerp(s, endValue, f);
                if (f < 1) p.y += jumpPower * MathF.Abs(MathF.Sin(MathF.PI * numJumps * f));
                t.position = Snap(p, snapping);
            });
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, true, endValue, duration, mode);
        }

        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 s = default;
            return DOTween.Add(t, duration, () => s = t.localScale,
                f => t.localScale = f >= 1 ? s : s + punch * Shake(f, vibrato, elasticity));
        }

        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 s = default;
            Quaternion q = default;
            return DOTween.Add(t, duration, () => { s = t.localEulerAngles; q = t.localRotation; }, f =>
            {
                if (f >= 1) t.localRotation = q;
                else t.localEulerAngles = s + punch * Shake(f, vibrato, elasticity);
            });
        }

        // Kills the tweens of this target; with complete, each jumps to its end and completes.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        static Tweener Rotate(Transform t, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 s = default, path = default;
            return DOTween.Add(t, duration, () =>
            {
                s = local ? t.localEulerAngles : t.eulerAngles;
                path = mode == RotateMode.Fast
                    ? s + new Vector3(Shortest(s.x, endValue.x), Shortest(s.y, endValue.y), Shortest(s.z, endValue.z))
                    : endValue;
            }, f =>
            {
                Vector3 v = f >= 1 ? endValue : Lerp(s, path, f);
                if (local) t.localEulerAngles = v; else t.eulerAngles = v;
            });
        }

        // The turn from one angle to another the short way, in (-180, 180].
        static float Shortest(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180) d -= 360;
            else if (d <= -180) d += 360;
            return d;
        }

        // Oscillates vibrato half-waves with an amplitude falling to 0; the swing back past the
        // start is scaled by elasticity.
        static float Shake(float f, int vibrato, float elasticity)
        {
            float w = MathF.Sin(f * Math.Max(1, vibrato) * MathF.PI);
            return (1 - f) * (w < 0 ? w * elasticity : w);
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float f)
        {
            return f >= 1 ? b : a + (b - a) * f;
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
        }
    }
}
