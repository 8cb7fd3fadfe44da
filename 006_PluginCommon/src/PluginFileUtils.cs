using System.Text;
using System.IO;

namespace PluginCommon
{
    public class PluginFileUtils
    {
        //
        //  Create File Name that is valid
        //
        public static string CreateValidFileName(string str)
        {
            // Strips invalid characters and keeps spaces.
            return CreateValidFileName(str, string.Empty, null);
        }

        public static string CreateValidFileName(string str, string invalidReplacement)
        {
            return CreateValidFileName(str, invalidReplacement , null);
        }

        /// <summary>
        /// A null invalidReplacement leaves invalid characters in place; an empty one deletes them.
        /// A null spaceReplacement keeps spaces. Example: "a b?c" with "_" and "-" gives "a-b_c".
        /// </summary>
        public static string CreateValidFileName(string str, string invalidReplacement, string spaceReplacement)
        {

            StringBuilder stb = new StringBuilder(str);
            char[] invalidChars = Path.GetInvalidFileNameChars();

            // Loop through all the invalid characters
            foreach (char invalidChar in invalidChars)
            {
                // If an invalid character is found - replace it
                if (invalidReplacement != null)
                {
                    stb.Replace(invalidChar.ToString(), invalidReplacement);
                }
            }

            // Should space need replacement
            if (spaceReplacement != null)
            {
                stb.Replace(" ", spaceReplacement);
            }

            // Return replaced string
            return stb.ToString();
        }
    }
}
