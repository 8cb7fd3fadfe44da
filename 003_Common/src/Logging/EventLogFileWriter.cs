namespace Common.Logging
{
    /// <summary>
    /// Implementation of a log file writer, that is used for event logging.
    /// </summary>
    public class EventLogFileWriter : RollingFileLogWriter
    {
        /// <summary>
        /// XML tag name used for entries of type EVENT.
        /// </summary>
        public const string Tag = "Event";

        /// <summary>
        /// Name of the XML tag used in this type of file entries to store the type of the log entry.
        /// </summary>
        public const string TypeTag = "TYPE";

        /// <summary>
        /// Defines the minimal length in bytes of the log file.
        /// </summary>
        const int MinimumLogFileLength = 262144;

        /// <summary>
        /// Event files take only entries allowed by EventLogFilter and are named from the "{0}.log"
        /// pattern.
        /// </summary>
        public EventLogFileWriter()
            : base(new EventLogFilter(),
                   new RolloverSizeStrategy(LogFolder.Event, "{0}.log", MinimumLogFileLength))
        {}

        public override LogWriterTypes LogWriterType
        {
            get { return LogWriterTypes.EventLogFileWriter; }
        }
    }
}
