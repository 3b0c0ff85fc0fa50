/*
 * Loads the native FFMPEG wrapper, initializes it and records whether it is usable; the decoder
 * and stream classes consult isLibAvailable and throw when it is false.
 */
using System;
using JALTANIA.Utility;
using System.Runtime.InteropServices;

namespace JALTANIA.Lib.FFMPEG
{
    public static class FFMPEGLib
    {
        static FFMPEGLog log;
        static IntPtr _libHandle;
        internal static bool _libAvail;

        internal static bool CheckLib()
        {
            return ffmpeg.jaltaniaFFMPEG_Initialize();
        }

        /// <summary>
        /// Reads the native side's last error as a string; the decoder and stream put it into
        /// FFMPEGExeption when a native call fails.
        /// </summary>
        public static string errorText => Marshal.PtrToStringAuto(ffmpeg.jaltaniaFFMPEG_GetError());

        static FFMPEGLib()
        {
            log = new FFMPEGLog();
        }

        public static void InitializeLib()
        {
            log.BeginProcess("Initializing FFMPEG");
            // If native initialization throws, the exception is logged and _libAvail keeps its
            // previous value, which is false before any success.
            try
            {
                _libAvail = CheckLib();
            }
            catch(Exception ex)
            {
                log.Write(ex);
            }
            log.EndProcess(_libAvail);
        }

        public static bool isLibAvailable => _libAvail;

        public static bool SetLibPath(string libPath)
        {
            bool success = Native.SetDllDirectory(libPath);
            if (success)
                InitializeLib();

            return success;
        }

        public static bool LoadLib(string libPath)
        {
            // Only loads the DLL and keeps its handle; unlike SetLibPath it does not run
            // InitializeLib, so isLibAvailable is unchanged.
            _libHandle = Native.LoadLibrary($"{libPath}\\jaltania_ffmpeg.dll");
            return (_libHandle != IntPtr.Zero);
        }

        public static bool DisposeLib()
        {
            if (_libHandle != IntPtr.Zero && Native.FreeLibrary(_libHandle))
            {
                _libHandle = IntPtr.Zero;
                return true;
            }

            return false;
        }

    }
}
