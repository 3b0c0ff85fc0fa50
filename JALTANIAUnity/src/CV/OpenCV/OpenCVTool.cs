/*
 * Moves pixels between a Unity texture and a Mat through the native texture pointer and
 * TextureUtility, and both directions require an 8-bit four-channel Mat. Reading copies the raw
 * bytes straight into the Mat, then swaps the red and blue channels and flips it in place. Writing
 * does the same steps in reverse order on a temporary Mat, so the caller's Mat is left unchanged.
 */
using System;
using JALTANIA.Lib.OpenCV;
using UnityEngine;
using cv = JALTANIA.Lib.OpenCV.cv;

namespace JALTANIA.Unity.CV.OpenCV
{
    using JALTANIA.Unity.Utility;

    public static class OpenCVTool
    {
        public static void TextureToMat(Texture tex, cv.Mat mat)
        {
            TextureToMat(tex.GetNativeTexturePtr(), tex.width, tex.height, mat);
        }

        public static void MatToTexture(cv.Mat mat, Texture tex)
        {
            MatToTexture(tex.GetNativeTexturePtr(), tex.width, tex.height, mat);
        }

        public static unsafe void TextureToMat(IntPtr texPtr, int texWidth, int texHeight, cv.Mat mat)
        {
            if (mat.type != MatType.U8C4)
                throw new OpenCVException("Mat type is not suitable for Texture");

            // The Mat's width*height*4 bytes must equal the texture's width*height*4, or
            // TextureUtility throws.
            TextureUtility.UnsafeGetPixels(texPtr, texWidth, texHeight, mat.data, mat.width * mat.height * 4);
            
            cv.CvtColor(mat, mat, ColorCvtCode.RGBA2BGRA, 0);
            cv.Flip(mat, mat, FlipCode.Y);
        }

        public static unsafe void MatToTexture(IntPtr texPtr, int texWidth, int texHeight, cv.Mat mat)
        {
            if (mat.type != MatType.U8C4)
                throw new OpenCVException("Mat type is not suitable for Texture");

            cv.Mat outMat = new cv.Mat(mat.width, mat.height, mat.type);

            // The flip and colour swap are done on outMat because they would otherwise modify the
            // caller's Mat in place.
            cv.Flip(mat, outMat, FlipCode.Y);
            cv.CvtColor(outMat, outMat, ColorCvtCode.RGBA2BGRA, 0);
            TextureUtility.UnsafeSetPixels(texPtr, texWidth, texHeight, outMat.data, outMat.width * outMat.height * 4);

            // UnsafeSetPixels waits until the plugin reports the transfer done, so outMat can be
            // disposed right after it returns.
            outMat.Dispose();
        }
    }
}
