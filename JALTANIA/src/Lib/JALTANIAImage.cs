/*
 * Wraps the native image routines of JALTANIALib in two layers. The Unsafe methods pass raw
 * pointers, sizes and formats straight through, and the count methods return the count the native
 * call writes to its out argument. The UImage methods check buffer sizes and pixel format, pin
 * managed arrays with fixed for the length of the call, and hand on the image's imgData pointer.
 * The colour methods require RGBA so imgData can be cast to Pixel*, and pass a null coordinate
 * pointer when no coordinates are given.
 */
using System;
using JALTANIA.Image;

namespace JALTANIA.Lib
{
    public static class JALTANIAImage
    {
        /// <summary>
        /// dCount goes to the native call unchanged; CopyImage passes the source image's length
        /// here.
        /// </summary>
        public unsafe static void UnsafeCopyImage(ImageFormat srcFormat, ImageFormat dstFormat, byte* srcPtr, byte* dstPtr, int dCount)
        {
            JALTANIALib.jaltaniaImage_copyImage(srcFormat, dstFormat, srcPtr, dstPtr, dCount);
        }

        /// <summary>
        /// Both images' width, height and format go to the native call, so source and destination
        /// may differ in size and format; ScaleImage adds no size check of its own.
        /// </summary>
        public unsafe static void UnsafeScaleImage(ImageScale scaleMethod, int srcImgWidth, int srcImgHeight, ImageFormat srcImgFmt, byte* srcImgData,int dstImgWidth, int dstImgHeight ,ImageFormat dstImgFmt, byte* dstImgData )
        {
            JALTANIALib.jaltaniaImage_scaleImage(scaleMethod, srcImgWidth, srcImgHeight, srcImgFmt, srcImgData, dstImgWidth, dstImgHeight, dstImgFmt, dstImgData);
        }

        public unsafe static void UnsafeCopyChannelImage(int srcChannel, ImageFormat srcImgFmt, byte* srcImgPtr, int dstChannel, ImageFormat dstImgFormat, byte* dstImagePtr, int dCount)
        {
            JALTANIALib.jaltaniaImage_copyChannel(srcChannel, srcImgFmt, srcImgPtr, dstChannel, dstImgFormat, dstImagePtr, dCount);
        }

        /// <summary>
        /// ExtractChannel makes sure buff is a byte array at least img.length long before calling
        /// this.
        /// </summary>
        public unsafe static void UnsafeExtractChannel(int channel, ImageFormat imgFmt, byte* imgPtr, byte* buff, int dCount)
        {
            JALTANIALib.jaltaniaImage_extractChannel(channel, imgFmt, imgPtr, buff, dCount);
        }

        /// <summary>
        /// ExtractImageData checks that dstData holds at least idxCount times (int)imgFmt bytes
        /// before calling this.
        /// </summary>
        public unsafe static void UnsafeExtractImageData(ImageFormat imgFmt, byte* srcData, int* idxPos, int idxCount, byte* dstData)
        {
            JALTANIALib.jaltaniaImage_extractImageData(imgFmt, srcData, idxPos, idxCount, dstData);
        }

        public unsafe static void UnsafeExtractCoorImageData(int imgWidth, int imgHeight, ImageFormat imgFmt, byte*srcPtr, byte*dstPtr, Point2D * coorPtr ,int coorCount)
        {
            JALTANIALib.jaltaniaImage_extractCoorImageData(imgWidth, imgHeight, imgFmt, srcPtr, dstPtr, coorPtr, coorCount);
        }

        public unsafe static void UnsafeReplaceCoorColor(Pixel replacedPixel, int imgWidth, int imgHeight, Pixel* pixPtr, Point2D * coorPtr,int coorCount)
        {
            JALTANIALib.jaltaniaImage_replaceCoorColor(replacedPixel, imgWidth, imgHeight, pixPtr, coorPtr, coorCount);
        }

        /// <summary>
        /// The native call writes the count into result. A null coordinates pointer is what the
        /// UImage overloads pass when no coordinates are given.
        /// </summary>
        public unsafe static int UnsafeCountMatchColor(Pixel searchedCol, int imgWidth, int imgHeight, Pixel* imgPtr, Point2D * coordinates)
        {
            int result;
            JALTANIALib.jaltaniaImage_countMatchColor(searchedCol,imgWidth,imgHeight,imgPtr,out result,coordinates);
            return result;
        }

        public unsafe static int UnsafeCountMatchColorRange(Pixel minColor,Pixel maxColor,int imgWidth,int imgHeight, Pixel* imgData, Point2D *coordinates)
        {
            int result;
            JALTANIALib.jaltaniaImage_countMatchColorRange(minColor, maxColor, imgWidth, imgHeight, imgData, out result, coordinates);
            return result;
        }

