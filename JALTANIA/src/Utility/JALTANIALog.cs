/*
 * Adds timestamps, severity tags and process markers on top of a Log that writes to Log/JALTANIA.log
 * by default. Every message ends in Log.Write, and since Log's autoCompile is on here, the file is
 * rewritten after each message. Process markers keep a stack of open names: BeginProcess pushes,
 * EndProcess reports and pops the latest.
 */
namespace JALTANIA.Utility
{
    using System.Collections.Generic;

    public class JALTANIALog
    {
        private Log log;
        private List<string> procList;

        public JALTANIALog()
        {
            this.log = new Log("Log/JALTANIA.log");
            procList = new List<string>();
        }
        public JALTANIALog(string logFile)
        {
            this.log = new Log(logFile);
            procList = new List<string>();
        }
        public void Write(string text)
        {
            Write(text, LogType.None);
        }
        public void Write(System.Exception e)
        {
            Write(e.ToString(), LogType.Error);
        }
        public void Write(string text, LogType logType)
        {
            // LogType.None adds no prefix. The time is read only for other types, and only Note,
            // Warning and Error turn it into a prefix such as [time][NOTE]: .
            string head = "";
            string timeStr = "";
            if (logType != LogType.None)
            {
                timeStr = System.DateTime.UtcNow.ToShortDateString() + " " +
                    System.DateTime.UtcNow.TimeOfDay.ToString();
            }
            switch (logType)
            {
                case LogType.Note:
                    head = "[" + timeStr + "][NOTE]: ";
                    break;
                case LogType.Warning:
                    head = "[" + timeStr + "][WARNING]: ";
                    break;
                case LogType.Error:
                    head = "[" + timeStr + "][ERROR]: ";
                    break;
                default: break;
            }
            this.log.Write(head + text);
        }
        public void BeginProcess(string procName)
        {
            // A name already open is ignored, so beginning the same name twice yields one marker
            // and needs one EndProcess.
            if (!procList.Contains(procName))
            {
                procList.Add(procName);
                string nowDateTime = System.DateTime.UtcNow.ToShortDateString() + " " +
                   System.DateTime.UtcNow.TimeOfDay.ToString();
                Write("[" + nowDateTime + "] " + procName + "...");
            }
        }
        public void EndProcess(bool isSuccess)
        {
            if (procList.Count == 0)
            {
                throw new System.Exception("No Registered Process");
            }
            // Closes the most recently begun process, not one chosen by name: after
            // BeginProcess("A") and BeginProcess("B"), the first EndProcess(true) writes [time]
            // B...ok and leaves A open.
            string procName = procList[procList.Count - 1];
            string nowDateTime = System.DateTime.UtcNow.ToShortDateString() + " " +
                System.DateTime.UtcNow.TimeOfDay.ToString();
            string outcome = isSuccess ? "ok" : "failed";
            Write("[" + nowDateTime + "] " + procName + "..." + outcome);
            procList.RemoveAt(procList.Count - 1);
        }
    }

    public enum LogType
    {
        None,
        Note,
        Warning,
        Error
    }
}
