using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Common.Crypto
{
    /// <summary>
    /// SHA-1 of a file's contents, in the form the upgrade signature file lists it.
    /// </summary>
    public static class SHA1File
    {
        /// <summary>
        /// Returns the hash as 40 lowercase hex digits.
        /// </summary>
        public static string SHA1HashFile(string path)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (SHA1 sha1 = SHA1.Create())
            {
                StringBuilder hex = new StringBuilder(40);
                foreach (byte b in sha1.ComputeHash(stream))
                {
                    hex.Append(b.ToString("x2", System.Globalization.CultureInfo.InvariantCulture));
                }
                return hex.ToString();
            }
        }
    }
}
