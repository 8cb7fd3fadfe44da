// Stand-in for SevenZipSharp's SevenZipCompressor (in-memory LZMA only), handing on to SharpCompress.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
    /// <summary>
    /// Compresses byte arrays to an LZMA stream laid out as SevenZipSharp's CompressBytes writes it:
    /// the 5 coder property bytes, the uncompressed size (Int64, little-endian), then the data.
    /// </summary>
    public class SevenZipCompressor
    {
        private static int s_LzmaDictionarySize = 1 << 22;

        /// <summary>
        /// Dictionary size used by CompressBytes; shared by every caller.
        /// </summary>
        public static int LzmaDictionarySize
        {
            get { return s_LzmaDictionarySize; }
            set { s_LzmaDictionarySize = value; }
        }

        public static byte[] CompressBytes(byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (MemoryStream packed = new MemoryStream())
                {
                    byte[] properties;
                    using (LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(false, s_LzmaDictionarySize, 32), false, packed))
                    {
                        properties = lzma.Properties;
                        lzma.Write(data, 0, data.Length);
                    }
                    output.Write(properties, 0, properties.Length);
                    output.Write(BitConverter.GetBytes((long)data.Length), 0, 8);
                    byte[] body = packed.ToArray();
                    output.Write(body, 0, body.Length);
                }
                return output.ToArray();
            }
        }
    }
}
