using System;

namespace Common.Logging
{
    /// <summary>
    /// The groups of log files that can be asked for together.
    /// </summary>
    [Flags]
    public enum LogTypes
    {
        System = 1,
        Engineering = 2,
    }
}
