/*
 * Runs Common's logging once from end to end. Main points LogFolder at a folder under the system
 * temp path, registers six writers on the LogManager singleton, sets a severity level, and sends
 * one pair of engineering messages and four site events. It calls Shutdown before it reads any
 * file, then prints each .log file under that folder, and finally deletes the logs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common.Logging;

namespace CommonExample
{
    /// <summary>
    /// Logs through Common's LogManager into a temporary folder: the five file writers and the
    /// console writer, the engineering level, the latest events, then the files and their deletion.
    /// </summary>
    public sealed class SiteLog : BaseLog
    {
        /// <summary>
        /// The severity goes in as its enum name, such as "Error" for Severity.Error, and logtype
        /// carries the Tag of the writer the event is meant for.
        /// </summary>
        public static void LogEvent(string logType, LogManager.Severity severity, string message)
        {
            Log(new Dictionary<string, string> { { "logtype", logType }, { "severity", severity.ToString() }, { "message", message } });
        }
    }

    public static class Program
    {
        public static void Main()
        {
            LogFolder.BasePath = Path.Combine(Path.GetTempPath(), "CommonExampleLogs");
            LogManager manager = LogManager.Instance;
            manager.AddLogWriter(new EngineeringLogFileWriter());
            manager.AddLogWriter(new EventLogFileWriter());
            manager.AddLogWriter(new MaintenanceLogFileWriter());
            manager.AddLogWriter(new OperationalLogFileWriter());
            manager.AddLogWriter(new SecurityLogFileWriter());
            manager.AddLogWriter(new ConsoleLogWriter());

            // The level is passed as the enum's int value.
            manager.SetLogLevel((int)LogManager.Severity.Warning);
            EngineeringLog.logi("not written: below the engineering level");
            EngineeringLog.loge("written to the engineering log");
            SiteLog.LogEvent(EventLogFileWriter.Tag, LogManager.Severity.Error, "lamp failed");
            SiteLog.LogEvent(OperationalLogFileWriter.Tag, LogManager.Severity.Info, "projector on");
            SiteLog.LogEvent(MaintenanceLogFileWriter.Tag, LogManager.Severity.Info, "lamp changed");
            SiteLog.LogEvent(SecurityLogFileWriter.Tag, LogManager.Severity.Warning, "door opened");
            Console.WriteLine("Latest events: " + manager.GetLatestEntries().Count);

            manager.Shutdown();   // writes what is queued
            // AllDirectories makes the search include the subfolders of BasePath as well.
            foreach (string file in Directory.GetFiles(LogFolder.BasePath, "*.log", SearchOption.AllDirectories))
            {
                Console.Write(file + Environment.NewLine + File.ReadAllText(file));
            }
            string message;
            Console.WriteLine("Deleted: " + manager.DeleteLogs(out message));
        }
    }
}
