/*
 * Tracks whether the native OpenCV wrapper can be reached: the static constructor probes it on
 * first use of the class, and SetLibPath or LoadLib change where it loads from and probe again. A
 * probe reads the build info string, writes it to its own log file and only then marks the library
 * available.
 */
using System;
using JALTANIA.Utility;

namespace JALTANIA.Lib.OpenCV
{
    public static class OpenCVLib
    {
        static IntPtr _libHandle;
        internal static OpenCVLog log = new OpenCVLog();
        internal static bool _isLibAvail;
        internal static string _buildInfo;

        #region properties
        public static bool isLibAvailable => _isLibAvail;
        public static string libInfo => _buildInfo ?? string.Empty;
        #endregion
        #region method
        static OpenCVLib()
        {
            if (!_isLibAvail)
                CheckLib();
        }

        internal static bool CheckLib()
        {
            try
            {
                // Cleared first so any exception from the probe leaves the library marked
                // unavailable.
                _isLibAvail = false;
                log.BeginProcess("Try Accessing OpenCV");
                _buildInfo = cv.CheckLib();
                log.EndProcess(true);
                log.Write("Gathering opencv lib info, Please check opencv_log.txt for more information");
                Log buildInfoLog = new Log("Log/opencv_info.txt",true);
                buildInfoLog.Write(_buildInfo);
                _isLibAvail = true;
            }
            catch (Exception e)
            {
                log.Write(e);
            }
            return _isLibAvail;
        }

        public static bool SetLibPath(string libPath)
        {
            _isLibAvail = false;
            // The SetDllDirectory result is only provisional; CheckLib replaces it with the
            // outcome of actually calling into the library.
            _isLibAvail = Native.SetDllDirectory(libPath);
            if (_isLibAvail)
                CheckLib();

            return _isLibAvail;
        }

        public static bool LoadLib(string libPath)
        {
            _isLibAvail = false;
            _libHandle = Native.LoadLibrary($"{libPath}\\jaltania_opencv.dll");
            _isLibAvail = _libHandle != IntPtr.Zero;
            if (_isLibAvail)
                CheckLib();
            return _isLibAvail;
        }

        public static void DisposeLib()
        {
            // A successful FreeLibrary marks the library unavailable and clears the handle; a
            // failed one leaves it available and keeps the handle. With no handle, availability
            // stays as it was.
            if (_libHandle != IntPtr.Zero)
                _isLibAvail = !Native.FreeLibrary(_libHandle);
            if (!_isLibAvail)
                _libHandle = IntPtr.Zero;
        }
        #endregion

        #region testPartial
        public static void TEST(string file)
        {
            if (isLibAvailable)
            {
                OpenCV.jaltaniaOpenCV_Test(file);
            }
        }
        #endregion

    }
}
