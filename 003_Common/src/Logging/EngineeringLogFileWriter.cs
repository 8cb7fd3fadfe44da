namespace Common.Logging
{
    /// <summary>
    /// Logs engineering messages to a log file in the engineering log folder.
    /// A new log file is started by the size based rollover strategy.
    /// </summary>
    public class EngineeringLogFileWriter : RollingFileLogWriter
    {
        /// <summary>
        /// In order to keep one log file long enough to be comprehensive, configures the 
        /// minimum length of the log file in byte.
        /// </summary>
        private const int MinimumLogFileLength = 262144;

        /// <summary>
        /// This overload also passes 10 to the size strategy, which the default constructor leaves
        /// out.
        /// </summary>
        public EngineeringLogFileWriter(int logLevel)
            : base(new EngineeringLogFilter(logLevel),
                   new RolloverSizeStrategy(LogFolder.Engineering, @"{0}.log", MinimumLogFileLength, 10))
        {}

        public EngineeringLogFileWriter()
            : base(new EngineeringLogFilter(),
                   new RolloverSizeStrategy(LogFolder.Engineering, "{0}.log", MinimumLogFileLength))
        {
        }

        public override LogWriterTypes LogWriterType
        {
            get { return LogWriterTypes.EngineeringLogFileWriter; }
        }

        /// <summary>
        /// Sets the log level of this log writer.
        /// </summary>
        /// <param name="level">The log level.</param>
        public void SetLogSeverity(int level)
        {
            ((EngineeringLogFilter)this.Filter).SetLogSeverity(level);
        }

        /// <summary>
        /// The cast holds because both constructors pass an EngineeringLogFilter.
        /// </summary>
        public int GetLogSeverity()
        {
            return ((EngineeringLogFilter)this.Filter).GetLogSeverity();
        }
    }
}
