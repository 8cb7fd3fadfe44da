// Stand-in for SevenZipSharp's SevenZipExtractor (in-memory LZMA, and 7z archives read into a folder), handing on to SharpCompress.
using System;
using System.Collections.Generic;
using System.IO;
using SharpCompress.Archives.SevenZip;
using SharpCompress.Common;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
    /// <summary>
    /// Reads back what SevenZipCompressor.CompressBytes wrote, and extracts 7z archive files.
    /// </summary>
    public class SevenZipExtractor : IDisposable
    {
        /// <summary>
        /// Does nothing in this stub, since ExtractArchive opens and closes the archive on each
        /// call; SevenZipSharp's extractor keeps its archive open and releases it when disposed.
        /// </summary>
        private const int cPropertiesSize = 5;
        private const int cHeaderSize = cPropertiesSize + 8;

        private readonly string m_ArchiveFileName;

        /// <summary>
        /// Raised before each file is written, with the share of files already extracted.
        /// </summary>
        public event EventHandler<FileInfoEventArgs> FileExtractionStarted;

        public SevenZipExtractor(string archiveFullName)
        {
            m_ArchiveFileName = archiveFullName;
        }

        /// <summary>
        /// Writes every file of the archive under directory, keeping the archive's folders and
        /// overwriting files already there.
        /// </summary>
        public void ExtractArchive(string directory)
        {
            try
            {
                using (SevenZipArchive archive = SevenZipArchive.Open(m_ArchiveFileName, null))
                {
                    List<SevenZipArchiveEntry> files = new List<SevenZipArchiveEntry>();
                    foreach (SevenZipArchiveEntry entry in archive.Entries)
                    {
                        if (!entry.IsDirectory)
                        {
                            files.Add(entry);
                        }
                    }
                    for (int i = 0; i < files.Count; i++)
                    {
                        if (FileExtractionStarted != null)
                        {
                            FileExtractionStarted(this, new FileInfoEventArgs((byte)(i * 100 / files.Count)));
                        }
                        string target = Path.Combine(directory, files[i].Key.Replace('\\', '/'));
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        using (Stream input = files[i].OpenEntryStream())
                        using (FileStream output = new FileStream(target, FileMode.Create, FileAccess.Write))
                        {
                            input.CopyTo(output);
                        }
                    }
                }
            }
            catch (SharpCompressException ex)
            {
                throw new SevenZipException(ex.Message, ex);
            }
            catch (InvalidOperationException ex)
            {
                throw new SevenZipException(ex.Message, ex);
            }
        }

        public void Dispose()
        {
        }

        public static byte[] ExtractBytes(byte[] data)
        {
            if ((data == null) || (data.Length < cHeaderSize))
            {
                throw new ArgumentException("Not an LZMA stream", "data");
            }
            byte[] properties = new byte[cPropertiesSize];
            Array.Copy(data, properties, cPropertiesSize);
            long size = BitConverter.ToInt64(data, cPropertiesSize);
            if ((size < 0) || (size > int.MaxValue))
            {
                throw new ArgumentException("Bad LZMA stream size " + size, "data");
            }
            byte[] result = new byte[size];
            using (MemoryStream input = new MemoryStream(data, cHeaderSize, data.Length - cHeaderSize))
            using (LzmaStream lzma = new LzmaStream(properties, input, data.Length - cHeaderSize, size))
            {
                int done = 0;
                while (done < size)
                {
                    int read = lzma.Read(result, done, (int)size - done);
                    if (read == 0)
                    {
                        throw new ArgumentException("LZMA stream ends early", "data");
                    }
                    done += read;
                }
            }
            return result;
        }
    }
}
