namespace Common.Logging
{
    /// <summary>
    /// The kinds of log writer, used to find a registered writer through LogManager.GetLogWriter.
    /// </summary>
    public enum LogWriterTypes
    {
        BaseILogWriter,
        ConsoleLogWriter,
        EngineeringLogFileWriter,
        EventLogFileWriter,
        MaintenanceLogFileWriter,
        OperationalLogFileWriter,
        SecurityLogFileWriter,
        RemoteLogHandler,
    }
}
