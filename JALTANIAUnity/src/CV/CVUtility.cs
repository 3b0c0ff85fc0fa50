/*
 * Copies pixels between Unity Color32 arrays and a UImage's data through
 * JALTANIAImage.UnsafeCopyImage, converting between RGBA and the image's own format. Each copy
 * first requires the array length to equal img.length, then pins the array for the duration of the
 * native copy.
 */
using JALTANIA.Image;
using JALTANIA.Lib;
using UnityEngine;

namespace JALTANIA.Unity.CV
{
    public static class CVUtility
    {
        public unsafe static void SetPixels32(this UImage img, Color32[] color)
        {
            if (color.Length != img.length)
                throw new CVException("source color data length must be same size");

            fixed (Color32* ptr = &color[0])
            {

                // The source is read as RGBA bytes and converted into the image's format
                // img.imgFmt.
                JALTANIAImage.UnsafeCopyImage(
                    ImageFormat.RGBA,
                    img.imgFmt,
                    (byte*)ptr,
                    img.imgData,
                    img.length);
            }
        }

        public unsafe static void GetPixels32(this UImage img, Color32[] color)
        {
            if (color.Length != img.length)
                throw new CVException("destination color data length must be same size");

            fixed (Color32* ptr = &color[0])
            {
                // The direction is the reverse of SetPixels32: the image's format is the source
                // and RGBA the destination.
                JALTANIAImage.UnsafeCopyImage(
                    img.imgFmt,
                    ImageFormat.RGBA,
                    img.imgData,
                    (byte*)ptr,
                    img.length);
            }
        }

        public static Color32[] GetPixels32(this UImage img)
        {
            // The array is sized to img.length, so the length check in the called overload always
            // passes.
            Color32[] tmp = new Color32[img.length];

            GetPixels32(img, tmp);
            return tmp;
        }
    }
}
