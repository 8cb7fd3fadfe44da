/*
 * Packs up to four ASCII characters into one int code, and maps codes of the form C followed by
 * digits to zero-based channel numbers. KCode stores only the packed int, with the first character
 * in the most significant used byte, and it compares, hashes and converts by that int alone.
 * ChannelCode parses a KCode by unpacking it back to text and reading the digits. Its explicit
 * KCode conversion builds that text again, so the two types round-trip through the string
 * constructor and ToString. Channel validity everywhere is an unsigned compare against the channel
 * count of 64.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace LorbeLio
{
    [StructLayout(LayoutKind.Sequential)]
    public struct KCode
    {
        /// <summary>
        /// Shared value that ChannelCode's KCode conversion returns when a channel is out of range.
        /// </summary>
        private readonly static KCode DefaultSubcodeInstance = new KCode(string.Empty);
        /// <summary>
        /// Leading zero bytes that ToString strips, so codes shorter than four characters print
        /// without padding.
        /// </summary>
        private static char[] s_TrimChars = { '\0' };

        private int m_Code;

        public int Code { get { return m_Code; } }

        public static KCode DefaultSubCode { get { return DefaultSubcodeInstance; } }

        public bool IsChannelCode()
        { return LorbeLio.ChannelCode.IsChannel(this); }

        public static explicit operator int(KCode value)
        {
            return value.m_Code;
        }

        public KCode(string code)
        {
            if (code == null)
            {
                throw new ArgumentNullException("code");
            }


            // Input is trimmed and upper-cased before packing, and only the first four characters
            // are kept, so "abcde" packs as "ABCD".
            String codeString = code.Trim().ToUpperInvariant();
            int count = codeString.Length;
            const int MAX_KCODE_SIZE = 4;
            if (count > MAX_KCODE_SIZE)
            {
                count = MAX_KCODE_SIZE;
            }
            byte[] byteCode = new byte[count];
            System.Text.Encoding.ASCII.GetBytes(codeString, 0, count, byteCode, 0);
            m_Code = 0;
            int index = 0;
            if (index < count)
            {
                int value = 0;
                do
                {
                    // Each byte is shifted in from the right, so "AB" gives 0x4142 and the first
                    // character ends up most significant.
                    value = byteCode[index] + (value << 8);
                    ++index;
                }
                while (index < count);
                m_Code = value;
            }
        }

        /// <summary>
        /// Same packing as the string constructor but over raw bytes: the first four bytes are
        /// used, the first byte ends up most significant, and there is no trimming or case change.
        /// A null array throws on the Length read.
        /// </summary>
        public KCode(byte[] byteArray)
        {
            m_Code = 0;
            int index = byteArray.Length;
            const int MAX_KCODE_SIZE = 4;
            if (index > MAX_KCODE_SIZE)
            {
                index = MAX_KCODE_SIZE;
            }
            int i = 0;
            if (i < index)
            {
                int value = 0;
                do
                {
                    value = byteArray[i] + (value << 8);
                    ++i;
                }
                while (i < index);
                m_Code = value;
            }
        }

        public KCode(ChannelCode channelCode)
        {
            KCode kcode = (KCode)channelCode;
            m_Code = kcode.m_Code;
        }

        public KCode(
            [MarshalAs(UnmanagedType.U2)] char w,
            [MarshalAs(UnmanagedType.U2)] char x,
            [MarshalAs(UnmanagedType.U2)] char y,
            [MarshalAs(UnmanagedType.U2)] char z)
        {
            // Each character contributes only its low byte, with w most significant, so
            // ('A','B','C','D') gives 0x41424344.
            m_Code = ((x & 0xFF | w << 8) << 8 | y & 0xFF) << 8 | z & 0xFF;
        }

        public KCode(
            [MarshalAs(UnmanagedType.U2)] char x,
            [MarshalAs(UnmanagedType.U2)] char y,
            [MarshalAs(UnmanagedType.U2)] char z)
        {
            // The three-character form leaves the top byte zero, so ToString yields three
            // characters.
            m_Code = ((x & 0xFF) << 8 | y & 0xFF) << 8 | z & 0xFF;
        }

        public KCode(int code)
        {
            m_Code = code;
        }

        public override string ToString()
        {
            // BitConverter returns the bytes in host order, and reversing them on a little-endian
            // host puts the most significant byte first, matching the packing order. Code
            // 0x00004142 becomes bytes 00 00 41 42, then "AB" once the leading zeros are trimmed.
            byte[] byteCode = BitConverter.GetBytes(m_Code);
            Array.Reverse(byteCode);
            return System.Text.Encoding.ASCII.GetString(byteCode).TrimStart(s_TrimChars);
        }

        public override int GetHashCode()
        {
            return m_Code.GetHashCode();
        }


        public static bool operator ==(KCode left, KCode right)
        {

            return left.m_Code == right.m_Code;

        }

        public static bool operator !=(KCode left, KCode right)
        {
            return left.m_Code != right.m_Code;
        }
    }

}

namespace LorbeLio
{
    public struct ChannelCode
    {
        /// <summary>
        /// Same value as TazMinValue; only IsTazChannel reads it.
        /// </summary>
        static private int channelOffset = 101;
        /// <summary>
        /// Number of valid channels: zero-based channels run from 0 to 63, and their display
        /// numbers run from 101 to 164.
        /// </summary>
        static private int channelCount = 64;

        private int m_Channel;

        public ChannelCode(KCode kcode)
        {
            int rawCode = kcode.Code;

            // This tests that the first byte is 'C' and that the bits of '0' are present in the
            // rest. It does not prove those bytes are digits, so the parse below does the real check.
            if ((rawCode & 0x43303030) == 0x43303030 && (rawCode >> 24) == 0x43) // 'C' followed by digit bit patterns
            {
                // For "C105" the packed code is 0x43313035. Masking leaves 0x313035, whose
                // ToString is "105", and subtracting 101 stores channel 4. Any code that fails the
                // mask test, the parse or the range check ends up as -1, which every validity test
                // rejects.
                KCode localKCode = new KCode(rawCode & 0xFFFFFF); // digits only (upper byte is 0)
                if (int.TryParse(localKCode.ToString(), out m_Channel))
                {
                    if ((uint)(m_Channel - TazMinValue) < channelCount) // .NET unsigned range test (fast equivalent to: if (m_Channel >= TazMinValue && m_Channel <= TazMaxValue))
                    {
                        m_Channel -= TazMinValue;
                    }
                    else
                    {
                        m_Channel = -1;
                    }
                }
                else
                {
                    m_Channel = -1;
                }
            }
            else
            {
                m_Channel = -1;
            }
            
        }

        public ChannelCode(int channel)
        {
            m_Channel = channel;
        }

        public static explicit operator int(ChannelCode value)
        {
            return value.m_Channel;
        }

        public static explicit operator KCode(ChannelCode value)
        {
            // Inverse of the parsing constructor: channel 4 becomes "C105" and is packed through
            // the string constructor.
            int channel = value.m_Channel;

            if ((uint)channel < channelCount) // .NET unsigned range test
            {
                string csCode = "C" + (channel + TazMinValue).ToString();
                return new KCode(csCode);
            }
            else
            {
                return KCode.DefaultSubCode;
            }
        }

        public int ChannelNumber
        { 
            get { return m_Channel; } 
        }

        /// <summary>
        /// The setter subtracts the offset without a range check; an out-of-range result is only
        /// caught later by IsValid or by the KCode conversion.
        /// </summary>
        public int TazChannelNumber
        {
            get { return m_Channel + TazMinValue; }
            set { m_Channel = value - TazMinValue; }
        }

        public bool IsValid()
        {
            return (uint)m_Channel < channelCount; // .NET unsigned range test
        }

        public static bool IsChannel(int channel)
        {
            return (uint)channel < channelCount; // .NET unsigned range test
        }

        public static bool IsChannel(KCode kcode)
        {
            // Runs the full parse, so codes such as C100 or C165 return false.
            ChannelCode channelCode = new ChannelCode(kcode);
            return (uint)channelCode.m_Channel < channelCount;
        }

        public static bool IsTazChannel(int channel)
        {
            // Accepts display numbers, not zero-based ones: 101 through 164 pass, while anything
            // below 101 wraps to a large unsigned value and fails.
            return (uint)(channel - channelOffset) < channelCount; // .NET unsigned range test
        }

        public static int MinValue
        {
            get { return 0; }
        }

        public static int MaxValue
        {
            get { return channelCount - 1; }
        }

        public static int TazMinValue
        {
            get { return 101; }
        }

        public static int TazMaxValue
        {
            get { return 164; }
        }
    }
}
