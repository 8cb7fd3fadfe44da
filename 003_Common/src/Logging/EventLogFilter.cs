using System;
using System.Collections.Generic;

namespace Common.Logging
{
    /// <summary>
    /// Filters new events for log files.
    /// </summary>
    public class EventLogFilter : ILogFilter
    {
        /// <summary>
        /// Defines the maximum number of event entries, which this instance keeps.
        /// Older events are removed from the list of latest events.
        /// </summary>
        public const byte MaxNumberOfCachedEntries = 5;

        /// <summary>
        /// Decides whether a log entry is forwarded to the log file or not.
        /// </summary>
        /// <param name="logEntry">The log entry to decide for.</param>
        /// <returns>true, if the entry shall be logged; otherwise false.</returns>
        public bool Allows(IDictionary<string, string> logEntry)
        {
            string logType;
            logEntry.TryGetValue("logtype", out logType);

            string severityString;
            logEntry.TryGetValue("severity", out severityString);

            bool result = EventLogFileWriter.Tag.Equals(logType);
            
            if (result)//Type is event
            {
                // Parse throws when an Event entry has no severity or an unknown name, and the
                // exception reaches the caller.
                int severity = (int)Enum.Parse(typeof(LogManager.Severity), severityString);

                // Severities of 4 and above are cached, except 6.
                if ((severity >= 4) && (severity != 6))
                {//Only non standard event entries will be cached
                    m_latestEntries.AddLast(logEntry);
                    // The cache holds the five newest entries; once full, each new one pushes out
                    // the oldest.
                    if (m_latestEntries.Count > EventLogFilter.MaxNumberOfCachedEntries)
                    {
                        m_latestEntries.RemoveFirst();
                    }
                }
            }

            return result;			
        }

        /// <summary>
        /// Gets all events, that have occured since the start of the application or since 
        /// the last call to clear the list.
        /// </summary>
        /// <returns>The list of most recent event entries.</returns>
        public ICollection<IDictionary<String, String>> GetLatestEntries()
        {
            IList<IDictionary<String, String>> latest = new List<IDictionary<String, String>>();
            foreach (IDictionary<String, String> entry in m_latestEntries)
            {
                latest.Add(entry);
            }

            // The cache never grows past the limit, so this trim only guards the returned copy.
            while (latest.Count > MaxNumberOfCachedEntries)
            {
                latest.RemoveAt(0);
            }
            return latest;
        }

        /// <summary>
        /// Clears all cached log entries.
        /// </summary>
        public void ClearLatestEntries()
        {
            m_latestEntries.Clear();
        }

        /// <summary>
        /// The cache is not locked, so calls from several threads at once are unsynchronized.
        /// </summary>
        LinkedList<IDictionary<String, String>> m_latestEntries = new LinkedList<IDictionary<String, String>>();
    }
}
