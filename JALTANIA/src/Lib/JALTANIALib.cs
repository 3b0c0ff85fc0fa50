/*
 * Declares the managed entry points into the native library "jaltania" and manages finding,
 * version-checking and releasing it. Every import uses the Cdecl convention and exact export
 * names, so the native exports must carry these undecorated names. The static constructor creates
 * the shared log and runs InitializeLib, which calls CheckLib. CheckLib asks the native side for
 * its version, throws on a major mismatch, warns on a minor one and then sets the shared
 * availability flag. SetLibPath and LoadLibrary change where the native file is found and rerun
 * InitializeLib, while DisposeLib frees only the handle that LoadLibrary obtained.
 */
using System;
using System.Runtime.InteropServices;

namespace JALTANIA.Lib {
	/// <summary>
	/// All members are static, so the class holds the imports and the shared load state. The first
	/// access to any member runs the static constructor and, with it, the version check.
	/// </summary>
	public sealed class JALTANIALib {
		/// <summary>
		/// Shared by every initialization call. It is assigned in the static constructor before
		/// InitializeLib runs, because both InitializeLib's try block and its catch block write to
		/// it, and a null log would throw from inside the catch.
		/// </summary>
		private static JALTANIA.Utility.JALTANIALog log;
		/// <summary>
		/// Used only to build the file name in LoadLibrary, e.g. "jaltania" becomes "jaltania.dll".
		/// The DllImport attributes repeat the same name as a literal, so both must change
		/// together, or LoadLibrary would load a file under a name the imports never bind to.
		/// </summary>
		private const string _libName = "jaltania";
		// JALTANIA Lib check version
		private const int _libMajorVersion = 1;
		/// <summary>
		/// Compared with the native minorVersion in CheckLib, where a difference only logs a
		/// warning. The major number above must match exactly, or initialization fails.
		/// </summary>
		private const int _libMinorVersion = 0;
		// indicate loaded lib is true
		private static System.Boolean _libAvailable;
		// handler
		private static IntPtr _libHandle;
		//--------------------------------------------------------------------------------------
		// Functions Lib
		//--------------------------------------------------------------------------------------
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		private static extern void jaltania_GetLibInfo (out LibInfo info);
		/// <summary>
		/// The returned pointer is not freed anywhere here. errorText copies the text it points to
		/// into a new managed string on every read.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		private static extern IntPtr jaltania_GetErrorString ();

		/**
		 * std lib wrapper
		 * 
		 */
		// [SysReq] jaltaniaUtil_memCopy()
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaUtil_memCopy (byte* dst, byte* src, int dCount);
		/// <summary>
		/// Same order as jaltaniaUtil_memCopy: destination first, then source, then dCount. The
		/// marshaller passes raw addresses, so the memory behind both pointers must stay fixed or
		/// unmanaged for the whole call.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaUtil_InternalmemCopy (byte* dst, byte* src, int dCount);
		
		/**
		 * Math
		 */
		// [SysReq] jaltaniaMath_Add_XX_XX_XX()
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Add_F_F_F(float* x, float* y, float* result, int dCount);
		/// <summary>
		/// Two-buffer form: unlike the _F_F_F form, the signature has no separate result pointer,
		/// so x and y are the only buffers the call receives.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Add_F_F(float* x, float* y, int dCount);
		/// <summary>
		/// Scalar form: y is a single float passed by value rather than a second buffer.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Add_F(float* x, float y, int dCount);
				
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Add_I_I_I(int* x, int* y, int* result, int dCount);
		/// <summary>
		/// Same two-buffer shape as jaltaniaMath_Add_F_F, here with int buffers.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Add_I_I(int* x, int* y, int dCount);
		/// <summary>
		/// The int scalar y is passed by value.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Add_I(int* x, int y, int dCount);

