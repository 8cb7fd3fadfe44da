/*
 * Accepts an entry only when its logtype value is exactly "Operational"; a missing logtype yields
 * null and rejects it.
 */
using System;
using System.Collections.Generic;

namespace Common.Logging {
	public class OperationalLogFilter : ILogFilter {
		public bool Allows(IDictionary<string, string> logEntry) {
			string logType;
			logEntry.TryGetValue(LogManager.TypeKey, out logType);
			return OperationalLogFileWriter.Tag.Equals(logType);
		}
	}
}
