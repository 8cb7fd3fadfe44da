/*
 * Reads the attributes of a system-log report from a KlvMessage: file name, severity, log type,
 * the start and end of the time range, build status and progress. Each property is a direct typed
 * read of one SystemLogsEncoder attribute, with no caching or validation.
 */
using Common.Logging;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;
using System;

namespace BrimstoneCore.Decoders
{
    public class SystemLogsDecoder : BaseDecoder
    {
        protected override byte GetObjectKey()
        {
            return SystemLogsEncoder.ObjectKey;
        }

        public SystemLogsDecoder(KlvMessage message) : base(message)
        {
        }

        public string ReportFileName
        {
            get
            {
                return this.Message.GetString((int)SystemLogsEncoder.AttributeName.FileName);
            }
        }

        public int LogReportSeverity
        {
            get
            {
                return this.Message.GetInt32((int)SystemLogsEncoder.AttributeName.LogReportSeverity);
            }
        }

        public LogTypes LogType
        {
            get
            {
                // The stored integer is cast to LogTypes without a range check, so values the enum
                // does not declare come through unchanged.
                return (LogTypes)this.Message.GetInt32((int)SystemLogsEncoder.AttributeName.LogType);
            }
        }

        public DateTime StartDateTime
        {
            get
            {
                return this.Message.GetDateTime((int)SystemLogsEncoder.AttributeName.StartDateTime);
            }
        }

        public DateTime EndDateTime
        {
            get
            {
                return this.Message.GetDateTime((int)SystemLogsEncoder.AttributeName.EndDateTime);
            }
        }

        public bool ReportStatus
        {
            get
            {
                return this.Message.GetBool((int)SystemLogsEncoder.AttributeName.ReportBuildState);
            }
        }

        /// <summary>
        /// Returned as the raw stored integer; nothing here clamps it to the 0–100 range.
        /// </summary>
        public int ProgressPercentage {
            get {
                return this.Message.GetInt32((int)SystemLogsEncoder.AttributeName.Progress);
            }
        }
    }
}
