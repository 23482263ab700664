using System;
using System.Diagnostics;
using System.IO;

namespace ElreNo.BusinessLogic
{
    /// <summary>
    /// The add-in's log: Logs/ElreNo.log beside the settings file, written through Trace.
    /// </summary>
    public static class Debug
    {
        private const string ListenerName = "ElreNo";

        public static string LogFile
        {
            get { return Path.Combine(DavSettings.SettingsFolder, "Logs", "ElreNo.log"); }
        }

        public static void InitialiseTrace()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
            Trace.Listeners[ListenerName]?.Close();
            Trace.Listeners.Remove(ListenerName);
            Trace.Listeners.Add(new TextWriterTraceListener(LogFile, ListenerName));
            Trace.AutoFlush = true;
        }

        /// <summary>
        /// Writes a time-stamped line with its level when log is true.
        /// </summary>
        public static void DebugMessage(int level, string message, bool log)
        {
            if (log)
            {
                Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + level + "] " + message);
            }
        }
    }
}
