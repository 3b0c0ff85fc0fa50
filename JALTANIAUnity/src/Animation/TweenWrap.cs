/*
 * Interpolates Unity value types one component at a time. Each ref overload pins the destination
 * and reads the struct as a run of floats, or bytes for Color32. It passes the three pointers and
 * a component count to an UnsafeTween loop, which calls JALTANIA.Animation.Tween.DoTween once per
 * component. The returning overloads fill a fresh value through the matching ref overload. The
 * AssignDelegate extensions store a closure on a UTweener that tweens a ref value with the
 * tweener's current progress and type, then hands the result to a caller-supplied action.
 */
using JALTANIA.Animation;
using UnityEngine;

namespace JALTANIA.Unity.Animation
{
    using Rect = UnityEngine.Rect;
    using Vector2 = UnityEngine.Vector2;
    using Vector3 = UnityEngine.Vector3;
    //这个原本应该放在NET的，但是NET独立时可能会被拔掉，所以放在这里
    public static unsafe class TweenWrap
    {
        //慢慢把类型加进来，因为现在只有UGUI在用可以先这样
        #region MemoryMethod

        public static void Tween(ref Vector2 value, Vector2 start, Vector2 finish, float progress, TweenType type)
        {
            // The ref target may sit inside a movable object, so fixed pins it while the pointer
            // is used. start and finish are by-value parameters and can be addressed directly. The
            // count of 2 covers x and y, read as two consecutive floats.
            fixed (Vector2* v2 = &value)
                UnsafeTween((float*)v2, (float*)&start, (float*)&finish, progress, type, 2);
        }

        /// <summary>
        /// The same pattern as the Vector2 overload, with three floats: x, y and z.
        /// </summary>
        public static void Tween(ref Vector3 value, Vector3 start, Vector3 finish, float progress, TweenType type)
        {
            fixed (Vector3* v2 = &value)
                UnsafeTween((float*)v2, (float*)&start, (float*)&finish, progress, type, 3);
        }

        public static void Tween(ref Vector4 value, Vector4 start, Vector4 finish, float progress, TweenType type)
        {
            fixed (Vector4* v2 = &value)
                UnsafeTween((float*)v2, (float*)&start, (float*)&finish, progress, type, 4);
        }

        /// <summary>
        /// x, y, z and w are tweened independently, like a Vector4. This method adds no
        /// normalization or spherical step.
        /// </summary>
        public static void Tween(ref Quaternion value, Quaternion start, Quaternion finish, float progress, TweenType type)
        {
            fixed (Quaternion* v2 = &value)
                UnsafeTween((float*)v2, (float*)&start, (float*)&finish, progress, type, 4);
        }

        public static void Tween(ref Color value, Color start, Color finish, float progress, TweenType type)
        {
            fixed (Color* v2 = &value)
                UnsafeTween((float*)v2, (float*)&start, (float*)&finish, progress, type, 4);
        }

        /// <summary>
        /// Color32 is read as four bytes (r, g, b, a), so the byte overload of UnsafeTween is used.
        /// Each result is cast back to byte.
        /// </summary>
        public static void Tween(ref Color32 value, Color32 start, Color32 finish, float progress, TweenType type)
        {
            fixed (Color32* v2 = &value)
                UnsafeTween((byte*)v2, (byte*)&start, (byte*)&finish, progress, type, 4);
        }

        /// <summary>
        /// Rect is treated as four consecutive floats, so position and size components are
        /// interpolated separately.
        /// </summary>
        public static void Tween(ref Rect value, Rect start, Rect finish, float progress, TweenType type)
        {
            fixed (Rect* v2 = &value)
                UnsafeTween((float*)v2, (float*)&start, (float*)&finish, progress, type, 4);
        }

        #endregion

        #region NotMemoryMethod

        public static Vector2 Tween(Vector2 start, Vector2 finish, float progress, TweenType type)
        {
            // The zero initial value does not matter, because the ref overload overwrites every
            // component before the value is returned.
            Vector2 temp = new Vector2();
            Tween(ref temp, start, finish, progress, type);
            return temp;
        }

        public static Vector3 Tween(Vector3 start, Vector3 finish, float progress, TweenType type)
        {
            Vector3 temp = new Vector3();
            Tween(ref temp, start, finish, progress, type);
            return temp;
        }

        public static Vector4 Tween(Vector4 start, Vector4 finish, float progress, TweenType type)
        {
            Vector4 temp = new Vector4();
            Tween(ref temp, start, finish, progress, type);
            return temp;
        }

        public static Quaternion Tween(Quaternion start, Quaternion finish, float progress, TweenType type)
        {
            Quaternion temp = new Quaternion();
            Tween(ref temp, start, finish, progress, type);
            return temp;
        }

        public static Color Tween(Color start, Color finish, float progress, TweenType type)
        {
            Color temp = new Color();
            Tween(ref temp, start, finish, progress, type);
            return temp;
        }

        public static Color32 Tween(Color32 start, Color32 finish, float progress, TweenType type)
        {
            Color32 temp = new Color32();
            Tween(ref temp, start, finish, progress, type);
            return temp;
        }

        public static Rect Tween(Rect start, Rect finish, float progress, TweenType type)
        {
            Rect temp = new Rect();
            Tween(ref temp, start, finish, progress, type);
            return temp;
        }

        #endregion

        #region Unsafe

