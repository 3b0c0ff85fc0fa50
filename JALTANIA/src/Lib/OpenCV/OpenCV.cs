/*
 * Declares the cdecl P/Invoke entry points of the native jaltania_opencv library: a library check,
 * image display, flip, colour conversion, resize, Mat creation, data access and release, and
 * cascade classifier creation, loading, detection and release. Native objects cross the boundary
 * only as opaque IntPtr handles. The create functions return them, and the other functions take
 * them back as arguments. Mat and CascadeClassifier each have a matching release function that
 * frees the handle.
 */
using System.Runtime.InteropServices;

namespace JALTANIA.Lib.OpenCV {
    /// <summary>
    /// OpenCV P/Invokes.
    /// </summary>
    internal static class OpenCV {
        /// <summary>
        /// The runtime resolves this bare name through its usual native library probing, adding the
        /// platform's file prefix and extension.
        /// </summary>
        internal const string _libName = "jaltania_opencv";

        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl) ]
        internal static extern System.IntPtr jaltaniaOpenCV_core_checkLib();

        /// <summary>
        /// With best-fit mapping off, a window name containing characters outside the ANSI code
        /// page throws instead of being silently replaced.
        /// </summary>
        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true) ]
        internal static extern void jaltaniaOpenCV_core_showImg([MarshalAs(UnmanagedType.LPStr)] System.String winName, System.IntPtr Mat);
        
        /// <summary>
        /// The flipCode values line up with FlipCode: 1, 0 or -1.
        /// </summary>
        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void jaltaniaOpenCV_core_flip(System.IntPtr src, System.IntPtr dst, [MarshalAs(UnmanagedType.I4)] int flipCode);

        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void jaltaniaOpenCV_imgProc_cvtColor(System.IntPtr src, System.IntPtr dst, [MarshalAs(UnmanagedType.I4)] int cvtCode, [MarshalAs(UnmanagedType.I4)] int channel);

        /// <summary>
        /// The size argument is passed as a pointer to the caller's SizeI, and the scale factors
        /// cross as 32-bit integers.
        /// </summary>
        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void jaltaniaOpenCV_imgProc_resize(System.IntPtr src, System.IntPtr dst, ref SizeI size, [MarshalAs(UnmanagedType.I4)] int fx, [MarshalAs(UnmanagedType.I4)] int fy, [MarshalAs(UnmanagedType.I4)] int interpolation);

        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern System.IntPtr jaltaniaOpenCV_core_Mat_create0();

        /// <summary>
        /// This file name is marshalled as a UTF-16 wide string, unlike the ANSI strings used
        /// elsewhere here.
        /// </summary>
        [DllImport(_libName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern System.IntPtr jaltaniaOpenCV_core_Mat_create1([MarshalAs(UnmanagedType.LPWStr)] string fileName);

        /// <summary>
        /// The row count comes first, then the column count, then the element type code.
        /// </summary>
        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern System.IntPtr jaltaniaOpenCV_core_Mat_create2([MarshalAs(UnmanagedType.I4)] int height, [MarshalAs(UnmanagedType.I4)] int width, [MarshalAs(UnmanagedType.I4)] int type);

        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern System.IntPtr jaltaniaOpenCV_core_Mat_create3(System.IntPtr mat);

        /// <summary>
        /// The result is a raw native address, not a managed array.
        /// </summary>
        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern System.IntPtr jaltaniaOpenCV_core_Mat_getData(System.IntPtr mat);

        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void jaltaniaOpenCV_core_Mat_release(System.IntPtr mat);

        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern System.IntPtr jaltaniaOpenCV_objDetect_CascadeClassifier_create0();

        /// <summary>
        /// Unmappable characters in the cascade path throw, the same as for the window name.
        /// </summary>
        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern System.IntPtr jaltaniaOpenCV_objDetect_CascadeClassifier_create1([MarshalAs(UnmanagedType.LPStr)] string fileName);

        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern System.IntPtr jaltaniaOpenCV_objDetect_CascadeClassifier_create2(System.IntPtr src);

        /// <summary>
        /// No CharSet is given here, so the string uses the DllImport default marshalling.
        /// </summary>
        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void jaltaniaOpenCV_objDetect_CascadeClassifier_load(System.IntPtr ptr, string fileName);

        /// <summary>
        /// The results buffer is a raw Rect pointer, so callers must pin or stackalloc it for the
        /// whole call and need an unsafe context.
        /// </summary>
        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe int jaltaniaOpenCV_objDetect_CascadeClassifier_detect0(System.IntPtr ptr, System.IntPtr greyMat, Rect* buff, [MarshalAs(UnmanagedType.R4)] float scaleFactor, [MarshalAs(UnmanagedType.I4)] int minNeighbors, [MarshalAs(UnmanagedType.I4)] int flags, ref SizeI minSize, ref SizeI maxSize);

        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void jaltaniaOpenCV_objDetect_CascadeClassifier_release(System.IntPtr ptr);

        /// <summary>
        /// Test
        /// </summary>
        [DllImport(_libName, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void jaltaniaOpenCV_Test([MarshalAs(UnmanagedType.LPStr)] string file);
    }
}
