/*
 * Keeps writing to one fixed file, because the empty name fills the mask's placeholder: mask
 * "app.log" becomes "app.log{0}", then "app.log".
 */
using System;
using System.Collections.Generic;

namespace Common.Logging {
	public class NoRolloverStrategy : RolloverStrategy {

		public NoRolloverStrategy(string fileNameMask)
			: base(fileNameMask) {
		}

		protected override string NextFileName(IDictionary<string, string> logEntry) {
			return String.Empty;
		}
	}
}