		/// <summary>
		/// Byte counterpart of the three-buffer form, keeping the same x, y, result order.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Add_B_B_B(byte* x, byte* y, byte* result, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Add_B_B(byte* x, byte* y, int dCount);
		/// <summary>
		/// The byte scalar y is passed by value.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Add_B(byte* x, byte y, int dCount);
		
		// [SysReq] jaltaniaMath_Subtract_XX_XX_XX()
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Subtract_F_F_F(float* x, float* y, float* result, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Subtract_F_F(float* x, float* y, int dCount);
		/// <summary>
		/// Scalar form with the buffer first and the value second.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Subtract_F(float* x, float y, int dCount);
		/// <summary>
		/// The F2 form puts the scalar y before the pointer x, reversing the order of
		/// jaltaniaMath_Subtract_F. Because float and float* differ, a call with swapped arguments
		/// fails to compile rather than mixing them up.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Subtract_F2(float y, float* x, int dCount);

		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Subtract_I_I_I(int* x, int* y, int* result, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Subtract_I_I(int* x, int* y, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Subtract_I(int* x, int y, int dCount);
		/// <summary>
		/// Int counterpart of the reversed-order form: the scalar first, then the buffer.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Subtract_I2(int y, int* x, int dCount);

		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Subtract_B_B_B(byte* x, byte* y, byte* result, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Subtract_B_B(byte* x, byte* y, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Subtract_B(byte* x, byte y, int dCount);
		/// <summary>
		/// Byte counterpart of the reversed-order form: the scalar first, then the buffer.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Subtract_B2(byte y, byte* x, int dCount);
		
		// [SysReq] jaltaniaMath_Multiply_XX_XX_XX()
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Multiply_F_F_F(float* x, float* y, float* result, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Multiply_F_F(float* x, float* y, int dCount);
		/// <summary>
		/// Scalar form for multiplication; y is passed by value.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Multiply_F(float* x, float y, int dCount);

		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Multiply_I_I_I(int* x, int* y, int* result, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Multiply_I_I(int* x, int* y, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Multiply_I(int* x, int y, int dCount);

		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Multiply_B_B_B(byte* x, byte* y, byte* result, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Multiply_B_B(byte* x, byte* y, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Multiply_B(byte* x, byte y, int dCount);
		
		// [SysReq] jaltaniaMath_Divided_XX_XX_XX()
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Divided_F_F_F(float* x, float* y, float* result, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Divided_F_F(float* x, float* y, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Divided_F(float* x, float y, int dCount);
		/// <summary>
		/// Reversed-order division form: the scalar y comes before the buffer x, as in
		/// jaltaniaMath_Subtract_F2.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Divided_F2(float y, float* x, int dCount);

		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Divided_I_I_I(int* x, int* y, int* result, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Divided_I_I(int* x, int* y, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Divided_I(int* x, int y, int dCount);
		/// <summary>
		/// Int reversed-order division form, with the scalar first.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Divided_I2(int y, int* x, int dCount);

		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Divided_B_B_B(byte* x, byte* y, byte* result, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Divided_B_B(byte* x, byte* y, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Divided_B(byte* x, byte y, int dCount);
		/// <summary>
		/// Byte reversed-order division form, with the scalar first.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Divided_B2(byte y, byte* x, int dCount);
		
		// sum
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Sum_F(float* data, int dCount, out float result);
		/// <summary>
		/// The out parameter makes the marshaller pass the address of the caller's variable. C#
		/// needs no prior assignment, and after the call the variable holds whatever the native
		/// side wrote.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Sum_I(int* data, int dCount, out int result);

		// sumAbs
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_SumAbs_F(float* data, int dCount, out float result);
		/// <summary>
		/// Same out-result shape as the sum imports, for int data.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_SumAbs_I(int* data, int dCount, out int result);

		// sumSquare
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_SumSquare_F(float* data, int dCount, out float result);
		/// <summary>
		/// Same out-result shape as the sum imports, for int data.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_SumSquare_I(int* data, int dCount, out int result);

		// sqrt (padding for use MASM)
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Sqrt(float* data, int dCount, float* result);
		
		// pow(padding for use MASM)
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaMath_Pow(float* x, float* y, int dCount, float* result);
		
		// single
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern float jaltaniaMath_Sin_32f (float val);
		/// <summary>
		/// Single values go in and come out by value, with no pointers involved, so these imports
		/// need no unsafe context.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern float jaltaniaMath_Cos_32f (float val);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern float jaltaniaMath_Tan_32f (float val);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern float jaltaniaMath_ASin_32f (float val);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern float jaltaniaMath_ACos_32f (float val);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern float jaltaniaMath_ATan_32f (float val);
		/// <summary>
		/// x is declared before y. Both are floats, so swapped arguments would compile without any
		/// error; callers must follow the declared order.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern float jaltaniaMath_ATan2_32f (float x, float y);
		
		/// <summary>
		/// Single-value counterpart of jaltaniaMath_Sqrt, which instead takes a data buffer, a
		/// count and a result pointer.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern float jaltaniaMath_Sqrt_Single(float val);
		/// <summary>
		/// Takes val and then x as plain floats and returns the result by value.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern float jaltaniaMath_Pow_Single(float val, float x);
		
		/**
		 * Image
		 */
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaImage_filter_grayscale(JALTANIA.Image.GrayMode grayMode, JALTANIA.Image.ImageFormat srcFmt, byte* src, byte* dst, int dCount);
		/// <summary>
		/// bool flip uses default P/Invoke marshalling, which passes a 4-byte Win32 BOOL, so the
		/// native parameter must have that width. This form takes one buffer, gray, while
		/// threshold2 takes a separate src and dst.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaImage_filter_threshold(bool flip, byte tVal, byte* gray, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaImage_filter_threshold2(bool flip, byte tVal, byte* src, byte* dst, int dCount);

		/// <summary>
		/// Takes a source and a destination format with a single dCount shared by both buffers.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaImage_copyImage(JALTANIA.Image.ImageFormat srcFmt, JALTANIA.Image.ImageFormat dstFmt, byte* src, byte* dst, int dCount);

		/// <summary>
		/// Takes a width and a height for each side instead of one count, so source and destination
		/// may differ in size and in format.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaImage_scaleImage(JALTANIA.Image.ImageScale mode, int srcWidth, int srcHeight, JALTANIA.Image.ImageFormat srcFmt, byte* src, int dstWidth, int dstHeight, JALTANIA.Image.ImageFormat dstFmt, byte* dst);
		/// <summary>
		/// A channel index and a format are given separately for the source and the destination
		/// buffers.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaImage_copyChannel(int srcChannel, JALTANIA.Image.ImageFormat srcFmt, byte* src, int dstChannel, JALTANIA.Image.ImageFormat dstFmt, byte* dst, int dCount);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaImage_extractChannel(int channel, JALTANIA.Image.ImageFormat imgFmt, byte* src, byte* dst, int dCount);
		/// <summary>
		/// pos is an int buffer with its own count pCount, independent of any image size.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaImage_extractImageData(JALTANIA.Image.ImageFormat imgFmt, byte* src, int* pos, int pCount, byte* dst);		
		/// <summary>
		/// Coordinates arrive as a raw Point2D buffer with coorCount entries, alongside the image
		/// width and height.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaImage_extractCoorImageData(int imgWidth, int imgHeight, JALTANIA.Image.ImageFormat imgFmt, byte* src, byte* dst, JALTANIA.Point2D* coor, int coorCount);
		/// <summary>
		/// imgData is typed as Pixel*, so the managed Pixel layout must match the native pixel
		/// structure element by element; rCol is passed by value.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaImage_replaceCoorColor(JALTANIA.Image.Pixel rCol, int imgWidth, int imgHeight, JALTANIA.Image.Pixel* imgData, JALTANIA.Point2D* coor, int coorCount);

		/// <summary>
		/// The count comes back through out result. coordinates is a caller-owned Point2D buffer
		/// passed as a raw pointer.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaImage_countMatchColor(JALTANIA.Image.Pixel sCol, int imgWidth, int imgHeight, JALTANIA.Image.Pixel* imgData, out int result, JALTANIA.Point2D* coordinates);
		/// <summary>
		/// Range form: minCol and maxCol are passed by value instead of one colour.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaImage_countMatchColorRange(JALTANIA.Image.Pixel minCol, JALTANIA.Image.Pixel maxCol, int imgWidth, int imgHeight, JALTANIA.Image.Pixel* imgData, out int result, JALTANIA.Point2D* coordinates);

		/// <summary>
		/// Combines matching with replacement, taking the search colour sCol and the replacement
		/// rCol by value.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaImage_countAndReplaceMatchColor(JALTANIA.Image.Pixel sCol, JALTANIA.Image.Pixel rCol, int imgWidth, int imgHeight, JALTANIA.Image.Pixel* imgData, out int result, JALTANIA.Point2D* coordinates);
		/// <summary>
		/// Range form of the replacing variant: minCol, maxCol, then rCol.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaImage_countAndReplaceMatchColorRange(JALTANIA.Image.Pixel minCol, JALTANIA.Image.Pixel maxCol, JALTANIA.Image.Pixel rCol, int imgWidth, int imgHeight, JALTANIA.Image.Pixel* imgData, out int result, JALTANIA.Point2D* coordinates);
		
		/**
		 * mtxPkg
		 */
		// arithmetic operators
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_Add(ref JALTANIA.Matrix3x3 a, JALTANIA.Matrix3x3 b); 
		/// <summary>
		/// In jaltaniaMath_Matrix3x3_Add, a is passed by ref, so the native side gets the caller's
		/// matrix address and can write into it, while b is copied. The "2" forms pass both inputs
		/// by value and return through out res.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_Add2(JALTANIA.Matrix3x3 a, JALTANIA.Matrix3x3 b, out JALTANIA.Matrix3x3 res); 
		
		/// <summary>
		/// Scalar form: b is a single float, and the result comes back through the ref matrix a.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_AddF(ref JALTANIA.Matrix3x3 a, float b); 
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_AddF2(JALTANIA.Matrix3x3 a, float b, out JALTANIA.Matrix3x3 res); 

		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_Subtract(ref JALTANIA.Matrix3x3 a, JALTANIA.Matrix3x3 b); 
		/// <summary>
		/// Like Add2, both operands are copied and the result arrives through out res.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_Subtract2(JALTANIA.Matrix3x3 a, JALTANIA.Matrix3x3 b, out JALTANIA.Matrix3x3 res); 

		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_SubtractF(ref JALTANIA.Matrix3x3 a, float b); 
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_SubtractF2(JALTANIA.Matrix3x3 a, float b, out JALTANIA.Matrix3x3 res); 

		/// <summary>
		/// Matrix-by-matrix form, with the result through ref a.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_Multiply(ref JALTANIA.Matrix3x3 a, JALTANIA.Matrix3x3 b); 
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_Multiply2(JALTANIA.Matrix3x3 a, JALTANIA.Matrix3x3 b, out JALTANIA.Matrix3x3 res); 

		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_MultiplyF(ref JALTANIA.Matrix3x3 a, float b); 
		/// <summary>
		/// res is declared ref here, unlike the out used by the other "2" forms. C# therefore
		/// requires res to be assigned before this call.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_MultiplyF2(JALTANIA.Matrix3x3 a, float b, ref JALTANIA.Matrix3x3 res); 
				
		/// <summary>
		/// Takes the matrix and the vector by value and returns a vector through out resV.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_AddVector3(JALTANIA.Matrix3x3 mat, JALTANIA.Vector3 v, out JALTANIA.Vector3 resV);
		
		/// <summary>
		/// The determinant comes back through the out float rather than as a return value.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_Determinant(JALTANIA.Matrix3x3 mat, out float det);

		/// <summary>
		/// The ref form writes into the caller's matrix, while Transpose2 copies srcMat and fills
		/// out resMat.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_Transpose(ref JALTANIA.Matrix3x3 mat);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_Transpose2(JALTANIA.Matrix3x3 srcMat, out JALTANIA.Matrix3x3 resMat);
		/// <summary>
		/// srcMat is copied in, and the result arrives through out resMat.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_Adjugate(JALTANIA.Matrix3x3 srcMat, out JALTANIA.Matrix3x3 resMat);
		
		/// <summary>
		/// mat is copied in, and the result arrives through out dst.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMath_Matrix3x3_Inverse(JALTANIA.Matrix3x3 mat, out JALTANIA.Matrix3x3 dst);
		
		/**
		 * animation
		 */
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern float jaltaniaAnim_Tween ( float start, float end, float time, JALTANIA.Animation.TweenType type );

		/**
		 * animation (padding for use MASM)
		 */
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaAnim_Tween_Mass ( float* start, float* end, float* time, JALTANIA.Animation.TweenType* type, int dCount, float* result );
		/// <summary>
		/// Mass takes start, end, time and type as pointer buffers. Mass2 keeps start and end as
		/// buffers but takes one time and one type as plain values.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern unsafe void jaltaniaAnim_Tween_Mass2 ( float* start, float* end, float time, JALTANIA.Animation.TweenType type, int dCount, float* result );
		
		/**
		 * media
		 */
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMedia_Init ();
		/// <summary>
		/// mediaSrc is passed by ref, so the native call can update the caller's descriptor. The
		/// same descriptor is then passed by ref to GetStreamInfo and CloseMedia.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMedia_OpenMedia (ref JALTANIA.Media.MediaSource.mediaSrc mediaFile);
		/// <summary>
		/// info is passed by ref, so C# requires the caller to assign it before the call.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMedia_GetStreamInfo (ref JALTANIA.Media.MediaSource.mediaSrc mediaFile, int pos, ref JALTANIA.Media.MediaStreamInfo info);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMedia_CloseMedia (ref JALTANIA.Media.MediaSource.mediaSrc mediaFile);
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern void jaltaniaMedia_ClearAll ();
		/// <summary>
		/// A bool return value is marshalled by default as a 4-byte Win32 BOOL, so the native
		/// return type must match that width.
		/// </summary>
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern bool jaltaniaMedia_isInit ();
		[DllImport("jaltania", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		internal static extern int jaltaniaMedia_regMediaCount ();

		/// <summary>
		/// Sequential layout keeps the fields in declaration order, letting the marshaller fill
		/// them from the native structure written by jaltania_GetLibInfo. Adding, removing or
		/// reordering fields would change the layout the native side writes into.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct LibInfo
		{
			public int majorVersion;
			public int minorVersion;
			/// <summary>
			/// Private and read only by ToString. The marshaller still fills it, because layout,
			/// not visibility, decides its place.
			/// </summary>
			private int buildNum;
			
			public override string ToString()
			{
				// For example, 1, 0 and 42 become "1.0.42". This text appears only in the
				// major-mismatch exception message.
				return majorVersion + "." + minorVersion +"." +buildNum;
			}
		}

		/// <summary>
		/// Either returns true or throws. A missing file or export surfaces here as an exception
		/// from the first import call, such as DllNotFoundException or EntryPointNotFoundException.
		/// </summary>
		internal static bool CheckLib() {
			// Once set, the flag is never cleared in this class. Later calls skip the native
			// query, even after SetLibPath points elsewhere or DisposeLib frees a handle.
			if (_libAvailable) {
				return _libAvailable;
			}
			
			LibInfo info;
			// This is the first call into the native library, where the runtime binds the import,
			// so a load failure throws here before any version is read.
			jaltania_GetLibInfo(out info);
			// Example: a native 2.0 build against this wrapper's 1.0 throws, with the wrapper's
			// "1.0" and the native "(2.0.x)" text in the message.
			if (info.majorVersion != _libMajorVersion) {
				throw new JALTANIAException("JALTANIA Library version is not match with this wrapper. this Wrapper is for library version: " + _libMajorVersion + "." + _libMinorVersion + "(" + info.ToString() + ")");
			}
			// Example: a native 1.3 build against 1.0 only logs a warning, and _libAvailable still
			// becomes true below.
			if (info.minorVersion != _libMinorVersion) {
				log.Write("JALTANIA Library version is different for this wrapper, maybe something wrong will happen?", JALTANIA.Utility.LogType.Warning);
			}
			// Reached only after the major check has passed.
			_libAvailable = true;
			return _libAvailable;
		}

		internal static string errorText {
			get {
				// PtrToStringAuto copies the native text into a new managed string. On Windows the
				// Auto setting reads it as UTF-16, and a zero pointer yields null.
				return Marshal.PtrToStringAuto(jaltania_GetErrorString());
			}
		}

		static JALTANIALib()
		{
			// Must precede InitializeLib, which writes to the log on both success and failure.
			log = new JALTANIA.Utility.JALTANIALog();
			// Runs once, on the first access to the type. InitializeLib absorbs exceptions, so a
			// failed load leaves isLibAvailable false instead of failing the type initializer.
			InitializeLib ();
		}

		public static bool SetLibPath (System.String libPath) {
			// The bool result from Native.SetDllDirectory decides whether initialization is rerun.
			// On false, nothing else happens and false is returned.
			System.Boolean bRet = Native.SetDllDirectory(libPath);
			// CheckLib returns early once the flag is true, so this rerun only queries the native
			// library when no earlier initialization succeeded.
			if ( bRet ) InitializeLib ();
			return bRet;
		}
		public static bool LoadLibrary (System.String libPath) {
			// For example, libPath "bin" gives "bin\jaltania.dll". A trailing separator in libPath
			// produces a doubled one.
			_libHandle = Native.LoadLibrary (libPath + "\\" + _libName + ".dll");
			// InitializeLib runs only if a handle came back; the imports themselves still bind by
			// the name "jaltania", not through this handle.
			if ( _libHandle != IntPtr.Zero )
				InitializeLib ();
			// Reports the load result, not the version check. A loaded file whose major version
			// differs still returns true here, while isLibAvailable may stay false.
			return _libHandle != IntPtr.Zero;
		}
		public static bool DisposeLib () {
			// Short-circuits when no handle is held: FreeLibrary is not called and false is
			// returned. Only a handle obtained by LoadLibrary is ever freed here.
			System.Boolean bRet = !(_libHandle == IntPtr.Zero) && Native.FreeLibrary (_libHandle);
			// Clearing the handle on success makes a second DisposeLib call return false instead
			// of freeing the same handle again.
			if ( bRet ) _libHandle = IntPtr.Zero;
			return bRet;
		}
		public static bool InitializeLib () {
			try {
				// BeginProcess and EndProcess bracket the check. EndProcess sits after the catch,
				// so it runs on both success and logged failure and receives the current
				// availability flag.
				log.BeginProcess ("Initializing JALTANIA");
				CheckLib();
			}catch (Exception e){
				// Any exception is logged and swallowed, including a major-version mismatch or a
				// load failure. Callers learn the outcome only from the returned flag.
				log.Write(e);
			}
			log.EndProcess (_libAvailable);
			// Returns the shared flag, which is true if this or any earlier call passed CheckLib.
			return _libAvailable;
		}
		
		/// <summary>
		/// Reads the flag that CheckLib sets. Nothing in this class resets it, so once true it
		/// stays true.
		/// </summary>
		public static bool isLibAvailable {
			get {
				return _libAvailable;
			}
		}
	}
}
