/*
 * Turns packed hardware revision words and serial numbers from a message into display strings. The
 * backplane, faceplate and PIB revisions share one bit layout, unpacked through the three mask
 * fields, while the option card uses its own literal masks. Each revision is formatted as
 * modID.pcbRev.hwLevel with invariant-culture digits and falls back to "0.0.0" when the attribute
 * is absent. Serial numbers are read as eight bytes, converted to a 64-bit integer and printed as
 * 16 uppercase hexadecimal digits.
 */
using System;
using System.Linq;
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;
using System.Globalization;

namespace BrimstoneCore.Decoders
{
    public class NiosHardwareInfoDecoder : BaseDecoder
    {
        protected override byte GetObjectKey()
        {
            return 120;
        }

        #region Constants
        /// <summary>
        /// Bits 0-4 hold the hardware level, bits 5-9 the module ID and bits 10-14 the PCB
        /// revision. The shifts by 5 and 10 below bring each field down to bit 0.
        /// </summary>
        int HWLevelMask = 0x1F;
        int ModIDMask = 0x3E0;
        int PCBRevMask = 0x7C00;
        #endregion

        public NiosHardwareInfoDecoder(KlvMessage message) : base(message) { }

        public string Backpblane
        {
            get
            {
                string value = "0.0.0";
                if (Message.KeyExists(NiosHardwareInfoEncoder.AttributeName.Backplane))
                {
                    Int32 revision = Message.GetInt32(NiosHardwareInfoEncoder.AttributeName.Backplane);
                    Int32 hwLevel = revision & HWLevelMask;
                    Int32 modID = (revision & ModIDMask) >> 5;
                    Int32 pcbRev = (revision & PCBRevMask) >> 10;

                    // Example: revision 0x0C45 gives hwLevel 5, modID 2 and pcbRev 3, formatted as
                    // "2.3.5"; the faceplate and PIB getters below unpack the same way.
                    value = modID.ToString(CultureInfo.InvariantCulture) + "." + pcbRev.ToString(CultureInfo.InvariantCulture) + "." + hwLevel.ToString(CultureInfo.InvariantCulture);
                }

                return value;
            }
        }

        public string FacePlateBoard
        {
            get
            {
                string value = "0.0.0";
                if (Message.KeyExists(NiosHardwareInfoEncoder.AttributeName.FaceplateBoard))
                {
                    Int32 revision = Message.GetInt32(NiosHardwareInfoEncoder.AttributeName.FaceplateBoard);
                    Int32 hwLevel = revision & HWLevelMask;
                    Int32 modID = (revision & ModIDMask) >> 5;
                    Int32 pcbRev = (revision & PCBRevMask) >> 10;

                    value = modID.ToString(CultureInfo.InvariantCulture) + "." + pcbRev.ToString(CultureInfo.InvariantCulture) + "." + hwLevel.ToString(CultureInfo.InvariantCulture);
                }

                return value;
            }
        }

        public string PIB
        {
            get
            {
                string value = "0.0.0";
                if (Message.KeyExists(NiosHardwareInfoEncoder.AttributeName.PIB))
                {
                    Int32 revision = Message.GetInt32(NiosHardwareInfoEncoder.AttributeName.PIB);
                    Int32 hwLevel = revision & HWLevelMask;
                    Int32 modID = (revision & ModIDMask) >> 5;
                    Int32 pcbRev = (revision & PCBRevMask) >> 10;

                    value = modID.ToString(CultureInfo.InvariantCulture) + "." + pcbRev.ToString(CultureInfo.InvariantCulture) + "." + hwLevel.ToString(CultureInfo.InvariantCulture);
                }

                return value;
            }
        }

        public string OptionCardHw
        {
            get
            {
                string value = "0.0.0";
                if (Message.KeyExists(NiosHardwareInfoEncoder.AttributeName.OptionCardHw))
                {
                    Int32 revision = Message.GetInt32(NiosHardwareInfoEncoder.AttributeName.OptionCardHw);
                    // The option card layout differs: hardware level in bits 0-4, module ID in
                    // bits 5-7 and PCB revision in bits 8-14, so 0x0345 gives "2.3.5".
                    Int32 hwLevel = revision & 0x01F;
                    Int32 pcbRev = (revision & 0x7F00) >> 8;
                    Int32 ModId = (revision & 0x00E0) >> 5;

                    value = ModId.ToString(CultureInfo.InvariantCulture) + "." + pcbRev.ToString(CultureInfo.InvariantCulture) + "." + hwLevel.ToString(CultureInfo.InvariantCulture);
                }

                return value;
            }
        }

        public string PibSerialNumber
        {
            get
            {
                // The property must be present and hold at least eight bytes: Array.Reverse throws
                // on a null array, and BitConverter.ToInt64 throws when fewer than eight bytes
                // follow index 0.
                byte[] sn = Message.GetProperty(NiosHardwareInfoEncoder.AttributeName.PIBSerialNumber);

                // BitConverter follows host byte order, so on a little-endian host the reversal
                // makes the first stored byte the most significant, and bytes 01 02 ... 08 print
                // as "0102030405060708". With more than eight bytes, only the last eight stored
                // bytes, moved to the front, are converted.
                Array.Reverse(sn);

                long l = BitConverter.ToInt64(sn, 0);

                return l.ToString("X16", CultureInfo.InvariantCulture);
            }
        }

        public string BackPlaneSerialNumber
        {
            get
            {
                byte[] sn = Message.GetProperty(NiosHardwareInfoEncoder.AttributeName.BackplaneSerialNumber);

                Array.Reverse(sn);

                long l = BitConverter.ToInt64(sn, 0);

                return l.ToString("X16", CultureInfo.InvariantCulture);
            }
        }

        public string OptionCardSerialNumber
        {
            get
            {
                byte[] sn = Message.GetProperty(NiosHardwareInfoEncoder.AttributeName.OptionCardSerialNumber);

                // No reversal here, so on a little-endian host bytes 01 02 ... 08 print as
                // "0807060504030201".
                long l = BitConverter.ToInt64(sn, 0);

                return l.ToString("X16", CultureInfo.InvariantCulture);
            }
        }
    }
}
