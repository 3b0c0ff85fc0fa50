/*
 * Gives GameObject Tween overloads for float, Vector2, Vector3, Vector4, Color and Quaternion
 * values. Each overload creates the tween through TweenFactory, ties it to the object and the
 * object's Renderer, and returns it. The value-specific tween classes below differ only in the
 * interpolation they hand to the Tween<T> base. Each class keeps one static delegate to a Unity
 * Lerp and passes it in through its constructor, so all instances of a type share it.
 */
using System;
using UnityEngine;

namespace DigitalRuby.Tween
{
    /// <summary>
    /// Adds tween methods to game objects
    /// </summary>
    public static class GameObjectTweenExtensions // easy to call methods that forward to TweenFactory on game objects
    {
        /// <summary>
        /// Tween the value over time
        /// </summary>
        /// <param name="obj">Game object</param>
        /// <param name="key">Key</param>
        /// <param name="start">Start value</param>
        /// <param name="end">End value</param>
        /// <param name="duration">Duration in seconds</param>
        /// <param name="scaleFunc">Scale func</param>
        /// <param name="progress">Progress callback</param>
        /// <param name="completion">Completion callback</param>
        /// <returns>FloatTween object</returns>
        public static FloatTween Tween(this GameObject obj, object key, float start, float end, float duration, System.Func<float, float> scaleFunc, System.Action<ITween<float>> progress, System.Action<ITween<float>> completion)
        {
            // GameObject and Renderer are attached only after the factory call returns, so neither
            // is set while the factory itself runs.
            FloatTween tweener = TweenFactory.Tween(key, start, end, duration, scaleFunc, progress, completion);
            tweener.GameObject = obj;
            // GetComponent returns null when the object has no Renderer, so a bare GameObject with
            // only a Transform yields a tween whose Renderer is null.
            tweener.Renderer = obj.GetComponent<Renderer>();
            return tweener;
        }

        /// <summary>
        /// Tween the value over time
        /// </summary>
        /// <param name="obj">Game object</param>
        /// <param name="key">Key</param>
        /// <param name="start">Start value</param>
        /// <param name="end">End value</param>
        /// <param name="duration">Duration in seconds</param>
        /// <param name="scaleFunc">Scale func</param>
        /// <param name="progress">Progress callback</param>
        /// <param name="completion">Completion callback</param>
        /// <returns>Vector2Tween object</returns>
        public static Vector2Tween Tween(this GameObject obj, object key, Vector2 start, Vector2 end, float duration, System.Func<float, float> scaleFunc, System.Action<ITween<Vector2>> progress, System.Action<ITween<Vector2>> completion)
        {
            // Same steps as the float overload, producing a Vector2Tween whose LerpVector2 below
            // computes the intermediate vectors.
            Vector2Tween tweener = TweenFactory.Tween(key, start, end, duration, scaleFunc, progress, completion);
            tweener.GameObject = obj;
            tweener.Renderer = obj.GetComponent<Renderer>();
            return tweener;
        }

        /// <summary>
        /// Tween the value over time
        /// </summary>
        /// <param name="obj">Game object</param>
        /// <param name="key">Key</param>
        /// <param name="start">Start value</param>
        /// <param name="end">End value</param>
        /// <param name="duration">Duration in seconds</param>
        /// <param name="scaleFunc">Scale func</param>
        /// <param name="progress">Progress callback</param>
        /// <param name="completion">Completion callback</param>
        /// <returns>Vector3Tween object</returns>
        public static Vector3Tween Tween(this GameObject obj, object key, Vector3 start, Vector3 end, float duration, System.Func<float, float> scaleFunc, System.Action<ITween<Vector3>> progress, System.Action<ITween<Vector3>> completion)
        {
            // Same steps with a Vector3Tween; the values are blended per component through
            // LerpVector3.
            Vector3Tween tweenr= TweenFactory.Tween(key, start, end, duration, scaleFunc, progress, completion);
            tweenr.GameObject = obj;
            tweenr.Renderer = obj.GetComponent<Renderer>();
            return tweenr;
        }

