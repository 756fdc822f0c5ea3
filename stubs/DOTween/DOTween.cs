// Stand-in for DOTween (DG.Tweening): the tweens the game calls, advanced once a frame on scaled or
// unscaled time, with eases, OnComplete and Pause (an extension, so a null tween may be paused); a
// tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only six eases exist in this stub, while DOTween has many more; OutQuad is the default here,
    /// as in DOTween.
    /// </summary>
    public enum Ease { Unset, Linear, OutQuad, OutCubic, OutQuint, OutCirc }
    public delegate void TweenCallback();
    namespace Core { public delegate T DOGetter<out T>(); public delegate void DOSetter<in T>(T pNewValue); }

    public class Tween
    {
        internal float m_duration, m_elapsed;
        internal bool m_unscaled, m_paused, m_started, m_done;
        internal Ease m_ease = Ease.OutQuad;
        internal TweenCallback m_onComplete;
        internal UnityEngine.Object m_target;
        internal Action m_capture;
        internal Action<float> m_apply;
    }

    public class Tweener : Tween
    {
        public Tweener SetEase(Ease ease) { m_ease = ease; return this; }
        public Tweener SetUpdate(bool isIndependentUpdate) { m_unscaled = isIndependentUpdate; return this; }
        public Tweener OnComplete(TweenCallback action) { m_onComplete = action; return this; }
    }

    public static class DOTween
    {
        static readonly List<Tween> s_tweens = new List<Tween>();
        static DOTween()
        {
            Engine.AfterUpdate += Update;
            Engine.SceneReset += () => s_tweens.Clear();
        }

        internal static Tweener Add(UnityEngine.Object target, float duration, Action capture, Action<float> apply)
        {
            var t = new Tweener { m_target = target, m_duration = duration, m_capture = capture, m_apply = apply };
            s_tweens.Add(t);
            return t;
        }

        public static Tweener To(Core.DOGetter<float> getter, Core.DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(null, duration, () => from = getter(), k => setter(from + (endValue - from) * k));
        }

        static float Eased(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.OutCubic: return 1 - (float)Math.Pow(1 - t, 3);
                case Ease.OutQuint: return 1 - (float)Math.Pow(1 - t, 5);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        static void Update()
        {
            foreach (Tween t in s_tweens.ToList())
            {
                if (t.m_done || t.m_paused) continue;
                if (!ReferenceEquals(t.m_target, null) && t.m_target == null) { t.m_done = true; continue; }
                if (!t.m_started) { t.m_started = true; t.m_capture(); }
                t.m_elapsed += t.m_unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                float k = t.m_duration <= 0 ? 1 : Math.Min(1, t.m_elapsed / t.m_duration);
                t.m_apply(k >= 1 ? 1 : Eased(t.m_ease, k));
                if (k >= 1) { t.m_done = true; t.m_onComplete?.Invoke(); }
            }
            s_tweens.RemoveAll(t => t.m_done);
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Pauses the tween; a null tween is left alone.</summary>
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.m_paused = true; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vec(Transform tr, float d, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            Vector3 from = Vector3.zero, to = Vector3.zero;
            return DOTween.Add(tr, d, () => { from = get(); to = end(from); }, k => set(Vector3.LerpUnclamped(from, to, k)));
        }
        /// <summary>
        /// snapping is ignored by all four move shortcuts in this stub, while DOTween rounds the
        /// values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        { return Vec(t, duration, () => t.position, v => t.position = v, f => endValue); }
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        { return Vec(t, duration, () => t.position, v => t.position = v, f => new Vector3(endValue, f.y, f.z)); }
        public static Tweener DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false)
        { return Vec(t, duration, () => t.position, v => t.position = v, f => new Vector3(f.x, f.y, endValue)); }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        { return Vec(t, duration, () => t.localPosition, v => t.localPosition = v, f => new Vector3(f.x, endValue, f.z)); }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        { return Vec(t, duration, () => t.localScale, v => t.localScale = v, f => endValue); }
        public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(Vector3.one * endValue, duration); }
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            Quaternion from = Quaternion.identity, to = Quaternion.Euler(endValue);
            return DOTween.Add(t, duration, () => from = t.rotation, k => t.rotation = k >= 1 ? to : Slerp(from, to, k));
        }
        static Quaternion Slerp(Quaternion a, Quaternion b, float k)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            var q = new Quaternion(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k, a.z + (b.z - a.z) * k, a.w + (b.w - a.w) * k);
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }
    }
}
