/*
 * Sends entries tagged Operational to .log files in the operational log folder, starting a new
 * file at 262144 bytes and keeping at most five files.
 */
namespace Common.Logging {
	public class OperationalLogFileWriter : RollingFileLogWriter {

		public const string Tag = "Operational";
		public const string TypeTag = "TYPE";
		private const int MinimumLogFileLength = 262144;

		public OperationalLogFileWriter() : base(new OperationalLogFilter(), new RolloverSizeStrategy(LogFolder.Operational, "{0}.log", MinimumLogFileLength)) { }

		public override LogWriterTypes LogWriterType
		{ 
			get { return LogWriterTypes.OperationalLogFileWriter; }
		}
	}
}
