/*
 * Accepts an entry only when its logtype value is exactly "Security"; a missing logtype yields
 * null and rejects it.
 */
using System;
using System.Collections.Generic;

namespace Common.Logging {
	public class SecurityLogFilter : ILogFilter {
		public bool Allows(IDictionary<string, string> logEntry) {
			string logType;
			logEntry.TryGetValue(LogManager.TypeKey, out logType);
			return SecurityLogFileWriter.Tag.Equals(logType);
		}
	}
}
