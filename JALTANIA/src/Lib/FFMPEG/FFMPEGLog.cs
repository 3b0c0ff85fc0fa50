/*
 * Log writer for the FFMPEG wrapper, using Log/FFMPEG.log or FFMPEG.log under a given folder.
 */
using JALTANIA.Utility;

namespace JALTANIA.Lib.FFMPEG
{
    internal class FFMPEGLog : JALTANIALog
    {
        public FFMPEGLog() : base("Log/FFMPEG.log")
        {

        }

        public FFMPEGLog(string logPath) : base($"{logPath}/FFMPEG.log")
        {

        }
    }
}
