/*
 * Exposes the LED settings carried in a KLV message, held as a private copy taken when the decoder
 * is built. Each LED property reads one 32-bit attribute by key and casts it to the encoder's LED
 * state enum. The two blink speed properties return the raw integer instead. KeyExists lets a
 * caller test for an attribute before reading it, since no property checks for its key first.
 * Every read goes to the same stored message, and this class never modifies it.
 */
using System;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    // USED BY NIOS-STK
    public class NiosFaceplateLEDControlDecoder
    {
        /// <summary>
        /// Message copy read by every property and by KeyExists; it is assigned only in the
        /// constructor.
        /// </summary>
        private KlvMessage m_message;

        // Constructor that takes this object's Lds data as an argument
        public NiosFaceplateLEDControlDecoder(KlvMessage msg)
        {
            // copy message just to be safe
            m_message = msg.Copy();
        }

        /// <summary>
        /// The cast from Int32 to the enum does no range check, so a value the enum does not define
        /// comes back as an undefined LEDState rather than as an error. The other LED properties
        /// below behave the same way.
        /// </summary>
        public NiosFaceplateLEDControlEncoder.LEDState PIBStatusLED
        {
            get
            {
                System.Int32 val = m_message.GetInt32(NiosFaceplateLEDControlEncoder.AttributeNames.PIBStatusLED);

                return (NiosFaceplateLEDControlEncoder.LEDState)val;
            }
        }
        public NiosFaceplateLEDControlEncoder.LEDState RunStatusLED
        {
            get
            {
                System.Int32 val = m_message.GetInt32(NiosFaceplateLEDControlEncoder.AttributeNames.RUNStatusLED);

                return (NiosFaceplateLEDControlEncoder.LEDState)val;
            }
        }
        public NiosFaceplateLEDControlEncoder.LEDState MarriageStatusLED
        {
            get
            {
                System.Int32 val = m_message.GetInt32(NiosFaceplateLEDControlEncoder.AttributeNames.MarriageStatusLED);

                return (NiosFaceplateLEDControlEncoder.LEDState)val;
            }
        }
        public NiosFaceplateLEDControlEncoder.LEDState LDStatusLED
        {
            get
            {
                System.Int32 val = m_message.GetInt32(NiosFaceplateLEDControlEncoder.AttributeNames.LDStatusLED);

                return (NiosFaceplateLEDControlEncoder.LEDState)val;
            }
        }
        public NiosFaceplateLEDControlEncoder.LEDState IMBStatusLED
        {
            get
            {
                System.Int32 val = m_message.GetInt32(NiosFaceplateLEDControlEncoder.AttributeNames.IMBStatusLED);

                return (NiosFaceplateLEDControlEncoder.LEDState)val;
            }
        }
        public NiosFaceplateLEDControlEncoder.LEDState ICPStatusLED
        {
            get
            {
                System.Int32 val = m_message.GetInt32(NiosFaceplateLEDControlEncoder.AttributeNames.ICPStatusLED);

                return (NiosFaceplateLEDControlEncoder.LEDState)val;
            }
        }
        /// <summary>
        /// Returns the attribute integer unscaled and unvalidated; the cast below is an identity
        /// conversion, and BlinkSpeed2 follows the same pattern.
        /// </summary>
        public System.Int32 BlinkSpeed1
        {
            get
            {
                System.Int32 val = m_message.GetInt32(NiosFaceplateLEDControlEncoder.AttributeNames.BlinkSpeed1);

                return (System.Int32)val;
            }
        }
        public System.Int32 BlinkSpeed2
        {
            get
            {
                System.Int32 val = m_message.GetInt32(NiosFaceplateLEDControlEncoder.AttributeNames.BlinkSpeed2);

                return (System.Int32)val;
            }
        }

        // Test for existence of a key
        public bool KeyExists(Int32 key)
        {
            // Passes straight through to the stored message, letting callers check for an
            // attribute before a property reads it.
            return m_message.KeyExists(key);
        }

    } // end of class
} // end of namespace
