/*
 * Reads device configuration attributes, keyed by NiosConfigEncoder's attribute names, out of a
 * key-length-value message. FactoryData is handed back as the raw byte array, and MacAddress is
 * turned into ASCII text from at most 12 bytes. The integer settings are read as 32-bit values:
 * baud rate, emergency auto-on, the six real-time-clock fields and EDID. Every integer getter
 * first checks KeyExists and returns -1 when the attribute is absent, so callers must treat -1 as
 * "not reported" rather than as a value.
 */
using System;
using System.Text;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    public class NiosConfigDecoder : BaseDecoder
    {
        public NiosConfigDecoder(KlvMessage msg) : base(msg) { }

        protected override byte GetObjectKey()
        {
            return NiosConfigEncoder.ObjectKey;
        }

        public byte[] FactoryData
        {
            get
            {
                // Unlike the other getters there is no KeyExists check here, so an absent
                // attribute yields whatever GetProperty gives for a missing key.
                return Message.GetProperty(NiosConfigEncoder.AttributeName.FactoryData);
            }
        }

        /// <summary>
        /// Returns null when the property is absent or empty; otherwise up to the first 12 bytes are
        /// taken as ASCII text.
        /// </summary>
        public string MacAddress
        {
            get
            {
                byte[] macAddress = Message.GetProperty(NiosConfigEncoder.AttributeName.MacAddress);

                string strMacAddress = null;

                // Both a null and a zero-length property leave strMacAddress null, so callers see
                // null rather than an empty string.
                if (macAddress != null && macAddress.Length > 0)
                {
                    // The copy takes at most 12 bytes, fewer when the property is shorter.
                    byte[] value = new byte[Math.Min(macAddress.Length, 12)];
                    System.Buffer.BlockCopy(macAddress, 0, value, 0, value.Length);
                    // Example: a 14-byte property keeps only its first 12 bytes, while a 6-byte
                    // property is decoded as 6 characters. ASCII decoding turns any byte above
                    // 0x7F into '?'.
                    strMacAddress = Encoding.ASCII.GetString(value);
                }

                return strMacAddress;
            }
        }

        public int BaudRate
        {
            get
            {
                if (Message.KeyExists(NiosConfigEncoder.AttributeName.BaudRate))
                {
                    return Message.GetInt32(NiosConfigEncoder.AttributeName.BaudRate);
                }
                return -1;
            }
        }

        public int EmergencyAutoOn
        {
            get
            {
                if (Message.KeyExists(NiosConfigEncoder.AttributeName.EmergAutoOn))
                {
                    return Message.GetInt32(NiosConfigEncoder.AttributeName.EmergAutoOn);
                }
                return -1;
            }
        }

        public int RTCSeconds
        {
            get
            {
                // Each clock field is a separate attribute checked on its own, so a message with
                // hours and minutes but no RTCSeconds reports -1 for seconds alone.
                if (Message.KeyExists(NiosConfigEncoder.AttributeName.RTCSeconds))
                {
                    return Message.GetInt32(NiosConfigEncoder.AttributeName.RTCSeconds);
                }
                return -1;
            }
        }

        public int RTCMinutes
        {
            get
            {
                if (Message.KeyExists(NiosConfigEncoder.AttributeName.RTCMinutes))
                {
                    return Message.GetInt32(NiosConfigEncoder.AttributeName.RTCMinutes);
                }
                return -1;
            }
        }

        public int RTCHours
        {
            get
            {
                if (Message.KeyExists(NiosConfigEncoder.AttributeName.RTCHours))
                {
                    return Message.GetInt32(NiosConfigEncoder.AttributeName.RTCHours);
                }
                return -1;
            }
        }

        public int RTCDay
        {
            get
            {
                if (Message.KeyExists(NiosConfigEncoder.AttributeName.RTCDay))
                {
                    return Message.GetInt32(NiosConfigEncoder.AttributeName.RTCDay);
                }
                return -1;
            }
        }

        public int RTCMonth
        {
            get
            {
                if (Message.KeyExists(NiosConfigEncoder.AttributeName.RTCMonth))
                {
                    return Message.GetInt32(NiosConfigEncoder.AttributeName.RTCMonth);
                }
                return -1;
            }
        }

        public int RTCYear
        {
            get
            {
                if (Message.KeyExists(NiosConfigEncoder.AttributeName.RTCYear))
                {
                    return Message.GetInt32(NiosConfigEncoder.AttributeName.RTCYear);
                }
                return -1;
            }
        }

        public int EDID
        {
            get
            {
                int result = -1;//Generic for no result

                if (Message.KeyExists(NiosConfigEncoder.AttributeName.EDID))
                {
                    result = Message.GetInt32(NiosConfigEncoder.AttributeName.EDID);
                }

                return result;
            }
        }
    }
}