        /* 这里使用了Unsafe方法*/

        public static void UnsafeTween(float* value, float* start, float* finish, float progress, TweenType type, int count)
        {
            // All three pointers advance in lockstep, one element per pass. With count 2 the loop
            // writes value[0] and value[1], then stops. A count of zero or less writes nothing.
            for (; count > 0; count--)
            {
                *value++ = JALTANIA.Animation.Tween.DoTween(*start++, *finish++, progress, type);
            }
        }

        /// <summary>
        /// The float result of DoTween is cast to int, which truncates toward zero. For example,
        /// 2.7 becomes 2.
        /// </summary>
        public static void UnsafeTween(int* value, int* start, int* finish, float progress, TweenType type, int count)
        {
            for (; count > 0; count--)
            {
                *value++ = (int)JALTANIA.Animation.Tween.DoTween(*start++, *finish++, progress, type);
            }
        }

        /// <summary>
        /// The byte cast also truncates. For example, a tweened 127.5 is stored as 127.
        /// </summary>
        public static void UnsafeTween(byte* value, byte* start, byte* finish, float progress, TweenType type, int count)
        {
            for (; count > 0; count--)
            {
                *value++ = (byte)JALTANIA.Animation.Tween.DoTween(*start++, *finish++, progress, type);
            }
        }

        /// <summary>
        /// The short variant follows the same truncating cast and the same pointer walk as the int
        /// and byte versions.
        /// </summary>
        public static void UnsafeTween(short* value, short* start, short* finish, float progress, TweenType type, int count)
        {
            for (; count > 0; count--)
            {
                *value++ = (short)JALTANIA.Animation.Tween.DoTween(*start++, *finish++, progress, type);
            }
        }

        #endregion

        #region DelegateArrTween

        #region Vector2

        public static void AssignDelegate(this UTweener<Vector2> agent, Vector2 start, Vector2 finish, TweenAction<Vector2> tweenAction)
        {
            // The assignment replaces any delegate already on the tweener. The lambda reads
            // agent.progress and agent.type each time it runs, not when it is assigned, so later
            // changes to the tweener take effect.
            agent.tweenDelegate = (ref Vector2 val) =>
            {
                // The value is written back through val first, so tweenAction on the next line
                // receives the updated value.
                TweenWrap.Tween(ref val, start, finish, agent.progress, agent.type);
                tweenAction(val);
            };
        }

        #endregion

        #region Vector3

        /// <summary>
        /// Same closure pattern as the Vector2 version. start and finish are captured by value when
        /// AssignDelegate is called.
        /// </summary>
        public static void AssignDelegate(this UTweener<Vector3> agent, Vector3 start, Vector3 finish, TweenAction<Vector3> tweenAction)
        {
            agent.tweenDelegate = (ref Vector3 val) =>
            {
                TweenWrap.Tween(ref val, start, finish, agent.progress, agent.type);
                tweenAction(val);
            };
        }

        #endregion

        #region Vector4

        /// <summary>
        /// Same closure pattern, built on the Vector4 overload.
        /// </summary>
        public static void AssignDelegate(this UTweener<Vector4> agent, Vector4 start, Vector4 finish, TweenAction<Vector4> tweenAction)
        {
            agent.tweenDelegate = (ref Vector4 val) =>
            {
                TweenWrap.Tween(ref val, start, finish, agent.progress, agent.type);
                tweenAction(val);
            };
        }

        #endregion

        #region Quaternion

        /// <summary>
        /// Builds on the component-wise Quaternion overload, so the same independent x, y, z, w
        /// interpolation applies.
        /// </summary>
        public static void AssignDelegate(this UTweener<Quaternion> agent, Quaternion start, Quaternion finish, TweenAction<Quaternion> tweenAction)
        {
            agent.tweenDelegate = (ref Quaternion val) =>
            {
                TweenWrap.Tween(ref val, start, finish, agent.progress, agent.type);
                tweenAction(val);
            };
        }

        #endregion

        #region Rect

        /// <summary>
        /// Builds on the Rect overload, which tweens position and size as four separate floats.
        /// </summary>
        public static void AssignDelegate(this UTweener<Rect> agent, Rect start, Rect finish, TweenAction<Rect> tweenAction)
        {
            agent.tweenDelegate = (ref Rect val) =>
            {
                TweenWrap.Tween(ref val, start, finish, agent.progress, agent.type);
                tweenAction(val);
            };
        }

        #endregion

        #region Color

        /// <summary>
        /// Builds on the float-based Color overload.
        /// </summary>
        public static void AssignDelegate(this UTweener<Color> agent, Color start, Color finish, TweenAction<Color> tweenAction)
        {
            agent.tweenDelegate = (ref Color val) =>
            {
                TweenWrap.Tween(ref val, start, finish, agent.progress, agent.type);
                tweenAction(val);
            };
        }

        #endregion

        #region Color32

        /// <summary>
        /// Builds on the byte-based Color32 overload, so every channel value passed to tweenAction
        /// has been cast to byte.
        /// </summary>
        public static void AssignDelegate(this UTweener<Color32> agent, Color32 start, Color32 finish, TweenAction<Color32> tweenAction)
        {
            agent.tweenDelegate = (ref Color32 val) =>
            {
                TweenWrap.Tween(ref val, start, finish, agent.progress, agent.type);
                tweenAction(val);
            };
        }

        #endregion

        #endregion
    }
}
