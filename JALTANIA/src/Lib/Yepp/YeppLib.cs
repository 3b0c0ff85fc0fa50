/*
 * Wraps the native yeppp vector library behind static P/Invoke entry points and tracks whether it
 * can be used. The static constructor creates the logger and runs Initialize once, but only
 * CheckLib sets the shared availability flag, after reading the native version and requiring a
 * matching major number. SetLibPath and LoadLibrary clear the flag, point the process at a library
 * location, and then run Initialize and CheckLib again. DisposeLib releases the native library,
 * frees any handle LoadLibrary stored, and clears the flag. Native calls return a YeppStatus that
 * CheckException turns into a .NET exception, with message text fetched through GetYeppString.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using JALTANIA.Utility;

namespace JALTANIA.Lib.Yepp
{
	/// <summary>
	/// All members are static, so the handle, the logger and the availability flag are shared by
	/// the whole process and are never tied to an instance.
	/// </summary>
	public sealed class YeppLib
	{
		/// <summary>
		/// Set only by LoadLibrary and released and zeroed by DisposeLib. SetLibPath never touches
		/// it, so after a SetLibPath-only setup it stays zero and DisposeLib skips the free step.
		/// </summary>
		private static IntPtr _libHandle;

		/// <summary>
		/// Created in the static constructor before Initialize runs, because Initialize writes to
		/// it at once and would otherwise meet a null logger.
		/// </summary>
		private static YeppLog log;

		private const string _libName = "yeppp";

		/// <summary>
		/// CheckLib requires the native major version to equal this value exactly. Any other major
		/// number raises a YeppException.
		/// </summary>
		private const int _libVersionMajor = 1;

		/// <summary>
		/// Used as a threshold only. A native minor version above it logs a warning but still lets
		/// CheckLib succeed, and a lower or equal one passes silently.
		/// </summary>
		private const int _libVersionMinor = 0;

		/// <summary>
		/// Becomes true only at the end of a successful CheckLib, and is reset to false by
		/// SetLibPath, LoadLibrary and DisposeLib before they do their work.
		/// </summary>
		private static bool _libAvailable = false;

		/// <summary>
		/// Reports the cached flag without re-checking anything. It stays false after the static
		/// constructor until CheckLib, SetLibPath or LoadLibrary succeeds.
		/// </summary>
		public static bool isLibAvailable
		{
			get
			{
				return _libAvailable;
			}
		}

		/// <summary>
		/// Runs once, on first use of the class. Initialize's result is ignored here, so a missing
		/// or failing native library leaves the class usable but unavailable rather than failing
		/// type initialization.
		/// </summary>
		static YeppLib()
		{
			log = new YeppLog();
			Initialize();
		}

		/// <summary>
		/// Returns false instead of throwing for any failure. Because the native entry points bind
		/// by name on first call, a native library that cannot be found raises DllNotFoundException
		/// inside the try, and that is logged here like a bad status.
		/// </summary>
		internal static bool Initialize()
		{
			try
			{
				log.BeginProcess("Initialize Yeppp!");
				// Any status other than Ok is turned into an exception only so that the single
				// catch below logs it and returns false. The status detail is not mapped through
				// CheckException here.
				if (YeppLib.yepLibrary_Init() != YeppStatus.Ok)
				{
					throw new SystemException("Failed to initialize Yeppp! library");
				}

				return true;
			}
			catch (Exception exception)
			{
				log.Write(exception);
				return false;
			}
		}

		/// <summary>
		/// The early return makes repeated calls cheap once the version has been accepted. That is
		/// also why SetLibPath and LoadLibrary clear the flag first, so a fresh library gets
		/// checked again.
		/// </summary>
		internal static bool CheckLib()
		{
			if (_libAvailable)
			{
				return _libAvailable;
			}

			// Initialize runs again even when a caller has just run it, so the version read below
			// always follows a successful native init call in this same method.
			if (!YeppLib.Initialize())
			{
				return false;
			}
			// The returned pointer is read as two consecutive 32-bit integers, the major number at
			// byte offset 0 and the minor at offset 4. The signed reads are cast to uint before
			// they are compared with the constants.
			IntPtr ptrVersion = YeppLib.yepLibrary_GetVersion();
			uint verMajor = (uint)Marshal.ReadInt32(ptrVersion, 0);
			uint verMinor = (uint)Marshal.ReadInt32(ptrVersion, 4);
			// Worked cases with major 1 and minor 0 expected: native 1.0 passes silently, 1.3
			// passes with a warning, and 2.0 or 0.9 throws. The exception is not caught in this
			// class, so it reaches the caller of CheckLib, SetLibPath or LoadLibrary.
			if (verMajor != _libVersionMajor)
			{
				throw new YeppException("Yeppp! Library version is not match with this Library Version: " + _libVersionMajor + "." + _libVersionMinor);
			}
			else if (verMinor > _libVersionMinor)
			{
				log.Write("Yeppp! Library version is newer than this version, maybe there is a bug for the older build!", LogType.Warning);
			}
			_libAvailable = true;
			return _libAvailable;
		}

		public static bool SetLibPath(string libPath)
		{
			// Clearing the flag first stops CheckLib's early return from reusing a result from a
			// previously loaded library. It also leaves the flag false when the directory call
			// fails.
			_libAvailable = false;
			// The library is initialized and checked only when the directory call reports success,
			// and the && short-circuit skips CheckLib when Initialize fails.
			if (Native.SetDllDirectory(libPath))
			{
				_libAvailable = Initialize() && CheckLib();
			}
			return _libAvailable;
		}

		/// <summary>
		/// Expects a directory and appends the file name with a backslash, so for a path like
		/// C:\libs the load target is C:\libs\yeppp.dll. A trailing separator in libPath yields a
		/// doubled backslash.
		/// </summary>
		public static bool LoadLibrary(string libPath)
		{
			_libAvailable = false;
			// The handle is kept so that DisposeLib can free it later. A zero handle is taken as a
			// failed load, and the flag then stays false.
			_libHandle = Native.LoadLibrary(libPath + "\\yeppp.dll");
			if (_libHandle != IntPtr.Zero)
			{
				// Same sequence as in SetLibPath: CheckLib runs only after Initialize succeeds,
				// and a major-version mismatch still propagates as an exception.
				_libAvailable = Initialize() && CheckLib();
			}
			return _libAvailable;
		}

		/// <summary>
		/// Always returns false when it completes. The native release status is checked before
		/// anything is freed, so a release error throws and leaves both the handle and the flag
		/// unchanged.
		/// </summary>
		public static bool DisposeLib()
		{
			// CheckException builds the exception without throwing it, and the throw below then
			// decides. Building the message calls back into the native library.
			Exception releaseError = YeppLib.CheckException(YeppLib.yepLibrary_Release());
			if (releaseError != null)
			{
				throw releaseError;
			}
			// Zeroing the handle after freeing it makes a second DisposeLib call skip FreeLibrary.
			// The native release call above still runs on every call.
			if (_libHandle != IntPtr.Zero)
			{
				Native.FreeLibrary(_libHandle);
				_libHandle = IntPtr.Zero;
			}
			_libAvailable = false;
			return _libAvailable;
		}

		/// <summary>
		/// Every import binds by the name yeppp with the Cdecl convention and returns a YeppStatus
		/// that callers are expected to pass to CheckException. The binding is resolved on first
		/// call, which is why SetLibPath or LoadLibrary must run before any of these is used when
		/// the library is not on the default search path.
		/// </summary>
		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal static extern YeppStatus yepLibrary_Init();

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal static extern YeppStatus yepLibrary_Release();

		/// <summary>
		/// Used by GetYeppString in two steps: a call with a zero buffer reports the needed byte
		/// count through length, and a second call with a buffer of that size fills it.
		/// </summary>
		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal static extern YeppStatus yepLibrary_GetString(YeppEnum enumeration, uint value, YeppStringType stringType, IntPtr buffer, ref UIntPtr length);

		/// <summary>
		/// Returns a pointer into native memory rather than a copied structure, so CheckLib reads
		/// the fields with Marshal.ReadInt32 at fixed offsets.
		/// </summary>
		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.SysInt)]
		internal static extern IntPtr yepLibrary_GetVersion();

		/// <summary>
		/// Each pointer variant reads length elements from every input pointer and writes length
		/// elements through the output pointer. The native side cannot check managed array bounds,
		/// so callers must pin buffers that hold at least length elements each.
		/// </summary>
		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V8sV8s_V8s(sbyte* x, sbyte* y, sbyte* sum, UIntPtr length);

		/// <summary>
		/// Variants whose output type is wider than their inputs store results in the wider type.
		/// For example, sbyte inputs 100 and 100 give 200, which fits in the short output but not
		/// in an sbyte.
		/// </summary>
		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V8sV8s_V16s(sbyte* x, sbyte* y, short* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V8uV8u_V16u(byte* x, byte* y, ushort* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V16sV16s_V16s(short* x, short* y, short* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V16sV16s_V32s(short* x, short* y, int* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V16uV16u_V32u(ushort* x, ushort* y, uint* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V32sV32s_V32s(int* x, int* y, int* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V32sV32s_V64s(int* x, int* y, long* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V32uV32u_V64u(uint* x, uint* y, ulong* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V64sV64s_V64s(long* x, long* y, long* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V32fV32f_V32f(float* x, float* y, float* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V64fV64f_V64f(double* x, double* y, double* sum, UIntPtr length);

		/// <summary>
		/// In these signatures the second operand is passed by value as a single scalar, so one
		/// value is combined with each of the length elements behind x.
		/// </summary>
		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V8sS8s_V8s(sbyte* x, sbyte y, sbyte* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V8sS8s_V16s(sbyte* x, sbyte y, short* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V8uS8u_V16u(byte* x, byte y, ushort* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V16sS16s_V16s(short* x, short y, short* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V16sS16s_V32s(short* x, short y, int* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V16uS16u_V32u(ushort* x, ushort y, uint* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V32sS32s_V32s(int* x, int y, int* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V32uS32u_V64u(uint* x, uint y, ulong* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V32sS32s_V64s(int* x, int y, long* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V64sS64s_V64s(long* x, long y, long* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V32fS32f_V32f(float* x, float y, float* sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_V64fS64f_V64f(double* x, double y, double* sum, UIntPtr length);

		/// <summary>
		/// These take no separate output pointer, so the result can only be stored in one of the
		/// passed buffers. Callers must not pass data that has to stay unchanged in the position
		/// that receives the result.
		/// </summary>
		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_IV8sV8s_IV8s(sbyte* x, sbyte* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_IV16sV16s_IV16s(short* x, short* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_IV32sV32s_IV32s(int* x, int* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_IV64sV64s_IV64s(long* x, long* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_IV32fV32f_IV32f(float* x, float* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_IV64fV64f_IV64f(double* x, double* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_IV8sS8s_IV8s(sbyte* x, sbyte y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_IV16sS16s_IV16s(short* x, short y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_IV32sS32s_IV32s(int* x, int y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_IV64sS64s_IV64s(long* x, long y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_IV32fS32f_IV32f(float* x, float y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Add_IV64fS64f_IV64f(double* x, double y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V8sV8s_V8s(sbyte* x, sbyte* y, sbyte* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V8sV8s_V16s(sbyte* x, sbyte* y, short* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V8uV8u_V16u(byte* x, byte* y, ushort* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V16sV16s_V16s(short* x, short* y, short* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V16sV16s_V32s(short* x, short* y, int* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V16uV16u_V32u(ushort* x, ushort* y, uint* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V32sV32s_V32s(int* x, int* y, int* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V32sV32s_V64s(int* x, int* y, long* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V32uV32u_V64u(uint* x, uint* y, ulong* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V64sV64s_V64s(long* x, long* y, long* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V32fV32f_V32f(float* x, float* y, float* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V64fV64f_V64f(double* x, double* y, double* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V8sS8s_V8s(sbyte* x, sbyte y, sbyte* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V8sS8s_V16s(sbyte* x, sbyte y, short* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V8uS8u_V16u(byte* x, byte y, ushort* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V16sS16s_V16s(short* x, short y, short* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V16sS16s_V32s(short* x, short y, int* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V16uS16u_V32u(ushort* x, ushort y, uint* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V32sS32s_V32s(int* x, int y, int* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V32sS32s_V64s(int* x, int y, long* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V32uS32u_V64u(uint* x, uint y, ulong* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V64sS64s_V64s(long* x, long y, long* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V32fS32f_V32f(float* x, float y, float* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V64fS64f_V64f(double* x, double y, double* diff, UIntPtr length);

		/// <summary>
		/// Here the scalar is the first operand and the vector the second, so the order of the
		/// operands is reversed compared with the vector-minus-scalar forms above.
		/// </summary>
		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S8sV8s_V8s(sbyte x, sbyte* y, sbyte* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S8sV8s_V16s(sbyte x, sbyte* y, short* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S8uV8u_V16u(byte x, byte* y, ushort* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S16sV16s_V16s(short x, short* y, short* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S16sV16s_V32s(short x, short* y, int* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S16uV16u_V32u(ushort x, ushort* y, uint* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S32sV32s_V32s(int x, int* y, int* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S32sV32s_V64s(int x, int* y, long* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S32uV32u_V64u(uint x, uint* y, ulong* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S64sV64s_V64s(long x, long* y, long* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S32fV32f_V32f(float x, float* y, float* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S64fV64f_V64f(double x, double* y, double* diff, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_IV8sV8s_IV8s(sbyte* x, sbyte* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_IV16sV16s_IV16s(short* x, short* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_IV32sV32s_IV32s(int* x, int* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_IV64sV64s_IV64s(long* x, long* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_IV32fV32f_IV32f(float* x, float* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_IV64fV64f_IV64f(double* x, double* y, UIntPtr length);

		/// <summary>
		/// Same two-pointer shape as the forms above but a separate entry point, so swapping one
		/// for the other changes which buffer ends up holding the result.
		/// </summary>
		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V8sIV8s_IV8s(sbyte* x, sbyte* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V16sIV16s_IV16s(short* x, short* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V32sIV32s_IV32s(int* x, int* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V64sIV64s_IV64s(long* x, long* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V32fIV32f_IV32f(float* x, float* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_V64fIV64f_IV64f(double* x, double* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_IV8sS8s_IV8s(sbyte* x, sbyte y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_IV16sS16s_IV16s(short* x, short y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_IV32sS32s_IV32s(int* x, int y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_IV64sS64s_IV64s(long* x, long y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_IV32fS32f_IV32f(float* x, float y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_IV64fS64f_IV64f(double* x, double y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S8sIV8s_IV8s(sbyte x, sbyte* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S16sIV16s_IV16s(short x, short* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S32sIV32s_IV32s(int x, int* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S64sIV64s_IV64s(long x, long* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S32fIV32f_IV32f(float x, float* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Subtract_S64fIV64f_IV64f(double x, double* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V8sV8s_V8s(sbyte* x, sbyte* y, sbyte* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V8sV8s_V16s(sbyte* x, sbyte* y, short* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V8uV8u_V16u(byte* x, byte* y, ushort* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V16sV16s_V16s(short* x, short* y, short* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V16sV16s_V32s(short* x, short* y, int* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V16uV16u_V32u(ushort* x, ushort* y, uint* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V32sV32s_V32s(int* x, int* y, int* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V32sV32s_V64s(int* x, int* y, long* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V32uV32u_V64u(uint* x, uint* y, ulong* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V64sV64s_V64s(long* x, long* y, long* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V32fV32f_V32f(float* x, float* y, float* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V64fV64f_V64f(double* x, double* y, double* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V8sS8s_V8s(sbyte* x, sbyte y, sbyte* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V8sS8s_V16s(sbyte* x, sbyte y, short* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V8uS8u_V16u(byte* x, byte y, ushort* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V16sS16s_V16s(short* x, short y, short* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V16sS16s_V32s(short* x, short y, int* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V16uS16u_V32u(ushort* x, ushort y, uint* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V32sS32s_V32s(int* x, int y, int* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V32sS32s_V64s(int* x, int y, long* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V32uS32u_V64u(uint* x, uint y, ulong* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V64sS64s_V64s(long* x, long y, long* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V32fS32f_V32f(float* x, float y, float* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_V64fS64f_V64f(double* x, double y, double* product, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_IV8sV8s_IV8s(sbyte* x, sbyte* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_IV16sV16s_IV16s(short* x, short* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_IV32sV32s_IV32s(int* x, int* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_IV64sV64s_IV64s(long* x, long* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_IV32fV32f_IV32f(float* x, float* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_IV64fV64f_IV64f(double* x, double* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_IV8sS8s_IV8s(sbyte* x, sbyte y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_IV16sS16s_IV16s(short* x, short y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_IV32sS32s_IV32s(int* x, int y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_IV64sS64s_IV64s(long* x, long y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_IV32fS32f_IV32f(float* x, float y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Multiply_IV64fS64f_IV64f(double* x, double y, UIntPtr length);

		/// <summary>
		/// Reductions return one scalar through an out parameter that the marshaller writes back
		/// after the call. Only the float and double element types are imported.
		/// </summary>
		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Sum_V32f_S32f(float* v, out float sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_Sum_V64f_S64f(double* v, out double sum, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_SumAbs_V32f_S32f(float* v, out float sumAbs, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_SumAbs_V64f_S64f(double* v, out double sumAbs, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_SumSquares_V32f_S32f(float* v, out float sumSquares, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepCore_SumSquares_V64f_S64f(double* v, out double sumSquares, UIntPtr length);

		/// <summary>
		/// Takes two separate counts: coef must hold coefCount entries, while x and y must each
		/// hold length entries. Mixing up the two counts makes the native code read or write past a
		/// buffer.
		/// </summary>
		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepMath_EvaluatePolynomial_V32fV32f_V32f(float* coef, float* x, float* y, UIntPtr coefCount, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepMath_EvaluatePolynomial_V64fV64f_V64f(double* coef, double* x, double* y, UIntPtr coefCount, UIntPtr length);

		/// <summary>
		/// These element-wise math functions are imported for double only, reading length values
		/// from x and writing length results to y.
		/// </summary>
		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepMath_Exp_V64f_V64f(double* x, double* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepMath_Log_V64f_V64f(double* x, double* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepMath_Cos_V64f_V64f(double* x, double* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepMath_Sin_V64f_V64f(double* x, double* y, UIntPtr length);

		[DllImport("yeppp", CallingConvention = CallingConvention.Cdecl)]
		internal unsafe static extern YeppStatus yepMath_Tan_V64f_V64f(double* x, double* y, UIntPtr length);

		/// <summary>
		/// Returns null on Ok and otherwise returns, without throwing, an exception type chosen per
		/// status, so callers can throw it or ignore it. Every non-Ok path calls GetYeppString,
		/// which can itself throw SystemException if the native string lookup fails.
		/// </summary>
		internal static Exception CheckException(YeppStatus status)
		{
			switch (status)
			{
				case YeppStatus.Ok:
					return null;
				case YeppStatus.NullPointer:
					// The status value is cast to uint to serve as the lookup key in the library's
					// status string table, and its Description text becomes the exception message.
					return new NullReferenceException(GetYeppString(YeppEnum.Status, (uint)status, YeppStringType.Description));
				case YeppStatus.MisalignedPointer:
					return new DataMisalignedException(GetYeppString(YeppEnum.Status, (uint)status, YeppStringType.Description));
				case YeppStatus.InvalidArgument:
					return new ArgumentException(GetYeppString(YeppEnum.Status, (uint)status, YeppStringType.Description));
				case YeppStatus.InvalidData:
					return new System.IO.InvalidDataException(GetYeppString(YeppEnum.Status, (uint)status, YeppStringType.Description));
				case YeppStatus.InvalidState:
					return new InvalidOperationException(GetYeppString(YeppEnum.Status, (uint)status, YeppStringType.Description));
				case YeppStatus.SystemError:
					return new SystemException(GetYeppString(YeppEnum.Status, (uint)status, YeppStringType.Description));
				case YeppStatus.OutOfMemory:
					return new OutOfMemoryException(GetYeppString(YeppEnum.Status, (uint)status, YeppStringType.Description));
				case YeppStatus.InsufficientBuffer:
					return new System.IO.InternalBufferOverflowException(GetYeppString(YeppEnum.Status, (uint)status, YeppStringType.Description));
				// Both unsupported statuses share one .NET exception type, so a caller can tell
				// them apart only by the message text.
				case YeppStatus.UnsupportedSoftware:
				case YeppStatus.UnsupportedHardware:
					return new PlatformNotSupportedException(GetYeppString(YeppEnum.Status, (uint)status, YeppStringType.Description));
				// Status values not listed above still produce an exception, using a plain
				// Exception with whatever description the library returns for that value.
				default:
					return new Exception(GetYeppString(YeppEnum.Status, (uint)status, YeppStringType.Description));
			}
		}

		/// <summary>
		/// Uses the two-call size-query pattern. The first call passes a zero buffer and must
		/// answer InsufficientBuffer with the needed byte count, then the second call fills a
		/// buffer of exactly that size. Any other status at either step throws a SystemException
		/// with no message.
		/// </summary>
		private static string GetYeppString(YeppEnum yeppEnum, uint value, YeppStringType yeppStringType)
		{
			UIntPtr numBytes = UIntPtr.Zero;
			if (yepLibrary_GetString(yeppEnum, value, yeppStringType, IntPtr.Zero, ref numBytes) != YeppStatus.InsufficientBuffer)
			{
				throw new SystemException();
			}
			// The checked conversion rejects sizes from int.MaxValue + 1 up to uint.MaxValue with
			// an OverflowException, so AllocHGlobal and Marshal.Copy never receive a negative
			// length.
			int numStr = checked((int)(uint)numBytes);
			// Unmanaged memory is used because the native side writes through a raw pointer. The
			// finally block frees it on every path, including a failed second call.
			IntPtr ptrStr = Marshal.AllocHGlobal(numStr);
			string result;
			try
			{
				// The second call may update numBytes, but the copy below still uses numStr from
				// the first call. For example, a first answer of 24 bytes allocates, copies and
				// decodes exactly 24 bytes.
				if (yepLibrary_GetString(yeppEnum, value, yeppStringType, ptrStr, ref numBytes) != YeppStatus.Ok)
				{
					throw new SystemException();
				}
				byte[] bufStr = new byte[numStr];
				Marshal.Copy(ptrStr, bufStr, 0, numStr);
				// The bytes are decoded as UTF-8 exactly as written, and no terminator is trimmed.
				result = Encoding.UTF8.GetString(bufStr);
			}
			finally
			{
				Marshal.FreeHGlobal(ptrStr);
			}
			return result;
		}
	}
}
