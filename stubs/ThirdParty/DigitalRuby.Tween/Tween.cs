// Replacement for the core of DigitalRuby.Tween, of which the game holds only the tail
// (SolvoZo/src/DigitalRuby/Tween, whose tweens TweenFactory makes, so this file is compiled into SolvoZo as the
// asset's files are in Unity): TweenFactory starts tweens and advances them once a frame, from a hidden
// object's Update on the Unity stand-in's clock; a tween blends its start value to its end value over its duration
// through the scale function and its type's lerp, calls progress every frame and completion at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.Tween
{
    public interface ITween
    {
        object Key { get; }
        TweenState State { get; }
        void Stop(TweenStopBehavior stopBehavior);
        // Advances the tween; true when it is over.
        bool Update(float elapsedTime);
    }

    public interface ITween<T> : ITween where T : struct
    {
        T CurrentValue { get; }
    }

    public class Tween<T> : ITween<T> where T : struct
    {
        readonly Func<ITween<T>, T, T, float, T> m_lerp;
        T m_start, m_end;
        float m_duration, m_time;
        Func<float, float> m_scale;
        Action<ITween<T>> m_progress, m_completion;

        public object Key { get; private set; }
        public TweenState State { get; private set; }
        public T CurrentValue { get; private set; }
        public GameObject GameObject { get; set; }
        public Renderer Renderer { get; set; }

        public Tween(Func<ITween<T>, T, T, float, T> lerpFunc) { m_lerp = lerpFunc; }

        internal void Setup(object key, T start, T end, float duration, Func<float, float> scaleFunc, Action<ITween<T>> progress, Action<ITween<T>> completion)
        {
            Key = key; m_start = start; m_end = end; m_duration = duration; m_time = 0;
            m_scale = scaleFunc ?? TweenScaleFunctions.Linear; m_progress = progress; m_completion = completion;
            CurrentValue = start;
            State = TweenState.Running;
        }

        public void Stop(TweenStopBehavior stopBehavior)
        {
            if (State == TweenState.Stopped) return;
            State = TweenState.Stopped;
            if (stopBehavior == TweenStopBehavior.Complete) { m_time = m_duration; Step(); m_completion?.Invoke(this); }
        }

        public bool Update(float elapsedTime)
        {
            // A tween tied to an object ends with it.
            if (GameObject is object && !GameObject) State = TweenState.Stopped;
            if (State != TweenState.Running) return State == TweenState.Stopped;
            m_time = Math.Min(m_time + elapsedTime, m_duration);
            Step();
            if (m_time < m_duration) return false;
            State = TweenState.Stopped;
            m_completion?.Invoke(this);
            return true;
        }

        void Step()
        {
            CurrentValue = m_lerp(this, m_start, m_end, m_scale(m_duration <= 0 ? 1 : m_time / m_duration));
            m_progress?.Invoke(this);
        }
    }

    public class FloatTween : Tween<float>
    {
        public FloatTween() : base((t, start, end, progress) => start + (end - start) * Mathf.Clamp01(progress)) { }
    }

    public static class TweenScaleFunctions
    {
        public static readonly Func<float, float> Linear = progress => progress;
    }

    public static class TweenFactory
    {
        static readonly List<ITween> s_tweens = new List<ITween>();
        static Runner s_runner;

        // Advances the tweens on the frames of the stand-in.
        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in s_tweens.ToArray())
                    if (s_tweens.Contains(t) && t.Update(Time.deltaTime)) s_tweens.Remove(t);
            }
        }

        // A new tween with the key of a running one stops that one where it is.
        static TTween Add<TTween, T>(TTween tween, object key, T start, T end, float duration, Func<float, float> scaleFunc, Action<ITween<T>> progress, Action<ITween<T>> completion)
            where TTween : Tween<T> where T : struct
        {
            if (!s_runner)
            {
                var go = new GameObject("DigitalRuby.Tween");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_runner = go.AddComponent<Runner>();
            }
            if (key != null)
                foreach (var t in s_tweens.FindAll(t => Equals(t.Key, key))) { t.Stop(TweenStopBehavior.DoNotModify); s_tweens.Remove(t); }
            tween.Setup(key, start, end, duration, scaleFunc, progress, completion);
            s_tweens.Add(tween);
            return tween;
        }

        public static FloatTween Tween(object key, float start, float end, float duration, Func<float, float> scaleFunc, Action<ITween<float>> progress, Action<ITween<float>> completion)
            => Add(new FloatTween(), key, start, end, duration, scaleFunc, progress, completion);
        public static Vector2Tween Tween(object key, Vector2 start, Vector2 end, float duration, Func<float, float> scaleFunc, Action<ITween<Vector2>> progress, Action<ITween<Vector2>> completion)
            => Add(new Vector2Tween(), key, start, end, duration, scaleFunc, progress, completion);
        public static Vector3Tween Tween(object key, Vector3 start, Vector3 end, float duration, Func<float, float> scaleFunc, Action<ITween<Vector3>> progress, Action<ITween<Vector3>> completion)
            => Add(new Vector3Tween(), key, start, end, duration, scaleFunc, progress, completion);
        public static Vector4Tween Tween(object key, Vector4 start, Vector4 end, float duration, Func<float, float> scaleFunc, Action<ITween<Vector4>> progress, Action<ITween<Vector4>> completion)
            => Add(new Vector4Tween(), key, start, end, duration, scaleFunc, progress, completion);
        public static ColorTween Tween(object key, Color start, Color end, float duration, Func<float, float> scaleFunc, Action<ITween<Color>> progress, Action<ITween<Color>> completion)
            => Add(new ColorTween(), key, start, end, duration, scaleFunc, progress, completion);
        public static QuaternionTween Tween(object key, Quaternion start, Quaternion end, float duration, Func<float, float> scaleFunc, Action<ITween<Quaternion>> progress, Action<ITween<Quaternion>> completion)
            => Add(new QuaternionTween(), key, start, end, duration, scaleFunc, progress, completion);

        public static void StopAll(TweenStopBehavior stopBehavior)
        {
            var all = s_tweens.ToArray();
            s_tweens.Clear();
            foreach (var t in all) t.Stop(stopBehavior);
        }
    }
}
