/*
 * Static helpers build an Engineering log entry with the trimmed message and the severity name,
 * then pass it to BaseLog.Log, which adds the origin and hands it to LogManager.Instance.
 */
using System;
using System.Collections.Generic;

namespace Common.Logging
{
    public sealed class EngineeringLog : BaseLog
    {
        public const string Tag = "Engineering";

        public const string TypeTag = "TYPE";

        /// <summary>
        /// Private, so the class is used only through its static methods.
        /// </summary>
        private EngineeringLog()
        { }

        public static void LogEvent(LogManager.Severity severity, string message)
        {
            IDictionary<String, String> logEntries = new Dictionary<String, String>();
            logEntries.Add("logtype", EngineeringLog.Tag);
            // A null message throws NullReferenceException here, before anything is logged.
            logEntries.Add("message", message.Trim());
            logEntries.Add("severity", severity.ToString());
            EngineeringLog.Log(logEntries);
        }

        /// <summary>
        /// Each of the six short helpers calls LogEvent with one fixed severity: Error, Warning,
        /// Info, Notice, Debug or Trace.
        /// </summary>
        public static void loge(string message)
        {
            EngineeringLog.LogEvent(LogManager.Severity.Error, message);
        }
        public static void logw(string message)
        {
            EngineeringLog.LogEvent(LogManager.Severity.Warning, message);
        }
        public static void logi(string message)
        {
            EngineeringLog.LogEvent(LogManager.Severity.Info, message);
        }
        public static void logn(string message)
        {
            EngineeringLog.LogEvent(LogManager.Severity.Notice, message);
        }
        public static void logd(string message)
        {
            EngineeringLog.LogEvent(LogManager.Severity.Debug, message);
        }
        public static void logt(string message)
        {
            EngineeringLog.LogEvent(LogManager.Severity.Trace, message);
        }
    }
}
