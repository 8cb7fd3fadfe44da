using System;
using System.IO;
using System.Security.Cryptography;

namespace Common.Crypto
{
    /// <summary>
    /// Encrypts and decrypts the files of an upgrade package with Triple DES; the packages this
    /// code reads are made with this key and IV (EncryptData).
    /// </summary>
    public static class TDESFile
    {
        private static readonly byte[] Key = {
            0x3A, 0x91, 0x5C, 0x07, 0xE2, 0x4F, 0xB8, 0x16,
            0x6D, 0xC3, 0x29, 0x84, 0xF0, 0x5B, 0x1E, 0xA7,
            0x72, 0x0C, 0xD9, 0x43, 0xBE, 0x65, 0x98, 0x2F };

        private static readonly byte[] IV = { 0x4E, 0x17, 0xA2, 0xD5, 0x68, 0x0B, 0xF3, 0x9C };

        public static bool EncryptData(string inPath, string outPath)
        {
            return Transform(inPath, outPath, true);
        }

        /// <summary>
        /// False when the file cannot be read or written or does not decrypt with the key.
        /// </summary>
        public static bool DecryptData(string inPath, string outPath)
        {
            return Transform(inPath, outPath, false);
        }

        private static bool Transform(string inPath, string outPath, bool encrypt)
        {
            try
            {
                using (TripleDES tdes = TripleDES.Create())
                using (ICryptoTransform transform = encrypt ? tdes.CreateEncryptor(Key, IV) : tdes.CreateDecryptor(Key, IV))
                using (FileStream input = new FileStream(inPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (FileStream output = new FileStream(outPath, FileMode.Create, FileAccess.Write))
                using (CryptoStream crypto = new CryptoStream(output, transform, CryptoStreamMode.Write))
                {
                    input.CopyTo(crypto);
                }
                return true;
            }
            catch (CryptographicException)
            {
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            return false;
        }
    }
}
