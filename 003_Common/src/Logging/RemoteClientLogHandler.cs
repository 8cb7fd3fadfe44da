/*
 * Formats log entries the same way as the console writer, but raises LogEventReady with the
 * finished text instead of printing it. Write first asks the ILogFilter, then applies the entry's
 * own logtype and severity rules. It then builds the line from a stack frame and the entry's
 * values. Nothing is sent when no handler is attached.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Common.Logging
{
    /// <summary>
    /// Carries one finished log line to the LogEventReady handlers.
    /// </summary>
    public class RemoteClientLogEventArgs : EventArgs
    {
        public RemoteClientLogEventArgs(string inLogString)
        {
            this.LogString = inLogString;
        }

        /// <summary>
        /// Holds the formatted log string.
        /// </summary>
        public string LogString { get; private set; }
    }

    /// <summary>
    /// Implements ILogWriter, and LogWriterType reports it as RemoteLogHandler.
    /// </summary>
    public class RemoteClientLogHandler : ILogWriter
    {
        protected  const string Unknown = "UNKNOWN";
        private int m_callstackDepth;

        /// <summary>
        /// Without a filter a PassAllLogFilter is used, so only the logtype rules below can reject
        /// entries.
        /// </summary>
        public RemoteClientLogHandler()
            : this(new PassAllLogFilter()) { }

        public RemoteClientLogHandler(ILogFilter filter)
        {
            // Fixed at 5; StackFrame skips this many frames counting from Write.
            this.m_callstackDepth = 5;
            this.Filter = filter;
        }

        public void Write(IDictionary<String, String> logEntries)
        {
            bool shouldBeDiplayed = false;
            String logSeverity = null;
            string message = null;

            if (logEntries != null)
            {
                // A rejected entry leaves shouldBeDiplayed false, so no event is raised.
                if (this.Filter.Allows(logEntries))
                {
                    shouldBeDiplayed = true;

                    // Entries without a "message" key are dropped.
                    if (!logEntries.TryGetValue("message", out message))
                    {
                        message = Unknown;
                        shouldBeDiplayed = false;/* inValid entry */
                    }

                    if (shouldBeDiplayed)
                    {
                        string logType;
                        bool foundType = logEntries.TryGetValue("logtype", out logType);
                        // An entry with no "logtype" is shown. Engineering, Operational and
                        // Maintenance entries are shown, Security entries are hidden, and any
                        // other type keeps the true value set above.
                        if (foundType)
                        {
                            bool result = false;
                            result = EngineeringLog.Tag.Equals(logType);
                            if (result == true)
                            {
                                //Engineering Event
                                shouldBeDiplayed = true;
                            }
                            else if(logType == EventLogFileWriter.Tag)
                            {
                                // Event entries are dropped only when their severity is exactly
                                // "Ok"; a missing severity shows them.
                                if (logEntries.TryGetValue("severity", out logSeverity))
                                {
                                    if(logSeverity == "Ok")
                                    {
                                        shouldBeDiplayed = false;
                                    }
                                    else
                                    {
                                        shouldBeDiplayed = true;
                                    }
                                }
                                else
                                {
                                    shouldBeDiplayed = true;
                                }
                            }
                            else if(logType == "Operational")
                            {
                                shouldBeDiplayed = true;
                            }
                            else if(logType == "Maintenance")
                            {
                                shouldBeDiplayed = true;
                            }
                            else if(logType == "Security")
                            {
                                shouldBeDiplayed = false;
                            }
                        }
                        else
                        {
                            shouldBeDiplayed = true;
                        }
                    }
                }

                if (shouldBeDiplayed)
                {
                    // The frame reached after m_callstackDepth skips gives the file and line;
                    // without debug symbols these read "unknown file" and 0.
                    StackFrame stackFrame = null;

                    /*
                    * Build text string to be sent to the remote client
                    */
                    stackFrame = new StackFrame(this.m_callstackDepth, true);
                    var stringBuilder = new StringBuilder();

                    /* Get file name and line number */
                    var infileName = stackFrame.GetFileName() ?? "unknown file";
                    var lineNumber = stackFrame.GetFileLineNumber();
                    string timestring;
                    // A missing "time" falls back to local time as HHmmss.fff, for example
                    // "093015.042".
                    if(!logEntries.TryGetValue("time", out timestring))
                    {
                        timestring = DateTime.Now.ToString("HHmmss.fff", CultureInfo.InvariantCulture);
                    }

                    // format output
                    logEntries.TryGetValue("severity", out logSeverity);
                    // Gives "severity - file (line): time; severity: message", with a null
                    // severity printed as empty in both places.
                    stringBuilder.Append(logSeverity + " - " + infileName + " (" +
                                 lineNumber.ToString(CultureInfo.InvariantCulture)
                                 + "): " + timestring + "; "
                                 + (logSeverity ?? "") + ": " +
                                 message);

                    // With no subscribers the built line is discarded.
                    if(this.LogEventReady != null)
                    {
                        this.LogEventReady(this, new RemoteClientLogEventArgs(stringBuilder.ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// The protected setter lets derived handlers replace the filter after construction.
        /// </summary>
        public ILogFilter Filter { get; protected set; }

        public LogWriterTypes LogWriterType
        {
            get
            {
                return LogWriterTypes.RemoteLogHandler;
            }
        }

        /*
         * This event is raised when a log needs to be sent to remote client.
         */
        public event EventHandler<RemoteClientLogEventArgs> LogEventReady;
    }
}
