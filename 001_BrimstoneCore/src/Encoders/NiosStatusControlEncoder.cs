using System;
using BrimstoneCore.Messaging;
using BrimstoneCore.ErrorCodes;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Nios Status Control Encoder Class: Object Class 122
    /// </summary>
    public class NiosStatusControlEncoder : BaseEncoder
    {
        static byte s_ObjectKey = 0x7A;

        /// <summary>
        /// Nios Status Control Attributes
        /// </summary>
        public enum AttributeNames { 
            /// <summary>
            /// status of optional EVB inputs if seated
            /// </summary>
            StatusInput = 0,
            /// <summary>
            /// scci communication health status
            /// </summary>
            SCCIHealthOK = 1,
            /// <summary>
            /// system power health status
            /// </summary>
            SYSPowerGood = 2,
            /// <summary>
            /// 37 pin cable present status
            /// </summary>
            Health37Pin = 3,
            /// <summary>
            /// FPGA image active
            /// </summary>
            FPGAImageSelect = 4,
            /// <summary>
            /// initiates lvds bist mode
            /// </summary>
            LVDSSelfTest = 5,
            /// <summary>
            /// returns temperature of pib and bp
            /// </summary>
            PIBBPTemperatures = 6,
            /// <summary>
            /// initiates cpld bist mode
            /// </summary>
            CPLDSelfTest = 7,
            /// <summary>
            /// initiates ram memory bist mode
            /// </summary>
            RAMSelfTest = 8,
            /// <summary>
            /// initiates flash memory shmoo mode
            /// </summary>
            FlashSelfTest = 9,
            /// <summary>
            /// option card seated (faceplate opened) status
            /// </summary>
            CardSeated = 10,
            /// <summary>
            /// returns temperature of option card
            /// </summary>
            OptionCardTemperature = 11,
            /// <summary>
            /// Attribute 12 has no request method in this class, so callers must reach it some
            /// other way.
            /// </summary>
            RouterStartStatus = 12
        };

        /// <summary>
        /// Initialize and set the base object key
        /// </summary>
        public NiosStatusControlEncoder()
        {
            // The base class carries the key into every message built by this instance, so it must
            // be set before any request or set method runs.
            base.ObjectKey = s_ObjectKey;

            ErrorState = ErrorCodes.MessageTable.ErrorCode.Ok;
        }

        /// <summary>
        /// This is the key to be used for object class NiosStatusControlEncoder
        /// </summary>
        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// Request if status input is blocked
        /// </summary>
        /// <returns>NiosStatusControlEncoder</returns>
        public static NiosStatusControlEncoder CreateStatusInputRequest()
        {
            NiosStatusControlEncoder Result = new NiosStatusControlEncoder();

			// Setting ErrorState again here repeats what the constructor already did, so it leaves
			// the state Ok.
			Result.Command = KlvMessageCommandId.Get;
			Result.ErrorState = ErrorCodes.MessageTable.ErrorCode.Ok;
			// This sends the same message as RequestInputStatus, but as a new instance.
			Result.SetInt32(NiosStatusControlEncoder.AttributeNames.StatusInput, 0);

            return Result;
        }

        /// <summary>
        /// Request LVDSSelfTest
        /// </summary>
        public void RequestLVDSSelfTest()
        {
            Command = KlvMessageCommandId.Get;

            // Each self-test is started by a Get that carries the value true, sent through
            // SetBool, not through the 1 or 0 int form used by SetValue.
            SetBool(NiosStatusControlEncoder.AttributeNames.LVDSSelfTest, true);
        }

        /// <summary>
        /// Request CPLDSelfTest
        /// </summary>
        public void RequestCPLDSelfTest()
        {
            Command = KlvMessageCommandId.Get;

            SetBool(NiosStatusControlEncoder.AttributeNames.CPLDSelfTest, true);
        }

        /// <summary>
        /// Request RAMSelfTest
        /// </summary>
        public void RequestRAMSelfTest()
        {
            Command = KlvMessageCommandId.Get;

            SetBool(NiosStatusControlEncoder.AttributeNames.RAMSelfTest, true);
        }

        /// <summary>
        /// Request FlashSelfTest
        /// </summary>
        public void RequestFlashSelfTest()
        {
            Command = KlvMessageCommandId.Get;

            SetBool(NiosStatusControlEncoder.AttributeNames.FlashSelfTest, true);
        }

        /// <summary>
        /// Default status input states
        /// </summary>
        public void RequestInputStatus()
        {
            Command = KlvMessageCommandId.Get;

            SetInt32(NiosStatusControlEncoder.AttributeNames.StatusInput, 0);
        }

        /// <summary>
        /// Request PIB and BP Temperatures
        /// </summary>
        public void RequestPIBandBPTemperatures()
        {
            Command = KlvMessageCommandId.Get;

            SetInt32(NiosStatusControlEncoder.AttributeNames.PIBBPTemperatures, 0);
        }

        /// <summary>
        /// Request Option Card Temperature
        /// </summary>
        public void RequestOptionCardTemperature()
        {
            Command = KlvMessageCommandId.Get;

            SetInt32(NiosStatusControlEncoder.AttributeNames.OptionCardTemperature, 0);
        }

        /// <summary>
        /// Request Card Seated
        /// </summary>
        public void RequestCardSeated()
        {
            Command = KlvMessageCommandId.Get;

            SetInt32(NiosStatusControlEncoder.AttributeNames.CardSeated, 0);
        }

		/// <summary>
		/// Sets the SCCI Health attribute
		/// </summary>
		/// <param name="value">the state to set</param>
		public void SetSCCIHealthOk(bool value)
		{
			Command = KlvMessageCommandId.Set;

			// SetValue sends the bool as a 32-bit int, 1 or 0, unlike the SetBool used by the
			// self-test requests.
			this.SetValue(NiosStatusControlEncoder.AttributeNames.SCCIHealthOK, value);
		}

		/// <summary>
		/// Sets the SYS Power Good attribute
		/// </summary>
		/// <param name="value">the state to set</param>
		public void SetSYSPowerGood(bool value)
		{
			Command = KlvMessageCommandId.Set;

			this.SetValue(NiosStatusControlEncoder.AttributeNames.SYSPowerGood, value);
		}

		/// <summary>
		/// Sets if the 37pin is present
		/// </summary>
		/// <param name="value">the state to set</param>
		public void SetHealth_37Pin(bool value)
		{
			Command = KlvMessageCommandId.Set;

			this.SetValue(NiosStatusControlEncoder.AttributeNames.Health37Pin, value);
		}

		/// <summary>
		/// Set FPGA Image Select
		/// </summary>
		/// <param name="value">the state to set</param>
		public void SetFPGAImageSelect(bool value)
		{
			Command = KlvMessageCommandId.Set;

			this.SetValue(NiosStatusControlEncoder.AttributeNames.FPGAImageSelect, value);
		}

        /// <summary>
        /// This helper turns a bool into the int form these attributes expect: true becomes 1 and
        /// false becomes 0.
        /// </summary>
        private void SetValue(NiosStatusControlEncoder.AttributeNames name, bool val)
        {
            if (val)
            {
                SetInt32(name, 1);
            }
            else
            {
                SetInt32(name, 0);
            }
        }
    }


}
