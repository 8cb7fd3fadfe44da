using System;
using System.IO;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security;

namespace Common.Logging
{
    /// <summary>
    ///	LogManager Class.  This Class allows log entries to be written. 
    ///     To Write log entries, call: Log(hashtableOfLogEntries).
    ///     The Log Entry hashtable must contain a value for the following keys. 
    ///     All keys can contain a null value EXCEPT for the severity key.
    ///     Failure to provide a valid severity will yield unexpected results.
    ///         string typeKey = "logtype";
    ///         string messageKey = "message";
    ///         string originKey = "origin";
    ///         string severityKey = "severity";
    /// </summary>
    public sealed class LogManager {
        private List<ILogWriter> logWriters;

        /// <summary>
        /// Stamps the entry with the current UTC time under DateTimeKey unless the caller already
        /// set one, so the passed dictionary is changed in place.
        /// </summary>
        public void Log(IDictionary<string, string> logEntries) {
            // One lock on the writer list serialises every entry and every list change, so writers
            // never see a list being modified mid-loop.
            lock(((ICollection)logWriters).SyncRoot) {
                if (!logEntries.ContainsKey(DateTimeKey)) {
                    string now = FormatDateTime.AsLogEntry(DateTime.UtcNow);
                    logEntries.Add(DateTimeKey, now);
                }
                // Every writer gets every entry; each writer's filter decides what it keeps.
                foreach (ILogWriter logWriter in logWriters) {
                    logWriter.Write(logEntries);
                }
            }
        }

        public void AddLogWriter(ILogWriter logWriter) {
            lock(((ICollection)logWriters).SyncRoot) {
                logWriters.Add(logWriter);
            }
        }

        public ILogWriter GetLogWriter(LogWriterTypes inLogWriterType)
        {
            ILogWriter logWriter = null;

            lock (((ICollection)logWriters).SyncRoot)
            {
                // The loop does not stop at a match, so if several writers share a type the last
                // one added is returned; null if none match.
                foreach (ILogWriter logWriterCheck in logWriters)
                {
                    if (inLogWriterType == logWriterCheck.LogWriterType)
                    {
                        logWriter = logWriterCheck;
                    }
                }
            }

            return logWriter;
        }

        public void RemoveLogWriter(ILogWriter logWriter) {
            lock(((ICollection)logWriters).SyncRoot) {
                logWriters.Remove(logWriter);
            }
        }

        public void RemoveLogWriter(Type logWriterType) {
		    lock(((ICollection)logWriters).SyncRoot) {
			    // Matches the exact runtime type only, so subclasses of logWriterType are kept.
			    logWriters.RemoveAll(w => w.GetType() == logWriterType);
            }
        }

        /// <summary>
        /// Returns null when no EventLogFileWriter is registered.
        /// </summary>
        public ICollection<IDictionary<string,string>> GetLatestEntries() {
			ICollection<IDictionary<string, string>> latestEntries = null;
			lock(((ICollection)logWriters).SyncRoot) {
				foreach (ILogWriter writer in logWriters) {
					// Only the first EventLogFileWriter in the list is read.
					if (writer.GetType() == typeof(EventLogFileWriter)) {
						latestEntries = ((EventLogFilter)((EventLogFileWriter)writer).Filter).GetLatestEntries();
						break;
					}
				}
			}
			return latestEntries;
		}

        /// <summary>
        /// Set the severity level of engineering logging.
        /// Only messages with this severity or higher will be logged.
        /// </summary>
        /// <param name="logLevel">The severity level, using LogManager.Severity values.</param>
        /// <returns>Number of matching engineering log objects found.</returns>
        public int SetLogLevel(int logLevel)
        {
            // Only the first EngineeringLogFileWriter is changed, so the result is 0 or 1.
            int result = 0;

            lock (((ICollection)logWriters).SyncRoot)
            {
                foreach (ILogWriter writer in logWriters)
                {
                    if (writer.GetType() == typeof(EngineeringLogFileWriter))
                    {
                        ((EngineeringLogFileWriter)writer).SetLogSeverity(logLevel);
                        result++;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the current setting for engineering log severity.
        /// Only messages with this value or higher are being logged.
        /// </summary>
        /// <returns>The current severity value, using LogManager.Severity values.</returns>
        public int GetLogSeverity()
        {
            // Debug is returned when no EngineeringLogFileWriter is registered.
            int logSeverity = (int)LogManager.Severity.Debug;

            lock (((ICollection)logWriters).SyncRoot)
            {
                foreach (ILogWriter writer in logWriters)
                {
                    if (writer.GetType() == typeof(EngineeringLogFileWriter))
                    {
                        logSeverity = ((EngineeringLogFileWriter)writer).GetLogSeverity();
                        break;
                    }
                }
            }

            return logSeverity;
        }

        public bool DeleteLogs(out string message) {
            lock(((ICollection)logWriters).SyncRoot) {
                foreach (ILogWriter writer in logWriters) {
                    if (writer.GetType() == typeof(EventLogFileWriter)) {
                        ((EventLogFilter)((EventLogFileWriter)writer).Filter).ClearLatestEntries();
                        break;
                    }
                }
            }
            // Cached entries are cleared under the lock, but file deletion runs outside it, so
            // writers may still be writing while files are removed.
            message = null;
            // Up to five tries, 200 ms apart, because files may be briefly held open; message
            // keeps the last failure text.
            for (int retry=0; retry<5; retry++) {
                string folder = LogFolder.BasePath;
                try {
                    deleteDirectory(folder);
                    message = null;
                } catch(Exception ex) {
                    message = ex.Message;
                    // wait, then try again
                    Thread.Sleep(200);
                    continue;
                }
                break;
            }
            if(message != null) {
                return false;   // failed, after retries
            }
            return true;
        }

        /// <summary>
        /// Deletes files in each subfolder, recursing into deeper ones; files directly in dir and
        /// the folders themselves are left in place.
        /// </summary>
        private void deleteDirectory(string dir) {
            foreach (string path in Directory.GetDirectories(dir)) {
                foreach (string file in Directory.GetFiles(path)) {
                    File.Delete(file);
                }
                deleteDirectory(path);
            }
        }

        /// <summary>
        /// Writers that implement IDisposable are disposed before the list is emptied, so later Log
        /// calls reach no writer.
        /// </summary>
        public void Shutdown() {
            lock(((ICollection)logWriters).SyncRoot) {
                foreach (ILogWriter logWriter in logWriters) {
                    IDisposable disposable = logWriter as IDisposable;
                    if (disposable != null) {
                        disposable.Dispose();
                    }
                }
                logWriters.RemoveAll(w => true);
            }
        }

        public enum Severity {
            Trace = 0,
            Debug = 1,
            Info = 2,
            Notice = 3,
            Warning = 4,
            Error = 5,
            Clear = 6,
            Event = 16,
        }

        public const string TypeKey = "logtype";
        public const string MessageKey = "message";
        public const string Origin = "origin";
        public const string SeverityKey = "severity";
        public const string DateTimeKey = "time";

        private LogManager() {
            logWriters = new List<ILogWriter>();
        }

        public static LogManager Instance {
            get { return instance; }
        }

        /// <summary>
        /// Created once when the type initialises; the private constructor keeps this the only
        /// instance.
        /// </summary>
        private static readonly LogManager instance = new LogManager();
    }
}
