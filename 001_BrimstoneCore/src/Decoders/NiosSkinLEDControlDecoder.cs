using System;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    // USED BY NIOS-STK
    public class NiosSkinLEDControlDecoder
    {
        private KlvMessage m_message;

        // Constructor that takes this object's Lds data as an argument
        public NiosSkinLEDControlDecoder(KlvMessage msg)
        {
            // copy message just to be safe
            m_message = msg.Copy();
        }

        /// <summary>
        /// Casts the raw integer to LEDMode without range checking, so an unknown number comes back
        /// as an undefined enum value.
        /// </summary>
        public NiosSkinLEDControlEncoder.LEDMode GreenStatusLED
        {
            get
            {
                // No KeyExists check here; what happens on a missing key is up to
                // KlvMessage.GetInt32.
                System.Int32 val = m_message.GetInt32(NiosSkinLEDControlEncoder.AttributeNames.GreenLED);

                return (NiosSkinLEDControlEncoder.LEDMode)val;
            }
        }
        public NiosSkinLEDControlEncoder.LEDMode YellowStatusLED
        {
            get
            {
                System.Int32 val = m_message.GetInt32(NiosSkinLEDControlEncoder.AttributeNames.YellowLED);

                return (NiosSkinLEDControlEncoder.LEDMode)val;
            }
        }
        public NiosSkinLEDControlEncoder.LEDMode RedStatusLED
        {
            get
            {
                System.Int32 val = m_message.GetInt32(NiosSkinLEDControlEncoder.AttributeNames.RedLED);

                return (NiosSkinLEDControlEncoder.LEDMode)val;
            }
        }

        // Test for existence of a key
        public bool KeyExists(Int32 key)
        {
            return m_message.KeyExists(key);
        }

    } // end of class
} // end of namespace