        /// <summary>
        /// Tween the value over time
        /// </summary>
        /// <param name="obj">Game object</param>
        /// <param name="key">Key</param>
        /// <param name="start">Start value</param>
        /// <param name="end">End value</param>
        /// <param name="duration">Duration in seconds</param>
        /// <param name="scaleFunc">Scale func</param>
        /// <param name="progress">Progress callback</param>
        /// <param name="completion">Completion callback</param>
        /// <returns>Vector4Tween object</returns>
        public static Vector4Tween Tween(this GameObject obj, object key, Vector4 start, Vector4 end, float duration, System.Func<float, float> scaleFunc, System.Action<ITween<Vector4>> progress, System.Action<ITween<Vector4>> completion)
        {
            // Same steps with a Vector4Tween; all four components are blended independently
            // through LerpVector4.
            Vector4Tween tweenr= TweenFactory.Tween(key, start, end, duration, scaleFunc, progress, completion);
            tweenr.GameObject = obj;
            tweenr.Renderer = obj.GetComponent<Renderer>();
            return tweenr;
        }

        /// <summary>
        /// Tween the value over time
        /// </summary>
        /// <param name="obj">Game object</param>
        /// <param name="key">Key</param>
        /// <param name="start">Start value</param>
        /// <param name="end">End value</param>
        /// <param name="duration">Duration in seconds</param>
        /// <param name="scaleFunc">Scale func</param>
        /// <param name="progress">Progress callback</param>
        /// <param name="completion">Completion callback</param>
        /// <returns>ColorTween object</returns>
        public static ColorTween Tween(this GameObject obj, object key, Color start, Color end, float duration, System.Func<float, float> scaleFunc, System.Action<ITween<Color>> progress, System.Action<ITween<Color>> completion)
        {
            // Same steps with a ColorTween; red, green, blue and alpha each interpolate on their
            // own through LerpColor.
            ColorTween tweenr= TweenFactory.Tween(key, start, end, duration, scaleFunc, progress, completion);
            tweenr.GameObject = obj;
            tweenr.Renderer = obj.GetComponent<Renderer>();
            return tweenr;
        }

        /// <summary>
        /// Tween the value over time
        /// </summary>
        /// <param name="obj">Game object</param>
        /// <param name="key">Key</param>
        /// <param name="start">Start value</param>
        /// <param name="end">End value</param>
        /// <param name="duration">Duration in seconds</param>
        /// <param name="scaleFunc">Scale func</param>
        /// <param name="progress">Progress callback</param>
        /// <param name="completion">Completion callback</param>
        /// <returns>QuaternionTween object</returns>
        public static QuaternionTween Tween(this GameObject obj, object key, Quaternion start, Quaternion end, float duration, System.Func<float, float> scaleFunc, System.Action<ITween<Quaternion>> progress, System.Action<ITween<Quaternion>> completion)
        {
            // Same steps with a QuaternionTween; LerpQuaternion below blends components and
            // normalizes, so the angular speed is not constant over the tween.
            QuaternionTween tweenr = TweenFactory.Tween(key, start, end, duration, scaleFunc, progress, completion);
            tweenr.GameObject = obj;
            tweenr.Renderer = obj.GetComponent<Renderer>();
            return tweenr;
        }
    }

    /// <summary>
    /// Specialized tween for vectors over time
    /// </summary>
    public class Vector2Tween : Tween<UnityEngine.Vector2>
    {
        /// <summary>
        /// Cached once as a static readonly delegate, so constructing a tween does not convert the
        /// method group into a new delegate each time.
        /// </summary>
        private static readonly System.Func<ITween<UnityEngine.Vector2>, UnityEngine.Vector2, UnityEngine.Vector2, float, UnityEngine.Vector2> LerpFunc = LerpVector2;
        /// <summary>
        /// Handing the shared lerp to the base is the only thing that distinguishes this type from
        /// the other tweens.
        /// </summary>
        public Vector2Tween() : base(LerpFunc)
        {
        }

