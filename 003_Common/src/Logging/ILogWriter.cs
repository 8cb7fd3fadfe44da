using System.Collections.Generic;

namespace Common.Logging
{
    /// <summary>
    /// A destination for log entries; LogManager hands every entry to every writer.
    /// </summary>
    public interface ILogWriter
    {
        void Write(IDictionary<string, string> logEntries);

        LogWriterTypes LogWriterType { get; }
    }
}
