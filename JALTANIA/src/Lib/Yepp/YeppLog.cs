/*
 * Log writer for the Yeppp wrappers, writing Yeppp.log under Log or a given folder.
 */
using JALTANIA.Utility;

namespace JALTANIA.Lib.Yepp
{
    internal class YeppLog : JALTANIALog
    {
        internal YeppLog() : base("Log/Yeppp.log") { }

        internal YeppLog(string logPath) : base($"{logPath}\\Yeppp.log") { }
    }
}
