// Stand-in for DOTween (DG.Tweening): a small working replacement. Values move linearly each frame
// from their start to the end value over the duration; a duration of 0 ends at the next tween update;
// OnComplete runs at the end. A tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins
{
}

namespace DG.Tweening
{
    using DG.Tweening.Core;
    using Object = UnityEngine.Object;

    public delegate void TweenCallback();

    public class Tween
    {
        internal Object target;
        internal float duration, delay, elapsed;
        internal Action begin;
        internal Action<float> apply;
        TweenCallback complete;

        public Tween OnComplete(TweenCallback action)
        {
            complete = action;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>Moves on by dt; true once it has ended or its target is gone.</summary>
        internal bool Step(float dt)
        {
            if (!(target is null) && target == null)
                return true;
            elapsed += dt;
            if (elapsed < delay)
                return false;
            if (begin != null)
            {
                begin();
                begin = null;
            }
            float p = elapsed - delay >= duration - 0.0001f ? 1 : (elapsed - delay) / duration;
            apply(p);
            if (p < 1)
                return false;
            if (complete != null)
                Engine.Guard(() => complete());
            return true;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tween To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Add(null, duration, () => from = getter(), p => setter((int)Math.Round(from + (endValue - from) * p)));
        }

        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(null, duration, () => from = getter(), p => setter(from + (endValue - from) * p));
        }

        internal static Tween Add(Object target, float duration, Action begin, Action<float> apply)
        {
            var t = new Tween { target = target, duration = duration, begin = begin, apply = apply };
            tweens.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
                if (t.Step(dt))
                    tweens.Remove(t);
        }

        internal static void Clear() => tweens.Clear();
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(t, duration, () => from = t.position, p => t.position = Vector3.Lerp(from, endValue, p));
        }

        public static Tween DOMoveY(this Transform t, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(t, duration, () => from = t.position.y, p =>
            {
                Vector3 v = t.position;
                v.y = from + (endValue - from) * p;
                t.position = v;
            });
        }

        public static Tween DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(t, duration, () => from = t.localPosition.y, p => t.localPosition.y = from + (endValue - from) * p);
        }

        public static Tween DOScale(this Transform t, float endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(t, duration, () => from = t.localScale, p => t.localScale = Vector3.Lerp(from, new Vector3(endValue, endValue, endValue), p));
        }

        public static Tween DOFade(this SpriteRenderer sr, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(sr, duration, () => from = sr.color.a, p => sr.color.a = from + (endValue - from) * p);
        }

        public static Tween DOFade(this Image image, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(image, duration, () => from = image.color.a, p => image.color.a = from + (endValue - from) * p);
        }
    }
}
