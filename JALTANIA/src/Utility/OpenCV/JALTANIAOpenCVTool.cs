/*
 * Moves 8-bit pixel data between UImage buffers and OpenCV Mat objects by raw memory copy. ToMat
 * copies the bytes, swaps channel order in place for RGB and RGBA, then flips the matrix with
 * FlipCode.Y. ToUImage undoes both on a copy of the Mat, leaving the caller's Mat as it is, and
 * copies the bytes back, so a round trip gives the image back. The mapping helpers and checkFmt
 * pair Gray, RGB and RGBA with U8C1, U8C3 and U8C4 only, and reject every other combination.
 */
using JALTANIA.Image;
using JALTANIA.Lib.OpenCV;
using Mat = JALTANIA.Lib.OpenCV.cv.Mat;
using JALTANIA.Utility;

namespace JALTANIA.Utility.OpenCV {
    public static class JALTANIAOpenCVTool {
        /// <summary>
        /// UImageをcv.Matに変換する
        /// </summary>
        public static unsafe void ToMat(this UImage img,Mat m){
            // The Mat comes from the caller, so its type must match the image format before any
            // bytes are written into it.
            if(!checkFmt((int)m.type,img.imgFmt)){
                throw new JALTANIAImageException($"cv.Mat is not suitable with UImage (type={m.type})");
            }

            // The byte count is img.length times the numeric ImageFormat value, so that value acts
            // as bytes per pixel; the Mat's buffer must hold at least that many bytes.
            UnsafeTool.memcopy(
                m.data,
                img.imgData,
                img.length * (int)img.imgFmt
            );

            // Gray data needs no channel swap; both the conversion and the flip run in place on m
            // after the copy.
            if(img.imgFmt == ImageFormat.RGB){
                cv.CvtColor(m, m, ColorCvtCode.BgrToRgb);
            }else if(img.imgFmt == ImageFormat.RGBA){
                cv.CvtColor(m,m,ColorCvtCode.BgraToRgba);
            }

            cv.Flip(m,m,FlipCode.Y);
        }

        /// <summary>
        /// UImageをcv.Matに変換する
        /// </summary>
        public static unsafe Mat ToMat(this UImage img){
            // The Mat type is derived from the image format, so no checkFmt is needed here;
            // formats other than Gray, RGB and RGBA map to -1.
            var m = new Mat(
                img.width,
                img.height,
                ImgFmt2MatType(img.imgFmt)
            );

            UnsafeTool.memcopy(
                m.data,
                img.imgData,
                img.length * (int)img.imgFmt
            );

            if(img.imgFmt == ImageFormat.RGB){
                cv.CvtColor(m, m, ColorCvtCode.BgrToRgb);
            }else if(img.imgFmt == ImageFormat.RGBA){
                cv.CvtColor(m,m,ColorCvtCode.BgraToRgba);
            }

            cv.Flip(m,m,FlipCode.Y);
                
            return m;
        }

        public static unsafe void ToUImage(this Mat mat,UImage img){
            if(!checkFmt(mat.type,img.imgFmt)){
                throw new JALTANIAImageException($"cv.Mat is not suitable with UImage (type={mat.type})");
            }

            // The flip and channel swap that ToMat applies are undone in a copy of the Mat, and its
            // bytes are copied.
            var t = new Mat(mat.width, mat.height, mat.type);
            cv.Flip(mat, t, FlipCode.Y);
            if(img.imgFmt == ImageFormat.RGB){
                cv.CvtColor(t, t, ColorCvtCode.BgrToRgb);
            }else if(img.imgFmt == ImageFormat.RGBA){
                cv.CvtColor(t,t,ColorCvtCode.BgraToRgba);
            }

            UnsafeTool.memcopy(
                img.imgData,
                t.data,
                img.length * (int)img.imgFmt
            );
            t.Dispose();
        }

        public static unsafe UImage ToUImage(this Mat mat){
            // Only 8-bit one-, three- and four-channel matrices have a UImage counterpart; any
            // other type falls through to the throw.
            if(mat.type == MatType.U8C1 || mat.type == MatType.U8C3 || mat.type == MatType.U8C4){
                var img = new UImage(mat.width,mat.height,MatType2ImgFmt(mat.type));
                mat.ToUImage(img);
                return img;
            }
            throw new JALTANIAImageException($"cv.Mat is not suitable with UImage (type={mat.type})");
        }


        public static int ImgFmt2MatType(ImageFormat imgfmt){
            switch(imgfmt){
                case ImageFormat.Gray:
                    return MatType.U8C1;
                case ImageFormat.RGB:
                    return MatType.U8C3;
                case ImageFormat.RGBA:
                    return MatType.U8C4;
                default:
                    return -1;
            }
        }

        public static ImageFormat MatType2ImgFmt(int type){
            if((MatType)type == MatType.U8C1){
                return ImageFormat.Gray;
            }else if((MatType)type == MatType.U8C3){
                return ImageFormat.RGB;
            }else if((MatType)type == MatType.U8C4){
                return ImageFormat.RGBA;
            }
            return ImageFormat.Unknown;
        }

        internal static bool checkFmt(int matType,ImageFormat imgFmt){
            if(matType == (int)MatType.U8C1 && imgFmt == ImageFormat.Gray){
                return true;
            }else if(matType == (int)MatType.U8C3 && imgFmt == ImageFormat.RGB){
                return true;
            }else if(matType == (int)MatType.U8C4 && imgFmt == ImageFormat.RGBA){
                return true;
            }
            return false;
        }
    }
}
