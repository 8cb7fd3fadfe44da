/*
 * Filter that accepts every entry, whatever keys or values it holds.
 */
using System.Collections.Generic;

namespace Common.Logging {
	public class PassAllLogFilter : ILogFilter {

		public bool Allows(IDictionary<string, string> logEntry) {
			return true;
		}
	}
}
