/*
 * Log writer for the OpenCV wrappers, writing opencv.log under Log or a given folder.
 */
using JALTANIA.Utility;

namespace JALTANIA.Lib.OpenCV
{
    internal sealed class OpenCVLog : JALTANIALog
    {
        internal OpenCVLog() : base("Log/opencv.log") { }

        internal OpenCVLog(string logPath) : base($"{logPath}\\opencv.log") { }
    }
}
