/*
 * Unpacks an upgrade package archive into a hidden per-package directory under the temp path, then
 * checks and prepares its contents on a background thread, reporting progress through
 * OnExtractStatus. BeginExtraction or BeginPrepInstall sets the shared fields (package path,
 * repository, extraction path, the two mode flags and a fresh m_FileDetails map) and then starts
 * ExtractPackageThread, which reads those fields. The thread runs a fixed sequence: extract, load
 * the expected hashes, load versions, copy the package into the repository, decrypt .enc files,
 * hash and compare each listed file, expand the component archive, and re-encrypt the helper
 * files. Later steps run only while passedAllSteps stays true, and a failed run deletes its
 * extraction directory. Static helpers map between a package file name and its "___extr_pkg"
 * directory and manage the shared parent directory.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;

using SevenZip;

using BrimstoneCore.ErrorCodes;
using static BrimstoneCore.Encoders.UpgradeEncoder;

using Common;
using Common.Logging;
using Common.Crypto;

namespace BrimstoneCore.Upgrade
{
    public class UpgradePackageExtractor
    {
        /// <summary>
        /// progress is the overall 0–100 value after UpdateStatus has mapped the phase's own
        /// percentage into that phase's band. It is not the raw value of the phase.
        /// </summary>
        public delegate void ExtractStatus(object sender, ExtractState state, byte progress, MessageTable.ErrorCode errorCode);
        /// <summary>
        /// Raised synchronously by UpdateStatus. That happens mostly on the extraction thread, but
        /// also on the caller's thread when DecryptPkgFilesToHide hits a decryption failure.
        /// Handlers therefore run on whichever thread raised the event.
        /// </summary>
        public event ExtractStatus OnExtractStatus;

        /// <summary>
        /// Joined to the temp path in ExtractedPkgParentPath. Every extraction directory is a
        /// direct child of that folder, and the delete helpers clear that folder's subdirectories.
        /// </summary>
        private const string extractedPkgParentSubDir = "Brimstone";
        /// <summary>
        /// ConvertExtractedUpgradePkgDirToFileName swaps this back in for the pseudo-extension to
        /// rebuild a package file name.
        /// </summary>
        private const string packageFileExtension = ".pkg";

        /// <summary>
        /// Header line of the version info file. ReadVersionInfoFile accepts it silently instead of
        /// logging it as a bad line.
        /// </summary>
        private const string m_VersionInfo = "[VersionInfo]";
        /// <summary>
        /// Plain-text "name=hash" list read by ReadSignaturesFile. It is deleted once its encrypted
        /// counterpart exists.
        /// </summary>
        private const string m_SignatureFileName = "Signatures.sha1";
        /// <summary>
        /// Encrypted form of the signature list. If it is present, it is decrypted to the plain
        /// name before reading. If it is absent, it is created from the plain file after reading.
        /// </summary>
        private const string m_EncryptedSignatureFileName = "tpc_sg.fl";

        private const string m_VersionInfoFileName = "VersionInfo";
        /// <summary>
        /// Encrypted form of VersionInfo, handled the same way as the signature pair: decrypted
        /// before reading if present, created before the plain file is deleted if not.
        /// </summary>
        private const string m_EncryptedVersionInfoFileName = "tpc_vers.fl";
        /// <summary>
        /// Fixed absolute destination that CopyVersionInfoFile overwrites with the package's
        /// VersionInfo at the end of a successful run.
        /// </summary>
        private const string m_VersionInfoFileCopy = "C:/VersionInfo";

        /// <summary>
        /// Encrypted component signature list, read only on a pre-extracted run. The part of this
        /// name before the first dot also names the component archive expanded at the end of the
        /// run.
        /// </summary>
        private const string m_EncryptedComponentSignatureFileName = "Components.fl";

        /// <summary>
        /// One record per file name in m_FileDetails. Version comes from the version info file and
        /// ProvidedHash from a signature list, so a record may have only one of them set.
        /// ProcessedHash and PassVerify are filled in by VerifyFileHashes.
        /// </summary>
        public class FileDetailsClass
        {
            public string Version { get; set; }
            public string ProvidedHash { get; set; }
            public string ProcessedHash { get; set; }
            public bool PassVerify { get; set; }
        }

        /// <summary>
        /// Full package path for BeginExtraction (repository joined with the file name).
        /// BeginPrepInstall stores its packageFile argument unchanged.
        /// </summary>
        public string PackageFile
        {
            get { return m_PackageFile; }
        }

        /// <summary>
        /// Returns the live dictionary that the extraction thread fills. Each Begin call replaces
        /// it with a new instance, so an earlier reference keeps the earlier run's data.
        /// </summary>
        public Dictionary<string, FileDetailsClass> FileDetails
        {
            get { return m_FileDetails; }
        }

        public string ExtractionLocation
        {
            get { return m_ExtractedPkgPath; }
        }

        /// <summary>
        /// Recomputed on every access from the current temp path, so it is never cached.
        /// </summary>
        public static string ExtractedPkgParentPath
        {
            get { return System.IO.Path.Combine(System.IO.Path.GetTempPath(), extractedPkgParentSubDir); }
        }

        /// <summary>
        /// Directory the current run works in. The thread builds every helper file path from it,
        /// and DeleteCurrentExtractedPkgDirectory removes it.
        /// </summary>
        string m_ExtractedPkgPath = string.Empty;
        string m_PackageFile;
        string m_PackageRepository;
        /// <summary>
        /// True when the archive must be unpacked. This flag also gates the repository copy and the
        /// .enc decryption.
        /// </summary>
        bool m_ExtractPackage = true;
        /// <summary>
        /// At most one run at a time: both Begin methods refuse to start while this thread is
        /// alive.
        /// </summary>
        Thread m_ExtractThread;

        Dictionary<string, FileDetailsClass> m_FileDetails;

        /// <summary>
        /// True when BeginExtraction found the target directory already populated. The run then
        /// skips unpacking but still re-reads and re-verifies hashes, including the component list.
        /// </summary>
        bool m_UpgradingFromPreExtractedPackage = false;

        // The resulting pkg dir will be: "[temp]/Brimstone/filename___extr_pkg"
        public const string extractedPkgDirPseudoExtension = "___extr_pkg";

        /// <summary>
        /// Key in m_FileDetails that VerifyFileHashes skips, because it does not name a file to
        /// hash.
        /// </summary>
        public const string manifestBuildTag = "BUILD";

        /// <summary>
        /// Makes sure the hidden parent directory exists. Failures are only logged, so construction
        /// never fails because of it.
        /// </summary>
        public UpgradePackageExtractor()
        {
            CreateExtractedPkgParentDir();
        }

        /// <summary>
        /// Returns true once the thread has started, not when extraction succeeds. The outcome
        /// arrives as a Complete or Failure status. A non-empty packageFilename is needed, since a
        /// null sub-directory name would make Path.Combine throw.
        /// </summary>
        public bool BeginExtraction(string packageFilename, string packageRepository, string extractedPkgParentPath)
        {
            bool retVal = false;

            if (m_ExtractThread == null || m_ExtractThread.IsAlive == false)
            {
                // For example, "Update_2.pkg" under parent P gives P\Update_2___extr_pkg, and the
                // same name always maps to the same directory.
                string extractedPkgDir = CreateExtractedPkgSubDirectoryName(packageFilename);
                m_ExtractedPkgPath = System.IO.Path.Combine(extractedPkgParentPath, extractedPkgDir);
                // A fresh map per run keeps hashes and versions from a previous package out of
                // this one.
                m_FileDetails = new Dictionary<string, FileDetailsClass>();

                m_PackageFile = System.IO.Path.Combine(packageRepository, packageFilename);
                m_PackageRepository = packageRepository;

                // A non-empty directory under the parent path counts as already extracted. The
                // archive is not unpacked again, but its contents are verified again.
                if (PackageHasBeenExtracted(m_ExtractedPkgPath) == false)
                {
                    // Clear out any other previously extracted and upgraded
                    // packages (which may have not be pruned for some reason)
                    DeleteAllExtractedPkgDirectories();

                    // Attributes are cleared first so the directory can be created. It is then
                    // re-hidden. A failure to hide it is only logged and does not stop the run.
                    FileUtils.RemoveDirectoryAttributes(m_ExtractedPkgPath, System.IO.FileAttributes.ReadOnly
                        | System.IO.FileAttributes.Hidden);

                    System.IO.Directory.CreateDirectory(m_ExtractedPkgPath);

                    bool addedAttrActualDir = FileUtils.AddDirectoryAttributes(m_ExtractedPkgPath,
                        System.IO.FileAttributes.Hidden, false);
                    if (!addedAttrActualDir)
                    {
                        EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to add directory attributes [" + m_ExtractedPkgPath + "]");
                    }

                    // Hide the package parent directory
                    bool addedAttrParentDir = FileUtils.AddDirectoryAttributes(ExtractedPkgParentPath,
                        System.IO.FileAttributes.Hidden, false);
                    if (!addedAttrParentDir)
                    {
                        EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to add directory attributes [" + ExtractedPkgParentPath + "]");
                    }

                    // Fresh run: unpack, copy, decrypt and verify.
                    m_ExtractPackage = true;
                    m_UpgradingFromPreExtractedPackage = false;
                }
                else
                {
                    // Pre-extracted run: no unpacking, copying or .enc decryption, but signatures
                    // (including component signatures) are re-read and hashes rechecked.
                    m_ExtractPackage = false;
                    m_UpgradingFromPreExtractedPackage = true;
                }

                // Every field the thread reads is assigned above, before Start, because the thread
                // takes them without locking.
                m_ExtractThread = Common.BrimstoneThread.CreateThread("Extract Package Thread", ExtractPackageThread);
                m_ExtractThread.Start();

                retVal = true;
            }
            else
            {
                // Nothing is started and false is returned, so the running extraction keeps its
                // state.
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Upgrade extraction thread currently in progress");
            }

            return retVal;
        }

        // Used when loading a preextracted upgrade package
        public bool BeginPrepInstall(string packageFile, string packageRepository, string extractedPackagePath)
        {
            bool retVal = false;

            // With both flags false, the thread skips extraction, signature reading, the
            // repository copy, .enc decryption and hash verification. It still reads version info,
            // expands the component archive if present, and re-encrypts.
            if (m_ExtractThread == null || m_ExtractThread.IsAlive == false)
            {
                // An empty path is rejected before any field changes, so a previous run's state
                // stays intact.
                if (string.IsNullOrEmpty(extractedPackagePath) == false)
                {
                    m_ExtractPackage = false;
                    m_UpgradingFromPreExtractedPackage = false;
                    m_FileDetails = new Dictionary<string, FileDetailsClass>();
                    m_ExtractedPkgPath = extractedPackagePath;
                    m_PackageFile = packageFile;
                    m_PackageRepository = packageRepository;

                    m_ExtractThread = Common.BrimstoneThread.CreateThread("Extract Package Thread", ExtractPackageThread);
                    m_ExtractThread.Start();

                    retVal = true;
                }
                else
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, "Extracted package path is null or empty");
                }
            }
            else
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Upgrade extraction thread currently in progress");
            }

            return retVal;
        }

        /// <summary>
        /// Strips directory and extension, trims surrounding spaces, then appends the
        /// pseudo-extension. For example, "C:\pkgs\ Update_2 .pkg" becomes "Update_2___extr_pkg".
        /// Null or empty input returns null.
        /// </summary>
        public static string CreateExtractedPkgSubDirectoryName(string packageFilename)
        {
            string extractedPkgDir = null;

            if (string.IsNullOrEmpty(packageFilename) == false)
            {
                extractedPkgDir = Path.GetFileNameWithoutExtension(packageFilename);
                extractedPkgDir = extractedPkgDir.Trim();

                extractedPkgDir += extractedPkgDirPseudoExtension;
            }

            return extractedPkgDir;
        }

        // Get the current extracted package filename from the sub-dir pseudo name
        public static string GetCurrentExtractedUpgradePkgFileName()
        {
            string currentPkgExtractionDirFilename = string.Empty;

            // Yields an empty string unless exactly one extraction directory exists.
            string currentPkgExtractionDir = GetCurrentExtractedUpgradePkgDir();

            if (string.IsNullOrEmpty(currentPkgExtractionDir) == false)
            {
                currentPkgExtractionDirFilename = ConvertExtractedUpgradePkgDirToFileName(currentPkgExtractionDir);
            }

            return currentPkgExtractionDirFilename;
        }

        /// <summary>
        /// Returns the full path of the only subdirectory ending in the pseudo-extension. It
        /// returns null when the parent is missing, when zero or several match (for example, two
        /// leftovers give count 2 and so null), or on an IO or access error.
        /// </summary>
        public static string GetCurrentExtractedUpgradePkgDir()
        {
            string currentPkgExtractionDir = null;

            string extractionDir = ExtractedPkgParentPath;

            try
            {
                if (Directory.Exists(extractionDir))
                {
                    string[] dirs = Directory.GetDirectories(extractionDir);
                    int count = 0;

                    foreach (string dir in dirs)
                    {
                        // Suffix match ignores case, so "X___EXTR_PKG" counts too.
                        if (dir.EndsWith(extractedPkgDirPseudoExtension, StringComparison.InvariantCultureIgnoreCase))
                        {
                            currentPkgExtractionDir = dir;
                            ++count;
                        }
                    }

                    if (count != 1)
                    {
                        currentPkgExtractionDir = null;
                    }
                }
            }
            catch (IOException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to get extracted upgrade package directory in [" + extractionDir + "] (" + ex.Message + ")");
            }
            catch (UnauthorizedAccessException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to get extracted upgrade package directory in [" + extractionDir + "] (" + ex.Message + ")");
            }

            return currentPkgExtractionDir;
        }

        // Strip off the path and extension to give the "FileName.pkg" string to be passed to UI
        public static string ConvertExtractedUpgradePkgDirToFileName(string extractedPkgDir)
        {
            string filename = string.Empty;

            if (string.IsNullOrEmpty(extractedPkgDir) == false)
            {
                // Replace changes every occurrence of the pseudo-extension, then GetFileName drops
                // the path. For example, "[temp]\...\Update_2___extr_pkg" becomes "Update_2.pkg".
                filename = extractedPkgDir.Replace(extractedPkgDirPseudoExtension, packageFileExtension);
                filename = Path.GetFileName(filename);
            }

            return filename;
        }

        /// <summary>
        /// True only when the path is non-empty, contains the parent path as a case-sensitive
        /// substring, exists, and holds at least one file directly inside it. Subdirectories alone
        /// do not count. Errors are logged and give false.
        /// </summary>
        bool PackageHasBeenExtracted(string extractedPackagePath)
        {
            bool retVal = false;

            try
            {
                if (string.IsNullOrEmpty(extractedPackagePath) == false
                    && extractedPackagePath.Contains(ExtractedPkgParentPath) == true
                    && Directory.Exists(extractedPackagePath))
                {
                    string[] files = Directory.GetFiles(extractedPackagePath);
                    int count = files.Length;

                    if (count > 0)
                    {
                        retVal = true;
                    }
                }
            }
            catch (IOException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to get extracted upgrade package info in [" + (extractedPackagePath ?? "unknown dir") + "] (" + ex.Message + ")");
            }
            catch (UnauthorizedAccessException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to get extracted upgrade package info in [" + (extractedPackagePath ?? "unknown dir") + "] (" + ex.Message + ")");
            }

            return retVal;
        }

        /// <summary>
        /// Returns true even if hiding fails, because the result of AddDirectoryAttributes is
        /// ignored. Only IO and access errors from the other calls give false.
        /// </summary>
        public static bool CreateExtractedPkgParentDir()
        {
            bool retVal = false;

            try
            {
                string extractionDir = ExtractedPkgParentPath;

                FileUtils.RemoveDirectoryAttributes(extractionDir, System.IO.FileAttributes.ReadOnly | System.IO.FileAttributes.Hidden);

                System.IO.Directory.CreateDirectory(extractionDir);

                FileUtils.AddDirectoryAttributes(extractionDir, System.IO.FileAttributes.Hidden, false);

                retVal = true;
            }
            catch (IOException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to create extracted upgrade package parent directory [" + ExtractedPkgParentPath + "] (" + ex.Message + ")");
            }
            catch (UnauthorizedAccessException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to create extracted upgrade package parent directory [" + ExtractedPkgParentPath + "] (" + ex.Message + ")");
            }

            return retVal;
        }

        // The extracted package directory is originally named:
        // [BRIMSTM PL DATA3_1.1.0.7___extr_pkg]
        // This takes no path, just a filename of type (something).pkg
        // and no path for newPackageFileName, i.e. "BackupFile.pkg"
        public bool RenameCurrentExtractedPkgDirectory(string newPackageFileName)
        {
            string currentExtractedPkgDir = string.Empty;
            bool retVal = false;

            try
            {
                if (string.IsNullOrEmpty(newPackageFileName) == false)
                {
                    // Gets "X.pkg" from the single current extraction directory and then rebuilds
                    // its path. When there is no single match, the result is empty and nothing is
                    // renamed.
                    string currentPkgExtractionDir = GetCurrentExtractedUpgradePkgFileName();

                    if (string.IsNullOrEmpty(currentPkgExtractionDir) == false)
                    {
                        currentExtractedPkgDir = CreateExtractedPkgSubDirectoryName(currentPkgExtractionDir);
                        currentExtractedPkgDir = Path.Combine(ExtractedPkgParentPath, currentExtractedPkgDir);

                        // make new name "[Brimstone/BackupFile___extr_pkg]"
                        string newExtractedPkgDir = CreateExtractedPkgSubDirectoryName(newPackageFileName);
                        newExtractedPkgDir = Path.Combine(ExtractedPkgParentPath, newExtractedPkgDir);

                        // The move is refused if the destination exists, so an existing backup is
                        // never overwritten. For example, "BackupFile.pkg" targets
                        // [parent]\BackupFile___extr_pkg.
                        if (string.IsNullOrEmpty(newExtractedPkgDir) == false
                            && Directory.Exists(newExtractedPkgDir) == false)
                        {
                            Directory.Move(
                                currentExtractedPkgDir,
                                newExtractedPkgDir);
                            retVal = true;
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to rename extracted upgrade package directory [" + (currentExtractedPkgDir ?? "unknown dir") + "] (" + ex.Message + ")");
            }
            catch (UnauthorizedAccessException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to rename extracted upgrade package directory [" + (currentExtractedPkgDir ?? "unknown dir") + "] (" + ex.Message + ")");
            }

            return retVal;
        }

        /// <summary>
        /// Removes m_ExtractedPkgPath recursively, but only when it lies under the parent path. It
        /// returns true both when the directory was deleted and when there was nothing to delete.
        /// The thread calls it after any failed step.
        /// </summary>
        public bool DeleteCurrentExtractedPkgDirectory()
        {
            bool retVal = false;

            try
            {
                if (string.IsNullOrEmpty(m_ExtractedPkgPath) == false
                    && m_ExtractedPkgPath.Contains(ExtractedPkgParentPath) == true
                    && Directory.Exists(m_ExtractedPkgPath))
                {
                    FileUtils.RemoveDirectoryAttributes(m_ExtractedPkgPath, System.IO.FileAttributes.ReadOnly
                        | System.IO.FileAttributes.Hidden);

                    Directory.Delete(m_ExtractedPkgPath, true);
                }

                retVal = true;
            }
            catch (IOException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to delete extracted upgrade files in [" + m_ExtractedPkgPath + "] (" + ex.Message + ")");
            }
            catch (UnauthorizedAccessException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to delete extracted upgrade files in [" + m_ExtractedPkgPath + "] (" + ex.Message + ")");
            }

            return retVal;
        }

        // For UI input, we just intake the filename rather than the full path
        public bool DeleteExtractedPkgDirectory(string packageFileName)
        {
            string currentExtractedPkgDir = string.Empty;
            bool retVal = false;

            try
            {
                // Expects a bare package file name such as "Update_2.pkg", which maps to
                // [parent]\Update_2___extr_pkg. A missing directory still returns true.
                currentExtractedPkgDir = CreateExtractedPkgSubDirectoryName(packageFileName);
                currentExtractedPkgDir = Path.Combine(ExtractedPkgParentPath, currentExtractedPkgDir);

                if (string.IsNullOrEmpty(currentExtractedPkgDir) == false
                    && Directory.Exists(currentExtractedPkgDir))
                {
                    FileUtils.RemoveDirectoryAttributes(currentExtractedPkgDir, System.IO.FileAttributes.ReadOnly
                        | System.IO.FileAttributes.Hidden);

                    Directory.Delete(currentExtractedPkgDir, true);
                }

                retVal = true;

            }
            catch (IOException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to delete extracted upgrade files in [" + currentExtractedPkgDir + "] (" + ex.Message + ")");
            }
            catch (UnauthorizedAccessException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to delete extracted upgrade files in [" + currentExtractedPkgDir + "] (" + ex.Message + ")");
            }

            return retVal;
        }

        /// <summary>
        /// Removes every subdirectory of the parent, whatever its name. That includes directories
        /// without the pseudo-extension.
        /// </summary>
        public bool DeleteAllExtractedPkgDirectories()
        {
            return DeleteAllExtractedPkgDirectoriesExcept(null);
        }

        /// <summary>
        /// dirToKeep is compared with the full paths from GetDirectories, ignoring case, so it must
        /// be a full path. A null or empty value keeps nothing. If one deletion throws, the loop
        /// stops there, earlier deletions stay done, and false is returned.
        /// </summary>
        public bool DeleteAllExtractedPkgDirectoriesExcept(string dirToKeep)
        {
            bool retVal = false;

            string extractionDir = ExtractedPkgParentPath;

            try
            {
                if (string.IsNullOrEmpty(extractionDir) == false
                    && Directory.Exists(extractionDir))
                {
                    string[] dirs = Directory.GetDirectories(extractionDir);

                    foreach (string dir in dirs)
                    {
                        if (string.IsNullOrEmpty(
                                dirToKeep) == true ||
                            dir.Equals(
                                dirToKeep, System.StringComparison.InvariantCultureIgnoreCase) == false)
                        {
                        FileUtils.RemoveDirectoryAttributes(dir, System.IO.FileAttributes.ReadOnly
                            | System.IO.FileAttributes.Hidden);

                        Directory.Delete(dir, true);
                    }
                }
                }

                retVal = true;
            }
            catch (IOException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to delete all extracted upgrade package directories in [" + extractionDir + "] (" + ex.Message + ")");
            }
            catch (UnauthorizedAccessException ex)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to delete all extracted upgrade package directories in [" + extractionDir + "] (" + ex.Message + ")");
            }

            return retVal;
        }

        void ExtractPackageThread()
        {
            // All helper paths hang off m_ExtractedPkgPath, which the Begin call set before
            // starting this thread.
            string signatureFile = System.IO.Path.Combine(m_ExtractedPkgPath, m_SignatureFileName);
            string encryptedSignatureFile = System.IO.Path.Combine(m_ExtractedPkgPath, m_EncryptedSignatureFileName);

            string versionInfoFile = System.IO.Path.Combine(m_ExtractedPkgPath, m_VersionInfoFileName);
            string encryptedVersinoInfoFile = System.IO.Path.Combine(m_ExtractedPkgPath, m_EncryptedVersionInfoFileName);

            bool passedAllSteps = true;

            // Skip pkg extraction if upgrading from a pre-extracted package
            if (passedAllSteps == true && m_ExtractPackage == true)
            {
                // On failure, ExtractPackage has already raised a Failure status.
                passedAllSteps = ExtractPackage(ExtractState.Extracting, m_PackageFile, m_ExtractedPkgPath);
            }

            //
            // Get a list of all the files in the Signatures.sha1 file
            //

            // Only need to decrypt/read/hash the pkg data if:
            // a. It's a new upgrade and not one prepped via "Pre-install Upgrade" feature
            // b. The CS UI app is upgrading FROM a package prepped via the "Pre-install Upgrade" feature
            //    and we need to verify the data one more time
            if (passedAllSteps == true &&
                (m_ExtractPackage == true
                || m_UpgradingFromPreExtractedPackage == true))
            {
                // We always at least try to verify the system package hash file if the actual file (not the dir) exists
                if (m_UpgradingFromPreExtractedPackage == true)
                {
                    // Reported here because a pre-extracted run has no extraction phase. Verifying
                    // at 0 maps to an overall 60.
                    UpdateStatus(ExtractState.Verifying, 0, MessageTable.ErrorCode.Ok);
                }

                // A directory kept from an earlier run holds only the encrypted list, because the
                // plain file is deleted after encryption. That list is restored before reading.
                if (File.Exists(encryptedSignatureFile))
                {
                    passedAllSteps = DecryptFile(encryptedSignatureFile, signatureFile);
                }

                if (passedAllSteps == true)
                {
                    passedAllSteps = ReadSignaturesFile(signatureFile);
                }
            }

            //
            // Get a list of all the files in the components.sha1 file
            //

            if (passedAllSteps == true)
            {
                // The component list is decrypted to "Components.sha1" (via ChangeExtension) and
                // merged into the same map, overwriting ProvidedHash for any duplicate name. The
                // plain copy is deleted whether or not reading succeeded.
                if (m_UpgradingFromPreExtractedPackage == true)
                {
                    string encryptedComponentSignatureFile = System.IO.Path.Combine(
                        m_ExtractedPkgPath, m_EncryptedComponentSignatureFileName);
                    string componentSignatureFile = System.IO.Path.ChangeExtension(
                        encryptedComponentSignatureFile, "sha1");

                    if (File.Exists(encryptedComponentSignatureFile))
                    {
                        passedAllSteps = DecryptFile(encryptedComponentSignatureFile, componentSignatureFile);

                        if (passedAllSteps == true)
                        {
                            passedAllSteps = ReadSignaturesFile(componentSignatureFile);
                        }

                        File.Delete(componentSignatureFile);
                    }
                }
            }

            //
            // Encrypt the signatures file in foreground
            //

            if (passedAllSteps == true)
            {
                // The plain list is encrypted only if no encrypted copy exists, then deleted once
                // encryption succeeds or was unneeded. An encryption failure raises Failure but
                // does not clear passedAllSteps.
                bool success = true;

                if (File.Exists(encryptedSignatureFile) == false)
                {
                    success = EncryptFile(signatureFile, encryptedSignatureFile);
                }

                if (success == true)
                {
                    DeleteFile(signatureFile);
                }
            }

            //
            // Read the Version.info file.  Has to happen after signature file decryption to support upgrade -> cs -> preinstall case
            //

            if (passedAllSteps == true)
            {
                // Fills in the Version of each record. Names not yet in the map get new records
                // without a ProvidedHash.
                if (File.Exists(encryptedVersinoInfoFile))
                {
                    passedAllSteps = DecryptFile(encryptedVersinoInfoFile, versionInfoFile);
                }

                if (passedAllSteps == true)
                {
                    passedAllSteps = ReadVersionInfoFile(versionInfoFile);
                }
            }

            //
            // Copy the file to the repository
            //

            // Only copy the upgrade package to local repository the first time the upgrade is loaded
            if (passedAllSteps == true && m_ExtractPackage == true)
            {
                // The return value is ignored, so a failed or skipped copy never stops the run.
                CopyPackage(m_PackageFile, m_PackageRepository);
            }

            //
            // Decrypt files
            //

            if (passedAllSteps == true && m_ExtractPackage == true)
            {
                // Restores the plain files before hashing, because the signature list names plain
                // files.
                passedAllSteps = DecryptFiles(m_ExtractedPkgPath);
            }

            //
            // Hash the files
            //

            // Only need to hash the pkg data if:
            // a. It's a new upgrade and not one prepped via "Pre-install Upgrade" feature
            // b. The CS UI app is upgrading FROM a package prepped via the "Pre-install Upgrade" feature
            //    and we need to verify the data one more time
            if (passedAllSteps == true &&
                (m_ExtractPackage == true
                || m_UpgradingFromPreExtractedPackage == true))
            {
                // Stops at the first mismatch or unreadable file.
                passedAllSteps = VerifyFileHashes(m_ExtractedPkgPath);
            }

            //
            // Extract the component archive as the last step in packager extraction
            //

            if (passedAllSteps == true)
            {
                // Splitting "Components.fl" on '.' gives "Components", so the archive is an
                // extension-less file in the extraction directory. It expands into that same
                // directory, and same-named files are overwritten.
                string componentArchive = System.IO.Path.Combine(m_ExtractedPkgPath, m_EncryptedComponentSignatureFileName.Split(new char[] { '.' })[0]);
                if (File.Exists(componentArchive))
                {
                    passedAllSteps = ExtractPackage(ExtractState.Expanding, componentArchive, m_ExtractedPkgPath);
                }
            }

            //
            // Copy the version info file, then encrypt it to [m_ExtractedPkgPath]/tpc_vers.fl
            // The file is processed again as during component package expansion it may have been over-written by [component]/VersionInfo file
            // and no longer contain the correct System.[name].Version
            //

            if (passedAllSteps == true)
            {
                // Runs after expansion so that the copy and the encrypted form hold the
                // VersionInfo as it stands once the component archive has been expanded.
                CopyVersionInfoFile(System.IO.Path.Combine(m_ExtractedPkgPath, m_VersionInfoFileName));

                bool success = true;

                if (File.Exists(encryptedVersinoInfoFile) == false)
                {
                    success = EncryptFile(versionInfoFile, encryptedVersinoInfoFile);
                }

                if (success == true)
                {
                    DeleteFile(versionInfoFile);
                }

                // Complete is not scaled by UpdateStatus, so 100 is passed through as is.
                UpdateStatus(ExtractState.Complete, 100, MessageTable.ErrorCode.Ok);
            }
            else
            {
                // Each step that clears passedAllSteps has already raised Failure. This only
                // removes the directory, including a previously extracted one.
                DeleteCurrentExtractedPkgDirectory();
            }
        }

        /// <summary>
        /// Maps a phase's 0–100 progress into a 20-point band. Extracting covers 0–20, Copying
        /// 20–40, Decrypting 40–60, Verifying 60–80 and Expanding 80–100. For example, Decrypting
        /// at 50 gives 50×0.2+40 = 50. Other states pass unchanged. Nothing is computed when there
        /// are no subscribers.
        /// </summary>
        void UpdateStatus(ExtractState state, byte progress, MessageTable.ErrorCode errorCode)
        {
            if (OnExtractStatus != null)
            {
                double tempProgress = progress;

                switch (state)
                {
                    case ExtractState.Extracting:
                        tempProgress = (tempProgress * .20);
                        break;
                    case ExtractState.Copying:
                        tempProgress = ((tempProgress * .20) + 20);
                        break;
                    case ExtractState.Decrypting:
                        tempProgress = ((tempProgress * .20) + 40);
                        break;
                    case ExtractState.Verifying:
                        tempProgress = ((tempProgress * .20) + 60);
                        break;
                    case ExtractState.Expanding:
                        tempProgress = ((tempProgress * .20) + 80);
                        break;
                    case ExtractState.Complete:
                    case ExtractState.Failure:
                    case ExtractState.Incomplete:
                    default:
                        break;
                }

                // Clamping keeps Convert.ToByte in range. Convert.ToByte rounds to nearest, so
                // Copying at 33 gives 26.6, which becomes 27.
                if (tempProgress > 100)
                {
                    tempProgress = 100;
                }

                OnExtractStatus(this, state, Convert.ToByte(tempProgress), errorCode);
            }
        }

        /// <summary>
        /// phase lets the same method report the main archive as Extracting and the component
        /// archive as Expanding. Exception types other than those caught here propagate out to the
        /// thread.
        /// </summary>
        bool ExtractPackage(ExtractState phase, string package, string path)
        {
            bool retVal = true;
            UpdateStatus(phase, 0, MessageTable.ErrorCode.Ok);

            try
            {
                using (SevenZipExtractor decoder = new SevenZipExtractor(package))
                {
                    // The library reports PercentDone when each file starts, so progress advances
                    // per file rather than per byte.
                    decoder.FileExtractionStarted += ((s, e) => UpdateStatus(phase, e.PercentDone, MessageTable.ErrorCode.Ok));
                    decoder.ExtractArchive(path);
                }
            }
            catch (FileLoadException ex)
            {
                retVal = false;
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Upgrade extraction failure [" + ex.Message + "]");
                UpdateStatus(ExtractState.Failure, 0, MessageTable.ErrorCode.UpgradeFileExtractionError);
            }
            catch (SevenZipException ex)
            {
                retVal = false;
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Upgrade extraction failure [" + ex.Message + "]");
                UpdateStatus(ExtractState.Failure, 0, MessageTable.ErrorCode.UpgradeFileExtractionError);
            }
            catch (ArgumentException ex)
            {
                retVal = false;
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Upgrade extraction failure [" + ex.Message + "]");
                UpdateStatus(ExtractState.Failure, 0, MessageTable.ErrorCode.UpgradeFileExtractionError);
            }
            catch (FileNotFoundException ex)
            {
                retVal = false;
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Upgrade extraction failure [" + ex.Message + "]");
                UpdateStatus(ExtractState.Failure, 0, MessageTable.ErrorCode.UpgradeFileExtractionError);
            }
            catch (DirectoryNotFoundException ex)
            {
                retVal = false;
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Upgrade extraction failure [" + ex.Message + "]");
                UpdateStatus(ExtractState.Failure, 0, MessageTable.ErrorCode.UpgradeFileExtractionError);
            }
            catch (IOException ex)
            {
                retVal = false;
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Upgrade extraction failure [" + ex.Message + "]");
                UpdateStatus(ExtractState.Failure, 0, MessageTable.ErrorCode.UpgradeFileExtractionError);
            }

            return retVal;
        }


        /// <summary>
        /// Turns both encrypted helper files back into plain files in m_ExtractedPkgPath. The
        /// version file is tried only if the signature file decrypted.
        /// </summary>
        public bool DecryptPkgFilesToHide()
        {
            string signatureFile = System.IO.Path.Combine(m_ExtractedPkgPath, m_SignatureFileName);
            string encryptedSignatureFile = System.IO.Path.Combine(m_ExtractedPkgPath, m_EncryptedSignatureFileName);

            string versionInfoFile = System.IO.Path.Combine(m_ExtractedPkgPath, m_VersionInfoFileName);
            string encryptedVersinoInfoFile = System.IO.Path.Combine(m_ExtractedPkgPath, m_EncryptedVersionInfoFileName);

            bool passedAllSteps = true;
            passedAllSteps = DecryptFile(encryptedSignatureFile, signatureFile);

            if (passedAllSteps == true)
            {
                passedAllSteps = DecryptFile(encryptedVersinoInfoFile, versionInfoFile);
            }

            return passedAllSteps;
        }

        //
        // Decrypt/Encrypt file wrapper functions
        //

        bool DecryptFile(string inFileFullPath, string outFileFullPath)
        {
            bool retVal = false;
            // Failures are logged and reported as Failure here, so callers only test the bool.
            retVal = TDESFile.DecryptData(inFileFullPath, outFileFullPath);

            if (retVal == false)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to decrypt file (" + inFileFullPath + ")");
                UpdateStatus(ExtractState.Failure, 0, MessageTable.ErrorCode.UpgradeFileExtractionError);
            }

            return retVal;
        }

        bool EncryptFile(string inFileFullPath, string outFileFullPath)
        {
            bool retVal = false;
            // Same contract as DecryptFile: on failure, it logs and raises Failure before
            // returning false.
            retVal = TDESFile.EncryptData(inFileFullPath, outFileFullPath);

            if (retVal == false)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to encrypt file (" + inFileFullPath + ")");
                UpdateStatus(ExtractState.Failure, 0, MessageTable.ErrorCode.UpgradeFileExtractionError);
            }

            return retVal;
        }

        /// <summary>
        /// An empty path returns false without logging. Exceptions are logged and give false.
        /// File.Delete does not throw for a missing file, so a missing file counts as success.
        /// </summary>
        bool DeleteFile(string fileToDeleteFullPath)
        {
            bool success = false;

            if (string.IsNullOrEmpty(fileToDeleteFullPath) == false)
            {
                string message = "Upgrade failed to delete file (" + fileToDeleteFullPath + ") ";

                try
                {
                    File.Delete(fileToDeleteFullPath);
                    success = true;
                }
                catch (ArgumentNullException ex)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, message + "[" + ex.Message + "]");
                }
                catch (ArgumentException ex)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, message + "[" + ex.Message + "]");
                }
                catch (DirectoryNotFoundException ex)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, message + "[" + ex.Message + "]");
                }
                catch (PathTooLongException ex)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, message + "[" + ex.Message + "]");
                }
                catch (IOException ex)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, message + "[" + ex.Message + "]");
                }
                catch (NotSupportedException ex)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, message + "[" + ex.Message + "]");
                }
                catch (UnauthorizedAccessException ex)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, message + "[" + ex.Message + "]");
                }
            }

            return success;
        }

        bool CopyPackage(string package, string packageRepository)
        {
            bool success = false;

            // Copying at 0 is reported even when the conditions below skip the copy.
            UpdateStatus(ExtractState.Copying, 0, MessageTable.ErrorCode.Ok);

            if (string.IsNullOrEmpty(packageRepository) == false
                && Path.IsPathRooted(package) == true
                && package.IndexOf(packageRepository, StringComparison.Ordinal) != 0)
            {
                // Each listed exception is collected into ex and logged once. Success stays false.
                Exception ex = null;

                try
                {
                    string repoPkgPath = Path.Combine(packageRepository, Path.GetFileName(package));
                    OSInfo.CopyFileEx(package, repoPkgPath, CopyProgressCallback);
                    success = true;
                }
                catch (System.Security.SecurityException caughtex) { ex = caughtex; }
                catch (ArgumentNullException caughtex) { ex = caughtex; }
                catch (DirectoryNotFoundException caughtex) { ex = caughtex; }
                catch (UnauthorizedAccessException caughtex) { ex = caughtex; }
                catch (PathTooLongException caughtex) { ex = caughtex; }
                catch (NotSupportedException caughtex) { ex = caughtex; }
                catch (ArgumentException caughtex) { ex = caughtex; }
                catch (IOException caughtex) { ex = caughtex; }

                if (ex != null)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, "Failed to copy upgrade file.  " + ex.Message);
                }
            }

            return success;
        }

        /// <summary>
        /// Called by the file copy with running byte counts. It always answers continue, so
        /// progress reporting never cancels the copy.
        /// </summary>
        OSInfo.CopyProgressResult CopyProgressCallback(
            long total,
            long transferred,
            long streamSize,
            long StreamByteTrans,
            int dwStreamNumber,
            OSInfo.CopyProgressCallbackReason reason,
            IntPtr hSourceFile,
            IntPtr hDestinationFile,
            IntPtr lpData)
        {
            // Integer percentage. For example, 6,000,000 of 8,000,000 bytes gives 75, which
            // UpdateStatus reports as 75×0.2+20 = 35.
            long progress = transferred * 100 / total;
            UpdateStatus(ExtractState.Copying, (byte)progress, MessageTable.ErrorCode.Ok);

            return OSInfo.CopyProgressResult.PROGRESS_CONTINUE;
        }

        /// <summary>
        /// Decrypts each top-level *.enc file to the same name minus ".enc" (for example
        /// "a.dll.enc" becomes "a.dll"), leaving the .enc files in place. The first failure stops
        /// the loop. With no files, it returns true at once.
        /// </summary>
        bool DecryptFiles(string path)
        {
            bool success = true;

            UpdateStatus(ExtractState.Decrypting, 0, MessageTable.ErrorCode.Ok);

            DirectoryInfo info = new DirectoryInfo(path);
            FileInfo[] fileInfo = info.GetFiles("*.enc");

            for (int i = 0; i < fileInfo.Length; ++i)
            {
                // Computed before the file is processed. With 4 files, the reports are 0, 25, 50
                // and 75, and the phase never reports its own 100.
                int progress = (i * 100) / fileInfo.Length;

                if (TDESFile.DecryptData(Path.Combine(path, fileInfo[i].Name), Path.Combine(path, fileInfo[i].Name.Replace(".enc", ""))) == false)
                {
                    success = false;
                    UpdateStatus(ExtractState.Failure, 0, MessageTable.ErrorCode.UpgradeFileExtractionError);
                    break;
                }

                UpdateStatus(ExtractState.Decrypting, Convert.ToByte(progress), MessageTable.ErrorCode.Ok);
            }

            return success;
        }

        /// <summary>
        /// Each line is trimmed and split on '='. Only lines with exactly one '=' are used, so
        /// "a=b=c" is logged as bad. Empty lines are skipped, but a whitespace-only line is logged.
        /// Keys are case-sensitive, and text around '=' is not trimmed.
        /// </summary>
        bool ReadSignaturesFile(string signatureFile)
        {
            bool success = true;

            try
            {
                using (StreamReader sr = new StreamReader(signatureFile))
                {
                    while (sr.EndOfStream == false)
                    {
                        string line = sr.ReadLine();
                        string[] contents = line.Trim().Split(new char[] { '=' });
                        if (contents.Length == 2)
                        {
                            // A name already present, for example from a second signature list,
                            // gets its ProvidedHash replaced instead of causing a duplicate-key
                            // error.
                            if (m_FileDetails.ContainsKey(contents[0]))
                            {
                                m_FileDetails[contents[0]].ProvidedHash = contents[1];
                            }
                            else
                            {
                                FileDetailsClass fileInfo = new FileDetailsClass();
                                fileInfo.ProvidedHash = contents[1];
                                m_FileDetails.Add(contents[0], fileInfo);
                            }
                        }
                        else if (string.IsNullOrEmpty(line) == false)
                        {
                            EngineeringLog.LogEvent(LogManager.Severity.Notice, "Bad line found in upgrade signature file [" + line + "]");
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                success = false;
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Unable to open upgrade signature file (" + signatureFile + ") [" + ex.Message + "]");
                UpdateStatus(ExtractState.Failure, 0, MessageTable.ErrorCode.UpgradeFileExtractionError);
            }

            return success;
        }

        /// <summary>
        /// Any existing copy is deleted first so File.Copy can write to the destination. Errors are
        /// only logged, so the run still completes.
        /// </summary>
        void CopyVersionInfoFile(string versionInfo)
        {
            if (File.Exists(versionInfo))
            {
                try
                {
                    if (File.Exists(m_VersionInfoFileCopy))
                    {
                        File.Delete(m_VersionInfoFileCopy);
                    }

                    File.Copy(versionInfo, m_VersionInfoFileCopy);
                }
                catch (IOException ex)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error,
                        "Could not copy [" + versionInfo + "] to [" + m_VersionInfoFileCopy + "] (" + ex.Message + ")");
                }
                catch (UnauthorizedAccessException ex)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error,
                        "Could not copy [" + versionInfo + "] to [" + m_VersionInfoFileCopy + "] (" + ex.Message + ")");
                }
                return;
            }

            EngineeringLog.LogEvent(LogManager.Severity.Error,
                "Could not copy [" + versionInfo + "] to [" + m_VersionInfoFileCopy + "] File does not exist ...");
        }

        /// <summary>
        /// Same "name=value" parsing as ReadSignaturesFile, but it fills Version. The
        /// "[VersionInfo]" header is accepted silently, and other bad lines are logged at Error
        /// rather than Notice. An open failure clears the run.
        /// </summary>
        bool ReadVersionInfoFile(string versionInfo)
        {
            bool success = true;

            try
            {
                using (StreamReader sr = new StreamReader(versionInfo))
                {
                    while (sr.EndOfStream == false)
                    {
                        string line = sr.ReadLine();
                        string[] contents = line.Trim().Split(new char[] { '=' });
                        if (contents.Length == 2)
                        {
                            if (m_FileDetails.ContainsKey(contents[0]))
                            {
                                m_FileDetails[contents[0]].Version = contents[1];
                            }
                            else
                            {
                                FileDetailsClass fileInfo = new FileDetailsClass();
                                fileInfo.Version = contents[1];
                                m_FileDetails.Add(contents[0], fileInfo);
                            }
                        }
                        else if (string.IsNullOrEmpty(line) == false &&
                            string.Equals(line, m_VersionInfo) == false)
                        {
                            EngineeringLog.LogEvent(LogManager.Severity.Error, "Bad line found in upgrade version info file [" + line + "]");
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                success = false;
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Unable to open upgrade version info file (" + versionInfo + ") [" + ex.Message + "]");
                UpdateStatus(ExtractState.Failure, 0, MessageTable.ErrorCode.UpgradeFileExtractionError);
            }

            return success;
        }

        /// <summary>
        /// Hashes every listed file except the BUILD entry, relative to path. The result is
        /// compared with ProvidedHash as exact, case-sensitive strings, so a record that only has a
        /// Version fails. Records after the first mismatch keep PassVerify false and no
        /// ProcessedHash.
        /// </summary>
        bool VerifyFileHashes(string path)
        {
            bool success = true;

            UpdateStatus(ExtractState.Verifying, 0, MessageTable.ErrorCode.Ok);

            int loop = 0;
            try
            {
                foreach(KeyValuePair<string, FileDetailsClass> kvp in m_FileDetails)
                {
                    if (kvp.Key != manifestBuildTag)
                    {
                        // The divisor is the full Count, including a BUILD entry. For example,
                        // five records with BUILD give 0, 20, 40 and 60, which are reported
                        // overall as 60, 64, 68 and 72.
                        byte progress = Convert.ToByte((loop * 100) / m_FileDetails.Count);
                        ++loop;

                        string hash = SHA1File.SHA1HashFile(Path.Combine(path, kvp.Key).ToString());
                        kvp.Value.ProcessedHash = hash;
                        kvp.Value.PassVerify = true;

                        if (hash != kvp.Value.ProvidedHash)
                        {
                            kvp.Value.PassVerify = false;
                            success = false;
                            EngineeringLog.LogEvent(LogManager.Severity.Error, "Upgrade file hash does not match (" + kvp.Key + ") [" + hash + " != " + kvp.Value.ProvidedHash + "]");
                            UpdateStatus(ExtractState.Failure, 0, MessageTable.ErrorCode.UpgradeFileExtractionError);
                            break;
                        }
                        else
                        {
                            UpdateStatus(ExtractState.Verifying, progress, MessageTable.ErrorCode.Ok);
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                success = false;
                EngineeringLog.LogEvent(LogManager.Severity.Error, "Unable to open upgrade file for hashing [" + ex.Message + "]");
                UpdateStatus(ExtractState.Failure, 0, MessageTable.ErrorCode.UpgradeFileExtractionError);
            }

            return success;

        }
    }
}
