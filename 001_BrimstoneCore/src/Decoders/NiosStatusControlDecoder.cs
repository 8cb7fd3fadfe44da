/*
 * Decodes status-control KLV messages into booleans and temperatures. Several flags share one
 * packed StatusInput integer, and each is read by masking a single bit. Self-test and seating
 * results come from separate byte attributes and count as true when nonzero. The temperature
 * getters check for their key first and return a sentinel when it is absent. Two of them unpack
 * different bytes of one shared attribute.
 */
using System;
using System.Globalization;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    // USED BY NIOS-STK
    public class NiosStatusControlDecoder
    {
        /// <summary>
        /// Private copy of the constructor's message; all getters read from it and nothing writes
        /// to it after construction.
        /// </summary>
        private KlvMessage m_message;

        // Constructor that takes this object's Lds data as an argument
        public NiosStatusControlDecoder(KlvMessage msg)
        {
            // copy message just to be safe
            m_message = msg.Copy();
        }

        /// <summary>
        /// True when bit 1 (value 2) of StatusInput is set. For example, StatusInput 6 gives true
        /// and 5 gives false.
        /// </summary>
        public Boolean LVPS_DC_OK()
        {

            Int32 theValue = m_message.GetInt32(NiosStatusControlEncoder.AttributeNames.StatusInput);
            Int32 theMask = 2;

            return ((theValue & theMask) == 2);
        }

        /// <summary>
        /// Tests bit 2 (value 4) of StatusInput, so StatusInput 6 gives true and 3 gives false.
        /// </summary>
        public Boolean LVPS_AC_OK()
        {

            Int32 theValue = m_message.GetInt32(NiosStatusControlEncoder.AttributeNames.StatusInput);
            Int32 theMask = 4;

            return ((theValue & theMask) == 4);
        }

        public bool CardDetect()
        {

            Int32 theValue = m_message.GetInt32(NiosStatusControlEncoder.AttributeNames.StatusInput);
            Int32 theMask = 4;

            // Masking with 4 can only give 0 or 4, so the result is compared with the mask
            // itself.
            return ((theValue & theMask) == theMask);
        }

        /// <summary>
        /// Tests bit 3 (value 8) of StatusInput, so 12 gives true and 4 gives false.
        /// </summary>
        public bool EmergencyStart()
        {

            Int32 theValue = m_message.GetInt32(NiosStatusControlEncoder.AttributeNames.StatusInput);
            Int32 theMask = 8;

            return ((theValue & theMask) == theMask);
        }

        /// <summary>
        /// Shifts StatusInput right five places and keeps the lowest bit, which tests bit 5 (value
        /// 32). For example, 0x20 gives true and 0x1F gives false.
        /// </summary>
        public Boolean Marriage
        {
            get
            {

                Int32 theValue = m_message.GetInt32(NiosStatusControlEncoder.AttributeNames.StatusInput);
                Int32 theMask = 0x01;
                Int32 theShiftIndex = 5; // Marriage requirement: 1 bit must be shifted to the right 5 digits.
                Boolean retVal = ((theMask & (theValue >> theShiftIndex)) == 1);

                return retVal;
            }
        }

        /// <summary>
        /// This and each self-test or status property below reads a single byte attribute and
        /// reports true for any nonzero byte, so 1 and 255 both count as true.
        /// </summary>
        public bool RAMSelfTest
        {
            get
            {
                int val = m_message.GetByte(NiosStatusControlEncoder.AttributeNames.RAMSelfTest);

                return (val != 0);
            }
        }

        public bool FlashSelfTest
        {
            get
            {
                int val = m_message.GetByte(NiosStatusControlEncoder.AttributeNames.FlashSelfTest);

                return (val != 0);
            }
        }

        public bool CPLDSelfTest
        {
            get
            {
                int val = m_message.GetByte(NiosStatusControlEncoder.AttributeNames.CPLDSelfTest);

                return (val != 0);
            }
        }

        public bool LVDSSelfTest
        {
            get
            {
                int val = m_message.GetByte(NiosStatusControlEncoder.AttributeNames.LVDSSelfTest);

                return (val != 0);
            }
        }
        public bool RouterStartStatus
        {
            get
            {
                int val = m_message.GetByte(NiosStatusControlEncoder.AttributeNames.RouterStartStatus);

                return (val != 0);
            }
        }

        public bool CardSeated
        {
            get
            {
                int val = m_message.GetByte(NiosStatusControlEncoder.AttributeNames.CardSeated);

                return (val != 0);
            }
        }

        /// <summary>
        /// Returns the low byte of PIBBPTemperatures, or -1 when key 6 is absent. For example, a
        /// stored 0x1A2B yields 43 (0x2B).
        /// </summary>
        public Int32 GetPIBTemperature()
        {
            Int32 value = -1;
            if (KeyExists(6))
            {
                value = m_message.GetInt32(NiosStatusControlEncoder.AttributeNames.PIBBPTemperatures) &
                        255;
            }

            return value;
        }

        /// <summary>
        /// Shifts right eight places and masks to take bits 8 to 15 of the same attribute, or -1
        /// when key 6 is absent. For example, 0x1A2B yields 26 (0x1A).
        /// </summary>
        public Int32 GetBackplaneTemperature()
        {
            Int32 value = -1;
            if (KeyExists(6))
            {
                value = (m_message.GetInt32(NiosStatusControlEncoder.AttributeNames.PIBBPTemperatures) >>
                        8) &
                        255;
            }
            return value;
        }

        /// <summary>
        /// Keeps only the low byte, so the result lies in 0 to 255 when key 11 exists. The -999
        /// sentinel for a missing key differs from the -1 used by the two getters above.
        /// </summary>
        public Int32 GetOptionCardTemperature()
        {
            Int32 value = -999;

            if (KeyExists(11))
            {
                value = m_message.GetInt32(NiosStatusControlEncoder.AttributeNames.OptionCardTemperature) &
                        255;
            }

            return value;
        }

        // Test for existence of a key
        public Boolean KeyExists(Int32 key)
        {
            return m_message.KeyExists(key);
        }
        /// <summary>
        /// Lets callers pass an enum attribute name directly; its underlying integer value becomes
        /// the key for the Int32 overload.
        /// </summary>
        public Boolean KeyExists(Enum key)
        {
            return KeyExists(Convert.ToInt32(key, CultureInfo.InvariantCulture));
        }

    } // end of class
} // end of namespace
