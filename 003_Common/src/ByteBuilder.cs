namespace Common
{
    /// <summary>
    /// Helpers for byte arrays.
    /// </summary>
    public static class ByteBuilder
    {
        /// <summary>
        /// True when both arrays are null, or hold the same bytes in the same order.
        /// </summary>
        public static bool ArraysCompareEqual(byte[] first, byte[] second)
        {
            if (first == null || second == null)
            {
                return first == second;
            }
            if (first.Length != second.Length)
            {
                return false;
            }
            for (int i = 0; i < first.Length; i++)
            {
                if (first[i] != second[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
