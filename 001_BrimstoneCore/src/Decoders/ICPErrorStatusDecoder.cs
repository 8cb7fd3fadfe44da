/*
 * Decodes ICP error status from a raw 11-byte array rather than a KLV message, so the base gets
 * null and every property reads only the private copy. Each named flag tests one bit of one byte
 * with (1 & (b >> n)) == 1. ICPErrors ORs all eleven bytes to report whether any bit at all is
 * set. The copy is taken once in the constructor, so later changes to the caller's array do not
 * affect the decoder.
 */
using System;
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;
using static BrimstoneCore.ErrorCodes.MessageTable;

namespace BrimstoneCore.Decoders
{
    public class ICPErrorStatusDecoder : BaseDecoder
    {
        /// <summary>
        /// Always eleven bytes and zero-initialised, so when the constructor receives null, every
        /// flag, ICPErrors included, reads false.
        /// </summary>
        private byte[] m_data = new byte[11];

        protected override byte GetObjectKey()
        {
            return TIStatusEncoder.ObjectKey;
        }

        public ICPErrorStatusDecoder(byte[] data) : base(null)
        {
            if (null != data)
            {
                // Copies exactly the first 11 bytes. A longer array has its tail ignored, and an
                // array shorter than 11 makes Array.Copy throw ArgumentException.
                System.Array.Copy(data, m_data, 11);
            }
        }

        public bool ICPErrors
        {
            get
            {
                byte statusBitMask = 0;

                // Every byte is included, even bytes 3, 5, 7 and 9 and bits with no named
                // property. ICPErrors can therefore be true while every named flag is false; for
                // example, m_data[3] = 0x01 gives true.
                for(int i=0 ; i<11 ; i++)
                {
                    statusBitMask |= m_data[i];
                }

                return !(statusBitMask == 0);
            }
        }

        public bool FMTSatelliteConfigError
        {
            // Shifting right by n moves bit n to position 0, and the mask keeps only that bit.
            // With m_data[0] = 0x50 (0101 0000), bits 6 and 4 are set, so FMTSatelliteConfigError
            // and FMTNormalConfigError are true and FMTBootConfigError is false. Bits 7, 3 and 2
            // of byte 0 have no property.
            get { return ((1 & (m_data[0] >> 6)) == 1); }
        }

        public bool FMTBootConfigError
        {
            get { return ((1 & (m_data[0] >> 5)) == 1); }
        }

        public bool FMTNormalConfigError
        {
            get { return ((1 & (m_data[0] >> 4)) == 1); }
        }

        public bool ICPBootConfigError
        {
            get { return ((1 & (m_data[0] >> 1)) == 1); }
        }

        public bool ICPNormalConfigError
        {
            get { return ((1 & (m_data[0] >> 0)) == 1); }
        }

        /// <summary>
        /// Byte 1 holds temperature bits 6 and 5 and supply-rail bits 3 to 0; bits 7 and 4 are not
        /// read.
        /// </summary>
        public bool FMTFPGATempOutOfRange
        {
            get { return ((1 & (m_data[1] >> 6)) == 1); }
        }

        public bool ICPFPGATempOutOfRange
        {
            get { return ((1 & (m_data[1] >> 5)) == 1); }
        }

        public bool V33OutOfRange
        {
            get { return ((1 & (m_data[1] >> 3)) == 1); }
        }

        public bool V25OutOfRange
        {
            get { return ((1 & (m_data[1] >> 2)) == 1); }
        }

        public bool V18OutOfRange
        {
            get { return ((1 & (m_data[1] >> 1)) == 1); }
        }

        public bool V12OutOfRange
        {
            get { return ((1 & (m_data[1] >> 0)) == 1); }
        }

        /// <summary>
        /// Byte 2 uses only bits 7 and 6, and byte 3 is not read by any named flag.
        /// </summary>
        public bool ICPFlashUpdateError
        {
            get { return ((1 & (m_data[2] >> 7)) == 1); }
        }

        public bool ICPRTCError
        {
            get { return ((1 & (m_data[2] >> 6)) == 1); }
        }

