using System.Collections.Generic;

namespace Common.Logging
{
    /// <summary>
    /// Decides whether a log writer keeps a log entry.
    /// </summary>
    public interface ILogFilter
    {
        bool Allows(IDictionary<string, string> logEntry);
    }
}
