// Stand-in for IPAddressControlLib's IPAddressControl, which is not served: an IPv4 address typed
// as "a.b.c.d" in a plain TextBox, with the members 005_DesktopSuite's AddEditDevice uses.
using System.Windows.Forms;

namespace IPAddressControlLib
{
    public class IPAddressControl : TextBox
    {
        public bool AllowInternalTab { get; set; }

        public bool AutoHeight { get; set; }

        /// <summary>
        /// The four octets of the text; text that is not four octets 0-255, such as the empty
        /// address "...", gives 0.0.0.0.
        /// </summary>
        public byte[] GetAddressBytes()
        {
            byte[] bytes = new byte[4];
            string[] fields = Text.Split('.');

            for (int i = 0; i < bytes.Length; i++)
            {
                if (fields.Length != bytes.Length || !byte.TryParse(fields[i].Trim(), out bytes[i]))
                {
                    return new byte[4];
                }
            }

            return bytes;
        }
    }
}
