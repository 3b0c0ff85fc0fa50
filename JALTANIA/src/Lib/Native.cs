/*
 * Binds three kernel32 calls that control DLL loading: one adds a directory to the DLL search
 * path, one loads a library and returns its module handle, and one frees the library by that
 * handle.
 */
using System.Runtime.InteropServices;
using System;

namespace JALTANIA.Lib
{
    internal static class Native
    {
        [DllImport("kernel32", CallingConvention = CallingConvention.StdCall)]
        internal static extern bool SetDllDirectory(string path);

        [DllImport("kernel32", CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr LoadLibrary(string path);


    [DllImport("kernel32", CallingConvention = CallingConvention.StdCall)]
    internal static extern bool FreeLibrary(IntPtr handle);
  }
}
