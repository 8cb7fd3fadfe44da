namespace Common
{
    /// <summary>
    /// Text helpers shared by the libraries.
    /// </summary>
    public static class Helpers
    {
        /// <summary>
        /// Writes a software or firmware version in brackets ("1.2.3" gives "[1.2.3]"); an empty
        /// or missing version is returned as it is.
        /// </summary>
        public static string ConvertToBracketedVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                return version;
            }
            return "[" + version.Trim() + "]";
        }
    }
}
