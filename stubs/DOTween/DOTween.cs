// Stand-in for DOTween (DG.Tweening), the tweening library: only the members the game calls.
// Tweens run on UnityEngine.Frame.onUpdate; easing is linear; start values are taken when a tween
// starts (after its delay); a tween whose target was destroyed is killed (DOTween's safe mode).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InQuart, InCirc, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum PathType { Linear }
    public enum PathMode { Full3D }
    [Flags] public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8 }

    public abstract class Tween
    {
        public float timeScale = 1;
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal bool independentUpdate, speedBased, started, playing = true, killed;
        internal TweenCallback onComplete;
        internal Func<float> startup;   // takes the start values, returns the length (for speed-based)
        internal Action<float> apply;   // sets the value at progress 0..1
        // DOPath options
        internal bool closePath, lookAt;
        internal AxisConstraint lockPosition, lockRotation;

        internal void Update()
        {
            if (target is UnityEngine.Object o && o == null) { killed = true; return; }
            if (!playing) return;
            float dt = (independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale;
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
                delay = 0;
            }
            if (!started)
            {
                started = true;
                float length = startup();
                if (speedBased) duration = duration > 0 ? length / duration : 0;
            }
            elapsed += dt;
            while (elapsed >= duration)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= Math.Max(loops, 1))
                {
                    apply(loopType == LoopType.Yoyo && completedLoops % 2 == 0 ? 0 : 1);
                    killed = true;
                    onComplete?.Invoke();
                    return;
                }
                if (duration <= 0) { elapsed = 0; break; }
                elapsed -= duration;
            }
            float t = duration > 0 ? elapsed / duration : 1;
            apply(loopType == LoopType.Yoyo && completedLoops % 2 == 1 ? 1 - t : t);
        }
    }

    public class Tweener : Tween { }

    public class TweenParams
    {
        internal bool speedBased;

        public TweenParams SetSpeedBased(bool isSpeedBased = true)
        {
            speedBased = isSpeedBased;
            return this;
        }
    }

    // Runs the live tweens once per frame.
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Frame.onUpdate += Update;
        }

        static void Update()
        {
            // Tweens made during this pass (e.g. in OnComplete) start next frame.
            foreach (Tween t in tweens.ToArray())
                if (!t.killed) t.Update();
            tweens.RemoveAll(t => t.killed);
        }

        internal static Tweener Add(object target, float duration, Func<float> startup, Action<float> apply)
        {
            Tweener t = new Tweener { target = target, duration = duration, startup = startup, apply = apply };
            tweens.Add(t);
            return t;
        }

        internal static int Each(object target, Action<Tween> action)
        {
            int n = 0;
            foreach (Tween t in tweens)
                if (!t.killed && t.target == target) { action(t); n++; }
            return n;
        }

        // Tween of a Vector3 from its value at start to end.
        internal static Tweener To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3 start = Vector3.zero;
            return Add(target, duration, () => { start = get(); return Vector3.Distance(start, end); },
                p => set(start + (end - start) * p));
        }

        // Tween of one float (an axis, an alpha) from its value at start to end.
        internal static Tweener To(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            float start = 0;
            return Add(target, duration, () => { start = get(); return Math.Abs(end - start); },
                p => set(start + (end - start) * p));
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here and in every other move, unlike DOTween, which
        /// rounds the values to whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.position.z, z => { Vector3 p = target.position; p.z = z; target.position = p; }, endValue, duration);
        }

        // Fast turns each axis the short way; FastBeyond360 turns the full difference of the angles.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero, delta = Vector3.zero;
            return TweenManager.Add(target, duration, () =>
            {
                start = target.localEulerAngles;
                delta = endValue - start;
                if (mode == RotateMode.Fast)
                    delta = new Vector3(Short(delta.x), Short(delta.y), Short(delta.z));
                return delta.magnitude;
            }, p => target.localEulerAngles = start + delta * p);
        }

        static float Short(float angle)
        {
            return ((angle % 360) + 540) % 360 - 180;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Random offsets within strength that fade out; ends back where it started.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return TweenManager.Add(target, duration, () => { start = target.localPosition; return 0; }, p =>
            {
                float k = 1 - p;
                target.localPosition = start + new Vector3(UnityEngine.Random.Range(-1f, 1f) * strength.x * k,
                    UnityEngine.Random.Range(-1f, 1f) * strength.y * k, UnityEngine.Random.Range(-1f, 1f) * strength.z * k);
            });
        }

        // Walks from the current position through the points in order, in straight lines.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            List<Vector3> pts = new List<Vector3>();
            List<float> dist = new List<float>();
            Tweener tw = null;
            tw = TweenManager.Add(target, duration, () =>
            {
                pts.Add(target.position);
                pts.AddRange(path);
                if (tw.closePath) pts.Add(pts[0]);
                dist.Add(0);
                for (int i = 1; i < pts.Count; i++) dist.Add(dist[i - 1] + Vector3.Distance(pts[i - 1], pts[i]));
                return dist[dist.Count - 1];
            }, p =>
            {
                float d = p * dist[dist.Count - 1];
                int i = 1;
                while (i < pts.Count - 1 && dist[i] < d) i++;
                float seg = dist[i] - dist[i - 1];
                Vector3 pos = seg > 0 ? Vector3.Lerp(pts[i - 1], pts[i], (d - dist[i - 1]) / seg) : pts[i];
                Vector3 cur = target.position;
                if ((tw.lockPosition & AxisConstraint.X) != 0) pos.x = cur.x;
                if ((tw.lockPosition & AxisConstraint.Y) != 0) pos.y = cur.y;
                if ((tw.lockPosition & AxisConstraint.Z) != 0) pos.z = cur.z;
                target.position = pos;
                Vector3 dir = pts[i] - pts[i - 1];
                if (tw.lookAt && dir != Vector3.zero)
                {
                    Vector3 before = target.eulerAngles;
                    target.LookAt(pos + dir);
                    Vector3 e = target.eulerAngles;
                    if ((tw.lockRotation & AxisConstraint.X) != 0) e.x = before.x;
                    if ((tw.lockRotation & AxisConstraint.Y) != 0) e.y = before.y;
                    if ((tw.lockRotation & AxisConstraint.Z) != 0) e.z = before.z;
                    target.eulerAngles = e;
                }
            });
            return tw;
        }

        /// <summary>
        /// complete is ignored, and the tweens are only marked killed. DOTween with complete set to
        /// true first sends them to their end values and fires their OnComplete.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Each(target, t => t.killed = true);
        }

        public static int DOPause(this Component target)
        {
            return TweenManager.Each(target, t => t.playing = false);
        }

        public static int DOPlay(this Component target)
        {
            return TweenManager.Each(target, t => t.playing = true);
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return TweenManager.To(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Tweens made without SetEase are linear here too, while DOTween's default ease is
        /// OutQuad.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t; // easing is linear here
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.independentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween
        {
            t.speedBased = tweenParams.speedBased;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Tweener SetOptions(this Tweener t, bool closePath, AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None)
        {
            t.closePath = closePath;
            t.lockPosition = lockPosition;
            t.lockRotation = lockRotation;
            return t;
        }

        /// <summary>
        /// lookAhead is ignored, and the target faces along its current segment. DOTween instead
        /// looks at a point that share of the path ahead.
        /// </summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead)
        {
            t.lookAt = true;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// complete is ignored, as in DOKill. DOTween first completes the tween when complete is
        /// true.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            t.killed = true;
        }
    }
}
