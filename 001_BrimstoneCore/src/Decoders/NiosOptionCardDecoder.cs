/*
 * Reads option card detection, temperature, serial number and hardware version from a message
 * under the option card object key. Each value is decoded from the message on demand.
 * GetTemperature and HwInfo return fixed fallbacks when their key is absent, while CardDetect and
 * SerialNumber read with no presence check.
 */
using System;
using BrimstoneCore.Messaging;
using Common.Logging;
using BrimstoneCore.Encoders;
using System.Globalization;

namespace BrimstoneCore.Decoders
{
    public class NiosOptionCardDecoder : BaseDecoder
    {
        public NiosOptionCardDecoder(KlvMessage message) : base(message)
        {
        }

        protected override byte GetObjectKey()
        {
            return NiosOptionCardEncoder.ObjectKey;
        }

		#region Public Functions
		/// <summary>
		/// Decodes the 'detect_respond' message.
        /// </summary>
        public bool CardDetect()
        {
            int detect = Message.GetInt32(NiosOptionCardEncoder.AttributeName.CardDetect);
            // Any nonzero value counts as detected.
            if (detect == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the temperature on the card
        /// </summary>
        /// <returns>if no temperature then return will be -999</returns>
        public int GetTemperature()
        {
            int temperature = -999;
            // Presence is tested through the decoder's own KeyExists with a literal key, while the
            // value is read through the Temperature attribute name.
            if (this.KeyExists(4))
            {
                temperature = Message.GetInt32(NiosOptionCardEncoder.AttributeName.Temperature);
                // Keeps only the low byte, so 0x0134 reads as 0x34 = 52 and a negative value comes
                // back in 0..255.
                temperature &= 0xff; //limit to a single byte
            }
            return temperature;
        }

        public string SerialNumber
        {
            get
            {
                byte[] value = Message.GetProperty(NiosOptionCardEncoder.AttributeName.SerialNumber);
                // BitConverter takes the first eight bytes in the machine's byte order and throws
                // if fewer than eight are present; X16 renders them as sixteen uppercase hex
                // digits.
                return BitConverter.ToInt64(value, 0).ToString("X16", CultureInfo.InvariantCulture);
            }
        }

        public string HwInfo //Major (1-8 bits) Minor (9-11 bits) Point (12-16 bits)
        {
            get
            {
                string retval = "0.0.0";

                if (Message.KeyExists(NiosOptionCardEncoder.AttributeName.HwVersion))
                {
                    int val = Message.GetInt32(NiosOptionCardEncoder.AttributeName.HwVersion);
                    
                    // Point is bits 0-4, minor bits 5-7 and major bits 8-14. For example, 0x0123
                    // gives point 3, minor 1 and major 1, producing "1.1.3"; an absent key gives
                    // "0.0.0".
                    int point = val & 0x1f;
                    int minorVer = (val & 0xE0) >> 5;
                    int majorVer = (val & 0x7F00) >> 8;
                    retval = majorVer.ToString(CultureInfo.InvariantCulture) + "." + minorVer.ToString(CultureInfo.InvariantCulture) + "." + point.ToString(CultureInfo.InvariantCulture);
                }
                return retval;
            }
        }
		#endregion
		

    }
}
