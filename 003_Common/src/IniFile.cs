using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Security.Permissions;

using Common.Logging;

namespace Common
{
    /// <summary>
    /// Reads and writes values of an INI file.
    /// </summary>
    public class IniFile
    {
        /// <summary>
        /// INIFile Constructor.
        /// </summary>
        public IniFile(string fullPathAndFileName)
        {
            // The path is kept as given; every read and write goes to this file and nothing checks
            // that it exists.
            FileName = fullPathAndFileName;
        }

        /// <summary>
        /// Path and name of the INI file
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Gets a string from an INI file.
        /// </summary>
        public string GetIniFileString(string category, string key, string defaultValue)
        {
            // The buffer is prefilled to the size passed below so the native call has room to
            // write into the string.
            var returnString = new string(' ', 1024);

            var charsReturned =
                NativeMethods.GetPrivateProfileString(category,
                    key,
                    defaultValue,
                    returnString,
                    1024,
                    FileName);
            // When the value is cut off, the call returns the buffer size minus one, so 1023 means
            // the value did not fit in 1024 characters.
            if (charsReturned == 1023)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Info, "Return string is too small to get value from INI file.");
            }

            // The value is terminated by a null character. Return only the first substring.
            return returnString.Split('\0')[0];
        }

        /// <summary>
        ///  Gets all  INI keys into an IList<>.
        /// </summary>
        /// <returns>All INI key strings</returns>
        public IList<string> GetKeys(string category)
        {
            // The buffer holds every key name of the section, each ended by a null character.
            var returnString = new string(' ', 32768);

            var charsReturned =
                NativeMethods.GetPrivateProfileString(category,
                    null,
                    null,
                    returnString,
                    32768,
                    FileName);
            // For key or section lists the call returns the buffer size minus two when the list
            // was cut off.
            if (charsReturned == 32766)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Info,
                    "Return string is too small to get all INI keys.");
            }

            // The keys are separated by null characters and the list ends with two null characters.
            // Discard the two trailing substrings without a key.
            var result = new List<string>(returnString.Split('\0'));
            // The Split leaves two empty pieces at the end, one from each terminating null; fewer
            // than two only when nothing was returned.
            if (result.Count >= 2)
            {
                result.RemoveRange(result.Count - 2, 2);
            }
            return result;
        }

        /// <summary>
        ///  Gets all  INI-categories into an IList<>.
        /// </summary>
        /// <returns>All INI category strings</returns>
        public IList<string> GetCategories()
        {
            // This buffer is twice the key buffer, since every section name of the file goes into
            // it.
            var returnString = new string(' ', 65536);
            var charsReturned =
                NativeMethods.GetPrivateProfileString(null,
                    null,
                    null,
                    returnString,
                    65536,
                    FileName);
            // 65534 is the buffer size minus two, which the call returns when the section list was
            // cut off.
            if (charsReturned == 65534)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Info,
                    "Return string is too small to get all INI categories.");
            }

            // The categories are separated by null characters and the list ends with two null characters.
            // Discard the two trailing substrings without a category.
            var result = new List<string>(returnString.Split('\0'));
            if (result.Count >= 2)
            {
                result.RemoveRange(result.Count - 2, 2);
            }

            return result;
        }

        /// <summary>
        /// Writes a string to an INI file.
        /// </summary>
        public int WriteIniFileString(string category, string key, string value)
        {
            // The value is trimmed, so leading and trailing spaces are never written; a null value
            // throws here.
            return NativeMethods.WritePrivateProfileString(category, key, value.Trim(), FileName);
        }

        private static class NativeMethods
        {
            /// <summary>
            /// The Unicode entry point is bound explicitly so the strings are marshalled as UTF-16.
            /// </summary>
            [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
            public static extern int GetPrivateProfileString(
                string lpAppName,
                string lpKeyName,
                string lpDefault,
                string lpReturnString,
                int nSize,
                string lpFilename);

            [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
            public static extern int WritePrivateProfileString(
                string lpAppName,
                string lpKeyName,
                string lpString, 
                string lpFilename);
        }
    }
}
