/*
 * Chooses timestamped log file names that roll over by size. The first call resumes the folder's
 * current file if one exists. Later calls start a new file once the current one reaches MaxSize,
 * and delete older files so that at most MaxFileCount remain. The chosen name is kept in
 * m_FileName between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Common;

namespace Common.Logging {
	public class RolloverSizeStrategy : RolloverStrategy {
		private const int DefaultMaxFileCount = 5;
		private readonly int MaxFileCount;
		private readonly long MaxSize;

		/// <summary>
		/// Base name without folder or extension, since the "{0}.log" mask adds ".log". It stays
		/// empty until the first NextFileName call.
		/// </summary>
		private string m_FileName;

		public RolloverSizeStrategy(string folder, string fileNameMask, long maxFileSize, int maxFileCount)
			: base(Path.Combine(folder, fileNameMask)) {
			this.MaxFileCount = maxFileCount;
			this.MaxSize = maxFileSize;
		}

		public RolloverSizeStrategy(string folder, string fileNameMask, long maxFileSize)
			: this(folder, fileNameMask, maxFileSize, DefaultMaxFileCount) {
		}

		protected override string NextFileName(IDictionary<string, string> logEntry) {
			if (String.IsNullOrEmpty(m_FileName)) {
				m_FileName = MakeFileName(logEntry);
				FileInfo fi = new FileInfo(String.Format(CultureInfo.InvariantCulture, FileNameFormatString, m_FileName));
				FileInfo fileToAppendTo = LogFileInfo.GetCurrent(fi.DirectoryName);
				// Reusing the existing file lets appends continue across restarts. Its size is
				// only checked from the next call on.
				if (fileToAppendTo != null && fileToAppendTo.Exists) {
					m_FileName = Path.GetFileNameWithoutExtension(fileToAppendTo.Name);
				}
			} else {
				FileInfo fi = new FileInfo(String.Format(CultureInfo.InvariantCulture, FileNameFormatString, m_FileName));
				if (fi.Exists && fi.Length >= MaxSize) {
					m_FileName = MakeFileName(logEntry);
					var dirFiles = LogFileInfo.GetFiles(fi.DirectoryName);
					// Leaves MaxFileCount - 1 files before the new file is written: with 5 files
					// and MaxFileCount 5, toDelete is 1. Files are removed in the order
					// LogFileInfo.GetFiles returns them.
					int toDelete = dirFiles.Length - MaxFileCount + 1;
					int i = 0;
					try {
						while (toDelete > 0) {
							dirFiles[i++].Delete();
							toDelete--;
						}
					} catch ( IOException ex ) {
                        EngineeringLog.LogEvent(LogManager.Severity.Warning, ex.ToString());
					} catch ( System.Security.SecurityException ex ) {
                        EngineeringLog.LogEvent(LogManager.Severity.Warning, ex.ToString());
                    } catch ( UnauthorizedAccessException ex ) {
                        EngineeringLog.LogEvent(LogManager.Severity.Warning, ex.ToString());
                    }
				}
			}
			return m_FileName;
		}

		/// <summary>
		/// Try to create a file name based on the date-time string in the provided log entry or if it's missing, the current date/time.
		/// </summary>
		/// <param name="logEntry"></param>
		/// <returns>String representing current log entry</returns>
		private static string MakeFileName(IDictionary<string, string> logEntry) {
			string date;
			// Uses the entry's "time" value, which LogManager.Log adds when it is missing, so the
			// file name matches the entry's timestamp.
			if (logEntry != null
					&& logEntry.TryGetValue(LogManager.DateTimeKey, out date)) {
				date = FormatDateTime.ToFileName(date);
			} else {
				date = FormatDateTime.AsFileName(DateTime.UtcNow);
			}
			return date;
		}
	}
}
