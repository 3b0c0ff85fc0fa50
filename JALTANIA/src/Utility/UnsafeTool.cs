using System;
using System.Runtime.InteropServices;
using JALTANIA.Lib;

namespace JALTANIA.Utility
{
    /// <summary>
    /// Pointer helpers: native UTF-8 strings and raw memory copies.
    /// </summary>
    public static unsafe class UnsafeTool
    {
        public static string PtrToString(IntPtr ptr)
        {
            return Marshal.PtrToStringUTF8(ptr);
        }

        /// <summary>
        /// A native UTF-8 copy of the string; the caller frees it with Marshal.FreeCoTaskMem.
        /// </summary>
        public static IntPtr StringToPtr(string text)
        {
            return Marshal.StringToCoTaskMemUTF8(text);
        }

        public static void memcopy(byte* dst, byte* src, int count)
        {
            JALTANIAUtil.memCopy(dst, src, count);
        }
    }
}
