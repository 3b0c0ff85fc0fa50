/*
 * Reinterprets the bits of one value type as another through pointer casts, with no conversion:
 * Color32 to and from Pixel, and every pair among Quaternion, Vector4, Rect and Color. Each cast
 * reads the target's size from the source's address, so it relies on both types having the same
 * size and layout. Unity's Quaternion, Vector4, Rect and Color are each four floats, so fields map
 * in order. For example, Quaternion (x,y,z,w) = (1,2,3,4) becomes a Rect with x 1, y 2, width 3
 * and height 4.
 */
using JALTANIA.Image;
using UnityEngine;

namespace JALTANIA.Unity
{
    using Rect = UnityEngine.Rect;
    public static class JALTANIAUnityExt
    {
        /// <summary>
        /// Color32 is four bytes (r,g,b,a), so Pixel must match that layout for the cast to read
        /// the intended values.
        /// </summary>
        public static unsafe Pixel ToPixel(this Color32 col)
            => *(Pixel*)&col;

        public static unsafe Color32 ToPixel(this Pixel col)
            => *(Color32*)&col;

    }

    public static class UnityConverter
    {
        public static unsafe Vector4 ToVector4(this Quaternion val)
            => *(Vector4*)&val;

        public static unsafe Rect ToRect(this Quaternion val)
            => *(Rect*)&val;

        public static unsafe Color ToColor(this Quaternion val)
            => *(Color*)&val;


        public static unsafe Quaternion ToQuaternion(this Vector4 val)
            => *(Quaternion*)&val;

        public static unsafe Rect ToRect(this Vector4 val)
            => *(Rect*)&val;

        public static unsafe Color ToColor(this Vector4 val)
            => *(Color*)&val;


        public static unsafe Quaternion ToQuaternion(this Rect val)
            => *(Quaternion*)&val;

        public static unsafe Vector4 ToVector4(this Rect val)
            => *(Vector4*)&val;

        public static unsafe Color ToColor(this Rect val)
            => *(Color*)&val;


        public static unsafe Quaternion ToQuaternion(this Color val)
            => *(Quaternion*)&val;

        public static unsafe Vector4 ToVector4(this Color val)
            => *(Vector4*)&val;

        public static unsafe Rect ToRect(this Color val)
            => *(Rect*)&val;
    }
}
