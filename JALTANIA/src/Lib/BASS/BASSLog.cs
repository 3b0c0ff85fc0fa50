/*
 * A log named BASS.log, placed under Log by default or under the folder passed to the second
 * constructor.
 */
namespace JALTANIA.Lib.BASS
{
    class BASSLog : JALTANIA.Utility.JALTANIALog
    {
        public BASSLog() : base("Log/BASS.log")
        {
        }
        public BASSLog(string logPath) : base(logPath + "/BASS.log") { }
    }

   

}
