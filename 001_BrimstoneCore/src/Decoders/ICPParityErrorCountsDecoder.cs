/*
 * Exposes parity error counts carried in a key-length-value message as typed read-only properties.
 * Each getter checks KeyExists on the wrapped Message before reading and falls back to 0 when the
 * attribute is absent, so a missing attribute cannot be told apart from a real zero count. The two
 * ICP port counts are read as 32-bit integers and narrowed to 16 bits. The nine satellite counts,
 * for the image, RAM and register data paths of each colour, are read as single bytes. Attribute
 * names and the object key both come from TIStatusEncoder, so renumbering those attributes there
 * changes what is read here.
 */
using System;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    public class ICPParityErrorCountsDecoder : BaseDecoder
    {
        public ICPParityErrorCountsDecoder(KlvMessage msg) : base(msg) { }

        /// <summary>
        /// Returns the object key defined by TIStatusEncoder, the same type that supplies every
        /// attribute name read below.
        /// </summary>
        protected override byte GetObjectKey()
        {
            return TIStatusEncoder.ObjectKey;
        }

        public UInt16 PortAParityErrorCount
        {
            get
            {
                if (Message.KeyExists(TIStatusEncoder.AttributeName.ICPParityErrorCountPortA))
                {
                    // The explicit cast keeps only the low 16 bits in the default unchecked
                    // context, so a stored 0x12345 reads back as 0x2345. In a checked context the
                    // same cast throws OverflowException instead.
                    return (UInt16)Message.GetInt32(TIStatusEncoder.AttributeName.ICPParityErrorCountPortA);
                }
                return 0;
            }
        }

        public UInt16 PortBParityErrorCount
        {
            get
            {
                if (Message.KeyExists(TIStatusEncoder.AttributeName.ICPParityErrorCountPortB))
                {
                    return (UInt16)Message.GetInt32(TIStatusEncoder.AttributeName.ICPParityErrorCountPortB);
                }
                return 0;
            }
        }

        public byte GreenSatelliteImageParityErrorCount
        {
            get
            {
                if (Message.KeyExists(TIStatusEncoder.AttributeName.GreenSatImageDataPathParityCount))
                {
                    // Read as a single byte, so this and the other satellite counts range from 0
                    // to 255. The same KeyExists-then-read pattern repeats for the green, blue and
                    // red image, RAM and register counts below.
                    return Message.GetByte(TIStatusEncoder.AttributeName.GreenSatImageDataPathParityCount);
                }
                return 0;
            }
        }

        public byte GreenSatelliteRamParityErrorCount
        {
            get
            {
                if (Message.KeyExists(TIStatusEncoder.AttributeName.GreenSatRAMDataPathParityCount))
                {
                    return Message.GetByte(TIStatusEncoder.AttributeName.GreenSatRAMDataPathParityCount);
                }
                return 0;
            }
        }

        public byte GreenSatelliteRegParityErrorCount
        {
            get
            {
                if (Message.KeyExists(TIStatusEncoder.AttributeName.GreenSatRegDataPathParityCount))
                {
                    return Message.GetByte(TIStatusEncoder.AttributeName.GreenSatRegDataPathParityCount);
                }
                return 0;
            }
        }

        public byte BlueSatelliteImageParityErrorCount
        {
            get
            {
                if (Message.KeyExists(TIStatusEncoder.AttributeName.BlueSatImageDataPathParityCount))
                {
                    return Message.GetByte(TIStatusEncoder.AttributeName.BlueSatImageDataPathParityCount);
                }
                return 0;
            }
        }

        public byte BlueSatelliteRamParityErrorCount
        {
            get
            {
                if (Message.KeyExists(TIStatusEncoder.AttributeName.BlueSatRAMDataPathParityCount))
                {
                    return Message.GetByte(TIStatusEncoder.AttributeName.BlueSatRAMDataPathParityCount);
                }
                return 0;
            }
        }

        public byte BlueSatelliteRegParityErrorCount
        {
            get
            {
                if (Message.KeyExists(TIStatusEncoder.AttributeName.BlueSatRegDataPathParityCount))
                {
                    return Message.GetByte(TIStatusEncoder.AttributeName.BlueSatRegDataPathParityCount);
                }
                return 0;
            }
        }

        public byte RedSatelliteImageParityErrorCount
        {
            get
            {
                if (Message.KeyExists(TIStatusEncoder.AttributeName.RedSatImageDataPathParityCount))
                {
                    return Message.GetByte(TIStatusEncoder.AttributeName.RedSatImageDataPathParityCount);
                }
                return 0;
            }
        }

        public byte RedSatelliteRamParityErrorCount
        {
            get
            {
                if (Message.KeyExists(TIStatusEncoder.AttributeName.RedSatRAMDataPathParityCount))
                {
                    return Message.GetByte(TIStatusEncoder.AttributeName.RedSatRAMDataPathParityCount);
                }
                return 0;
            }
        }

        public byte RedSatelliteRegParityErrorCount
        {
            get
            {
                if (Message.KeyExists(TIStatusEncoder.AttributeName.RedSatRegDataPathParityCount))
                {
                    return Message.GetByte(TIStatusEncoder.AttributeName.RedSatRegDataPathParityCount);
                }
                return 0;
            }
        }
    }
}
