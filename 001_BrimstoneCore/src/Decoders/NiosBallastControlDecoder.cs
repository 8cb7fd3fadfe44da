/*
 * Decodes a ballast control message into identification fields, power readings or an error state.
 * The constructor parses only the first attribute present among ballast info, power condition and
 * error state, in that order, so each instance holds one kind of data. The other fields keep their
 * defaults of zero or ErrorState_Unknown. The two helpers unpack fixed-length byte payloads; on a
 * length mismatch they log and leave the fields untouched. The public getters then derive
 * interlock, temperature, fan and lamp state from bit fields of the stored bytes.
 */
using System;
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;
using Common.Logging;

namespace BrimstoneCore.Decoders
{
    public class NiosBallastControlDecoder : BaseDecoder
    {
        /// <summary>
        /// Expected payload sizes; a payload of any other length is rejected by the matching
        /// helper.
        /// </summary>
        const int m_ballast_info_length = 5;
        const int m_ballast_condition_length = 8;
        protected override byte GetObjectKey()
        {
            return (byte)EncoderId.NiosBallastControl;
        }

        #region Constructors
        public NiosBallastControlDecoder(KlvMessage msg) : base(msg)
        {
            // An else-if chain, so a message carrying several of these attributes is decoded only
            // for the first one found.
            if (msg.KeyExists(NiosBallastControlEncoder.AttributeName.BallastInfo))
            {
                ParseBallastInfo(msg.GetProperty(NiosBallastControlEncoder.AttributeName.BallastInfo));    
            }
            else if (msg.KeyExists(NiosBallastControlEncoder.AttributeName.BallastPowerCondition))
            {
                ParseBallastCondition(msg.GetProperty(NiosBallastControlEncoder.AttributeName.BallastPowerCondition));
            }
            else if (msg.KeyExists(NiosBallastControlEncoder.AttributeName.BallastErrorState))
            {
                // The Int32 is cast to the error-state enum with no range check.
                m_error_state = (NiosBallastControlEncoder.BallastErrorState)msg.GetInt32(NiosBallastControlEncoder.AttributeName.BallastErrorState);
            }

        }
        #endregion Constructors
        #region Attributes
        int m_model, m_number, m_sw_version, m_hw_version;
        byte m_interlock_data;
        byte m_lamp_data;
        UInt16 m_watts, m_amps, m_decivolts;
        /// <summary>
        /// Stays ErrorState_Unknown unless the error-state branch of the constructor runs.
        /// </summary>
        NiosBallastControlEncoder.BallastErrorState m_error_state = NiosBallastControlEncoder.BallastErrorState.ErrorState_Unknown;
        #endregion Attributes

        #region Helper Functions
        void ParseBallastInfo(byte[] data)
        {
            if (data.Length == m_ballast_info_length)
            {
                m_model = (int)data[0];
                // The ballast number is big-endian across bytes 1 and 2: 0x01, 0x2C gives 256 + 44
                // = 300.
                m_number = (int)((UInt16)(data[1] << 8) + (UInt16)data[2]);
                m_hw_version = (int)data[3];
                m_sw_version = (int)data[4];
            }
            else
            {
                EngineeringLog.loge(String.Format("ParseBallastInfo: incorrect raw data length of {0}, expected{1}", data.Length, m_ballast_info_length));
            }
        }
        void ParseBallastCondition(byte[] data)
        {
            if (data.Length == m_ballast_condition_length)
            {
                m_interlock_data = data[0];
                m_lamp_data = data[1];
                // Power, current and voltage are little-endian pairs, low byte first:
                // data[2]=0x2C, data[3]=0x01 gives 300 watts.
                m_watts = (UInt16)((UInt16)(data[3] << 8) + data[2]);
                m_amps = (UInt16)((UInt16)(data[5] << 8) + data[4]);
                m_decivolts = (UInt16)((UInt16)(data[7] << 8) + data[6]);
            }
            else
            {
                EngineeringLog.loge(String.Format("ParseBallastCondition: incorrect raw data length of {0}, expected{1}", data.Length, m_ballast_condition_length));
            }
        }
        #endregion Helper Functions

        #region Properties
        public int BallastModel { get { return m_model; } }
        public int BallastNumber { get { return m_number; } }
        public int BallastSoftwareVersion { get { return m_sw_version; } }
        public int BallastHardwareVersion { get { return m_hw_version; } }
        #endregion Properties
        #region Public Functions
        /// <summary>
        /// Interlocks are the low four bits of the first condition byte; bit 4 clear means the fan
        /// is good and bit 7 clear means temperature is good. Without a condition payload the byte
        /// stays 0, which reads as no interlocks, good fan and good temperature.
        /// </summary>
        public int GetInterlocks() { return (int)(m_interlock_data & 0xf); }
        public bool IsTemperatureGood() { return (((m_interlock_data >> 7) & 0x1) == 0); }
        public bool IsFanGood() { return (((m_interlock_data >> 4) & 0x1) == 0); }

        /// <summary>
        /// The lamp counts as on when either of the two low bits is set: 0x02 is on, 0x04 is off.
        /// </summary>
        public bool IsLampOn() { return ((m_lamp_data & 0x3) != 0); }
        public UInt16 GetPower() { return m_watts; }
        public UInt16 GetCurrent() { return m_amps; }
        public UInt16 GetDecivolts() { return m_decivolts; }
        public NiosBallastControlEncoder.BallastErrorState GetErrorState() { return m_error_state; }
        #endregion Public Functions
    }
}