        private static Vector2 LerpVector2(ITween<UnityEngine.Vector2> t, UnityEngine.Vector2 start, UnityEngine.Vector2 end, float progress)
        {
            // Vector2.Lerp clamps progress to [0,1] and blends per component: start (0,0), end
            // (10,20), progress 0.25 gives (2.5,5), while progress 1.5 clamps to 1 and gives
            // (10,20), so an overshooting curve stops at the end value.
            return UnityEngine.Vector2.Lerp(start, end, progress);
        }
    }

    /// <summary>
    /// Specialized tween for vectors over time
    /// </summary>
    public class Vector3Tween : Tween<UnityEngine.Vector3>
    {
        private static readonly System.Func<ITween<UnityEngine.Vector3>, UnityEngine.Vector3, UnityEngine.Vector3, float, UnityEngine.Vector3> LerpFunc = LerpVector3;
        public Vector3Tween() : base(LerpFunc)
        {
        }

        private static Vector3 LerpVector3(ITween<UnityEngine.Vector3> t, UnityEngine.Vector3 start, UnityEngine.Vector3 end, float progress)
        {
            // Clamped per-component blend: start (0,0,0), end (4,8,-2), progress 0.5 gives
            // (2,4,-1); negative progress clamps to 0 and returns start.
            return UnityEngine.Vector3.Lerp(start, end, progress);
        }
    }

    /// <summary>
    /// Specialized tween for vectors over time
    /// </summary>
    public class Vector4Tween : Tween<UnityEngine.Vector4>
    {
        private static readonly System.Func<ITween<UnityEngine.Vector4>, UnityEngine.Vector4, UnityEngine.Vector4, float, UnityEngine.Vector4> LerpFunc = LerpVector4;
        public Vector4Tween() : base(LerpFunc)
        {
        }

        private static Vector4 LerpVector4(ITween<UnityEngine.Vector4> t, UnityEngine.Vector4 start, UnityEngine.Vector4 end, float progress)
        {
            // Same clamped blend over four components: (0,0,0,0) to (1,2,3,4) at progress 0.5
            // gives (0.5,1,1.5,2).
            return UnityEngine.Vector4.Lerp(start, end, progress);
        }
    }

    /// <summary>
    /// Specialized tween for colors over time
    /// </summary>
    public class ColorTween : Tween<UnityEngine.Color>
    {
        private static readonly System.Func<ITween<UnityEngine.Color>, UnityEngine.Color, UnityEngine.Color, float, UnityEngine.Color> LerpFunc = LerpColor;
        public ColorTween() : base(LerpFunc)
        {
        }

        private static Color LerpColor(ITween<UnityEngine.Color> t, UnityEngine.Color start, UnityEngine.Color end, float progress)
        {
            // Color.Lerp clamps progress and blends each channel separately: opaque white
            // (1,1,1,1) to transparent white (1,1,1,0) at 0.25 gives alpha 0.75 with the colour
            // channels unchanged.
            return UnityEngine.Color.Lerp(start, end, progress);
        }
    }

    /// <summary>
    /// Specialized tween for quaternions over time
    /// </summary>
    public class QuaternionTween : Tween<UnityEngine.Quaternion>
    {
        private static readonly System.Func<ITween<UnityEngine.Quaternion>, UnityEngine.Quaternion, UnityEngine.Quaternion, float, UnityEngine.Quaternion> LerpFunc = LerpQuaternion;
        public QuaternionTween() : base(LerpFunc)
        {
        }

        private static Quaternion LerpQuaternion(ITween<UnityEngine.Quaternion> t, Quaternion start, Quaternion end, float progress)
        {
            // Quaternion.Lerp clamps progress, blends the four components and normalizes the
            // result, unlike Quaternion.Slerp, which keeps a constant angular speed; the
            // difference grows with the angle between start and end.
            return UnityEngine.Quaternion.Lerp(start, end, progress);
        }
    }
}
