/*
 * Sends entries tagged Security to .log files in the security log folder, starting a new file at
 * 262144 bytes and keeping at most five files.
 */
namespace Common.Logging {
    public class SecurityLogFileWriter : RollingFileLogWriter {

        public const string Tag = "Security";
        public const string TypeTag = "TYPE";
        private const int MinimumLogFileLength = 262144;

        public SecurityLogFileWriter() : base(new SecurityLogFilter(), new RolloverSizeStrategy(LogFolder.Security, "{0}.log", MinimumLogFileLength)) {
        }

        public override LogWriterTypes LogWriterType
        {
            get { return LogWriterTypes.SecurityLogFileWriter; }
        }
    }
}
