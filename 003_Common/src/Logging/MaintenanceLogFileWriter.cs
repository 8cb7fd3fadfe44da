/*
 * Sends entries tagged Maintenance to .log files in the maintenance log folder, starting a new
 * file once the current one reaches 262144 bytes and keeping at most five files.
 */
namespace Common.Logging {
    public class MaintenanceLogFileWriter : RollingFileLogWriter {

        public const string Tag = "Maintenance";
        public const string TypeTag = "TYPE";
        private const int MinimumLogFileLength = 262144;

        public MaintenanceLogFileWriter() : base(new MaintenanceLogFilter(), new RolloverSizeStrategy(LogFolder.Maintenance, "{0}.log", MinimumLogFileLength)) { }

        public override LogWriterTypes LogWriterType
        {
            get { return LogWriterTypes.MaintenanceLogFileWriter; }
        }
    }
}
