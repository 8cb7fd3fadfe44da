/*
 * Builds system-log messages: each method writes one attribute into the message held by this
 * encoder and marks it as a Set or Get command, so a caller creates one encoder, calls one or more
 * methods, then sends it. Attribute ids are the AttributeName members cast to UInt32, and every
 * message carries object key 11, assigned in the constructor. Set methods carry the value to
 * write. Request methods add the same attribute under a Get command, with an empty, zero, false or
 * DateTime.MinValue value. Some methods add nothing when CommandCheck fails; others set the
 * attribute and command unconditionally.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Common.ComponentModel;
using Common.Logging;
using static BrimstoneCore.ErrorCodes.MessageTable;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Message encoder for System Logs.
    /// </summary>
    public class SystemLogsEncoder : BaseEncoder
    {
        /// <summary>
        /// Unique ID to identify the owner of the message.
        /// Used by BaseEncoder to simplify message validation.
        /// </summary>
        private static byte s_ObjectKey = 11;

        /// <summary>
        /// Use this as the message object key to enable easier
        /// map filtering in BaseEncoder derived classes.
        /// </summary>
        public static byte ObjectKey { get { return s_ObjectKey; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public SystemLogsEncoder()
        {
            // Copies the static key 11 into the instance, so every message built by this encoder
            // is tagged with it.
            base.ObjectKey = s_ObjectKey;
        }

        /// <summary>
        /// Members take implicit values from 0 in declaration order and are cast to UInt32 as
        /// attribute ids. For example, FileName is 0, LogType is 3 and LogSeverity is 10. Inserting
        /// or reordering a member therefore shifts the id of every member after it.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            /// <summary>
            /// Declares the cached value type as string, with "Report.xml" as the second argument.
            /// </summary>
            [CacheDataType(typeof(string), "Report.xml")]
            FileName,

            StartDateTime,

            EndDateTime,

            /// <summary>
            /// Declares the cached value type as Int32, with 30 as the second argument. SetLogType
            /// writes the LogTypes value cast to Int32 under this id.
            /// </summary>
            [CacheDataType(typeof(Int32), 30)]
            LogType,

            [CacheDataType(typeof(bool), false)]
            ReportBuildState,

            Progress,

            DeleteLogs,

            DeleteLogsError,

            LatestEntries,

            LatestEntriesCount,

            /// <summary>
            /// Severity levels used for logging log entries
            /// </summary>
            [CacheDataType(typeof(Int32), 1)]
            LogSeverity,

            /// <summary>
            /// Severity level used for the log report
            /// </summary>
            [CacheDataType(typeof(Int32), 1)]
            LogReportSeverity,

            /// <summary>
            /// Log type (sfp/icp/tc/sys) of the log entry being added using AddLogEntry()
            /// </summary>
            LogEntryType,

            /// <summary>
            /// Message to add as a log entry using AddLogEntry()
            /// </summary>
            LogEntryMessage,

            /// <summary>
            /// Log level/severity level of the log entry being added using AddLogEntry()
            /// </summary>
            LogEntrySeverity,

            /// <summary>
            /// Date/time stamp of the log event being added using AddLogEntry()
            /// </summary>
            LogEntryDateTime,

            /// <summary>
            /// true to indicate whether the log type is sfc or fms
            /// </summary>
            CreateTextLogFile,

            /// <summary>
            /// Filename of the text log file full path is used.
            /// </summary>
            TextLogFilename,

            /// <summary>
            /// Add a log entry to the system log database-oracle
            /// </summary>
            AddNoticeLogEntry
        };

        /// <summary>
        /// Cached log severity names.
        /// </summary>
        private static List<string> s_logSeverityNames = null;

        /// <summary>
        /// Gets all of the log attribute enums.
        /// </summary>
        /// <returns>Log attribute enums</returns>
        public static IList<Type> GetEnumAttributes()
        {
            // Returns a new list on each call, holding this class's enum followed by the global
            // attribute enum shared through BaseEncoder.
            IList<Type> attributes = new List<Type>();
            attributes.Add(typeof(SystemLogsEncoder.AttributeName));
            attributes.Add(typeof(BaseEncoder.GlobalAttributeName));
            return attributes;
        }

        /// <summary>
        /// Gets the log severity names.
        /// </summary>
        /// <returns>Log severity names</returns>
        public static List<string> GetLogSeverityNames()
        {
            // Fills the cache lazily on the first call. Every later call returns the same list
            // instance, so a caller that changes the list changes it for all callers.
            if (null == s_logSeverityNames)
            {
                int i = 0;
                s_logSeverityNames = new List<string>();
                // Walks severity values upward from 0 and stops at the first undefined value. If
                // Severity defined 0, 1, 2 and 4, only the names for 0 to 2 would be collected.
                while (Enum.IsDefined(typeof(LogManager.Severity), i))
                {
                    s_logSeverityNames.Add(Enum.GetName(typeof(LogManager.Severity), i));
                    ++i;
                }
            }
            return s_logSeverityNames;
        }

        /// <summary>
        /// Adds the attribute only when CommandCheck(Set) passes, and returns false otherwise.
        /// </summary>
        public bool SetFileName(string reportFileName)
        {
            bool added = false;

            if (CommandCheck(KlvMessageCommandId.Set))
            {
                try
                {
                    // Only the file name part is sent: "C:\logs\Report.xml" becomes "Report.xml".
                    added = SetString((UInt32)SystemLogsEncoder.AttributeName.FileName,
                                        Path.GetFileName(reportFileName));
                    this.Command = KlvMessageCommandId.Set;
                }
                catch (ArgumentException)
                {
                    // An ArgumentException from building the name or setting the string is
                    // reported as false rather than propagated. Command stays at its previous
                    // value in that case.
                    added = false;
                }
            }

            return added;
        }

        /// <summary>
        /// Unlike SetFileName, this does not call CommandCheck. The attribute is always attempted
        /// and Command is always set to Set, even when SetInt32 returns false.
        /// </summary>
        public bool SetLogType(LogTypes logTypes)
        {
            bool added = SetInt32((UInt32)SystemLogsEncoder.AttributeName.LogType,
                                    (Int32)logTypes);
            this.Command = KlvMessageCommandId.Set;
            return added;
        }

        public bool SetStartDateTime(DateTime startDateTime)
        {
            bool added = SetDateTime((UInt32)SystemLogsEncoder.AttributeName.StartDateTime,
                                    startDateTime);
            this.Command = KlvMessageCommandId.Set;
            return added;
        }

        public bool SetEndDateTime(DateTime endDateTime)
        {
            bool added = SetDateTime((UInt32)SystemLogsEncoder.AttributeName.EndDateTime,
                        endDateTime);
            this.Command = KlvMessageCommandId.Set;
            return added;
        }

        public bool SetReportState(bool start)
        {
            bool added = SetBool((UInt32)SystemLogsEncoder.AttributeName.ReportBuildState,
                        (bool)start);
            this.Command = KlvMessageCommandId.Set;
            return added;
        }

        /// <summary>
        /// DeleteLogs carries only the value true. The attribute is added, and the command set,
        /// only when CommandCheck(Set) passes.
        /// </summary>
        public bool DeleteLogs()
        {
            bool added = false;
            if (this.CommandCheck(KlvMessageCommandId.Set))
            {
                added = SetBool((UInt32)SystemLogsEncoder.AttributeName.DeleteLogs, true);
                this.Command = KlvMessageCommandId.Set;
            }
            return added;
        }

        public bool SetLogLevel(int logLevel)
        {
            bool added = SetInt32((UInt32)SystemLogsEncoder.AttributeName.LogSeverity, logLevel);
            this.Command = KlvMessageCommandId.Set;
            return added;
        }

        public bool SetLogReportSeverity(int logLevel)
        {
            bool added = SetInt32((UInt32)SystemLogsEncoder.AttributeName.LogReportSeverity, logLevel);
            this.Command = KlvMessageCommandId.Set;
            return added;
        }

        public bool SetCreateTextLogFile(bool value)
        {
            bool added = SetBool((UInt32)SystemLogsEncoder.AttributeName.CreateTextLogFile, value);
            this.Command = KlvMessageCommandId.Set;
            return added;
        }

        /// <summary>
        /// Writes the percentage without touching Command, so the message keeps whatever command it
        /// already has.
        /// </summary>
        public bool UpdateProgressPercentage(int percentage)
        {
            return SetInt32((UInt32)SystemLogsEncoder.AttributeName.Progress, percentage);
        }

        /// <summary>
        /// Each Request method follows the same pattern: when CommandCheck(Get) passes, it adds the
        /// attribute with a fixed value and sets Command to Get. Otherwise it returns false and
        /// leaves the message unchanged.
        /// </summary>
        public bool RequestFileName()
        {
            bool added = false;

            if (CommandCheck(KlvMessageCommandId.Get))
            {
                added = SetString((UInt32)SystemLogsEncoder.AttributeName.FileName, String.Empty);
                this.Command = KlvMessageCommandId.Get;
            }
            return added;
        }

        public bool RequestLogType()
        {
            bool added = false;

            if (CommandCheck(KlvMessageCommandId.Get))
            {
                added = SetInt32((UInt32)SystemLogsEncoder.AttributeName.LogType, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return added;
        }

        public bool RequestStartDateTime()
        {
            bool added = false;

            if (CommandCheck(KlvMessageCommandId.Get))
            {
                // The Get form of the date attributes carries DateTime.MinValue.
                added = SetDateTime((UInt32)SystemLogsEncoder.AttributeName.StartDateTime, DateTime.MinValue);
                this.Command = KlvMessageCommandId.Get;
            }
            return added;
        }

        public bool RequestEndDateTime()
        {
            bool added = false;

            if (CommandCheck(KlvMessageCommandId.Get))
            {
                added = SetDateTime((UInt32)SystemLogsEncoder.AttributeName.EndDateTime, DateTime.MinValue);
                this.Command = KlvMessageCommandId.Get;
            }
            return added;
        }

        public bool RequestReportStatus()
        {
            bool added = false;

            if (CommandCheck(KlvMessageCommandId.Get))
            {
                added = SetBool((UInt32)SystemLogsEncoder.AttributeName.ReportBuildState, false);
                this.Command = KlvMessageCommandId.Get;
            }
            return added;
        }

        public bool RequestProgress()
        {
            bool added = false;

            if (CommandCheck(KlvMessageCommandId.Get))
            {
                added = SetInt32((UInt32)SystemLogsEncoder.AttributeName.Progress, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return added;
        }

        public bool RequestLatestEntries()
        {
            bool added = false;

            if (CommandCheck(KlvMessageCommandId.Get))
            {
                added = SetInt32((UInt32)SystemLogsEncoder.AttributeName.LatestEntries, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return added;
        }

        public bool RequestLogLevel()
        {
            bool added = false;

            if (CommandCheck(KlvMessageCommandId.Get))
            {
                added = SetInt32((UInt32)SystemLogsEncoder.AttributeName.LogSeverity, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return added;
        }

        public bool RequestLogReportSeverity()
        {
            bool added = false;

            if (CommandCheck(KlvMessageCommandId.Get))
            {
                added = SetInt32((UInt32)SystemLogsEncoder.AttributeName.LogReportSeverity, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return added;
        }
    }
}
