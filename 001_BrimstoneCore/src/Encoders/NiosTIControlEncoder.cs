using System;
using BrimstoneCore.Messaging;
using BrimstoneCore.ErrorCodes;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Nios TI Control Encoder: Object Class 123
    /// </summary>
    public class NiosTIControlEncoder : BaseEncoder
    {
        /// <summary>
        /// The object class key to be used in all CMAP messages
        /// </summary>
        static byte s_ObjectKey = 0x7B;

        /// <summary>
        /// Nios TI Control Attributes
        /// </summary>
        public enum AttributeName { 
            ICPStatus = 0,
            ICPControl = 1,
            EnigmaControl = 2,
            EnigmaStatus = 3,
            IMBControl = 4,
            SFBRedBoardTemp = 5,
            SFBRedFpgaTemp = 6,
            SFBBlueBoardTemp = 7,
            SFBBlueFpgaTemp = 8,
            SFBGreenBoardTemp = 9,
            SFBGreenFpgaTemp = 10,
            SFBRedHwRevisions = 11,
            SFBBlueHwRevisions = 12,
            SFBGreenHwRevisions = 13,
            SFBPrismTemp = 14,
            SFBRedDMDTemp = 15,
            SFBGreenDMDTemp = 16,
            SFBBlueDMDTemp = 17,
            SFBCablingAlarm = 18
        };


        /// <summary>
        /// This is the key to be used for object class NiosTIControlEncoder
        /// </summary>
        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// Initialize and set the base object key
        /// </summary>
        public NiosTIControlEncoder()
        {
            // The base class carries the key into every message built by this instance, so it must
            // be set before any request or set method runs.
            base.ObjectKey = s_ObjectKey;

            // Each instance starts in the Ok state; the Set and Get helpers below never reset it.
            ErrorState = ErrorCodes.MessageTable.ErrorCode.Ok;
        }

		/// <summary>
		/// Request ICP Status
		/// </summary>
		public void RequestICPStatus()
		{
			Command = KlvMessageCommandId.Get;
			
			SetInt32(NiosTIControlEncoder.AttributeName.ICPStatus, 0);
		}

		/// <summary>
		/// Request ICP Control
		/// </summary>
		public void RequestICPControl()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosTIControlEncoder.AttributeName.ICPControl, 0);
		}

		/// <summary>
		/// Set ICP Power Down
		/// </summary>
		public void SetICPPowerDown()
		{
			Command = KlvMessageCommandId.Set;

			// ICPControl commands are chosen by value: 0x01 powers down and 0x02 loads boot, both
			// on the same attribute.
			SetInt32(NiosTIControlEncoder.AttributeName.ICPControl, 0x01);
		}

		/// <summary>
		/// Set ICP Load Boot
		/// </summary>
		public void SetICPLoadBoot()
		{
			Command = KlvMessageCommandId.Set;

			SetInt32(NiosTIControlEncoder.AttributeName.ICPControl, 0x02);
		}

		/// <summary>
		/// Request Enigma Control
		/// </summary>
		public void RequestEnigmaControl()
		{
			Command = KlvMessageCommandId.Get;

			// This Get sends a filler of 0x01, unlike the status Gets in this class, which send 0.
			SetInt32(NiosTIControlEncoder.AttributeName.EnigmaControl, 0x01);
		}

		/// <summary>
		/// Set Enigma Battery Power Charge
		/// </summary>
		public void SetEnigmaBatPowerCharge()
		{
			Command = KlvMessageCommandId.Set;

			// On EnigmaControl, 0x01 requests battery charge and 0x02 sets system power good.
			SetInt32(NiosTIControlEncoder.AttributeName.EnigmaControl, 0x01);
		}

		/// <summary>
		/// Set System Power Good
		/// </summary>
		public void SetSysPowerGood()
		{
			Command = KlvMessageCommandId.Set;

			SetInt32(NiosTIControlEncoder.AttributeName.EnigmaControl, 0x02);
		}

		/// <summary>
		/// Request Enigma Status
		/// </summary>
		public void RequestEnigmaStatus()
		{
			Command = KlvMessageCommandId.Get;
			
			// The EnigmaStatus Get also sends a filler of 0x01.
			SetInt32(NiosTIControlEncoder.AttributeName.EnigmaStatus, 0x01);
		}
                
		/// <summary>
		/// Set the Enigma State Change
		/// </summary>
		public void SetEnigmaStateChange()
		{
			Command = KlvMessageCommandId.Set;
			
			// The EnigmaStatus values look like bit flags: 0x01 is state change, 0x02 is done and
			// 0x04 is battery low. Each method sends only one of them.
			SetInt32(NiosTIControlEncoder.AttributeName.EnigmaStatus, 0x01);
		}

		/// <summary>
		/// Sets EnigmaDone
		/// </summary>
		public void SetEnigmaDone()
		{
			Command = KlvMessageCommandId.Set;
			
			SetInt32(NiosTIControlEncoder.AttributeName.EnigmaStatus, 0x02);
		}

		/// <summary>
		/// Set Enigma Battery Low
		/// </summary>
		public void SetEnigmaBatteryLow()
		{
			Command = KlvMessageCommandId.Set;
			
			SetInt32(NiosTIControlEncoder.AttributeName.EnigmaStatus, 0x04);
		}

		/// <summary>
		/// Request IMB Control
		/// </summary>
		public void RequestIMBControl()
		{
			Command = KlvMessageCommandId.Get;
			
			// The IMBControl Get sends 0x01, which is the same value SetIMBPowerDown sends; only
			// the command type tells the two apart.
			SetInt32(NiosTIControlEncoder.AttributeName.IMBControl, 0x01);			
		}
                
		/// <summary>
		/// Set IMB Power Down
		/// </summary>
		public void SetIMBPowerDown()
		{
			Command = KlvMessageCommandId.Set;
			
			SetInt32(NiosTIControlEncoder.AttributeName.IMBControl, 0x01);
		}

		/// <summary>
		/// Request SFB Red DMD Temperature
		/// </summary>
		public void RequestSFBRedDMDTemp()
		{
			Command = KlvMessageCommandId.Get;

			// The temperature and revision reads from here on all send 0 as a filler.
			SetInt32(NiosTIControlEncoder.AttributeName.SFBRedDMDTemp, 0);
		}

		/// <summary>
		/// Request SFB Green DMD Temperature
		/// </summary>
		public void RequestSFBGreenDMDTemp()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosTIControlEncoder.AttributeName.SFBGreenDMDTemp, 0);
		}

		/// <summary>
		/// Request SFB Blue DMD Temperature
		/// </summary>
		public void RequestSFBBlueDMDTemp()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosTIControlEncoder.AttributeName.SFBBlueDMDTemp, 0);
		}

		/// <summary>
		/// Request SFB Red Board Temperature
		/// </summary>
		public void RequestSFBRedBoardTemp()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosTIControlEncoder.AttributeName.SFBRedBoardTemp, 0);
		}

		/// <summary>
		/// Request SFB Red FPGA Temperature
		/// </summary>
		public void RequestSFBRedFpgaTemp()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosTIControlEncoder.AttributeName.SFBRedFpgaTemp, 0);
		}

		/// <summary>
		/// Request SFB Blue Board Temperature
		/// </summary>
		public void RequestSFBBlueBoardTemp()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosTIControlEncoder.AttributeName.SFBBlueBoardTemp, 0);
		}

		/// <summary>
		/// Request SFB Blue FPGA Temperature
		/// </summary>
		public void RequestSFBBlueFpgaTemp()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosTIControlEncoder.AttributeName.SFBBlueFpgaTemp, 0);
		}

		/// <summary>
		/// Request SFB Green Board Temperature
		/// </summary>
		public void RequestSFBGreenBoardTemp()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosTIControlEncoder.AttributeName.SFBGreenBoardTemp, 0);
		}

		/// <summary>
		/// Request SFB Green FPGA Temperature
		/// </summary>
		public void RequestSFBGreenFpgaTemp()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosTIControlEncoder.AttributeName.SFBGreenFpgaTemp, 0);
		}

		/// <summary>
		/// Request SFB Red Hardware Revisions
		/// </summary>
		public void RequestSFBRedHwRevisions()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosTIControlEncoder.AttributeName.SFBRedHwRevisions, 0);
		}

		/// <summary>
		/// Request SFB Blue Hardware Revisions
		/// </summary>
		public void RequestSFBBlueHwRevisions()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosTIControlEncoder.AttributeName.SFBBlueHwRevisions, 0);
		}

		/// <summary>
		/// Request SFB Green Hardware Revisions
		/// </summary>
		public void RequestSFBGreenHwRevisions()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosTIControlEncoder.AttributeName.SFBGreenHwRevisions, 0);
		}

		/// <summary>
		/// Request SFB Prism Temperature
		/// </summary>
		public void RequestSFBPrismTemp()
		{
			Command = KlvMessageCommandId.Get;

			SetInt32(NiosTIControlEncoder.AttributeName.SFBPrismTemp, 0);
		}
	}
}
