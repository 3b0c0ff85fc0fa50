/*
 * Shared result buffers plus thin static wrappers that pass Mat native pointers and enum codes
 * straight to the native OpenCV calls.
 */
using System.Runtime.InteropServices;

namespace JALTANIA.Lib.OpenCV
{
    public static partial class cv
    {
        /// <summary>
        /// Detection writes its rectangles into RectBuff, which keeps them until the next detection
        /// overwrites them.
        /// </summary>
        internal static Rect[] RectBuff = new Rect[100];
        internal static Rectf[] RectfBuff = new Rectf[100];

        public static int RectBuffSize
        {
            get
            {
                return RectBuff.Length;
            }
            // Setting the size allocates a fresh array, discarding any rectangles already held.
            set
            {
                RectBuff = new Rect[value];
            }
        }

        public static int RectfBuffSize
        {
            get
            {
                return RectfBuff.Length;
            }
            set
            {
                RectfBuff = new Rectf[value];
            }
        }

        /// <summary>
        /// Meaningful only for i below the count a detection returned; a larger index reads stale
        /// entries, and one at or past the buffer length throws IndexOutOfRangeException.
        /// </summary>
        public static Rect GetRectBuff(int i)
        {
            return RectBuff[i];
        }

        public static Rectf GetRectfBuff(int i)
        {
            return RectfBuff[i];
        }

        public static string CheckLib()
        {
            return Marshal.PtrToStringAuto(OpenCV.jaltaniaOpenCV_core_checkLib());
        }

        public static void ShowImg(string name,Mat mat)
        {
            OpenCV.jaltaniaOpenCV_core_showImg(name, mat._ptr);
        }

        public static void CvtColor(Mat src,Mat dst,ColorCvtCode code,int channel = 0)
        {
            OpenCV.jaltaniaOpenCV_imgProc_cvtColor(src._ptr,dst._ptr,(int)code,channel);
        }

        public static void Resize(Mat src,Mat dst,SizeI size,int fx = 0,int fy = 0 , Interpolation interpolation = Interpolation.NearestNeighbor)
        {
            // size is passed by reference, so the native side reads the SizeI fields in place.
            OpenCV.jaltaniaOpenCV_imgProc_resize(src._ptr, dst._ptr,ref size, fx, fy, (int)interpolation);
        }

        public static void Flip(Mat src, Mat dst , FlipCode flipCode)
        {
            OpenCV.jaltaniaOpenCV_core_flip(src._ptr,dst._ptr,(int)flipCode);
        }
    }
}