        /// <summary>
        /// imgData is the pixel buffer handed to the native call for replacing, and the number of
        /// matches comes back through result.
        /// </summary>
        public unsafe static int UnsafeReplaceAndCountMatchColor(Pixel searchCol, Pixel replacePCol, int imgWidth,int imgHeight, Pixel*imgData,  Point2D * coordinates)
        {
            int result;
            JALTANIALib.jaltaniaImage_countAndReplaceMatchColor(searchCol, replacePCol, imgWidth, imgHeight, imgData, out result, coordinates);
            return result;
        }

        public unsafe static int UnsafeReplaceAndCountMatchColorRange(Pixel minCol, Pixel maxCol, Pixel rCol,int imgWidth, int imgHeight,Pixel *imgDataPtr,Point2D*coor)
        {
            int result;
            JALTANIALib.jaltaniaImage_countAndReplaceMatchColorRange(minCol, maxCol, rCol, imgWidth, imgHeight, imgDataPtr, out result, coor);
            return result;
        }

        /// <summary>
        /// Only lengths are compared, not formats, so two images of equal length but different
        /// formats both reach the native copy.
        /// </summary>
        public unsafe static void CopyImage(UImage sourceImage,UImage destinationImage)
        {
            if (sourceImage.length != destinationImage.length)
                throw new ArgumentException("source and destination image size are not same");

            JALTANIAImage.UnsafeCopyImage(sourceImage.imgFmt, destinationImage.imgFmt, sourceImage.imgData, destinationImage.imgData, sourceImage.length);
        }

        public unsafe static void ScaleImage(UImage sourceImage,UImage destinationImage,ImageScale scaleMethod)
        {
            JALTANIAImage.UnsafeScaleImage(scaleMethod, sourceImage.width, sourceImage.height, sourceImage.imgFmt, sourceImage.imgData, destinationImage.width, destinationImage.height, destinationImage.imgFmt, destinationImage.imgData);
        }

        /// <summary>
        /// Same length check as CopyImage; the channel numbers are passed on as given, with no
        /// range check here.
        /// </summary>
        public unsafe static void CopyChannel(int srcChannel,UImage srcImage,int dstChannel, UImage dstImage)
        {
            if (srcImage.length != dstImage.length)
                throw new ArgumentException("source and destination image size are not same");
            
            JALTANIAImage.UnsafeCopyChannelImage(srcChannel, srcImage.imgFmt, srcImage.imgData, dstChannel, dstImage.imgFmt, dstImage.imgData, srcImage.length);

        }

        public unsafe static void ExtractChannel(int channel,UImage img, byte[]data)
        {
            // A data array longer than img.length is accepted; only a shorter one throws.
            if (data.Length < img.length)
            {
                throw new ArgumentOutOfRangeException("data  buffer must be equal or larger than image size");
            }

            // fixed pins the array, so the garbage collector cannot move it while the native call
            // writes through t.
            fixed (byte* t=&data[0])
            {
                JALTANIAImage.UnsafeExtractChannel(channel, img.imgFmt, img.imgData, t, img.length);
            }
        }

        public unsafe static void ExtractImageData(UImage img, int[] dataPos, byte[] buffData)
        {
            if (dataPos.Length > img.length)
            {
                throw new ArgumentOutOfRangeException("number of data position are more than image size");
            }

            // Integer division: if (int)imgFmt is f, the buffer needs at least dataPos.Length * f
            // bytes. Example: f = 3 and a 10-byte buffer give 10 / 3 = 3, so up to three positions
            // pass.
            if (buffData.Length / (int) img.imgFmt < dataPos.Length)
            {
                throw new JALTANIAImageException("Buffer data must be equal or larger than data position");
            }

            fixed (int* idxPtr=&dataPos[0])
            {
                fixed (byte * buffPtr=&buffData[0])
                {
                    JALTANIAImage.UnsafeExtractImageData(img.imgFmt, img.imgData, idxPtr, dataPos.Length, buffPtr);
                }
            }
        }

        public unsafe static void ExtractCoorImageData(UImage image, Point2D[] coor, byte[] buffData)
        {
            if (coor.Length > image.length)
            {
                throw new ArgumentOutOfRangeException("number of coordinate are more than image size");
            }

            // Same buffer rule as ExtractImageData, but this overload throws ArgumentException
            // where that one throws JALTANIAImageException.
            if (buffData.Length / (int) image.imgFmt < coor.Length)
            {
                throw new ArgumentException("buffer data must be equal or larger than data position");
            }

            // Both arrays stay pinned while the native call reads the coordinates and fills the
            // buffer.
            fixed (Point2D* coorPtr=&coor[0])
            {
                fixed (byte* buffPtr=&buffData[0])
                {

                    JALTANIAImage.UnsafeExtractCoorImageData(image.width, image.height,image.imgFmt, image.imgData, buffPtr, coorPtr, coor.Length);
                }
            }
        }

