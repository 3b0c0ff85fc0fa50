/*
 * Managed handle for a native matrix: the constructors create it only when OpenCVLib reports the
 * library available, leaving _ptr zero otherwise, and Dispose releases it at most once.
 */
using System;

namespace JALTANIA.Lib.OpenCV
{
    public static unsafe partial class cv
    {
        public class Mat : IDisposable
        {
            internal IntPtr _ptr;
            internal int _width;
            internal int _height;
            internal int _type;
            internal bool _disposed;
            internal IntPtr _dataPtr;

            public unsafe byte* data
            {
                get
                {
                    // Each read asks the native matrix for its data pointer again and caches it in
                    // _dataPtr; null comes back when the library is unavailable.
                    if (OpenCVLib.isLibAvailable)
                    {
                        _dataPtr = OpenCV.jaltaniaOpenCV_core_Mat_getData(_ptr);
                        return (byte*)_dataPtr.ToPointer();
                    }
                    return null;
                }
            }
            public IntPtr dataPtr
            {
                get
                {
                    if (OpenCVLib.isLibAvailable)
                    {
                        _dataPtr = OpenCV.jaltaniaOpenCV_core_Mat_getData(_ptr);
                        return _dataPtr;
                    }
                    return IntPtr.Zero;
                }
            }
            public int width => _width;
            public int height => _height;
            /// <summary>
            /// Only the sized constructor sets these; a default Mat reports 0 by 0 and type 0,
            /// which MatType reads as U8C1.
            /// </summary>
            public MatType type => _type;

            public Mat()
            {
                if (OpenCVLib.isLibAvailable)
                {
                    _ptr = OpenCV.jaltaniaOpenCV_core_Mat_create0();
                }
            }

            public Mat(int width, int height, int type)
            {
                if (OpenCVLib.isLibAvailable)
                {
                    // The native create takes height before width, the reverse of this
                    // constructor's parameter order.
                    _ptr = OpenCV.jaltaniaOpenCV_core_Mat_create2(height, width, type);
                    _width = width;
                    _height = height;
                    _type = type;
                }
            }

            /// <summary>
            /// Dispose does not suppress finalization, so the finalizer calls it again later; the
            /// _disposed flag turns that second call into a no-op.
            /// </summary>
            ~Mat() { Dispose(); }

            public void Dispose()
            {
                if (!_disposed && JALTANIALib.isLibAvailable)
                {
                    OpenCV.jaltaniaOpenCV_core_Mat_release(_ptr);
                    _disposed = true;
                }
            }

        }
    }
}
