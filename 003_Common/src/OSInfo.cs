using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using Microsoft.Win32;
using Common.Logging;

namespace Common
{
    /// <summary>
    /// Facts about the machine and its file system, and the crash data written on a fault.
    /// </summary>
    public static class OSInfo
    {
        /// <summary>
        /// Windows disks address 512-byte sectors; the size is not readable through managed calls.
        /// </summary>
        private const long SectorSize = 512;

        private const int CopyBufferSize = 65536;

        public enum CopyProgressResult : uint
        {
            PROGRESS_CONTINUE = 0,
            PROGRESS_CANCEL = 1,
            PROGRESS_STOP = 2,
            PROGRESS_QUIET = 3,
        }

        public enum CopyProgressCallbackReason : uint
        {
            CALLBACK_CHUNK_FINISHED = 0,
            CALLBACK_STREAM_SWITCH = 1,
        }

        public delegate CopyProgressResult CopyProgressRoutine(
            long TotalFileSize,
            long TotalBytesTransferred,
            long StreamSize,
            long StreamBytesTransferred,
            int dwStreamNumber,
            CopyProgressCallbackReason dwCallbackReason,
            IntPtr hSourceFile,
            IntPtr hDestinationFile,
            IntPtr lpData);

        /// <summary>
        /// The filter text of the console log writer, from the application settings.
        /// </summary>
        public static string ConsoleWriterFilter
        {
            get { return ConfigurationManager.AppSettings["ConsoleWriterFilter"]; }
        }

        /// <summary>
        /// True when the application settings turn crash logging on ("LogCrashData").
        /// </summary>
        public static bool LogCrashData
        {
            get
            {
                bool enabled;
                return Boolean.TryParse(ConfigurationManager.AppSettings["LogCrashData"], out enabled) && enabled;
            }
        }

        public static string LogsPath
        {
            get { return LogFolder.BasePath; }
        }

        /// <summary>
        /// Returns basePath\subFolder, creating the folder when it does not exist.
        /// </summary>
        public static string GetFolderPath(string basePath, string subFolder)
        {
            string path = Path.Combine(basePath, subFolder);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// XP Embedded names itself in the product suite of the registry.
        /// </summary>
        public static bool IsXPEmbedded()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\ProductOptions"))
                {
                    string[] suites = key == null ? null : key.GetValue("ProductSuite") as string[];
                    return suites != null && Array.IndexOf(suites, "EmbeddedNT") >= 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sizes of the drive that holds the given path ("c:"); where no drive has that name, of the
        /// drive that holds the application.
        /// </summary>
        public static void GetHardDriveInfo(string drive, out long totalSpace, out long bytesPerSector,
                                            out long totalFreeSpace, out long freeSpaceAvailable)
        {
            DriveInfo info;
            try
            {
                info = new DriveInfo(drive);
                if (!info.IsReady)
                {
                    throw new IOException(drive);
                }
            }
            catch (Exception)
            {
                info = new DriveInfo(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory));
            }
            totalSpace = info.TotalSize;
            totalFreeSpace = info.TotalFreeSpace;
            freeSpaceAvailable = info.AvailableFreeSpace;
            bytesPerSector = SectorSize;
        }

        /// <summary>
        /// Copies source to destination, overwriting it, and reports each chunk to the callback;
        /// any answer other than PROGRESS_CONTINUE stops the copy and gives false.
        /// </summary>
        public static bool CopyFileEx(string source, string destination, CopyProgressRoutine callback)
        {
            using (FileStream input = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (FileStream output = new FileStream(destination, FileMode.Create, FileAccess.Write))
            {
                byte[] buffer = new byte[CopyBufferSize];
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, read);
                    if (callback != null
                        && callback(input.Length, output.Position, input.Length, output.Position, 1,
                                    CopyProgressCallbackReason.CALLBACK_CHUNK_FINISHED, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero)
                           != CopyProgressResult.PROGRESS_CONTINUE)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the exception into a new crash folder under logsPath\Crash and returns that folder.
        /// </summary>
        public static string HandleUnhandledException(Exception ex, string source, string logsPath, bool crashFolderExists)
        {
            string folder = Path.Combine(GetFolderPath(logsPath, "Crash"),
                source + "_" + DateTime.UtcNow.ToString("yyyyMMdd_HHmmss_fff", CultureInfo.InvariantCulture));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "exception.txt"),
                DateTime.UtcNow.ToString("u", CultureInfo.InvariantCulture) + " " + source + Environment.NewLine + ex);
            return folder;
        }

        /// <summary>
        /// Packs the crash folder into folder.zip beside it and removes the folder.
        /// </summary>
        public static void CompressCrashFolder(string folder)
        {
            string zip = folder.TrimEnd(Path.DirectorySeparatorChar) + ".zip";
            File.Delete(zip);
            ZipFile.CreateFromDirectory(folder, zip);
            Directory.Delete(folder, true);
        }
    }
}
