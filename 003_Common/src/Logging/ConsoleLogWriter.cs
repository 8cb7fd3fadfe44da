/*
 * Turns a log entry dictionary into one text line and prints it on the console. Write first
 * decides from the entry's own keys whether to show it. It then takes a file and line from a stack
 * frame a fixed depth up and formats the severity, location, time and message. The Filter property
 * is filled from OSInfo at construction, but Write decides only from the entry's keys.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Common.Logging
{
    /// <summary>
    /// Builds the same line as RemoteClientLogHandler but applies no filter and writes the text
    /// to the console.
    /// </summary>
    public class ConsoleLogWriter : ILogWriter
    {
        protected  const string Unknown = "UNKNOWN";
        /// <summary>
        /// Number of stack frames skipped to reach the reported frame; it stays 0 when the
        /// constructor gets a negative depth.
        /// </summary>
        private int m_callstackDepth;

        public ConsoleLogWriter() : this(5) { }

        public ConsoleLogWriter(int callStackDepth)
        {
            if (callStackDepth >= 0)
            {
                this.m_callstackDepth = callStackDepth;
            }
            this.Filter = OSInfo.ConsoleWriterFilter;
        }

        /// <summary>
        /// Null entries are ignored, and entries without a "message" key are never shown.
        /// </summary>
        public void Write(IDictionary<String, String> logEntries)
        {
            bool shouldBeDiplayed = false;
            String logSeverity = null;
            string message = null;

            if (logEntries != null)
            {   
                {
                    // Starts as shown; a logtype value not matched below keeps this true.
                    shouldBeDiplayed = true;

                    if (!logEntries.TryGetValue("message", out message))
                    {
                        message = Unknown;
                        shouldBeDiplayed = false;/* inValid entry */
                    }

                    if (shouldBeDiplayed)
                    {
                        string logType;
                        // Entries without a "logtype" key are shown. Engineering, Operational and
                        // Maintenance entries are shown, and Security entries are hidden.
                        bool foundType = logEntries.TryGetValue("logtype", out logType);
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
                                // An Event entry is hidden only when its severity string is
                                // exactly "Ok"; a missing severity or any other value shows it.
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
                    // The frame reached after m_callstackDepth skips is read with file info.
                    // Without debug symbols GetFileName returns null, which is printed as "unknown
                    // file", and the line number is 0.
                    StackFrame stackFrame = null;

                    /*
                    * Build text string to be written to console
                    */
                    stackFrame = new StackFrame(this.m_callstackDepth, true);

                    var stringBuilder = new StringBuilder();

                    /* Get file name and line number */
                    var infileName = stackFrame.GetFileName() ?? "unknown file";

                    var lineNumber = stackFrame.GetFileLineNumber();
                    string timestring;
                    // Without a "time" entry the current local time is used as hours, minutes,
                    // seconds and milliseconds, so 14:30:05.250 gives "143005.250".
                    if(!logEntries.TryGetValue("time", out timestring))
                    {
                        timestring = DateTime.Now.ToString("HHmmss.fff", CultureInfo.InvariantCulture);
                    }

                    // format output
                    logEntries.TryGetValue("severity", out logSeverity);
                    // The line has the shape "severity - file (line): time; severity: message",
                    // for example "Error - a.cs (12): 143005.250; Error: disk full". A missing
                    // severity leaves both severity slots empty.
                    stringBuilder.Append(logSeverity + " - " + infileName + " (" +
                                 lineNumber.ToString(CultureInfo.InvariantCulture)
                                 + "): " + timestring + "; "
                                 + (logSeverity ?? "") + ": " +
                                 message);
                    Console.WriteLine(stringBuilder.ToString());
                }
            }
        }

        public string Filter { get; private set; }

        public LogWriterTypes LogWriterType
        {
            get
            {
                return LogWriterTypes.ConsoleLogWriter;
            }
        }
    }
}
