using System;
using JALTANIA.Image;

namespace JALTANIA.Lib
{
    public static class JALTANIAImageFilter
    {
        public unsafe static void GrayScale(GrayMode grayMode,UImage srcImage, UImage dstImage)
        {
            // Only the lengths are compared; neither image's format is checked here, so the source
            // and destination may differ in format as long as their lengths match.
            if (srcImage.length != dstImage.length)
            {
                throw new JALTANIAImageException("source and destination image size are not same");
            }

            // Only the source format goes to the native routine, together with both data buffers
            // and the shared length.
            JALTANIALib.jaltaniaImage_filter_grayscale(grayMode, srcImage.imgFmt, srcImage.imgData, dstImage.imgData, srcImage.length);
        }

        /// <summary>
        /// Single-image overload: one buffer and its length are passed, with no separate
        /// destination.
        /// </summary>
        public unsafe static void Threshold(byte thresholdValue,UImage image,bool flip)
        {
            if (image.imgFmt != ImageFormat.Gray)
            {
                throw new ArgumentException("source image must be gray");
            }

            JALTANIALib.jaltaniaImage_filter_threshold(flip, thresholdValue, image.imgData, image.length);
        }

        /// <summary>
        /// A non-gray image raises ArgumentException, while a length mismatch raises
        /// JALTANIAImageException.
        /// </summary>
        public unsafe static void Threshold(byte thresholdValue,UImage srcImage,UImage dstImage,bool flip)
        {
            if (srcImage.imgFmt != ImageFormat.Gray || dstImage.imgFmt != ImageFormat.Gray)
            {
                throw new ArgumentException("source image or destination image must be gray");
            }

            if (srcImage.length != dstImage.length)
            {
                throw new JALTANIAImageException("source and destination image size is not same");
            }


            // The destination length is used, which the check above makes equal to the source
            // length.
            JALTANIALib.jaltaniaImage_filter_threshold2(flip,thresholdValue,srcImage.imgData,dstImage.imgData,dstImage.length);
        }
    }
}
