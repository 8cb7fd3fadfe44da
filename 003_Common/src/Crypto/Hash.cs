namespace Common.Crypto
{
    /// <summary>
    /// Hashes that stay the same on every run and runtime, unlike String.GetHashCode.
    /// </summary>
    public static class Hash
    {
        /// <summary>
        /// The 31-multiplier string hash over the characters of the text.
        /// </summary>
        public static int SimpleHash(string text)
        {
            int hash = 0;
            unchecked
            {
                foreach (char c in text)
                {
                    hash = (hash * 31) + c;
                }
            }
            return hash;
        }
    }
}
