#region Imports
using System.Linq;
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;
#endregion

namespace BrimstoneCore.Decoders
{
    /// <summary>
    /// 
    /// Decodes a NIOS Power Control message
    /// 
    /// </summary>
    public class NiosPowerControlDecoder
    {
        private KlvMessage m_message;

        /// <summary>
        /// 
        /// Constructs a new Class
        /// 
        /// </summary>
        /// <param name="msg">NIOS Power Control message</param>
        public NiosPowerControlDecoder(KlvMessage msg)
        {
            // Works on a copy, so later changes to the caller's message do not affect this
            // decoder.
            m_message = msg.Copy();
        }


        /// <summary>
        /// Returns 0 when the LVPS enable key is absent, unlike the other readers here, which read
        /// without a check.
        /// </summary>
        public int LVPSState()
        {
            if (m_message.KeyExists(NiosPowerControlEncoder.AttributeName.LVPSEnable))
            {
                return this.m_message.GetInt32(NiosPowerControlEncoder.AttributeName.LVPSEnable);
            }
            return 0;

        }

        /// <summary>
        /// 
        /// Gets the enable state of all LightSourceControl Modules    
        /// 
        /// </summary>
        /// <returns>true if all LightSourceControlModules are enabled, false otherwise</returns>
        public bool BallastEnabled()
        {
            int iState = this.m_message.GetInt32(NiosPowerControlEncoder.AttributeName.BallastEnable);
            // Only exactly 1 counts as enabled; any other value, including 2 or -1, reads as
            // false.
            return (iState == 1);
        }

        /// <summary>
        /// Gets the critical signal from the EVB
        /// </summary>
        public bool EVBCriticalSignal
        {
            get
            {
                int iState = this.m_message.GetInt32(NiosPowerControlEncoder.AttributeName.EVBCritical);
                // Only exactly 1 counts as critical.
                return (iState == 1);
            }
        }

        /// <summary>
        /// Returns the raw button state, without reducing it to a flag.
        /// </summary>
        public int EmergencyButton
        {
            get
            {
                return this.m_message.GetInt32(NiosPowerControlEncoder.AttributeName.EmergencyButton);
            }
        }

        /// <summary>
        /// Gets the Good Power flag for VID or FPGA power supply
        /// </summary>
        public bool PowerGoodVID
        {
            get
            {
                int iState = this.m_message.GetInt32(NiosPowerControlEncoder.AttributeName.PowerStatus);
                // PowerStatus is a bit field: bit 0 (0x1) is VID, 0x2 is 1.2/2.5V, 0x4 is
                // 1.8/3.3V, 0x8 is 24V ext, 0x10 is 24V standby, 0x20 is VREG5 and 0x40 is 12V.
                // For example, a status of 0x45 sets bits 0, 2 and 6.
                return (iState & 0x1) == 0x1;
            }
        }

        /// <summary>
        /// Gets the Good Power flag for VCC A
        /// </summary>
        public bool PowerGood_1v2_2v5
        {
            get
            {
                int iState = this.m_message.GetInt32(NiosPowerControlEncoder.AttributeName.PowerStatus);
                return (iState & 0x2) == 0x2;
            }
        }

        /// <summary>
        /// Gets the Good Power flag for VCC B
        /// </summary>
        public bool PowerGood_1v8_3v3
        {
            get
            {
                int iState = this.m_message.GetInt32(NiosPowerControlEncoder.AttributeName.PowerStatus);
                return (iState & 0x4) == 0x4;
            }
        }

        /// <summary>
        /// Gets the Good Power flag for Ext
        /// </summary>
        public bool PowerGood_24V_EXT
        {
            get
            {
                int iState = this.m_message.GetInt32(NiosPowerControlEncoder.AttributeName.PowerStatus);
                return (iState & 0x8) == 0x8;
            }
        }

        /// <summary>
        /// Gets the Good Power flag for STDBY Supply
        /// </summary>
        public bool PowerGood_24V_STBY
        {
            get
            {
                int iState = this.m_message.GetInt32(NiosPowerControlEncoder.AttributeName.PowerStatus);
                return (iState & 0x10) == 0x10;
            }
        }

        /// <summary>
        /// Gets the Good Power flag for 5V Regulated Supply
        /// </summary>
        public bool PowerGood_VREG5
        {
            get
            {
                int iState = this.m_message.GetInt32(NiosPowerControlEncoder.AttributeName.PowerStatus);
                return (iState & 0x20) == 0x20;
            }
        }

        /// <summary>
        /// Gets the Good Power flag for 12V
        /// </summary>
        public bool PowerGood_12V
        {
            get
            {
                int iState = this.m_message.GetInt32(NiosPowerControlEncoder.AttributeName.PowerStatus);
                return (iState & 0x40) == 0x40;
            }
        }
        
        /// <summary>
        /// Determines if the requested key exists in the message
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool KeyExists(int key)
        {
            return this.m_message.KeyExists(key);
        }
    }
}
