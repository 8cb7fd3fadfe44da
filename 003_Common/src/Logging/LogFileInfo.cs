using System;
using System.Collections.Generic;
using System.IO;

namespace Common.Logging
{
    /// <summary>
    /// Provides methods to retrieve information on log files.
    /// </summary>
    public static class LogFileInfo
    {
        /// <summary>
        /// Every file in the folder counts as a log file, whatever its extension.
        /// </summary>
        private const string LogFileSearchPattern = "*.*";

        public static FileInfo GetCurrent(string path)
        {
            FileInfo[] files = GetFiles(path);
            if (files.Length > 0)
            {
                // The newest file by creation time counts as current; an empty folder gives null.
                return files[files.Length-1];
            }
            return null;
        }

        /// <summary>
        /// Retrieves information about all log files in a directory.
        /// </summary>
        /// <param name="path">The path to the directory.</param>
        /// <returns>
        /// The list of the saved log files with the oldest last creation time first.
        /// </returns>
        public static FileInfo[] GetFiles(string path)
        {
            var comparer = new FileInfoComparer();

            var directoryInfo = new DirectoryInfo(path); 
            // GetFiles throws when the directory does not exist.
            var files = directoryInfo.GetFiles(LogFileSearchPattern, SearchOption.TopDirectoryOnly);
            Array.Sort(files, comparer);

            return files;
        }

        /// <summary>
        /// Implementation of the log file comparer interface.
        /// </summary>
        private class FileInfoComparer : IComparer<FileInfo>
        {
            public int Compare(FileInfo x, FileInfo y)
            {
                // Files are ordered by UTC creation time, oldest first, and not by name or write
                // time.
                return DateTime.Compare(x.CreationTimeUtc, y.CreationTimeUtc);
            }
        }
    }
}
