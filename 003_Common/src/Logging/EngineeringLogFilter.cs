/*
 * Decides which Engineering entries reach the engineering log by comparing the numeric value of
 * their severity with a settable level. It also caches the latest high-severity entries that pass.
 * Allows both filters and fills the cache, so the cache holds only entries that passed the level.
 * GetLatestEntries hands out a copy of the cache, and SetLogSeverity changes the level for later
 * calls.
 */
using System;
using System.Collections.Generic;

namespace Common.Logging
{
    /// <summary>
    /// Provides a log message filter based on log severity that is used for engineering
    /// log messages.
    /// </summary>
    public class EngineeringLogFilter : ILogFilter
    {
        /// <summary>
        /// Defines the maximum number of error entries, which this instance keeps.
        /// Older errors are removed from the list of latest errors.
        /// </summary>
        public const byte MaxNumberOfCachedEntries = 5;

        /// <summary>
        /// Holds the severity level below which log entries are not logged.
        /// </summary>
        private int m_logSeverity;

        /// <summary>
        /// Holds the oldest entry first; Allows keeps it at no more than MaxNumberOfCachedEntries
        /// items.
        /// </summary>
        private LinkedList<IDictionary<String, String>> m_latestEntries;

        /// <summary>
        /// Initiales instance of the EngineeringLogFilter class with default log level INFO (1).
        /// </summary>
        public EngineeringLogFilter()
        {
            this.Initializer(1);
        }

        public EngineeringLogFilter(int logSeverity)
        {
            this.Initializer(logSeverity);
        }

        /// <summary>
        /// Shared by both constructors, so the level and the empty cache are set together.
        /// </summary>
        private void Initializer(int logSeverity)
        {
            this.m_logSeverity = logSeverity;
            m_latestEntries = new LinkedList<IDictionary<String, String>>();
        }

        public bool Allows(IDictionary<String, String> logEntry)
        {
            bool result = false;
            bool foundType = false;
            bool toBeLogged = false;
            string logType;

            // An entry without "logtype" is reported on the console and rejected. A missing
            // "severity" sets foundType to false, which also rejects the entry.
            foundType = logEntry.TryGetValue("logtype", out logType);
            if (foundType)
            {
                result = EngineeringLog.Tag.Equals(logType);
                if (result)
                {
                    string severityString;
                    foundType = logEntry.TryGetValue("severity", out severityString);
                    if (foundType)
                    {
                        // The severity name is parsed into the enum and compared by its numeric
                        // value; a name that is not an enum member makes Enum.Parse throw
                        // ArgumentException.
                        var severity = (int)Enum.Parse(typeof (LogManager.Severity), severityString);

                        if (severity >= this.m_logSeverity)
                        {
                            toBeLogged = true;
                            // Example: with level 1, an entry of value 4 is logged and cached, and
                            // the sixth cached entry pushes the oldest one out.
                            if (severity >= 4)
                            {
                                this.m_latestEntries.AddLast(logEntry);
                                if (this.m_latestEntries.Count > EngineeringLogFilter.MaxNumberOfCachedEntries)
                                {
                                    this.m_latestEntries.RemoveFirst();
                                }
                            }
                        }
                    }
                }               
            }
            else
            {
                Console.WriteLine("EngineeringLogFileWriter error, log entry :" + logEntry + " does not contain a type");
            }
            
            if (foundType && result && foundType)
            {
                return toBeLogged;
            }
            else
            {
                return false;
            }

        }

        public ICollection<IDictionary<String, String>> GetLatestEntries()
        {
            // Returns a new list, so changes to it do not touch the cache, and trims it from the
            // front to the newest five.
            IList<IDictionary<string, String>> latest = new List<IDictionary<String, String>>();
            foreach(IDictionary<String, String> entry in this.m_latestEntries)
            {
                latest.Add(entry);
            }

            while(latest.Count > 5)
            {
                latest.RemoveAt(0);
            }
            return latest;
        }

        /// <summary>
        /// Takes effect on the next call to Allows; entries already cached stay.
        /// </summary>
        public void SetLogSeverity(int logSeverity)
        {
            this.m_logSeverity = logSeverity;
        }

        public int GetLogSeverity()
        {
            return this.m_logSeverity;
        }
    }
}