        public unsafe static void ReplaceCoorColor(Point2D[]coor, UImage img, Pixel pix)
        {
            if (coor.Length > img.length)
            {
                throw new ArgumentOutOfRangeException("number of coordinate are  more than image size");
            }

            // The cast of imgData to Pixel* below relies on this check.
            if (img.imgFmt != ImageFormat.RGBA)
            {
                throw new JALTANIAImageException("Image format must be RGBA format");
            }

            // fixed on the array itself gives a null pointer for a null or empty array instead of
            // throwing as &coor[0] would.
            fixed (Point2D * coorPtr=coor)
            {
                JALTANIAImage.UnsafeReplaceCoorColor(pix, img.width, img.height, (Pixel*) img.imgData, coorPtr, coor.Length);
            }

        }

        public unsafe static int CountMatchedColor(Pixel searchedPixel, UImage img ,params Point2D[] coor)
        {
            // At most img.length - 1 coordinates pass; for img.length 100 that is 99. A call with
            // no coordinates gets an empty params array, which passes here.
            if (coor != null && coor.Length > ( img.length-1))
            {
                throw new ArgumentOutOfRangeException("number of coordinate are  more than image size");
            }


            if (img.imgFmt != ImageFormat.RGBA)
            {
                throw new JALTANIAImageException("Image format must be RGBA format");
            }

            // Only a non-empty array is pinned; returning inside fixed releases the pin as the
            // method leaves.
            if (coor != null && coor.Length > 0)
            {
                fixed (Point2D * coorRawPtr=&coor[0])
                {
                    return JALTANIAImage.UnsafeCountMatchColor(searchedPixel, img.width, img.height, (Pixel*) img.imgData, coorRawPtr);
                }    
            }

            // Null and empty coor both reach this call, with a null coordinate pointer.
            return JALTANIAImage.UnsafeCountMatchColor(searchedPixel, img.width, img.height, (Pixel*) img.imgData, null);
        }


        /// <summary>
        /// Same checks and null-pointer path as CountMatchedColor, with a minimum and maximum pixel
        /// passed in place of one colour.
        /// </summary>
        public unsafe static int CountMatchedColorRange(Pixel minPixel, Pixel maxPixel, UImage img, params Point2D[] coor)
        {
            if (coor != null && coor.Length > (img.length - 1))
            {
                throw new ArgumentOutOfRangeException("number of coordinate are more than image size");
            }

            if (img.imgFmt != ImageFormat.RGBA)
            {
                throw new JALTANIAImageException("Image format must be RGBA format");
            }

            if (coor != null && coor.Length > 0)
            {
                fixed (Point2D* coorRawPtr = &coor[0])
                {
                    return JALTANIAImage.UnsafeCountMatchColorRange(minPixel, maxPixel, img.width,img.height, (Pixel*)img.imgData, coorRawPtr);
                }
            }

            return JALTANIAImage.UnsafeCountMatchColorRange(minPixel, maxPixel, img.width, img.height, (Pixel*)img.imgData, null);

        }

        /// <summary>
        /// Same checks as CountMatchedColor; the native call also takes replacePixel, and the count
        /// of matches comes back through the out argument.
        /// </summary>
        public unsafe static int CountAndReplaceMatchColor(Pixel searchPixel, Pixel replacePixel, UImage img , params Point2D[] coor)
        {
            if (coor != null && coor.Length > (img.length - 1))
            {
                throw new ArgumentOutOfRangeException("number of coordinate are more than image size");
            }

            if (img.imgFmt != ImageFormat.RGBA)
            {
                throw new JALTANIAImageException("Image format must be RGBA format");
            }

            if (coor != null && coor.Length > 0)
            {
                fixed(Point2D * coorPtr=&coor[0])
                {
                    return JALTANIAImage.UnsafeReplaceAndCountMatchColor(searchPixel, replacePixel, img.width, img.height, (Pixel*)img.imgData, coorPtr);
                }

            }


            return JALTANIAImage.UnsafeReplaceAndCountMatchColor(searchPixel, replacePixel, img.width, img.height, (Pixel*)img.imgData, null);
        }

        /// <summary>
        /// Same checks and coordinate handling as the other colour methods, with a pixel range and
        /// a replacement pixel passed on.
        /// </summary>
        public unsafe static int CountAndReplaceMatchColorRange(Pixel minPixel, Pixel maxPixel ,Pixel replacePixel, UImage img , params Point2D[] coor)
        {
            if (coor != null && coor.Length > (img.length - 1))
            {
                throw new ArgumentOutOfRangeException("number of coordinate are more than image size");
            }

            if (img.imgFmt != ImageFormat.RGBA)
            {
                throw new JALTANIAImageException("Image format must be RGBA format");
            }

            if (coor != null && coor.Length > 0)
            {
                fixed (Point2D* coorPtr = &coor[0])
                {
                    return JALTANIAImage.UnsafeReplaceAndCountMatchColorRange(minPixel, maxPixel, replacePixel, img.width, img.height, (Pixel*)img.imgData, coorPtr);
                }
            }

            // No coordinates given: the null coordinate pointer goes to the native call.
            return JALTANIAImage.UnsafeReplaceAndCountMatchColorRange(minPixel, maxPixel, replacePixel, img.width, img.height, (Pixel*)img.imgData, null);
        }
    }
}
