/*
 * Decodes projector image status from a message: vertical frequency, SMPTE error counts for four
 * ports, auto-detected scan type, input port, input resolution and data format. Every getter
 * checks presence with the base KeyExists before reading. The Get methods return -1 when their
 * attribute is absent, while the enum properties fall back to ScanType.NotDetected,
 * InputPort.DVIA, InputResolution.None and DataFormat.None. Ports A and B share SMPTEErrorCount
 * and ports C and D share OptionCardSMPTEErrorCount, each port taking one byte of the 32-bit
 * value.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    public class NiosProjectorImageDecoder : BaseDecoder
    {
        public NiosProjectorImageDecoder(KlvMessage message) : base(message) { }

        protected override byte GetObjectKey()
        {
            return 128;
        }

        public int GetVerticalFrequency()
        {
            int result = -1;
            if (KeyExists(NiosProjectorImageEncoder.AttributeNames.VerticalFrequency))
            {
                result = Message.GetInt32(NiosProjectorImageEncoder.AttributeNames.VerticalFrequency);
            }
            return result;
        }
        public int GetPortASmptErrorCount()
        {
            int result = -1; //unknown value
            if (KeyExists(NiosProjectorImageEncoder.AttributeNames.SMPTEErrorCount))
            {
                // Port A is the low byte, so a stored 0x0305 gives 5 here and 3 for port B.
                // Masking keeps the result in 0 to 255, so a count can never collide with the -1
                // sentinel.
                result = Message.GetInt32(NiosProjectorImageEncoder.AttributeNames.SMPTEErrorCount) & 0xFF;
            }
            return result;
        }

        public int GetPortBSmpteErrorCount()
        {
            int result = -1; //unknown value
            if (KeyExists(NiosProjectorImageEncoder.AttributeNames.SMPTEErrorCount))
            {
                // Shifting by 8 before masking takes bits 8-15, and neither port reads bits above
                // 15.
                result = (Message.GetInt32(NiosProjectorImageEncoder.AttributeNames.SMPTEErrorCount) >> 8) & 0xFF;
            }
            return result;
        }

        public int GetPortCSmptErrorCount()
        {
            int result = -1; //unknown value
            if (KeyExists(NiosProjectorImageEncoder.AttributeNames.OptionCardSMPTEErrorCount))
            {
                // The same byte split as ports A and B, applied to the option card attribute.
                result = Message.GetInt32(NiosProjectorImageEncoder.AttributeNames.OptionCardSMPTEErrorCount) & 0xFF;
            }
            return result;
        }

        public int GetPortDSmpteErrorCount()
        {
            int result = -1; //unknown value
            if (KeyExists(NiosProjectorImageEncoder.AttributeNames.OptionCardSMPTEErrorCount))
            {
                result = (Message.GetInt32(NiosProjectorImageEncoder.AttributeNames.OptionCardSMPTEErrorCount) >> 8) & 0xFF;
            }
            return result;
        }

        #region Input Port stucture properties
        /// <summary>
        /// The numeric values match the two-bit codes that HDSDIAScanType tests in the low bits of
        /// the detected scan type code.
        /// </summary>
        public enum ScanType
        {
            NotDetected = 0,
            Progressive = 0x01,
            Interlaced = 0x02,
            PSF = 0x03
        }

        public ScanType HDSDIAScanType
        {
            get
            {
                ScanType result = ScanType.NotDetected;
                int typeCode = 0;
                if (KeyExists(NiosProjectorImageEncoder.AttributeNames.AutoDetectedScanTypes))
                {
                    typeCode = Message.GetInt32(NiosProjectorImageEncoder.AttributeNames.AutoDetectedScanTypes);

                    //Progressive
                    if ((typeCode & 0x03) == 0x01)
                    {
                        return ScanType.Progressive;
                    }

                    //Interlaced
                    if ((typeCode & 0x02) == 0x02)
                    {
                        return ScanType.Interlaced;
                    }

                    //Progressive Segmented Frame
                    if ((typeCode & 0x03) == 0x03)
                    {
                        return ScanType.PSF;
                    }
                }

                return result;
            }
        }

        public int DetectedScanTypes
        {
            get
            {
                // Unlike HDSDIAScanType, this returns the raw code, with 0 when the key is absent.
                int result = 0;
                if (KeyExists(NiosProjectorImageEncoder.AttributeNames.AutoDetectedScanTypes))
                {
                    result = Message.GetInt32(NiosProjectorImageEncoder.AttributeNames.AutoDetectedScanTypes);
                }
                return result;
            }
        }

        public NiosProjectorImageEncoder.InputPort InputPort
        {
            get
            {
                NiosProjectorImageEncoder.InputPort result = NiosProjectorImageEncoder.InputPort.DVIA;
                if (KeyExists(NiosProjectorImageEncoder.AttributeNames.InputPort))
                {
                    // The byte is cast to the enum without a range check, so a value with no named
                    // member comes through as an unnamed InputPort value; InputResolution and
                    // DataFormat below behave the same. An absent attribute reads as DVIA, exactly
                    // like a message that reports DVIA.
                    result = (NiosProjectorImageEncoder.InputPort)Message.GetByte(NiosProjectorImageEncoder.AttributeNames.InputPort);
                }
                return result;
            }
        }

        public NiosProjectorImageEncoder.InputResolution InputResolution
        {
            get
            {
                NiosProjectorImageEncoder.InputResolution result = NiosProjectorImageEncoder.InputResolution.None;
                if (KeyExists(NiosProjectorImageEncoder.AttributeNames.InputResolution))
                {
                    result = (NiosProjectorImageEncoder.InputResolution)Message.GetByte(NiosProjectorImageEncoder.AttributeNames.InputResolution);
                }
                return result;
            }
        }

        public NiosProjectorImageEncoder.DataFormat DataFormat
        {
            get
            {
                NiosProjectorImageEncoder.DataFormat result = NiosProjectorImageEncoder.DataFormat.None;
                if (KeyExists(NiosProjectorImageEncoder.AttributeNames.DataFormat))
                {
                    result = (NiosProjectorImageEncoder.DataFormat)Message.GetByte(NiosProjectorImageEncoder.AttributeNames.DataFormat);
                }
                return result;
            }
        }
        #endregion
    }
}
