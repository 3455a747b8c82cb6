// Stand-in for the DOTween plug-in (DG.Tweening): the shortcut tweens the code calls, moved on the frame loop
// (OutQuad, DOTween's default ease) by a hidden runner; OnUpdate each step, OnComplete at the end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Func<Action<float>> setup;
        internal Action<float> apply;
        internal TweenCallback onUpdate, onComplete;
        internal bool active = true;

        // Advances by dt; the start value is taken at the first step, as DOTween does.
        internal void Step(float dt)
        {
            if (target == null) { active = false; return; }
            if (apply == null) apply = setup();
            elapsed += dt;
            float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            // Every tween eases with OutQuad here; DOTween lets SetEase choose another ease, which
            // this stub cannot do.
            apply(1f - (1f - t) * (1f - t));
            onUpdate?.Invoke();
            if (t < 1f) return;
            active = false;
            onComplete?.Invoke();
        }
    }

    public sealed class Tweener : Tween
    {
        internal static Tweener Start(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            Tweener t = new Tweener { target = target, duration = duration, setup = setup };
            TweenRunner.Add(t);
            return t;
        }
    }

    sealed class TweenRunner : MonoBehaviour
    {
        static TweenRunner s_Runner;
        static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (s_Runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<TweenRunner>();
            }
            s_Tweens.Add(t);
        }

        void Update()
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (t.active)
                {
                    try { t.Step(Time.deltaTime); }
                    catch (Exception ex) { t.active = false; Debug.LogException(ex); }
                }
            }
            s_Tweens.RemoveAll(t => !t.active);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Start(target, duration, () => { Vector3 a = target.position; return k => target.position = Vector3.Lerp(a, endValue, k); });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Start(target, duration, () => { Vector3 a = target.localPosition; return k => target.localPosition = Vector3.Lerp(a, endValue, k); });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 end = new Vector3(endValue, endValue, endValue);
            return Tweener.Start(target, duration, () => { Vector3 a = target.localScale; return k => target.localScale = Vector3.Lerp(a, end, k); });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return Tweener.Start(target, duration, () => { Vector2 a = target.sizeDelta; return k => target.sizeDelta = Vector2.Lerp(a, endValue, k); });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Tweener.Start(target, duration, () =>
            {
                float a = target.color.a;
                return k => { Color c = target.color; c.a = a + (endValue - a) * k; target.color = c; };
            });
        }
    }
}
