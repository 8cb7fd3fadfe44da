/*
 * Accepts an entry only when its logtype value is exactly "Maintenance"; a missing logtype yields
 * null and rejects it.
 */
using System;
using System.Collections.Generic;

namespace Common.Logging {
	public class MaintenanceLogFilter : ILogFilter {
		public bool Allows(IDictionary<string, string> logEntry) {
			string logType;
			logEntry.TryGetValue(LogManager.TypeKey, out logType);
			return MaintenanceLogFileWriter.Tag.Equals(logType);
		}
	}
}
