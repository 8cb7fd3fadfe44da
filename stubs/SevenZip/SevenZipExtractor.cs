// Stand-in for SevenZipSharp's SevenZipExtractor (in-memory LZMA only), handing on to SharpCompress.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
    /// <summary>
    /// Reads back what SevenZipCompressor.CompressBytes wrote.
    /// </summary>
    public class SevenZipExtractor
    {
        private const int cPropertiesSize = 5;
        private const int cHeaderSize = cPropertiesSize + 8;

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
