using System;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    /// <summary>
    /// Read-only view over one KLV message carrying lamp and douser command flags; each query is
    /// true only when its key is present with the value 1.
    /// </summary>
    public class NiosSCCIControlDecoder
    {
        /// <summary>
        /// Holds a private copy taken in the constructor, so later changes to the caller's message
        /// do not show here.
        /// </summary>
        private KlvMessage m_message;

        // Constructor that takes this object's Lds data as an argument
        public NiosSCCIControlDecoder(KlvMessage msg)
        {
            // copy message just to be safe
            m_message = msg.Copy();
        }

        // Test for existence of a key
        public bool KeyExists(Int32 key)
        {
            return m_message.KeyExists(key);
        }

        /// <summary>
        /// Tradeoff Issue: 
        /// pibstack.py expect a message of (key- scciControlLampOn, value - 1) from SCCI KLV.
        /// but NIOS does not take SCCI command message KLV in the encoder so it is doing the next best thing which it takes
        /// Lamp State message.
        /// 
        /// If this "on" string is going to be used in another place of the code change it to:
        ///         AttributeNames.ScciLampState
        ///         
        /// </summary>
        public bool ScciLampOn()
        {
            return isValueOne(NiosSCCIControlEncoder.AttributeNames.ScciLampOn);
        }

        /// <summary>
        /// Tradeoff Issue: 
        /// pibstack.py expect a message of (key- scciControlLampOff, value - 1) from SCCI KLV.
        /// but NIOS does not take SCCI command message KLV in the encoder so it is doing the next best thing which it takes
        /// Lamp State message.
        /// 
        /// If this "off" string is going to be used in another place of the code change it to:
        ///         AttributeNames.ScciLampState
        /// </summary>
        public bool ScciLampOff()
        {
            return isValueOne(NiosSCCIControlEncoder.AttributeNames.ScciLampOff);
        }

        /// <summary>
        /// Trade off:  same as ScciLampOn() trade off detail
        /// </summary>
        public bool ScciDouserOpen()
        {
            return isValueOne(NiosSCCIControlEncoder.AttributeNames.ScciDouserOpen);
        }

        /// <summary>
        /// Trade off:  same as ScciLampOff() trade off detail
        /// </summary>
        public bool ScciDouserClose()
        {
            return isValueOne(NiosSCCIControlEncoder.AttributeNames.ScciDouserClose);
        }
        /// <summary>
        /// Missing key and any value other than 1 both give false, so absent and "off" cannot be
        /// told apart here; use KeyExists for that.
        /// </summary>
        private bool isValueOne(NiosSCCIControlEncoder.AttributeNames att)
        {
            bool state = false;

            if (m_message.KeyExists(att))
            {
                int attVal = m_message.GetInt32(att);
                // Strict equality: a value of 2 or -1 counts as not set.
                state = (attVal == 1);
            }

            return state;
        }

    } // end of class
} // end of namespace
