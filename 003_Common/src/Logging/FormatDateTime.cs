/*
 * Converts timestamps between the log entry text format, a compact file name form and DateTime,
 * always using the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Common.Logging
{
    /// <summary>
    /// Provides convenience methods for formatting <see cref="DateTime"/> objects and strings
    /// containing a <see cref="DateTime"/> representation.
    /// </summary>
    public static class FormatDateTime
    {
        public static string AsLogEntry(DateTime dateTime)
        {
            // Seven fraction digits keep the full tick precision of DateTime.
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
        }

        internal static string AsFileName(DateTime dateTime)
        {
            return dateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        internal static string ToFileName(string dateTimeString)
        {
            var invalidCharacters = new List<char>(Path.GetInvalidPathChars());
            invalidCharacters.AddRange(Path.GetInvalidFileNameChars());
            invalidCharacters.Add(' ');
            invalidCharacters.Add('-');
            invalidCharacters.Add(':');

            // Drops everything from the last '.', which removes the fraction; with no '.' the
            // whole string is kept.
            var last = dateTimeString.LastIndexOf('.');
            if (last < 0) last = dateTimeString.Length;
            var fileName = new StringBuilder(dateTimeString.Substring(0, last));

            // Walks backwards, so removing a character does not shift the ones still to check. A
            // string of the form "yyyy-MM-dd HH:mm:ss.fffffff" ends as "yyyyMMddHHmmss", the same
            // form AsFileName gives.
            for (var i = fileName.Length - 1; i >= 0; --i)
            {
                if (!invalidCharacters.Contains(fileName[i]))
                    continue;

                fileName.Remove(i, 1);
            }
            return fileName.ToString();
        }

        internal static DateTime Parse(string dateTimeString)
        {
            // Throws FormatException on text it cannot read, and DateTimeXmlFilter catches that
            // exception.
            return DateTime.Parse(dateTimeString, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces);
        }
    }
}
