/*
 * Base for log file naming. Subclasses supply a name part through NextFileName, and GetFileName
 * puts it into the mask's {0} placeholder using invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Common.Logging {
	public abstract class RolloverStrategy {
		private readonly string m_FileNameFormatString;

		protected abstract string NextFileName(IDictionary<string, string> logEntry);
		protected string FileNameFormatString
		{
			get { return m_FileNameFormatString; }
		}

		/// <summary>
		/// An empty mask becomes "{0}", and a mask without "{0}" gets it appended, so "app" becomes
		/// "app{0}".
		/// </summary>
		protected RolloverStrategy(string fileNameMask) {
			if (String.IsNullOrEmpty(fileNameMask)) {
				m_FileNameFormatString = "{0}";
				return;
			}
			if (!fileNameMask.Contains("{0}")) {
				fileNameMask += "{0}";
			}
			m_FileNameFormatString = fileNameMask;
		}

		internal virtual string GetFileName(IDictionary<string, string> logEntry) {
			return String.Format(CultureInfo.InvariantCulture, FileNameFormatString, NextFileName(logEntry));
		}
	}
}
