// Stand-in for DOTween (DG.Tweening): tweens that run with the engine stand-in's frame loop, in
// scaled time unless SetUpdate(true), and end exactly on their target.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T value);
    public delegate void TweenCallback();

    /// <summary>
    /// Only four of DOTween's eases exist in this stub; Eased handles OutQuad, which is DOTween's
    /// default ease too, as its fallback branch.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        OutBounce,
    }

    public enum RotateMode
    {
        Fast,
    }

    public class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal bool unscaled;
        internal bool killed;
        internal Ease ease = Ease.OutQuad;
        internal Func<Action<float>> startup;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Finish();
            killed = true;
        }

        /// <summary>Advances by one frame; the start values are read when the delay is over.</summary>
        internal void Update()
        {
            Component component = target as Component;
            if (null != component && component.gameObject.destroyed)
            {
                killed = true;
                return;
            }
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (elapsed < delay) return;
            if (null == apply) apply = startup();
            float t = duration <= 0 ? 1 : Math.Min(1f, (elapsed - delay) / duration);
            if (t >= 1f)
            {
                Finish();
                killed = true;
            }
            else
            {
                apply(Eased(t));
            }
        }

        private void Finish()
        {
            if (null == apply) apply = startup();
            apply(1f);
            if (null != onComplete) onComplete();
        }

        private float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                default: return t * (2 - t);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tween Add(object target, float duration, Func<Action<float>> startup)
        {
            Tween tween = new Tween { target = target, duration = duration, startup = startup };
            tweens.Add(tween);
            return tween;
        }

        internal static void Step()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (false == tween.killed) tween.Update();
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

        public static Tween To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(null, duration, () =>
            {
                int start = getter();
                return t => setter((int)Math.Round(Lerp(start, endValue, t)));
            });
        }

        public static Tween To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Add(null, duration, () => t => setter(Lerp(startValue, endValue, t)));
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Add(null, delay, () => t => { }).SetEase(Ease.Linear).SetUpdate(ignoreTimeScale).OnComplete(callback);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 start = target.localScale;
                return t => target.localScale = DOTween.Lerp(start, endValue, t);
            });
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 start = target.position;
                return t => target.position = DOTween.Lerp(start, endValue, t);
            });
        }

        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
        }

        /// <summary>Turns the shortest way to the end angles.</summary>
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // The mode is ignored here and each axis turns the shortest way, which matches
            // DOTween's RotateMode.Fast, the only value this stub's RotateMode has.
            return DOTween.Add(target, duration, () =>
            {
                Vector3 start = target.localEulerAngles;
                Vector3 change = endValue - start;
                change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
                return t => target.localEulerAngles = start + change * t;
            });
        }

        private static float Shortest(float degrees)
        {
            degrees %= 360f;
            return degrees > 180f ? degrees - 360f : degrees < -180f ? degrees + 360f : degrees;
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
        }

        public static Tween DOFade(this TMP_Text target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
        }

        /// <summary>A tween of one value, read from get when it starts.</summary>
        private static Tween Float(object target, Func<float> get, Action<float> set, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float start = get();
                return t => set(DOTween.Lerp(start, endValue, t));
            });
        }

        /// <summary>Kills every tween on this target, leaving it where it is.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            int count = 0;
            foreach (Tween tween in DOTween.tweens.ToArray())
            {
                if (target == tween.target && false == tween.killed)
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            return count;
        }
    }
}