        /// <summary>
        /// Byte 4 uses bits 7, 6, 4, 3, 1 and 0; bits 5 and 2 and all of byte 5 are unread.
        /// </summary>
        public bool FMTFlashUpdateError
        {
            get { return ((1 & (m_data[4] >> 7)) == 1); }
        }

        public bool SatelliteHardwareMismatch
        {
            get { return ((1 & (m_data[4] >> 6)) == 1); }
        }

        public bool FMTFlashChecksumDMDDataError
        {
            get { return ((1 & (m_data[4] >> 4)) == 1); }
        }

        public bool FMTFlashChecksumSequenceDataError
        {
            get { return ((1 & (m_data[4] >> 3)) == 1); }
        }

        public bool FMTDMDFileMismatch
        {
            get { return ((1 & (m_data[4] >> 1)) == 1); }
        }

        public bool FMTSequenceFileMismatch
        {
            get { return ((1 & (m_data[4] >> 0)) == 1); }
        }

        /// <summary>
        /// Bytes 6, 8 and 10 share one layout for the red, green and blue channels. Bits 7 to 4
        /// hold the DAD1000 conditions, bits 2 to 0 hold the satellite conditions, and bit 3 is
        /// unused. The odd bytes between them are not read.
        /// </summary>
        public bool RedDAD1000ThermalShutdownError
        {
            get { return ((1 & (m_data[6] >> 7)) == 1); }
        }

        public bool RedDAD1000OffsetUnderVoltageError
        {
            get { return ((1 & (m_data[6] >> 6)) == 1); }
        }

        public bool RedDAD1000ResetUnderVoltageError
        {
            get { return ((1 & (m_data[6] >> 5)) == 1); }
        }

        public bool RedDAD1000BiasUnderVoltageError
        {
            get { return ((1 & (m_data[6] >> 4)) == 1); }
        }

        public bool RedSatelliteFirmwareConfigError
        {
            get { return ((1 & (m_data[6] >> 2)) == 1); }
        }

        public bool RedSatelliteSerialLinkError
        {
            get { return ((1 & (m_data[6] >> 1)) == 1); }
        }

        public bool RedSatelliteReportsReset
        {
            get { return ((1 & (m_data[6] >> 0)) == 1); }
        }

        public bool GreenDAD1000ThermalShutdownError
        {
            get { return ((1 & (m_data[8] >> 7)) == 1); }
        }

        public bool GreenDAD1000OffsetUnderVoltageError
        {
            get { return ((1 & (m_data[8] >> 6)) == 1); }
        }

        public bool GreenDAD1000ResetUnderVoltageError
        {
            get { return ((1 & (m_data[8] >> 5)) == 1); }
        }

        public bool GreenDAD1000BiasUnderVoltageError
        {
            get { return ((1 & (m_data[8] >> 4)) == 1); }
        }

        public bool GreenSatelliteFirmwareConfigError
        {
            get { return ((1 & (m_data[8] >> 2)) == 1); }
        }

        public bool GreenSatelliteSerialLinkError
        {
            get { return ((1 & (m_data[8] >> 1)) == 1); }
        }

        public bool GreenSatelliteReportsReset
        {
            get { return ((1 & (m_data[8] >> 0)) == 1); }
        }

        public bool BlueDAD1000ThermalShutdownError
        {
            get { return ((1 & (m_data[10] >> 7)) == 1); }
        }

        public bool BlueDAD1000OffsetUnderVoltageError
        {
            get { return ((1 & (m_data[10] >> 6)) == 1); }
        }

        public bool BlueDAD1000ResetUnderVoltageError
        {
            get { return ((1 & (m_data[10] >> 5)) == 1); }
        }

        public bool BlueDAD1000BiasUnderVoltageError
        {
            get { return ((1 & (m_data[10] >> 4)) == 1); }
        }

        public bool BlueSatelliteFirmwareConfigError
        {
            get { return ((1 & (m_data[10] >> 2)) == 1); }
        }

        public bool BlueSatelliteSerialLinkError
        {
            get { return ((1 & (m_data[10] >> 1)) == 1); }
        }

        public bool BlueSatelliteReportsReset
        {
            get { return ((1 & (m_data[10] >> 0)) == 1); }
        }
    }
}
