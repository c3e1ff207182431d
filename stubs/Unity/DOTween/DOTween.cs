// Stand-in for DOTween (DG.Tweening): tweens of a value run over frames from a kept runner object, call OnUpdate
// each frame and OnComplete at the end. Only the members the game calls.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal TweenCallback onUpdate, onComplete;
        internal bool autoKill = true, playing = true, killed;
        internal float elapsed, duration;

        internal abstract void Apply(float t);

        internal void Advance(float dt)
        {
            if (!playing || killed) return;
            elapsed = Mathf.Min(duration, elapsed + dt);
            Apply(duration > 0 ? elapsed / duration : 1f);
            onUpdate?.Invoke();
            if (elapsed >= duration)
            {
                playing = false;
                onComplete?.Invoke();
                if (autoKill) killed = true;
            }
        }
    }

    public abstract class Tweener : Tween
    {
        public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1);
    }

    internal class ColorTweener : Tweener
    {
        internal DOGetter<Color> getter;
        internal DOSetter<Color> setter;
        internal Color start, end;

        /// <summary>
        /// The value moves linearly because nothing here applies an ease, unlike DOTween, whose
        /// default ease is OutQuad.
        /// </summary>
        internal override void Apply(float t) { setter(Color.Lerp(start, end, t)); }

        public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            start = (Color)newStartValue;
            if (newDuration > 0) duration = newDuration;
            return this;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject runner;

        internal static void Add(Tween t)
        {
            if (!runner)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(runner);
            }
            tweens.Add(t);
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray()) t.Advance(dt);
            tweens.RemoveAll(t => t.killed);
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            Color start = getter();
            Color end = start;
            end.a = endValue;
            var t = new ColorTweener { getter = getter, setter = setter, start = start, end = end, duration = duration };
            Add(t);
            return t;
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(Time.deltaTime); }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }

        /// <summary>
        /// includeDelay is ignored, since these tweens have no delay; DOTween honours it.
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t.killed) return;
            t.elapsed = 0;
            t.playing = true;
            t.Apply(0);
        }
    }
}
