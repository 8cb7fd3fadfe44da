// Stand-in for SevenZipSharp's SevenZipException and FileInfoEventArgs.
using System;

namespace SevenZip
{
    /// <summary>
    /// An archive could not be read.
    /// </summary>
    public class SevenZipException : Exception
    {
        public SevenZipException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class FileInfoEventArgs : EventArgs
    {
        public FileInfoEventArgs(byte percentDone)
        {
            PercentDone = percentDone;
        }

        /// <summary>
        /// Share of the archive's files done, 0 to 100.
        /// </summary>
        public byte PercentDone { get; private set; }
    }
}
