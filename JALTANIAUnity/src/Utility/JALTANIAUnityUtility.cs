/*
 * Uploads a UImage into a GPU texture through TextureUtility, and converts rectangles between the
 * library's integer Rect and Unity's float Rect.
 */
using System;
using JALTANIA.Image;
using UnityEngine;

namespace JALTANIA.Unity.Utility
{
    public static unsafe class JALTANIAUnityUtility
    {
        public static void ToTexture(this UImage img, Texture tex)
        {
            if (img.width != tex.width || img.height != tex.height)
                throw new ArgumentException("Image not match with texture");

            TextureUtility.UnsafeSetPixels(
                tex.GetNativeTexturePtr(),
                tex.width,
                tex.height,
                img.imgData,
                img.length * (int)img.imgFmt
                );
        }

        public static UnityEngine.Rect ToUnityRect(this JALTANIA.Rect r)
        {
            return new UnityEngine.Rect(r.x, r.y, r.width, r.height);
        }

        public static JALTANIA.Rect ToJALTANIARect(this UnityEngine.Rect r)
        {
            // The casts truncate toward zero, so 1.9 becomes 1 and -1.5 becomes -1.
            return new JALTANIA.Rect((int)r.x, (int)r.y, (int)r.width, (int)r.height);
        }
    }
}
