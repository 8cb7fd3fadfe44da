using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

using Common.Logging;

namespace Common.Logging
{
    /// <summary>
    /// Provides the basic methods to process a log message.
    /// </summary>
    public abstract class BaseLog
    {
        /// <summary>
        /// Performs the required action to store the log message in a log file.
        /// </summary>
        /// <param name="logEntries">The log message to store.</param>
        protected static void Log(IDictionary<String, String> logEntries)
        {
            // Unnamed threads are reported as "System: " followed by their managed id, for example
            // "System: 7".
            var currentThreadName = 
                Thread.CurrentThread.Name ?? "System: " + Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture);

            // A missing severity defaults to Info before the entry is handed on.
            if (!logEntries.ContainsKey("severity"))
            {
                logEntries.Add("severity", LogManager.Severity.Info.ToString());
            }

            // A non-empty value in the "origin" data slot of the thread replaces the thread name.
            var contextOrigin = Thread.GetData(Thread.GetNamedDataSlot("origin"));

            if ((contextOrigin != null) && (!String.IsNullOrEmpty(contextOrigin.ToString())))
            {
                currentThreadName = contextOrigin.ToString();
            }

            // Add throws when the dictionary already has an "origin" key, so callers must not set
            // one.
            logEntries.Add("origin", currentThreadName);

            LogManager.Instance.Log(logEntries);
        }
    }
}
