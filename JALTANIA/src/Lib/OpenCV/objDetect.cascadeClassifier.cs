/*
 * Holds a native cascade classifier and runs detection on a Mat. Every Detect overload pins the
 * shared cv.RectBuff, lets the native call write rectangles into it and gets back the count; the
 * overloads differ only in how results reach the caller: left in RectBuff, copied into a caller
 * array, or copied into a new array. Because RectBuff is static and shared, each detection
 * overwrites the previous results.
 */
using System;
using System.IO;

namespace JALTANIA.Lib.OpenCV
{
    public static unsafe partial class cv
    {
        public class CascadeClassifier
        {
            private IntPtr ptr;

            public CascadeClassifier()
            {
                ptr = OpenCV.jaltaniaOpenCV_objDetect_CascadeClassifier_create0();
            }

            public CascadeClassifier(string fileName)
            {
                // The file is checked here so a missing path raises FileNotFoundException, and the
                // full path is what reaches the native loader.
                FileInfo fi = new FileInfo(fileName);
                if (!fi.Exists)
                    throw new FileNotFoundException("Cannot find specific file");
                ptr = OpenCV.jaltaniaOpenCV_objDetect_CascadeClassifier_create1(fi.FullName);
            }

            public CascadeClassifier(CascadeClassifier source)
            {
                // Builds a separate native object from source's pointer; each instance releases
                // only its own ptr.
                ptr = OpenCV.jaltaniaOpenCV_objDetect_CascadeClassifier_create2(source.ptr);
            }

            /// <summary>
            /// Runs only if Dispose was not called, since Dispose suppresses finalization.
            /// </summary>
            ~CascadeClassifier()
            {
                OpenCV.jaltaniaOpenCV_objDetect_CascadeClassifier_release(ptr);
            }

            public int Detect(Mat greyMat,
                float scaleFactor = 1.1f,
                int minNeighbors = 3,
                HaarDetectionType detectionType = HaarDetectionType.Zero, 
                SizeI? minSize = null,
                SizeI? maxSize = null)
            {
                int result;
                fixed(Rect* p_buffer = RectBuff)
                {
                    // Null sizes become 0 by 0 SizeI values, because the native call takes both by
                    // reference and cannot receive a missing value.
                    SizeI _minSize = minSize ?? new SizeI();
                    SizeI _maxSize = maxSize ?? new SizeI();
                    result = OpenCV.jaltaniaOpenCV_objDetect_CascadeClassifier_detect0(
                        ptr,
                        greyMat._ptr,
                        p_buffer,
                        scaleFactor,
                        minNeighbors,
                        (int)detectionType,
                        ref _minSize,
                        ref _maxSize);
                }
                // The count tells how many leading entries of cv.RectBuff hold this call's
                // rectangles; read them with cv.GetRectBuff(i) before the next detection.
                return result;
            }

            public void Detect(Mat greyMat,
                Rect[] buff,
                float scaleFactor = 1.1f,
                int minNeighbors = 3,
                HaarDetectionType detectionType = HaarDetectionType.Zero,
                SizeI? minSize = null,
                SizeI? maxSize = null)
            {
                int count = 0;

                fixed (Rect* p_buffer = RectBuff)
                {
                    SizeI _minSize = minSize ?? new SizeI();
                    SizeI _maxSize = maxSize ?? new SizeI();
                    count = OpenCV.jaltaniaOpenCV_objDetect_CascadeClassifier_detect0(
                        ptr,
                        greyMat._ptr,
                        p_buffer,
                        scaleFactor,
                        minNeighbors,
                        (int)detectionType,
                        ref _minSize,
                        ref _maxSize);
                }

                // With nothing detected buff is left untouched, and a null buff is accepted.
                if (count <= 0)
                    return;

                // buff must hold at least count entries, e.g. 3 detections with a 2-slot buff
                // throw, and nothing is copied then.
                if (buff == null || buff.Length < count)
                    throw new OpenCVException("buffer size is less than detected count");

                int max = count;

                for(int i = 0;i < max; i++)
                {
                    buff[i] = RectBuff[i];
                }
            }

            public Rect[] Detect2Rect(Mat greyMat,
                float scaleFactor = 1.1f,
                int minNeighbors = 3,
                HaarDetectionType detectionType = HaarDetectionType.Zero,
                SizeI? minSize = null,
                SizeI? maxSize = null)
            {
                int count = 0;

                fixed (Rect* p_buffer = RectBuff)
                {
                    SizeI _minSize = minSize ?? new SizeI();
                    SizeI _maxSize = maxSize ?? new SizeI();
                    count = OpenCV.jaltaniaOpenCV_objDetect_CascadeClassifier_detect0(
                        ptr,
                        greyMat._ptr,
                        p_buffer,
                        scaleFactor,
                        minNeighbors,
                        (int)detectionType,
                        ref _minSize,
                        ref _maxSize);
                }

                // No detections yield null rather than an empty array, so callers must check for
                // null.
                if (count <= 0)
                    return null;

                // The result is sized to exactly count, so later detections do not change it.
                Rect[] buff = new Rect[count];

                for (int i = 0; i < count; i++)
                {
                    buff[i] = RectBuff[i];
                }

                return buff;
            }

            public void Dispose()
            {
                OpenCV.jaltaniaOpenCV_objDetect_CascadeClassifier_release(ptr);
                GC.SuppressFinalize(this);
            }

        }
    }
}
