/*
 * Presents diagnostic test results and physical reads from a message as read-only properties, each
 * mapped to a fixed numeric attribute key. None of the getters checks KeyExists, so an absent key
 * is handled however KlvMessage's GetInt32, GetByte or GetString handles it. The HDMI1, HDMI2,
 * SDI1 and SDI2 input tests each expose a mask, a golden checksum, a golden odd checksum and a
 * read byte. The three LVDS output tests expose the same set minus the odd checksum.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    public class NiosDiagnosticDecoder : BaseDecoder
    {
        protected override byte GetObjectKey()
        {
            return NiosDiagnosticEncoder.ObjectKey;
        }

        public NiosDiagnosticDecoder(KlvMessage message) : base(message) { }

        #region Test Results

        /// <summary>
        /// Test Mask is a bitmask where the following bits are set when a respective test has been run:
        ///     0: HDMI1 Input, 1:HDMI2 Input, 2:SDI1 Input, 3:SDI2 Input
        ///     4:LVDS Output1, 5:LVDS Output2, 6: LVDS Output3
        ///     7-15: Reserved
        /// </summary>
        public int HDMI1InputTestMask { get { return Message.GetInt32(1); } }
        public int HDMI1InputTestGoldenChecksum { get { return Message.GetInt32(2); } }
        /// <summary>
        /// Odd checksums use keys 59 to 62 rather than following each group's run of keys, so keys
        /// chosen for any new group must avoid that range as well.
        /// </summary>
        public int HDMI1InputTestGoldenOddChecksum { get { return Message.GetInt32(59); } }
        public byte HDMI1InputTestRead { get { return Message.GetByte(4); } }

        /// <summary>
        /// Every test mask uses the bit layout described for HDMI1. For example, a mask of 0x11 has
        /// bits 0 and 4 set, meaning the HDMI1 input and LVDS output 1 tests have run.
        /// </summary>
        public int HDMI2InputTestMask { get { return Message.GetInt32(5); } }
        public int HDMI2InputTestGoldenChecksum { get { return Message.GetInt32(6); } }
        public int HDMI2InputTestGoldenOddChecksum { get { return Message.GetInt32(60); } }
        public byte HDMI2InputTestRead { get { return Message.GetByte(8); } }

        public int SDI1InputTestMask { get { return Message.GetInt32(9); } }
        public int SDI1InputTestGoldenChecksum { get { return Message.GetInt32(10); } }
        public int SDI1InputTestGoldenOddChecksum { get { return Message.GetInt32(61); } }
        public byte SDI1InputTestRead { get { return Message.GetByte(12); } }

        public int SDI2InputTestMask { get { return Message.GetInt32(13); } }
        public int SDI2InputTestGoldenChecksum { get { return Message.GetInt32(14); } }
        public int SDI2InputTestGoldenOddChecksum { get { return Message.GetInt32(62); } }
        public byte SDI2InputTestRead { get { return Message.GetByte(16); } }

        public int LvdsOutput1TestMask { get { return Message.GetInt32(17); } }
        public int LvdsOutput1TestGoldenChecksum { get { return Message.GetInt32(18); } }
        public byte LvdsOutput1TestRead { get { return Message.GetByte(20); } }

        public int LvdsOutput2TestMask { get { return Message.GetInt32(21); } }
        public int LvdsOutput2TestGoldenChecksum { get { return Message.GetInt32(22); } }
        public byte LvdsOutput2TestRead { get { return Message.GetByte(24); } }

        public int LvdsOutput3TestMask { get { return Message.GetInt32(25); } }
        public int LvdsOutput3TestGoldenChecksum { get { return Message.GetInt32(26); } }
        public byte LvdsOutput3TestRead { get { return Message.GetByte(28); } }

        /// <summary>
        /// TestDatapath is a single byte at key 29, while the RS-232 and RS-422 interface results
        /// that follow come back as strings.
        /// </summary>
        public byte TestDatapath { get { return Message.GetByte(29); } }

        public string TestPIBRS232Interface { get { return Message.GetString(30); } }
        public string TestBallastRS232Interface { get { return Message.GetString(31); } }
        public string TestEVBRS422Interface { get { return Message.GetString(33); } }
        #endregion

        #region Physical Reads
        public byte ReadButtonPress { get { return Message.GetByte(35); } }
        public int ReadVideoDetect { get { return Message.GetInt32(51); } }
        public int ReadGPI { get { return Message.GetInt32(53); } }
        public int ReadGPO { get { return Message.GetInt32(54); } }
        /// <summary>
        /// The timestamp reads key 56 and the health value reads key 55, so declaration order here
        /// does not follow key order.
        /// </summary>
        public int ReadTimestamp37Pin { get { return Message.GetInt32(56); } }
        public int ReadHealth37Pin { get { return Message.GetInt32(55); } }
        #endregion
    }
}
