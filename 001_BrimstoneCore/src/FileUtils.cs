using System;
using System.Text;
using System.IO; // exposes DirectoryInfo
using System.Diagnostics.CodeAnalysis;
using Common.Logging;

namespace BrimstoneCore
{
    /// <summary>
    /// File utilities related to Brimstone Projects, Diagnostics, Data Overlays and Healing
    /// </summary>
    public static class FileUtils
    {
        #region ICP related file extensions
        // ICP main (project) file extensions
        public const string ICPFileExt_LUT_CLUT = ".LUT-CLUT";
        /// <summary>
        /// Extensions are in upper case, so comparisons against them should ignore case.
        /// </summary>
        public const string ICPFileExt_SOURCE = ".SOURCE";
        public const string ICPFileExt_TCGD = ".TCGD";
        public const string ICPFileExt_MCGD = ".MCGD";
        public const string ICPFileExt_SCREEN = ".SCREEN";
        public const string ICPFileExt_PNG = ".PNG";
        public const string ICPFileExt_PCT = ".LUT-SCC";
        public const string ICPFileExt_3D = ".3D";


        //Diagnostic files
        public const string ProjFileExtDiag = ".7z";

        // Project archive extensions
        public const string ProjFileExt_ILS = ".ILS";
        public const string ProjFileExt_LAMP = ".LAMP";

        // ICPBuiltInHealingTestPatternName 
        public const string ICPBuiltInHealingTestPatternName = "RGB-12bit-Full Screen 50Pct Grey";
        public const string external2KHealingTestPatternName = "DC2K Grey50";
        public const string external4KHealingTestPatternName = "DC4K Grey50";
        #endregion


        #region BrimstoneCoreFilenameConstraints
        public enum FilenameErrorCode
        {
            NoError,                            // "No error"
            FilenameIsBlank,                    // "Filename is blank"
            FilenameIsTooLong,                  // "Filename is too long"
            FilenameContainsInvalidChars,       // "Filename contains invalid chars"
            FilenameContainsAPeriod,            // "Filename contains a period"
            FilenameStartsWithAPeriod,          // "Filename starts with a period"
            FilenameContainsMoreThanOnePeriod,  // "Filename contains more than one period"
        }

        /// <summary>
        /// Shared upper limit on filename length used by the name checks.
        /// </summary>
        public const int defaultMaxFilenameLength = 116; // These are for any character checked_in at the factory.
        //We just pick the common minimum for now.
        #endregion

        #region BrimstoneCorefilenameConstraintMethods
        /// <summary>
        /// Tests the file name for several attributes.
        /// </summary>
        /// <param name="fileName"> The filename to be tested</param>
        /// <param name="maxFilenameLength"> maximum fileName length</param>
        /// <param name="noPeriodsAllowedInFilename"> if true the test will make sure there's no peroids in the filename</param>
        /// <param name="errorCode"> returns the FilenameErrorCode encode, <see cref="FilenameErrorCode"/> </param>
        /// <param name="invalidCharsFoundInFilename"> returns a string of the list of invalid filename characters found in <paramref name="fileName"/></param>
        /// <returns></returns>
        public static bool IsValidFilename(string fileName, int maxFilenameLength, bool noPeriodsAllowedInFilename,
                                         out FilenameErrorCode errorCode, out string invalidCharsFoundInFilename)
        {
            // Checks run in order and stop at the first failure, so only one error code is
            // reported even when several rules fail.
            errorCode = FilenameErrorCode.NoError;
            invalidCharsFoundInFilename = string.Empty;
            int indx;
            char[] invalidChars = Path.GetInvalidFileNameChars();

            if (string.IsNullOrEmpty(fileName))
            {
                errorCode = FilenameErrorCode.FilenameIsBlank;
            }
            // check the length after the previous test as it is impacted by being the complete path as well as the name
            // of the file itself. For instance, the complete image path can be too long, but the name itself might be ok.
            else if (fileName.Length > maxFilenameLength)
            {
                errorCode = FilenameErrorCode.FilenameIsTooLong;
            }
            else if (fileName.IndexOfAny(invalidChars) >= 0)
            {
                StringBuilder sbFoundInvalidFilenameChars = new StringBuilder();

                // Builds the list of every character the platform forbids, not only those found in
                // the name; control characters are left out because they cannot be shown.
                for (int i = 0; i < invalidChars.Length; i++)
                {
                    char c = invalidChars[i];

                    if (!Char.IsControl(c))
                        sbFoundInvalidFilenameChars.Append(c);
                }

                errorCode = FilenameErrorCode.FilenameContainsInvalidChars;
                invalidCharsFoundInFilename = sbFoundInvalidFilenameChars.ToString();
            }

            // The period rules run only when the earlier checks passed, which also means fileName
            // is not null here.
            if (FilenameErrorCode.NoError == errorCode)
            {
                if (noPeriodsAllowedInFilename)
                {
                    if (fileName.IndexOf('.') >= 0)
                        errorCode = FilenameErrorCode.FilenameContainsAPeriod;
                }
                else
                {
                    // ILS-1363 notifies the CAP user of the above restrictions by setting these
                    // as validation rules in controls. We don't need to make sure we emit UI modal dialogs
                    if (fileName.StartsWith(".", StringComparison.OrdinalIgnoreCase))
                    {
                        errorCode = FilenameErrorCode.FilenameStartsWithAPeriod;
                    }
                    else
                    {
                        indx = fileName.IndexOf('.');

                        // indx is always less than the length once it is 0 or more, so only the
                        // search for a second period decides.
                        if (indx >= 0 && indx < fileName.Length)
                        {
                            if (fileName.IndexOf('.', indx + 1) >= 0)
                                errorCode = FilenameErrorCode.FilenameContainsMoreThanOnePeriod; // Windows does this one for us but it's safe to have it in here anyways
                        }
                    }
                }
            }

            return FilenameErrorCode.NoError == errorCode;
        }
        
