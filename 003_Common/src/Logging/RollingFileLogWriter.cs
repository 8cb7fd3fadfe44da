using System;
using System.Collections.Generic;

namespace Common.Logging
{
    /// <summary>
    /// Writer, that rolls it's log file based on a given strategy. 
    /// This can be used for log file rotation.
    /// </summary>
    public class RollingFileLogWriter : FileLogWriter
    {
        /// <summary>
        /// Holds the strategy used to determine the current log file.
        /// </summary>
        private readonly RolloverStrategy RollOverStrategy;

        /// <summary>
        /// Gets the current log file name by using the specified rollover strategy.
        /// </summary>
        /// <param name="logEntry">The log entry to use for determining the current log file.</param>
        /// <returns>The log file name to store the log entry in.</returns>
        public override String GetFileName(IDictionary<String, String> logEntry)
        {
            // The strategy chooses the file for each entry, so rollover happens per write.
            return this.RollOverStrategy.GetFileName(logEntry);
        }

        public RollingFileLogWriter(RolloverStrategy rolloverStrategy)
            : this(new PassAllLogFilter(), rolloverStrategy)
        {
        }

        /// <summary>
        /// The filter goes to the base writer, which decides which entries get written.
        /// </summary>
        public RollingFileLogWriter(ILogFilter filter, RolloverStrategy rolloverStrategy)
            : base(filter)
        {
            this.RollOverStrategy = rolloverStrategy;
        }
    }
}