        /// <summary>
        /// Returns an empty string instead of throwing when the path holds invalid characters.
        /// </summary>
        public static string GetFileNameWithoutExtension(string path)
        {
            string fileNameWithoutExtension = string.Empty;

            try
            {
                fileNameWithoutExtension = Path.GetFileNameWithoutExtension(path);
            }
            catch (Exception)
            {
            }

            return fileNameWithoutExtension;
        }
        #endregion
               
        #region File/Directory attributes
        public static bool AddDirectoryAttributes(string dirName, FileAttributes attributesToAdd, bool throwExceptions)
        {
            bool dirAttributesUpdated = false;

            // Raise/throw our exceptions if requested
            try
            {
                // Only modify attributes if the folder exists
                if (!string.IsNullOrEmpty(dirName) && Directory.Exists(dirName))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(dirName);
                    if (dirInfo != null) // Shouldn't be null since we already checked if directory exists
                    {
                        // ORs in the new flags, so attributes already set on the folder are kept.
                        dirInfo.Attributes |= attributesToAdd;

                        dirAttributesUpdated = true;
                    }
                }
            }
            // IOException is no longer logged but exception is still be thrown so caller can adjust its behavious as is 
            // currently done for the DeadnetSetCOPSubform.RebootIcp() routine
            catch (Exception ex) // Catch any exceptions and preserve the original exception 
            {
                // The message is written to the console on every failure; it is rethrown only when
                // throwExceptions is set, otherwise the method returns false.
                Console.WriteLine(ex.Message);
                if (throwExceptions)
                {
                    throw;
                }
            }

            return dirAttributesUpdated;
        }

        /// <summary>
        /// Unlike the directory helpers, errors from reading or setting the attributes are not
        /// caught here and reach the caller.
        /// </summary>
        public static void RemoveFileAttributes(string fileName, FileAttributes attributesToRemove)
        {
            // Only modify attributes if the file exists
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                // Get the file's current attributes
                FileAttributes attributes = File.GetAttributes(fileName);

                // Is the given attribute assigned to the file?
                if ((attributes & attributesToRemove) != 0)
                {
                    // The attribute is assigned, remove it
                    FileAttributes newAttributes = (attributes & ~attributesToRemove);
                    // Assign the updated attributes back to the file
                    File.SetAttributes(fileName, newAttributes);
                }
            }
        }

        /// <summary>
        /// Returns true only when at least one of the requested attributes was set and has been
        /// cleared; a missing folder or no matching flag gives false.
        /// </summary>
        public static bool RemoveDirectoryAttributes(string dirName, FileAttributes attributesToRemove)
        {
            bool dirAttributesUpdated = false;

            // Only modify attributes if the folder exists
            if (!string.IsNullOrEmpty(dirName) && Directory.Exists(dirName))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(dirName);
                if (dirInfo != null) // Shouldn't be null since we already checked if directory exists
                {
                    // Get the file's current attributes
                    FileAttributes dirAttributes = dirInfo.Attributes;

                    // Is the given attribute assigned to the folder?
                    if ((dirAttributes & attributesToRemove) != 0)
                    {
                        // Remove the given attribute from the folder
                        FileAttributes newAttributes = (dirAttributes & ~attributesToRemove);
                        dirInfo.Attributes = newAttributes;

                        dirAttributesUpdated = true;
                    }
                }
            }

            return dirAttributesUpdated;
        }
        #endregion

        #region File watching
        /// <summary>
        /// Returns null if the folder is missing or the filter is rejected; callers must check for
        /// null. All three handlers must be non-null, because Invoke is read from each one.
        /// </summary>
        public static FileSystemWatcher CreateFileSystemWatcher(string dirToWatch, string filter,
            FileSystemEventHandler createdEventHandler, FileSystemEventHandler deletedEventHandler,
            RenamedEventHandler renamedEventHandler)
        {
            FileSystemWatcher watcher = null;

            try
            {
                // Watch updates in the given directory
                if (!string.IsNullOrEmpty(dirToWatch) && Directory.Exists(dirToWatch))
                {
                    watcher = new FileSystemWatcher(dirToWatch);
                    watcher.Filter = filter;

                    // Wrapping Invoke binds the delegate instance as it is now; handlers added to
                    // it later are not seen.
                    watcher.Created += new FileSystemEventHandler(createdEventHandler.Invoke);
                    watcher.Deleted += new FileSystemEventHandler(deletedEventHandler.Invoke);
                    watcher.Renamed += new RenamedEventHandler(renamedEventHandler.Invoke);

                    // Begin watching the directory for the given filter
                    watcher.EnableRaisingEvents = true;
                }
                else
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Warning, "Failure to watch directory [" + (dirToWatch ?? "unknown dir") + "]");
                }
            }
            catch (ArgumentException ex)
            {
                watcher = null;
                EngineeringLog.LogEvent(LogManager.Severity.Warning, "Failure to watch directory [" + (dirToWatch ?? "unknown dir") + "]" + Environment.NewLine + ex.ToString());
            }

            return watcher;
        }
        #endregion
    }
}
