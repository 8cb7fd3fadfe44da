using System;
using System.Collections.Generic;
using BrimstoneCore;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders
{

	/// <summary>
	/// This is the encoder for the ProjectorControl class
	/// </summary>
	public class ProjectorEncoder : BaseEncoder
	{
		#region implementation

        /// <summary>
        /// This is a sentinel temperature outside any real reading, used to mark a missing value.
        /// </summary>
        public const int kInvalidTemperature = -999;
        /// <summary>
        /// The 12-hour formats match the DateTimeFormat and TimeFormat cache defaults. "hh" is
        /// 01-12 and "tt" is the AM/PM designator, so 13:05:00 shows as 01:05:00 PM.
        /// </summary>
        public const string StandardDate12HrTimeFormat = "yyyy-MM-dd, hh:mm:ss tt";
        /// <summary>
        /// "HH" is 00-23, so the same time shows as 13:05:00.
        /// </summary>
        public const string StandardDate24HrTimeFormat = "yyyy-MM-dd, HH:mm:ss";
        public const string Standard12HrTimeFormat = "hh:mm:ss tt";
        public const string Standard24HrTimeFormat = "HH:mm:ss";
        public const string StandardDateFormat = "yyyy-MM-dd";

        /// <summary>
        /// This is the routing key for all projector messages. Changing it would make the receiver
        /// treat them as a different object.
        /// </summary>
        private static byte s_ObjectKey = 1;

        /// <summary>
        /// The object key of this encoder
        /// </summary>
        new public static byte ObjectKey
        {
            get
            {
                return s_ObjectKey;
            }
        }

		public ProjectorEncoder()
		{
            // Copies the static key into the base instance so every ProjectorEncoder is tagged
            // with object key 1. The static property above hides the base member, so it must be
            // read through this type.
            base.ObjectKey = ProjectorEncoder.s_ObjectKey;
		}

		/// <summary>
		/// Returns the list of enum types for this encoder
		/// </summary>
		new static public IList<Type> GetEnumAttributes()
        {
			// Both enum types are listed so that keys can be resolved either as projector
			// attributes or as the global attributes shared by all encoders.
			IList<Type> list = new List<Type>();
			list.Add(typeof(AttributeName));
            list.Add(typeof(BaseEncoder.GlobalAttributeName));

			return list;
		}

        /// <summary>
        /// Will request the disk info
        /// </summary>
        public void RequestICPDiskInfo()
        {
            // In a Get, the value written only names the attribute being queried. The number 1 is
            // a placeholder.
            Command = KlvMessageCommandId.Get;
            SetInt32((int)AttributeName.DiskInfo, 1);
            ErrorState = MessageTable.ErrorCode.Ok;
        }
        #region command builders
        /// <summary>
        /// Will return the commond to change the projector to the next state eg. standby -> standbyIMB...
        /// </summary>
        /// <param name="power">New power state</param>
        /// <returns>True if encoder worked, false if encoding error or unknown state</returns>
        private bool SetPower(ProjectorEncoder.PowerState power)
        {
            return SetInt32((int)ProjectorEncoder.AttributeName.Power, (int)power);
        }

        /// <summary>
        /// Will set the input port
        /// </summary>
        /// <param name="port">port</param>
        /// <param name="imageSampling">4:2:2 or 4:4:4</param>
        /// <param name="datatype">YCrCb or RGB</param>
        /// <param name="lutclut">LUT/CLUT 1-4 board assignment</param>
        /// <param name="lutdg">LUT/DG 1-4 board assignmnet</param>
        /// <param name="cscp7">CSC/P7 1-4 board assignment</param>
        public void SetICPInputPort(byte port, byte imageSampling, byte datatype, byte lutclut, byte lutdg, byte cscp7)
        {
            Command = KlvMessageCommandId.Set;
            // Builds a nested message keyed by ICPInputPort. Its first inner field is also
            // ICPInputPort and holds the port, and the other five bytes carry sampling, data type
            // and the board assignments.
            KlvMessage message = new KlvMessage();
            message.SetByte(ProjectorEncoder.AttributeName.ICPInputPort, port);
            message.SetByte(ProjectorEncoder.AttributeName.ICPImageSampleing, imageSampling);
            message.SetByte(ProjectorEncoder.AttributeName.ICPDataType, datatype);
            message.SetByte(ProjectorEncoder.AttributeName.ICPLCUTCLUTAssignment, lutclut);
            message.SetByte(ProjectorEncoder.AttributeName.ICPLUTDGAssignment, lutdg);
            message.SetByte(ProjectorEncoder.AttributeName.ICPCSCP7Assignment, cscp7);
            // The outer key is the same as the first inner key, and the cache types this attribute
            // as byte[].
            SetMessage(ProjectorEncoder.AttributeName.ICPInputPort, message);
        }
       
        /// <summary>
        /// Will request a change for an enum.
        /// </summary>
        /// <param name="name">name of enum</param>
        /// <param name="value">value of enum</param>
        public void BuildUpdate(ProjectorEncoder.AttributeName name, int value)
        {
            // An Update reports a changed value rather than asking for one. The value is written
            // before the source id is set.
            Command = KlvMessageCommandId.Update;
            SetInt32(name, value);
            // Every Update overload sets source id 0 after writing its value. Only the int
            // overload also resets ErrorState to Ok.
            this.SetSourceId(0);
            this.ErrorState = MessageTable.ErrorCode.Ok;
        }

        /// <summary>
        /// Will request a change for a bool.
        /// </summary>
        /// <param name="name">name of bool</param>
        /// <param name="value">state of the bool</param>
        public void BuildUpdate(ProjectorEncoder.AttributeName name, bool value)
        {
            Command = KlvMessageCommandId.Update;
            SetBool(name, value);
            this.SetSourceId(0);
        }

        /// <summary>
        /// Will request a change for a byte.
        /// </summary>
        /// <param name="name">name of byte</param>
        /// <param name="value">value of the byte</param>
        public void BuildUpdate(ProjectorEncoder.AttributeName name, byte value)
        {
            Command = KlvMessageCommandId.Update;
            SetByte(name, value);
            this.SetSourceId(0);
        }

        /// <summary>
        /// Will request a change for a int64.
        /// </summary>
        /// <param name="name">name of int64</param>
        /// <param name="value">value</param>
        public void BuildUpdate(ProjectorEncoder.AttributeName name, Int64 value)
        {
            Command = KlvMessageCommandId.Update;
            SetInt64(name, value);
            this.SetSourceId(0);
        }

		/// <summary>
		/// Will request a change for a string.
		/// </summary>
		/// <param name="name">name of enum</param>
		/// <param name="value">value of enum</param>
		public void BuildUpdate(ProjectorEncoder.AttributeName name, string value)
		{
			Command = KlvMessageCommandId.Update;
			SetString(name, value);
			this.SetSourceId(0);
		}

        /// <summary>
        /// Will request a change for a message.
        /// </summary>
        /// <param name="name">name of enum</param>
        /// <param name="value">value of enum</param>
        public void BuildUpdate(ProjectorEncoder.AttributeName name, KlvMessage value)
        {
            Command = KlvMessageCommandId.Update;
            SetMessage(name, value);
            this.SetSourceId(0);
        }

		/// <summary>
		/// Will request a change for a date.
		/// </summary>
		/// <param name="name">name of enum</param>
		/// <param name="value">value of enum</param>
		public void BuildUpdate(ProjectorEncoder.AttributeName name, DateTime value)
		{
			Command = KlvMessageCommandId.Update;
			SetDateTime(name, value);
			this.SetSourceId(0);
		}

#endregion
        /// <summary>
        /// Will set the NIOS state
        /// </summary>
        /// <param name="state">New NIOS state</param>
        public void SetNIOSState(bool state)
        {
            // The state is sent as a byte 1 or 0, although the cache types NiosState as bool.
            if (state)
            {
                this.SetByte((int)ProjectorEncoder.AttributeName.NiosState, (byte)1);
            }
            else
            {
                this.SetByte((int)ProjectorEncoder.AttributeName.NiosState, (byte)0);
            }
        }

        /// <summary>
        /// Will set the router state
        /// </summary>
        /// <param name="state">New router state</param>
        public void SetRouterState(bool state)
        {
            // The state is sent as byte 1 or 0, in the same way as the other board states.
            if (state)
            {
                this.SetByte((int)ProjectorEncoder.AttributeName.RouterState, (byte)1);
            }
            else
            {
                this.SetByte((int)ProjectorEncoder.AttributeName.RouterState, (byte)0);
            }
        }

        /// <summary>
        /// Will set whether the ILS board is installed
        /// </summary>
        /// <param name="state">New state</param>
        public void SetIlsBoardState(bool state)
        {
            this.SetBool((int)ProjectorEncoder.AttributeName.ILSBoardInstalled, state);
            Command = KlvMessageCommandId.Set;
        }

        public void SetBeeperEnable(bool enable)
        {
            this.SetBool(ProjectorEncoder.AttributeName.BeeperEnable, enable);
            Command = KlvMessageCommandId.Set;
        }

        public void RequestBeeperEnable()
        {
            // The value true is a placeholder: a Get asks for the current state, whatever value is
            // sent.
            this.SetBool(ProjectorEncoder.AttributeName.BeeperEnable, true);
            Command = KlvMessageCommandId.Get;
        }

        /// <summary>
        /// Will build a message to turn on or off the nios communication link
        /// </summary>
        /// <param name="link">false: tcpip, true: serial</param>
        public void SetNiosCommunicationLink(CommunicationLinkType link)
        {
            this.SetInt32(ProjectorEncoder.AttributeName.NiosCommsLink, (int)link);
            Command = KlvMessageCommandId.Set;
        }
        /// <summary>
        /// Will request the nios communication link
        /// </summary>
        public void RequestNiosCommunicationLink()
        {
            // TCPIP (0) is only a placeholder, so the reply gives the real link.
            this.SetInt32(ProjectorEncoder.AttributeName.NiosCommsLink, (int)CommunicationLinkType.TCPIP);
            Command = KlvMessageCommandId.Get;
        }

        /// <summary>
        /// Will set the state of the screen saver
        /// </summary>
        /// <param name="enable">True is enabled</param>
        public void SetScreenSaverEnable(bool enable)
        {
            this.SetBool(ProjectorEncoder.AttributeName.ScreenSaverEnable, enable);
            Command = KlvMessageCommandId.Set;
        }

        /// <summary>
        /// Will request the state of the screen saver
        /// </summary>
        public void RequestScreenSaverEnable()
        {
            this.SetBool(ProjectorEncoder.AttributeName.ScreenSaverEnable, true);
            Command = KlvMessageCommandId.Get;
        }

        /// <summary>
        /// Will set the state of the standby IMB enable
        /// </summary>
        /// <param name="enable">True is enabled</param>
        public void SetStandbyIMBEnable(bool enable)
        {
            this.SetBool(ProjectorEncoder.AttributeName.StandbyIMBEnable, enable);
            Command = KlvMessageCommandId.Set;
        }

        /// <summary>
        /// Will request the state of the standby IMB enable
        /// </summary>
        public void RequestStandbyIMBEnable() {
            this.SetBool(ProjectorEncoder.AttributeName.StandbyIMBEnable, true);
            Command = KlvMessageCommandId.Get;
        }

        /// <summary>
        /// Will request the IMB upgrade state
        /// </summary>
        public void RequestIMBUpgradeState() {
            this.SetBool(ProjectorEncoder.AttributeName.IMBUpgradeState, true);
            Command = KlvMessageCommandId.Get;
        }

        /// <summary>
        /// Sets the screen saver hours.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetScreenSaverTimeOut(int value)
        {
            this.SetInt32(ProjectorEncoder.AttributeName.ScreenSaverTimeOut, value);
            Command = KlvMessageCommandId.Set;
        }

        /// <summary>
        /// Will request the screen saver hours.
        /// </summary>
        public void RequestScreenSaverTimeOut()
        {
            // Zero is a placeholder for the query.
            this.SetInt32(ProjectorEncoder.AttributeName.ScreenSaverTimeOut, 0);
            Command = KlvMessageCommandId.Get;
        }

        /// <summary>
        /// Will return the commond to change the enigma board state
        /// </summary>
        /// <param name="state">New Enigma state</param>
        public void SetEnigmaState(bool state)
        {
            // ErrorState is reset before the byte is written. No Command is set here, so the
            // caller must set one.
            this.ErrorState = MessageTable.ErrorCode.Ok;
            if (state)
            {
                this.SetByte((int)ProjectorEncoder.AttributeName.EnigmaState, (byte)1);
            }
            else
            {
                this.SetByte((int)ProjectorEncoder.AttributeName.EnigmaState, (byte)0);
            }
        }

        /// <summary>
        /// True: will force a hardware reset of the ILS mirrors as part of the projector restart.
        /// Precondition: This field is not present on the IMB
        /// </summary>
        /// <param name="state">New state to reset at powerup</param>
        public void SetILSQuickResetOnPowerUp(bool state)
        {
            this.SetBool((int)ProjectorEncoder.AttributeName.ILSQuickResetOnPowerUp, state);
            Command = KlvMessageCommandId.Set;
        }

        /// <summary>
        /// Will return the command to change the ICP board state
        /// </summary>
        /// <param name="state">New ICP state</param>
        public void SetICPState(bool state)
        {
            // Unlike the other board-state setters, this one finishes by marking the message as an
            // Update.
            this.ErrorState = MessageTable.ErrorCode.Ok;

            if (state)
            {
                this.SetByte((int)ProjectorEncoder.AttributeName.ICPState, (byte)1);
            }
            else
            {
                this.SetByte((int)ProjectorEncoder.AttributeName.ICPState, (byte)0);
            }
            Command = KlvMessageCommandId.Update;
        }

        /// <summary>
        /// Will return the command to change the projector's power state
        /// </summary>
        /// <param name="power">Standby/PowerOned/StandbyInMotion</param>
        /// <returns>True if encoder worked, false if encoding error or unknown state</returns>
        public bool ChangePowerState(ProjectorEncoder.PowerState power)
        {
            bool retVal = false;

            // Unknown (0) is refused: it returns false with no power attribute and no command set.
            // Every other state is forwarded to SetPower.
            if (power != ProjectorEncoder.PowerState.Unknown)
            {
                // The return value comes from the underlying SetInt32, so an encoding failure is
                // passed back to the caller.
                retVal = SetPower(power);
                Command = KlvMessageCommandId.Set;
            }

            return retVal;
        }

        /// <summary>
        /// Will build a message to turn the projector on.
        /// </summary>
        public bool TurnPowerOn()
        {
			bool retVal = false;

			retVal = SetPower(ProjectorEncoder.PowerState.PowerOn);
			Command = KlvMessageCommandId.Set;
			return retVal;
        }
        
        /// <summary>
        /// Will build a message to turn the projector off.
        /// </summary>
        public bool TurnPowerStandby()
        {
			bool retVal = false;

			retVal = SetPower(ProjectorEncoder.PowerState.Standby);
			Command = KlvMessageCommandId.Set;
			return retVal;
        }

        /// <summary>
        /// Will build a message to turn the projector off.
        /// </summary>
        public bool TurnPowerStandbyIMB()
        {
			bool retVal = false;

			retVal = SetPower(ProjectorEncoder.PowerState.StandbyIMB);
			Command = KlvMessageCommandId.Set;

			return retVal;
        }

        /// <summary>
        /// Sets the active channel of the projector.
        /// </summary>
        /// <param name="channel">The channel.</param>
        public bool SetActiveChannel(int channel)
        {
			bool retVal = false;

			// Only channels 0-63 are accepted. For example, 64 or -1 returns false and leaves
			// Command and the message unchanged.
			if (0 <= channel && channel < ChannelEncoder.NumberOfChannels)
			{
				Command = KlvMessageCommandId.Set;
                SetInt32(ProjectorEncoder.AttributeName.ActiveChannel, channel);
				retVal = true;
			}
                
			return retVal;

        }

        /// <summary>
        /// Will request the ICP Serial number, What board is installed - ICP 0/1/2
        /// </summary>
        public void RequestICPSerialNumber()
        {
            Command = KlvMessageCommandId.Get;
            // An empty string is the placeholder for a string-typed query.
            SetString(AttributeName.ICPSerialNumber, "");
        }

        /// <summary>
        /// Will request the ICP board type - what board is installed - ICP 0/1/2
        /// </summary>
        public void RequestICPBoardType()
        {
            Command = KlvMessageCommandId.Get;
            // Series2_64MB (0) is only the type placeholder, not a claim about the board.
            SetInt32(AttributeName.ICPBoardType, (int)ProjectorEncoder.ICPBoardType.Series2_64MB);
        }

        /// <summary>
        /// Will request the input port currently displayed by the projector
        /// </summary>
        public void RequestICPInputPort()
        {
            Command = KlvMessageCommandId.Get;
            SetByte(AttributeName.ICPInputPort, (byte)0);
        }
        
        /// <summary>
        /// Will request the DMD type currently installed inside the projector
        /// </summary>
        public void RequestDMDType()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.DMDType, (int)DMDType.DC2K_98);
        }

        /// <summary>
        /// Will request the type of SAT boards installed
        /// </summary>
        public void RequestSatBoardTypes()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.SatBoardTypes, (int)SatBoardType.None);
        }
      
        /// <summary>
        /// Will request the self-test results for the PIB board - 
        /// LVDS, RAM, CPLD, Flash each indicate if a selftest for the associated device passed
        /// </summary>
        public void RequestPIBSelfTests()
        {
            Command = KlvMessageCommandId.Get;
            // One Get asks for all seven PIB status fields at once, each with a byte placeholder
            // of zero.
            SetByte(AttributeName.FlashSelfTest, (byte)0);
            SetByte(AttributeName.LVDSSelfTest, (byte)0);
            SetByte(AttributeName.RAMSelfTest, (byte)0);
            SetByte(AttributeName.CPLDSelfTest, (byte)0);
            SetByte(AttributeName.CardSeated, (byte)0);
            SetByte(AttributeName.LVPS_AC_OK, (byte)0);
            SetByte(AttributeName.LVPS_DC_OK, (byte)0);

        }

        /// <summary>
        /// Will request if the LVPS is powered and fans are working
        /// </summary>
        public void RequestLVPSStates()
        {
            Command = KlvMessageCommandId.Get;

            SetByte(AttributeName.LVPS_AC_OK, (byte)0);
            SetByte(AttributeName.LVPS_DC_OK, (byte)0);
        }

        /// <summary>
        /// Will request the image orientation
        /// </summary>
        public void RequestImageOrientation()
        {
            Command = KlvMessageCommandId.Get;
            SetByte(AttributeName.ImageOrientation, (byte)ImageOrientation.NormalFront);
        }

        /// <summary>
        /// Will request the supported image orientation list
        /// </summary>
        public void RequestImageOrientationList()
        {
            Command = KlvMessageCommandId.Get;
            SetByte(AttributeName.ImageOrientationList, (byte)ImageOrientation.NormalFront);
        }

        /// <summary>
        /// Will request the language currently in use by the projector
        /// </summary>
        public void RequestLanguage()
        {
            Command = KlvMessageCommandId.Get;
            SetString(ProjectorEncoder.AttributeName.ISOLanguage, String.Empty);
        }

        /// <summary>
        /// Will request the list of languages supported by the projector
        /// </summary>
        public void RequestLanguageList()
        {
            Command = KlvMessageCommandId.Get;
            SetByte(AttributeName.LanguageList, 0);
        }

		/// <summary>
		/// Will request the list of languages supported by the projector w/o
		/// translations
		/// </summary>
		public void RequestLanguageListTrans() {
			Command = KlvMessageCommandId.Get;
			SetByte(AttributeName.LanguageListTrans, 0);
		}

        /// <summary>
        /// Will request whether the image is blanked
        /// </summary>
        public void RequestImageBlank()
        {
            Command = KlvMessageCommandId.Get;
            SetByte(AttributeName.BlankImage, 0);
        }

        /// <summary>
        /// Will set the image orientation
        /// </summary>
        public void SetImageOrientation(byte imageorientation)
        {
            Command = KlvMessageCommandId.Set;
            SetByte(AttributeName.ImageOrientation, imageorientation);
        }

        /// <summary>
        /// Will set the language being used by the projector
        /// </summary>
        public void SetISOLanguage(String isoLanguage) {
            Command = KlvMessageCommandId.Set;
	        SetString(AttributeName.ISOLanguage, isoLanguage);
        }

        /// <summary>
        /// Will set the image to blank
        /// </summary>
        public void SetImageBlank(bool blankImage)
        {
            Command = KlvMessageCommandId.Set;
            SetBool(AttributeName.BlankImage, blankImage);
        }

        /// <summary>
        /// Will request the input resolution
        /// </summary>
        public void RequestInputResolution()
        {
            Command = KlvMessageCommandId.Get;
            SetByte(AttributeName.InputResolution, 0);
        }

        /// <summary>
        /// Will set the input resolution
        /// </summary>
        public void SetInputResolution(byte res)
        {
            Command = KlvMessageCommandId.Set;
            SetByte(AttributeName.InputResolution, res);
        }

        /// <summary>
        /// Will request the list of scan sizes for the current input.
        /// </summary>
        public void RequestScanTypeList()
        {
            Command = KlvMessageCommandId.Get;
            // -1 asks for the list for the current input. RequestScanTypeList(int) below gives a
            // specific port id instead.
            SetInt32(AttributeName.ScanTypeList, -1);
        }

        /// <summary>
        /// Will request the list of scan sizes for the specified input id.
        /// </summary>
        /// <param name="inInputID">The input port number to get info for.</param>
        public void RequestScanTypeList(int inInputID)
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.ScanTypeList, inInputID);
        }

        /// <summary>
        /// Will request the input port being used by the projector
        /// </summary>
        public void RequestInputPort()
        {
            Command = KlvMessageCommandId.Get;
            // AutoDetect (0) is the placeholder for the query.
            SetByte(AttributeName.InputPort, (byte)InputPorts.AutoDetect);
        }

        /// <summary>
        /// Will request the data format supported by the projector
        /// </summary>
        public void RequestDataFormat()
        {
            Command = KlvMessageCommandId.Get;
            SetByte(AttributeName.DataFormat, (byte)ProjectorEncoder.DataFormatType.None);
        }

        /// <summary>
        /// Will request the list of inputs the current board seting supports
        /// </summary>
        public void RequestInputPortList()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.InputPortList, 1);
        }

        /// <summary>
        /// Will request the IMB input ID for each input
        /// </summary>
        public void RequestInputPortIDList()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.InputPortIDList, 1);
        }

        /// <summary>
        /// Will request the list of data formats the projector supports
        /// </summary>
        public void RequestDataFormatLists()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.DataFormatLists, 1);
        }

        /// <summary>
        /// Will request the input 3D formats 
        /// </summary>
        public void RequestInputFormat3DList()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.InputFormat3DList, 1);
        }

        /// <summary>
        /// Will request the sync polarity and 3D lens pattern for each input
        /// </summary>
        public void RequestSyncPolarity3DList()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.SyncPolarity3DList, 1);
        }

        /// <summary>
        /// Will set the input port being used by the projector
        /// </summary>
        public bool SetInputPort(byte port)
        {
            Command = KlvMessageCommandId.Set;
            SetByte(AttributeName.InputPort, port);
            this.ErrorState = MessageTable.ErrorCode.Ok;
            return true;
        }

        /// <summary>
        /// Will set the data format used by the projector for a port
        /// </summary>
        public bool SetDataFormat(byte port, byte format)
        {
            Command = KlvMessageCommandId.Set;
            // The nested payload pairs the format with the port it applies to. Both use
            // AttributeName keys, and the result is sent under DataFormat.
            KlvMessage message = new KlvMessage();
            message.SetByte((int)AttributeName.DataFormat, format);
            message.SetByte((int)AttributeName.InputPort, port);
            SetMessage((int)AttributeName.DataFormat, message);
            return true;
        }

        public bool SetPullDown(int pulldown)
        {
            Command = KlvMessageCommandId.Set;
            SetInt32(AttributeName.Pulldown, pulldown);
            return true;
        }

        public void RequestPullDown()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.Pulldown, 1);
        }

        public void RequestPullDownList()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.PullDownSequenceList, 1);
        }

        public bool SetPulldownOffset(int pullDownOffset)
        {
            Command = KlvMessageCommandId.Set;
            SetInt32(AttributeName.PulldownOffset, pullDownOffset);
            return true;
        }

        public void RequestPulldownOffset()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.PulldownOffset, 1);
        }

        public void RequestPullDownOffsetList()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.PullDownOffsetList, 1);
        }

        public bool SetSMPTEBitField(int bitField)
        {
            Command = KlvMessageCommandId.Set;
            SetInt32(AttributeName.SMTPEBitField, bitField);
            return true;
        }

        public void RequestSMPTEBitField()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.SMTPEBitField, 1);
        }

        public void RequestSMPTEBitFieldList()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.SMTPEBitFieldList, 1);
        }

        public bool SetReSync(bool sync)
        {
            Command = KlvMessageCommandId.Set;
            SetBool((int)AttributeName.ReSync, sync);
            return true;
        }
        
        public void RequestReSync() {
            Command = KlvMessageCommandId.Get;
            this.SetBool(ProjectorEncoder.AttributeName.ReSync, true);
        }
        
        public void Request292ErrorCounts()
        {
            Command = KlvMessageCommandId.Get;
            // Asks for the recent and total counts of all four ports, A-D, in a single Get.
            SetInt32(AttributeName.Port292ARecentErrorCount, 0);
            SetInt32(AttributeName.Port292ATotalErrorCount, 0);
            SetInt32(AttributeName.Port292BRecentErrorCount, 0);
            SetInt32(AttributeName.Port292BTotalErrorCount, 0);
            SetInt32(AttributeName.Port292CRecentErrorCount, 0);
            SetInt32(AttributeName.Port292CTotalErrorCount, 0);
            SetInt32(AttributeName.Port292DRecentErrorCount, 0);
            SetInt32(AttributeName.Port292DTotalErrorCount, 0);
        }

        public void Clear292PortErrors()
        {
            Command = KlvMessageCommandId.Set;
            // The 1 here only carries the Clear command. Ports C and D have their own clear,
            // ClearOptionCard292PortErrors.
            SetInt32(AttributeName.ClearPortErrors, 1);
        }

        public void ClearOptionCard292PortErrors()
        {
            Command = KlvMessageCommandId.Set;
            SetInt32(AttributeName.ClearOptionCardPortErrors, 1);
        }

        /// <summary>
        /// Will request the port history - will get one error at a time.  Need to keep calling until
        /// an error message is returned because one error list can be returned every 50 calls as
        /// a default but this quantity is configurable
        /// </summary>
        public void Request292History()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.Port292History, 1);
        }

        /// <summary>
        /// Will build a request message to get the projector's active channel.
        /// </summary>
        public bool RequestActiveChannel()
        {
			bool retVal = false;

			retVal = SetByte((int)AttributeName.ActiveChannel, (byte)0);
			Command = KlvMessageCommandId.Get;
			return retVal;
		}
        /// <summary>
        /// Will build a request message to get the projector's last setpower state.
        /// </summary>
        public bool RequestLastSetPowerState()
        {
            bool retVal = false;

            retVal = this.SetByte((int)AttributeName.LastSetPowerState, (byte)0);
            Command = KlvMessageCommandId.Get;
            return retVal;
        }
        /// <summary>
        /// Will build a message to request the projector's current power state.
        /// </summary>
        public bool RequestPower()
        {
			bool retVal = false;

			// -1 is the placeholder, so any real power state in the reply can be told apart from
			// it.
			retVal = SetInt32((int)AttributeName.Power, -1);
			Command = KlvMessageCommandId.Get;

			return retVal;
        }

        /// <summary>
        /// Will build a message to request the projector's current state of warmup.
        /// </summary>
        public bool RequestWarmupState()
        {
			bool retVal = false;

			retVal = SetInt32((int)AttributeName.WarmupState, -1);
			Command = KlvMessageCommandId.Get;

			return retVal;
        }

        /// <summary>
        /// Will build a message to request the projector's current warmup progress.
        /// </summary>
        public bool RequestWarmupProgress()
        {
			bool retVal = false;

			retVal = SetInt32((int)AttributeName.WarmupProgress, -1);
			Command = KlvMessageCommandId.Get;


			return retVal;
        }

        /// <summary>
        /// Will build a message to request the NIOS state.
        /// </summary>
        public bool RequestNiosState()
        {
			bool retVal = false;

            retVal = SetByte((int)AttributeName.NiosState, (byte)0);
            Command = KlvMessageCommandId.Get;
			return retVal;
        }

        /// <summary>
        /// Will build a message to request the ILS board state.
        /// </summary>
        public bool RequestIlsBoardState()
        {
			bool retVal = false;

			retVal = SetBool((int)AttributeName.ILSBoardInstalled, false);
			Command = KlvMessageCommandId.Get;
			return retVal;
        }

        /// <summary>
        /// Will build a message to request the LAMPLOC board state.
        /// </summary>
        public bool RequestLampLocBoardState()
        {
			bool retVal = false;

			retVal = SetBool((int)AttributeName.LampLocBoardInstalled, false);
			Command = KlvMessageCommandId.Get;

			return retVal;
        }

        /// <summary>
        /// Will request the valid baud rates that can be used to send and receive messages across the RS-232
        /// </summary>
        public void RequestBaudRateList()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.BaudRateList, 1);
        }

        /// <summary>
        /// Will request the baud rate being used to send and receive messages across the RS-232
        /// </summary>
        public void RequestBaudRate()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.BaudRate, 1);
        }

        /// <summary>
        /// Will set the baud rate being used to send and receive messages across the RS-232
        /// </summary>
        /// <param name="baudrate">A standard baud rate</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "BaudRate")]
        public void SetBaudRate(int baudrate)
        {
            Command = KlvMessageCommandId.Set;
            SetInt32(AttributeName.BaudRate, baudrate);
        }

	    
        /// <summary>
        /// Sets the emergency auto on state.
        /// </summary>
        /// <param name="autoOn">True if allow auto on, false otherwise</param>
        public void SetEmergAutoOn(int autoOn)
        {
            Command = KlvMessageCommandId.Set;
            SetInt32(AttributeName.EmergencyAutoOn, autoOn);
        }

        /// <summary>
        /// Sets the system reset message.
        /// </summary>
        public void SystemReset()
        {
            Command = KlvMessageCommandId.Set;
            SetInt32(AttributeName.SystemReset, 1);
        }

        /// <summary>
        /// Will reset various devices in the projector
        /// </summary>
        /// <param name="devicesToReset">The devices that should be reset.</param>
        public void ResetProjectorHardware(NiosPowerControlEncoder.ResetOptions devicesToReset)
        {
            Command = KlvMessageCommandId.Set;
            // Flags from NiosPowerControlEncoder.ResetOptions are cast to uint, so several devices
            // can be combined in one value.
            SetUInt32(AttributeName.ResetProjectorHardware, (uint)devicesToReset);
        }

        /// <summary>
        /// Will build a message to tell the projector true: to do a hardware reset of the
        /// ILS auto projector power up. Big warning: It must be run at power up to get reset.
        /// I.e. If you power down and then set this and then power up it will do a reset.
        /// If you turn it on and then off and then on, it won't.
        /// </summary>
        public bool ILSQuickResetOnPowerUp()
        {
			bool retVal = false;

			// Despite its name, this builds a Get of ILSQuickResetOnPowerUp.
			// SetILSQuickResetOnPowerUp is the method that sets it.
			retVal = SetByte((int)AttributeName.ILSQuickResetOnPowerUp, 0);
			Command = KlvMessageCommandId.Get;
			return retVal;
        }
        
        /// <summary>
        /// Will build a message to get the ICP state
        /// </summary>
        public bool RequestICPState()
        {
			bool retVal = false;

			retVal = SetByte((int)AttributeName.ICPState, (byte)0);
			Command = KlvMessageCommandId.Get;
			return retVal;
        }
        
        /// <summary>
        /// Will build a message to get the Enigma state
        /// </summary>
        public bool RequestEnigmaState()
        {
			bool retVal = false;

			retVal = SetByte((int)AttributeName.EnigmaState, (byte)0);
			Command = KlvMessageCommandId.Get;
			return retVal;
        }


		/// <summary>
		/// Will build a message to request the state of the Transportation Control.
		/// </summary>
		public void RequestTICommunicationState()
		{
			// The attribute is named for disabling, and it is queried with an int placeholder
			// although its cache type is bool.
			SetInt32(ProjectorEncoder.AttributeName.DisableTICommunication, 1);
			this.Command = KlvMessageCommandId.Get;
		}
        
        /// <summary>
        /// Enables/disables Transportation Control message sending/responding from the projector.
        /// </summary>
        public void SetTICommunication(bool enable)
        {
            // The bool is inverted before it goes into DisableTICommunication.
            this.SetBool(ProjectorEncoder.AttributeName.DisableTICommunication, !enable);
            Command = KlvMessageCommandId.Set;
        }

        /// <summary>
        /// Will request the projector serial number (i.e. 98K-A-0000-1)
        /// </summary>
        public void RequestSerialNumber()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.SerialNumber, "");
        }

        /// <summary>
        /// Will request the PIB serial number from IMB
        /// </summary>
        public void RequestPIBSerialNumber()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.PIBSerialNumber, "");
        }

        /// <summary>
        /// Will request the option card serial number from IMB
        /// </summary>
        public void RequestOptionCardSerialNumber()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.OptionCardSerialNumber, "");
        }

        /// <summary>
        /// Will request the projector model number (i.e 98K, 95K...)
        /// </summary>
        public void RequestModelType()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.ModelName, String.Empty);
        }

        /// <summary>
        /// Will request the projector sub-model type (i.e. - 'A','B')
        /// </summary>
        public void RequestModelSubType()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.ModelSubType, String.Empty);
        }

        /// <summary>
        /// Will request the projector sub-model ID
        /// </summary>
        public void RequestModelSubTypeID()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.ModelSubTypeID, 1);
        }

        /// <summary>
        /// Will request the number of lamp hours in the user's lamp
        /// </summary>
        public void RequestTotalLampHours()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.TotalLampHours, 1);
        }

        /// <summary>
        /// Will request the number of usage hours the projector has undergone
        /// </summary>
        public void RequestTotalProjectorHours()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.TotalProjectorHours, 1);
        }

        /// <summary>
        /// Will request the number of usage hours the projector has undergone with TI Rental
        /// software loaded
        /// </summary>
        public void RequestTotalRental()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.TotalRentalHours, 1);
        }

        /// <summary>
        /// Will return the current DCI certification
        /// </summary>
        public void RequestICPCertificate()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.ICPCertificate, 1);
        }

        /// <summary>
        /// Will request the build date of the installed application code
        /// </summary>
        public void RequestProjectorBuildDate()
        {
            Command = KlvMessageCommandId.Get;
            // The build date is queried as an Int64, matching the long cache type.
            SetInt64(AttributeName.BuildDate, 0);
        }

        /// <summary>
        /// Will request native resolution of the projector
        /// </summary>
        public void RequestNativeResolution()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.NativeResolution, string.Empty);
        }

        /// <summary>
        /// Will request the part-number of DLP chip
        /// </summary>
        public void RequestDLPVersion()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.DLPVersion, string.Empty);
        }

        /// <summary>
        /// This will request if user needs to select new cards because the are blank or different to the last set
        /// </summary>
        public void RequestFactoryDetailUserSelection()
        {
            Command = KlvMessageCommandId.Get;
            // BoardSelection.None (0) is the placeholder for the query.
            SetInt32(AttributeName.FactoryDetailUserSelectionRequired, (int)BoardSelection.None);
        }
        
        /// <summary>
        /// Will request projector capabilities
        /// </summary>
        public void RequestProjectorCapabilites()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.ProjectorCapabilities, 0);
        }

        /// <summary>
        /// Will request projector ntp enabled
        /// </summary>
        public void RequestNTPEnabled() {
            Command = KlvMessageCommandId.Get;
            // false is the placeholder for the query.
            SetBool(AttributeName.NTPEnabled, false);
        }

        /// <summary>
        /// Will request projector ntp address
        /// </summary>
        public void RequestNTPAddress() {
            // The address property and the Get command are set only when CommandCheck allows a
            // Get. Otherwise the encoder is left unchanged.
            if (CommandCheck(KlvMessageCommandId.Get)) {
                // IPAddress.None is 255.255.255.255. Its four bytes act as a placeholder of the
                // same length as the 4-byte NTPAddress cache default.
                SetProperty((int)AttributeName.NTPAddress, System.Net.IPAddress.None.GetAddressBytes());
                this.Command = KlvMessageCommandId.Get;
            }
        }

        /// <summary>
        /// These are bit flags sent in one byte. For example, 3 means all alarms plus fan alarms,
        /// and 7 means all three.
        /// </summary>
        [Flags]
        public enum EMESettings : int
        {
            BroadcastAllAlarms = 1 << 0,
            BroadcastFanAlarms = 1 << 1,
            BroadcastTempAlarms = 1 << 2
        }

        /// <summary>
        /// Will request broadcast alarm setting
        /// </summary>
        public void RequestEMESettings()
        {
            Command = KlvMessageCommandId.Get;
            // A zero byte is the placeholder. The reply holds the EMESettings flags.
            SetByte(AttributeName.EMESettings, (byte)0);
        }

        /// <summary>
        /// Will set the Broadcast alarm settings
        /// </summary>
        /// <param name="state"></param>
        public void SetEMESettings(byte state)
        {
            Command = KlvMessageCommandId.Set;
            // The byte must be a combination of EMESettings flags, and only the low three bits are
            // defined.
            SetByte(AttributeName.EMESettings, state);
        }

        /// <summary>
        /// Will sent the factory details to the IMB - used to set the serial number, build date & model sub type
        /// </summary>
        /// <param name="serialNumber">The serial number</param>
        /// <param name="buildDate">The build date</param>
        /// <param name="ModelSubType">The model sub type</param>
        public void SetFactoryDetails(string serialNumber, DateTime buildDate, string ModelType, string ModelSubType, int ModelSubTypeID)
        {
            KlvMessage message;

            // Reuses any FactoryDetails message already on this encoder, so fields from
            // ResetProjectorHours and this call can travel together in one Set. The nested message
            // is written back under the same key once it is filled in.
            if (KeyExists(AttributeName.FactoryDetails))
            {
                message = GetMessage(AttributeName.FactoryDetails);
            }
            else
            {
                message = new KlvMessage();
            }

            message.SetString(AttributeName.SerialNumber, serialNumber);
            message.SetString(AttributeName.ModelName, ModelType);
            message.SetString(AttributeName.ModelSubType, ModelSubType);
            message.SetInt32(AttributeName.ModelSubTypeID, ModelSubTypeID);
            message.SetDateTime(AttributeName.BuildDate, buildDate);
            Command = KlvMessageCommandId.Set;

            // This must come after the nested fields are set, so that the outer key carries the
            // complete factory payload.
            SetMessage(AttributeName.FactoryDetails, message);
        }

        public enum BoardSelection : int
        {
            None,
            Controller,
            EVB,
            Backplane,
            PIB
        }

        /// <summary>
        /// Specify whether to restore the cached to or from the NIOS board
        /// </summary>
        /// <param name="board">Board restore selection</param>
        /// <param name="restoreCacheFrom">Restore cache to board (none) or from board selected</param>
        public void SetFactoryBoardSelection(BoardSelection board, BoardSelection restoreCacheFrom)
        {
            Command = KlvMessageCommandId.Set;
            // Both selections are sent as bytes of the BoardSelection values 0-4.
            SetByte(AttributeName.FactoryDetailBoardSelection, (byte)board);
            // None (0) restores the cache to the board. Any other value restores from the board it
            // names.
            SetByte(AttributeName.UserSelectionCacheRestore, (byte)restoreCacheFrom);
        }
        
        /// <summary>
        /// Will request ICP to reset its projector hours to 0
        /// </summary>
        public void ResetProjectorHours()
        {
            KlvMessage message;

            // Same merge as SetFactoryDetails: the hour counters are added to an existing
            // FactoryDetails payload rather than replacing it.
            if (KeyExists(AttributeName.FactoryDetails))
            {
                message = GetMessage(AttributeName.FactoryDetails);
            }
            else
            {
                message = new KlvMessage();
            }

            // Zero is written for both the lamp hours and the projector hours, so this resets both
            // counters, not only the projector hours.
            message.SetInt32(AttributeName.TotalLampHours, 0);
            message.SetInt32(AttributeName.TotalProjectorHours, 0);
            Command = KlvMessageCommandId.Set;

            SetMessage(AttributeName.FactoryDetails, message);
        }

        /// <summary>
        /// This indicates that a user needs to select the new components that have been installed, this is initiated from the IMB
        /// </summary>
        /// <param name="EVB">true to signal EVB replaced</param>
        /// <param name="evbSerial">EVB Serial number</param>
        /// <param name="TPC">true to signal TPC replaced</param>
        /// <param name="tpcSerial">TPC Serial number</param>
        /// <param name="BBP">true to signal BBP replaced</param>
        /// <param name="bbpSerial">Backplane Serial number</param>
        /// <param name="pib">true to signal PIB replaced</param>
        /// <param name="pibSerial">PIB Serial number</param>
        public void SignalBoardSelectionRequired(bool EVB, string evbSerial, bool TPC, string tpcSerial, bool BBP, string bbpSerial, bool pib, string pibSerial)
        {
            KlvMessage message = new KlvMessage();

            // Inside this nested message the keys are the BoardSelection values 0-4, not
            // AttributeName values. The only AttributeName keys are the serial numbers. Key None
            // (0) set to true marks that a selection is still required, and
            // SignalBoardSelectionDone sends the same key as false.
            message.SetBool(BoardSelection.None, true);
            message.SetBool(BoardSelection.EVB, EVB);
            message.SetString(AttributeName.EVBSerialNumber, evbSerial);
            message.SetBool(BoardSelection.Controller, TPC);
            message.SetString(AttributeName.TPCSerialNumber, tpcSerial);
            message.SetBool(BoardSelection.Backplane, BBP);
            message.SetString(AttributeName.BackplaneSerialNumber, bbpSerial);
            message.SetBool(BoardSelection.PIB, pib);
            message.SetString(AttributeName.PIBSerialNumber, pibSerial);

            SetMessage(AttributeName.FactoryDetailUserSelectionRequired, message);
            Command = KlvMessageCommandId.Update;
            SetSourceId(0);
        }

        /// <summary>
        /// Will signal the IMB that the user has completed the initial board selection
        /// </summary>
        public void SignalBoardSelectionDone()
        {
            KlvMessage message = new KlvMessage();

            // Only the None key is sent, set to false, to clear the pending selection. No board
            // flags or serials go with it.
            message.SetBool(BoardSelection.None, false);

            SetMessage(AttributeName.FactoryDetailUserSelectionRequired, message);
            Command = KlvMessageCommandId.Update;
            SetSourceId(0);
        }

        /// <summary>
        /// Will request the state of the pib/stm/nios synchronization the IMB is responsible for
        /// </summary>
        public void RequestSynchronizationState()
        {
            Command = KlvMessageCommandId.Get;
            SetBool(AttributeName.SychronizationInProgress, false);
        }

        /// <summary>
        /// Will signal IMB that a board has either started/finished synchronizing
        /// </summary>
        public void UpdateSynchronizationState(bool synchronizing)
        {
            Command = KlvMessageCommandId.Update;
            SetBool(AttributeName.SychronizationInProgress, synchronizing);
            SetSourceId(0);
        }


        /// <summary>
        /// Will set the PIB serial. To be sent to the IMB
        /// </summary>
        public static ProjectorEncoder CreatePIBSerialUpdate(string serial)
        {
            // Each factory method returns a fresh encoder with ErrorState Ok, so it is independent
            // of any message in progress.
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Update;
            encoder.ErrorState = MessageTable.ErrorCode.Ok;
            encoder.SetString(AttributeName.PIBSerialNumber, serial);
            return encoder;
        }

        /// <summary>
        /// Will set the option card serial. To be sent to the IMB
        /// </summary>
        public static ProjectorEncoder CreateOptionCardSerialUpdate(string serial)
        {
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Update;
            encoder.ErrorState = MessageTable.ErrorCode.Ok;
            encoder.SetString(AttributeName.OptionCardSerialNumber, serial);
            return encoder;
        }

        /// <summary>
        /// Will set the backplane serial. To be sent to the IMB
        /// </summary>
        public static ProjectorEncoder CreateBackplaneSerialUpdate(string serial)
        {
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Update;
            encoder.ErrorState = MessageTable.ErrorCode.Ok;
            encoder.SetString(AttributeName.BackplaneSerialNumber, serial);
            return encoder;
        }

        /// <summary>
        /// Will build a message to update PIB's TemperatureList.
        /// </summary>
        /// <returns>Encoder.</returns>
        public static ProjectorEncoder CreatePIBTemperatureUpdate(int value)
        {
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Update;
            encoder.ErrorState = MessageTable.ErrorCode.Ok;
            encoder.SetInt32(AttributeName.PIBTemperature, value);
            return encoder;
        }

        /// <summary>
        /// Will build a PIB info update message.
        /// </summary>
        /// <param name="value">The value.</param>
        public static ProjectorEncoder CreatePIBInfoUpdate(string value)
        {
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Update;
            encoder.ErrorState = MessageTable.ErrorCode.Ok;
            encoder.SetString(AttributeName.PIBInfo, value);
            return encoder;
        }

        /// <summary>
        /// Will build a message Option Card info update message.
        /// </summary>
        public static ProjectorEncoder CreateOptionCardInfoUpdate(string value)
        {
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Update;
            encoder.ErrorState = MessageTable.ErrorCode.Ok;
            encoder.SetString(AttributeName.OptionCardInfo, value);
            return encoder;
        }

        /// <summary>
        /// Will build a message to get Option Card's TemperatureList.
        /// </summary>
        public static ProjectorEncoder CreateOptionCardTemperatureRequest()
        {
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.ErrorState = MessageTable.ErrorCode.Ok;
            // A Get placeholder of 0 is used here, while RequestOptionCardTemperature uses -1.
            // Both only name the attribute.
            encoder.SetInt32(AttributeName.OptionCardTemperature, 0);
            return encoder;
        }

        /// <summary>
        /// Will request the option card temperature.
        /// </summary>
        public void RequestOptionCardTemperature()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.OptionCardTemperature, -1);
        }

        /// <summary>
        /// Will build a backplane info update message.
        /// </summary>
        public static ProjectorEncoder CreateBackplaneInfoUpdate(string value)
        {
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Update;
            encoder.ErrorState = MessageTable.ErrorCode.Ok;
            encoder.SetString(AttributeName.BackplaneInfo, value);
            return encoder;
        }

        /// <summary>
        /// Will build a EVB info update message for DSPBC.
        /// </summary>
        /// <param name="value">The value.</param>
        public static ProjectorEncoder CreateFaceplateBoardInfoUpdate(string value)
        {
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Update;
            encoder.ErrorState = MessageTable.ErrorCode.Ok;
            encoder.SetString(AttributeName.FaceplateBoardInfo, value);
            return encoder;
        }


        /// <summary>
        /// Will build a message to update backplane's TemperatureList.
        /// </summary>
        /// <returns>Encoder.</returns>
        public static ProjectorEncoder CreateBackplaneTemperatureUpdate(int value)
        {
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Update;
            encoder.ErrorState = MessageTable.ErrorCode.Ok;
            encoder.SetInt32(AttributeName.BackplaneTemperature, value);
            return encoder;
        }

        /// <summary>
        /// Will build a message to update Option Card's TemperatureList.
        /// </summary>
        /// <returns>Encoder.</returns>
        public static ProjectorEncoder CreateOptionCardTemperatureUpdate(int value)
        {
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Update;
            encoder.ErrorState = MessageTable.ErrorCode.Ok;
            encoder.SetInt32(AttributeName.OptionCardTemperature, value);
            return encoder;
        }

        /// <summary>
        /// Will build a message to get PIB's TemperatureList.
        /// </summary>
        public static ProjectorEncoder CreatePIBTemperatureRequest()
        {
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.ErrorState = MessageTable.ErrorCode.Ok;
            encoder.SetInt32(AttributeName.PIBTemperature, 0);
            return encoder;
        }

        /// <summary>
        /// Will request the PIB temperature.
        /// </summary>
        public void RequestPIBTemperature()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.PIBTemperature, -1);
        }

        /// <summary>
        /// Will request the PIB info.
        /// </summary>
        public void RequestPIBInfo()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.PIBInfo, -1);
        }

        /// <summary>
        /// Will build a message to get backplane's TemperatureList.
        /// </summary>
        public static ProjectorEncoder CreateBackplaneTemperatureRequest()
        {
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.ErrorState = MessageTable.ErrorCode.Ok;
            encoder.SetInt32(AttributeName.BackplaneTemperature, 0);
            return encoder;
        }

        /// <summary>
        /// Will request the backplane temperature.
        /// </summary>
        public void RequestBackplaneTemperature()
        {
            Command = KlvMessageCommandId.Get;
            SetString(AttributeName.BackplaneTemperature, string.Empty);
        }

        /// <summary>
        /// Will request the backplane info.
        /// </summary>
        public void RequestBackplaneInfo()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.BackplaneInfo, -1);
        }

        /// <summary>
        /// Will request whether to power on the projector when AC power is applied
        /// </summary>
        public void RequestEmergAutoOn()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.EmergencyAutoOn, 0);
        }

        /// <summary>
        /// Will request the backplane serial number.
        /// </summary>
        public void RequestBackplaneSerial()
        {
            Command = KlvMessageCommandId.Get;
            // The serial is queried with an Int64 placeholder although its cache type is string.
            SetInt64(AttributeName.BackplaneSerialNumber, -1);
        }

        /// <summary>
        /// Will request the faceplate board info.
        /// </summary>
        public void RequestFaceplateBoardInfo()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.FaceplateBoardInfo, -1);
        }

        /// <summary>
        /// Will request the option card info.
        /// </summary>
        public void RequestOptionCardInfo()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32(AttributeName.OptionCardInfo, -1);
        }

        /// <summary>
        /// Will request the time in the STM board
        /// </summary>
        public void RequestRTCTime()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32((int)AttributeName.RTCTime, 0);
        }

        /// <summary>
        /// Will request the TPC model ID
        /// </summary>
        public void RequestTPCModelId()
        {
            Command = KlvMessageCommandId.Get;
            SetString((int)AttributeName.TPCModelId, "");
        }

        /// <summary>
        /// Will build a message to request the time in the TPC board, formatted for the IMB.
        /// </summary>
        public bool RequestTPCDateTimeUTC()
        {
			bool retVal = false;

            // The command here is Get, so this builds a Get of TPCDateTimeUTC with a byte zero.
            retVal = SetByte((int)AttributeName.TPCDateTimeUTC, (byte)0);
            Command = KlvMessageCommandId.Get;
			return retVal;
        }

        /// <summary>
        /// Will build a message to request the time zone in the TPC board, formatted for the IMB.
        /// </summary>
        public bool RequestTPCTimeZoneUTC()
        {
			bool retVal = false;

            retVal = SetByte((int)AttributeName.TPCTimeZone, (byte)0);
            // A byte zero serves as the placeholder, though the attribute is set as a string.
            Command = KlvMessageCommandId.Get;

			return retVal;
        }

        /// <summary>
        /// Will request the time in the TPC board
        /// </summary>
        public void RequestTPCTime()
        {
            Command = KlvMessageCommandId.Get;
            SetInt32((int)AttributeName.TPCTime, 0);
        }
        
        /// <summary>
        /// Will build a message to set the RTC time.
        /// </summary>
        public static KlvMessage BuildRTCMessage(DateTime time)
        {
            // Splits the year into a century byte and a two-digit year byte, because one byte
            // cannot hold a four-digit year. For example, 2024 gives century 20 and year 24, and
            // 1999 gives 19 and 99. Each remaining field fits in a byte: month is 1-12, day is
            // 1-31, hour is 0-23, and minute and second are 0-59.
            KlvMessage message = new KlvMessage();

            // Integer division drops the remainder, so the century is the hundreds part. For
            // example, 2024 / 100 = 20.
            int century = time.Year / 100;
            message.SetByte(AttributeName.RTC_Century, (byte)century);
            // This is the same as time.Year % 100, so it is always 0-99.
            message.SetByte(AttributeName.RTC_Year, (byte)(time.Year - (century * 100)));
            message.SetByte(AttributeName.RTC_Month, (byte)time.Month);
            message.SetByte(AttributeName.RTC_Day, (byte)time.Day);
            message.SetByte(AttributeName.RTC_Hours, (byte)time.Hour);
            message.SetByte(AttributeName.RTC_Minutes, (byte)time.Minute);
            message.SetByte(AttributeName.RTC_Seconds, (byte)time.Second);
            
            return message;
        }

        /// <summary>
        /// Will set the RTC time.
        /// </summary>
        public void SetRTCTime(DateTime time)
        {
            Command = KlvMessageCommandId.Set;
            // The DateTime is written whole. BuildRTCMessage is the method that makes the
            // byte-split form.
            SetDateTime(AttributeName.RTCTime, time);
        }

        /// <summary>
        /// Will set the RTCOffset.
        /// </summary>
        public void SetRTCOffset(int seconds)
        {
            Command = KlvMessageCommandId.Set;
            // The offset is given in seconds as a signed 32-bit value.
            SetInt32((int)AttributeName.RTCOffset, seconds);
        }

        /// <summary>
        /// Will set the RTCLocalOffset.
        /// </summary>
        public void SetRTCLocalOffset(byte hours, byte min)
        {
            Command = KlvMessageCommandId.Set;
            // Minutes are written before hours into a nested RTCLocalOffset message. Both are
            // unsigned bytes, so each is limited to 0-255.
            KlvMessage message = new KlvMessage();
            message.SetByte((int)AttributeName.RTCLocalOffsetMin, min);
            message.SetByte((int)AttributeName.RTCLocalOffsetHours, hours);

            SetMessage((int)AttributeName.RTCLocalOffset, message);
        }

        /// <summary>
        /// Will set the time in the TPC board
        /// </summary>
        public void SetTPCTime(DateTime time)
        {
            Command = KlvMessageCommandId.Set;
            SetDateTime((int)AttributeName.TPCTime, time);
        }
        
        /// <summary>
        /// Will set the utc formatted time in the TPC board
        /// </summary>
        public bool SetTPCDateTimeUTC(DateTime TPCDateTime)
        {
			bool retVal = false;

            Command = KlvMessageCommandId.Set;
            // Always returns true once the value is written. The result of SetDateTime is not
            // checked.
            SetDateTime(AttributeName.TPCDateTimeUTC, TPCDateTime);
            retVal = true;
			return retVal;
        }
        
        /// <summary>
        /// Will set the  time zone in the TPC board
        /// </summary>
        public bool SetTPCTimeZone(TimeZoneInfo timeZone)
        {
			bool retVal = false;

            // A null time zone returns false and leaves both the command and the message
            // untouched.
            if (timeZone != null)
            {
                Command = KlvMessageCommandId.Set;
                // Sends the Windows standard name, such as "Eastern Standard Time", which is the
                // same form as the TPCTimeZone cache default.
                SetString(AttributeName.TPCTimeZone, timeZone.StandardName);
				retVal = true;
            }

			return retVal;
        }

        /// <summary>
        /// Sets the projector capabilities.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <param name="channelfile">The channel file.</param>
        /// <returns>True when the settings are set.</returns>
        public bool SetProjectorCapabilities(int settings, string channelfile)
        {
            bool retVal = false;
            Command = KlvMessageCommandId.Set;
            // Only the settings integer is sent; channelfile is not put into the message.
            SetInt32((int)AttributeName.ProjectorCapabilities, settings);
            retVal = true;

            return retVal;
        }

		/// <summary>
		/// Requests the format for the DateTime in the screensaver.
		/// </summary>
		/// <returns>True if the format is sent, false otherwise.</returns>
		/// <remarks>An empty string will be added as the value. This is due to STM, CRES, and PIB communication errors.</remarks>
		public bool RequestDateTimeFormat()
		{
			bool retVal = true;
			this.Command = KlvMessageCommandId.Get;
            // An empty string is the placeholder, which keeps the value type a string as the
            // remark above requires.
            this.SetString(AttributeName.DateTimeFormat, "");
			retVal = true;

			return retVal;
		}

		/// <summary>
		/// Sets the format for the DateTime.
		/// </summary>
		/// <param name="dateTimeFormat">DateTime format</param>
		/// <returns>True if the format is sent, false otherwise.</returns>
		public bool SetDateTimeFormat(string dateTimeFormat)
		{
			bool retVal = true;
			this.Command = KlvMessageCommandId.Set;
			this.SetString(AttributeName.DateTimeFormat, dateTimeFormat);
			retVal = true;

			return retVal;
		}

        /// <summary>
        /// Requests the format for the time format.
        /// </summary>
        /// <returns>True if the format is sent, false otherwise.</returns>
		public bool RequestTimeFormat()
		{
			bool retVal = true;

            this.Command = KlvMessageCommandId.Get;
			this.SetString(AttributeName.TimeFormat, "");
			retVal = true;

			return retVal;
		}

        /// <summary>
        /// Sets the format for the Time format.
        /// </summary>
        /// <param name="timeFormat">DateTime format</param>
        /// <returns>True if the format is sent, false otherwise.</returns>
        public bool SetTimeFormat(string timeFormat)
        {
            bool retVal = true;
            this.Command = KlvMessageCommandId.Set;
            this.SetString(AttributeName.TimeFormat, timeFormat);
            retVal = true;

            return retVal;
        }

		/// <summary>
		/// Requests if the Day light savings is true.
		/// </summary>
		/// <returns>True if the format is sent, false otherwise.</returns>
		public bool RequestTPCDST()
		{
			bool retVal = true;
            this.Command = KlvMessageCommandId.Get;
            // true is the placeholder for the DST query.
            this.SetBool((int)AttributeName.TPCDST, true);
			retVal = true;
			return retVal;
		}

		/// <summary>
		/// Sets the day light savings.
		/// </summary>
		/// <param name="dst">true for dst</param>
		/// <returns>True if the format is sent, false otherwise.</returns>
		public bool SetTPCDST(bool dst)
		{
			bool retVal = false;
			this.Command = KlvMessageCommandId.Set;
			this.SetBool(AttributeName.TPCDST, dst);
			retVal = true;

			return retVal;
		}
		
		/// <summary>
		/// Requests the brightness.
		/// </summary>
		/// <returns>True if formatted correctly, false otherwise.</returns>
		public bool RequestTPCBrightness()
		{
            this.Command = KlvMessageCommandId.Get;
		    // Queried with a bool placeholder, while SetTPCBrightness sends an int.
		    return this.SetBool((int) AttributeName.TPCBrightness, true);
		}

        /// <summary>
        /// Will set the brightness.
        /// </summary>
        /// <returns>True if formatted correctly, false otherwise.</returns>
        public bool SetTPCBrightness(int brightness)
        {
            this.Command = KlvMessageCommandId.Set;
            return this.SetInt32(AttributeName.TPCBrightness, brightness);
        }

        /// <summary>
        /// Will set the projector to obtain the current time from an NTP server
        /// </summary>
        /// <param name="enabled">True to enabled</param>
        /// <returns>True if formatted correctly, false otherwise.</returns>
        public bool SetNTPEnabled(bool enabled)
        {
            this.Command = KlvMessageCommandId.Set;
            return this.SetBool(AttributeName.NTPEnabled, enabled);
        }

        /// <summary>
        /// Will set the projector NTP address
        /// </summary>
        /// <param name="address">NTP address</param>
        /// <returns>True if formatted correctly, false otherwise.</returns>
        public bool SetNTPAddress(System.Net.IPAddress address)
        {
            bool retVal;

            // GetAddressBytes gives 4 bytes for IPv4 and 16 for IPv6, and the bytes go out as they
            // are. A null address throws before Command is set.
            retVal = this.SetProperty((int)AttributeName.NTPAddress, address.GetAddressBytes());
            this.Command = KlvMessageCommandId.Set;
            return retVal;
        }

        /// <summary>
        /// Will send a message string to the IMB which will be used to relay messages 
        /// to any connected control panel. Max length is kStringLengthMax which is 30.
        /// </summary>
        /// <param name="inMessage">A null terminated string</param>
        public bool SetMessageString(string inMessage)
        {
            this.Command = KlvMessageCommandId.Set;
            // Returns the result of SetString, so an encoding failure reaches the caller.
            return SetString(ProjectorEncoder.AttributeName.MessageString, inMessage);
        }

        /// <summary>
        /// Will send a message string to the IMB which will be logged by the TPC or IMB depending on which
        /// system is active.
        /// </summary>
        /// <param name="inMessage">A null terminated string</param>
        /// <param name="level">An enum in LogManager</param>
        public bool SetLogString(Common.Logging.LogManager.Severity level, string inMessage)
        {
            // Reuses the MessageString key used by SetMessageString. The extra MessageLevel
            // integer is the only thing that tells a log entry apart from a panel message.
            this.Command = KlvMessageCommandId.Set;
            SetString(ProjectorEncoder.AttributeName.MessageString, inMessage);
            // The severity is sent as its integer enum value.
            SetInt32(ProjectorEncoder.AttributeName.MessageLevel, (int)level);
            return true;
        }
#region Vertical Frequency
        /// <summary>
        /// Creates the vertical frequency request message.
        /// </summary>
        /// <returns>Encoder.</returns>
        public static ProjectorEncoder CreateVerticalFrequencyRequest()
        {
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            // The Get carries an int 0 as its placeholder value.
            encoder.SetInt32(AttributeName.VerticalFrequency, 0);
            return encoder;
        }

        /// <summary>
        /// Creates the vertical frequency update message.
        /// </summary>
        /// <param name="freq">The freq.</param>
        /// <returns>Encoder.</returns>
        public static ProjectorEncoder CreateVerticalFrequencyUpdate(double freq)
        {
            ProjectorEncoder encoder = new ProjectorEncoder();
            encoder.Command = KlvMessageCommandId.Update;
            // Narrows the double to float to match the float cache type of VerticalFrequency,
            // which drops precision beyond about seven digits.
            encoder.SetFloat(ProjectorEncoder.AttributeName.VerticalFrequency, (float)freq);
            return encoder;
        }

#endregion

        #endregion

        /// <summary>
        /// The numbers are wire keys: renumbering a member breaks talking to existing boards. Gaps
        /// such as 29, 49, 62 and 138-140 are keys with no member, and they must not be reused by
        /// accident.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName : int
        {
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            Power = 0,
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            NiosState = 1,
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            EnigmaState = 2,
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            ICPState = 3,
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            [CacheDataType(typeof(int), 0)]
            ActiveChannel = 4,
            [CacheDataType(typeof(byte), (byte)0)]
            InputPort = 5,
            [CacheDataType(typeof(byte), (byte)0)]
            DataFormat = 6,
            [CacheDataType(typeof(int))]
            Pulldown = 7,
            [CacheDataType(typeof(int))]
            PulldownOffset = 8,
            SMTPEBitField = 9,
            ReSync = 10,
            FailedFilename = 11,
            InternalErrorCode = 12,
            [CacheDataType(typeof(int), 0)]
            WarmupState = 13,
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            WarmupProgress = 14,
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
            ILSQuickResetOnPowerUp = 15,
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
            ILSBoardInstalled = 16,
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            LampLocBoardInstalled = 17,
            [CacheDataType(typeof(KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            InputPortList = 18,
            [CacheDataType(typeof(KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            DataFormatList = 19,
            [CacheDataType(typeof(KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            DataFormatList1 = 20,
            [CacheDataType(typeof(KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            DataFormatList2 = 21,
            [CacheDataType(typeof(KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            DataFormatList3 = 22,
            [CacheDataType(typeof(KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            DataFormatList4 = 23,
            [CacheDataType(typeof(KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            DataFormatList5 = 24,
            [CacheDataType(typeof(KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            DataFormatList6 = 25,
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            DisableTICommunication = 26,
            InputFormat3DList = 27,
            [CacheDataType(typeof(KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            DataFormatLists = 28,
            SyncPolarity3DList = 30,
            SMTPEBitFieldList = 31,
            PullDownOffsetList = 32,
            PullDownSequenceList = 33,
            SystemReset = 34,
            [CacheDataType(typeof(int), 0)]
            Port292ATotalErrorCount = 35,
            [CacheDataType(typeof(int), 0)]
            Port292ARecentErrorCount = 36,
            [CacheDataType(typeof(int), 0)]
            Port292BTotalErrorCount = 37,
            [CacheDataType(typeof(int), 0)]
            Port292BRecentErrorCount = 38,
            Port292History = 39,
            Port292ACount = 40,
            Port292BCount = 41,
            Port292Date = 42,
            ClearPortErrors = 43,
            /// <summary>
            /// The string is only the cache default and is kept exactly as written.
            /// </summary>
            [CacheDataType(typeof(string), "33343-3l3l3-jb7")]
            SerialNumber = 44,
            [CacheDataType(typeof(string), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            ModelName = 45,
            [CacheDataType(typeof(string), "A")]
            ModelSubType = 46,
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            ModelSubTypeID = 47,
            [CacheDataType(typeof(string), "")]
            ICPCertificate = 48,
            [CacheDataType(typeof(int), 0)]
            TotalProjectorHours = 50,
            [CacheDataType(typeof(int), 0)]
            TotalRentalHours = 51,
            [CacheDataType(typeof(int), 0)]
            TotalLampHours = 52,
            [CacheDataType(typeof(long), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            BuildDate = 53,
            [CacheDataType(typeof(byte[]), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            FactoryDetails = 54,
            /// <summary>
            /// This is the cache default, returned until the projector reports a value.
            /// </summary>
            [CacheDataType(typeof(string), "1029x2048")]
            NativeResolution = 55,
            ICPTrackingKey = 56,
            [CacheDataType(typeof(string), "1.1")]
            DLPVersion = 57,
            [CacheDataType(typeof(byte), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            EMESettings = 58,
            FactoryDetailBoardSelection = 59,
            FactoryDetailUserSelectionRequired = 60,
            [CacheDataType(typeof(bool), true)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            BeeperEnable = 61,
            /// <summary>
            /// The default baud rate is 115200, and it is restored as part of Configuration.
            /// </summary>
            [CacheDataType(typeof(int), 115200)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
            BaudRate = 63,
            [CacheDataType(typeof(KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            BaudRateList = 64,
            EVBSerialNumber = 65,
            TPCSerialNumber = 66,
            [CacheDataType(typeof(string), "")]
            BackplaneSerialNumber = 67,
            [CacheDataType(typeof(string), "")]
            PIBSerialNumber = 68,
            UserSelectionCacheRestore = 69,
            BlankImage = 70,
            [CacheDataType(typeof(byte), (byte)0)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            ImageOrientation = 71,
            [CacheDataType(typeof(KlvMessage), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            ImageOrientationList = 72,
            [CacheDataType(typeof(string), "")]
            ICPSerialNumber = 73,
            [CacheDataType(typeof(bool), true)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            ScreenSaverEnable = 74,
            [CacheDataType(typeof(int), 0)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            ScreenSaverTimeOut = 75,
            [CacheDataType(typeof(int), 0)]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            PIBTemperature = 76,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int), 0)]
            BackplaneTemperature = 77,
            [CacheDataType(typeof(KlvMessage), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            ScanTypeList = 78,
            [CacheDataType(typeof(byte), (byte)0)]
            InputResolution = 79,
            [CacheDataType(typeof(bool), false)]
            LVDSSelfTest = 80,
            [CacheDataType(typeof(bool), false)]
            CPLDSelfTest = 81,
            [CacheDataType(typeof(bool), false)]
            RAMSelfTest = 82,
            [CacheDataType(typeof(bool), false)]
            FlashSelfTest = 83,
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            NiosCommsLink = 84,
            [CacheDataType(typeof(byte[]))]
            ICPInputPort = 85,
            ICPImageSampleing = 86,
            ICPDataType = 87,
            ICPLCUTCLUTAssignment = 88,
            ICPLUTDGAssignment = 89,
            ICPCSCP7Assignment = 90,
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            [CacheDataType(typeof(byte), (byte)0)]
            [Obsolete("Replaced with the ISOLanguage attribute (141).")]
            Language = 91,
            [CacheDataType(typeof(KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            LanguageList = 92,
            [CacheDataType(typeof(string), "")]
            PIBInfo = 93,
            [CacheDataType(typeof(string), "")]
            BackplaneInfo = 94,
            [CacheDataType(typeof(string), "")]
            FaceplateBoardInfo = 95,
            [CacheDataType(typeof(int), -1)]
            CurrentSlot = 96,
            ItemLocked = 97,
            [CacheDataType(typeof(float), 0f)]
            VerticalFrequency = 98,
            [CacheDataType(typeof(bool), false)]
            SychronizationInProgress = 99,
            LastSetPowerState = 100,
            [CacheDataType(typeof(bool), false)]
            CardSeated = 101,
            [CacheDataType(typeof(int), 0)]
            EmergencyAutoOn = 102,
            [CacheDataType(typeof(KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            LanguageListTrans = 103,
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            RouterState = 104,
            [CacheDataType(typeof(bool), false)]
            LVPS_DC_OK = 105,
            [CacheDataType(typeof(bool), false)]
            LVPS_AC_OK = 106,
            [CacheDataType(typeof(int), 0)]
            AutoDetectedScanType = 107,
            /// <summary>
            /// The default of 255 is the same as ICPBoardType.Unknown.
            /// </summary>
            [CacheDataType(typeof(int), 255)]
            ICPBoardType = 108,
            [CacheDataType(typeof(int), 0)]
            SatBoardTypes = 109,
            [CacheDataType(typeof(int), 0)]
            RedSatBoardType = 110,
            [CacheDataType(typeof(int), 0)]
            GreenSatBoardType = 111,
            [CacheDataType(typeof(int), 0)]
            BlueSatBoardType = 112,
            [CacheDataType(typeof(int), 0)]
            DMDType = 113,
            [CacheDataType(typeof(byte[]), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            RTCTime = 114,
            [CacheDataType(typeof(DateTime), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            TPCDateTimeUTC = 115,
            /// <summary>
            /// The default uses the same Windows standard name form that SetTPCTimeZone sends.
            /// </summary>
            [CacheDataType(typeof(string), "Eastern Standard Time")]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            TPCTimeZone = 116,
            RTCAdjustment = 117,
            RTC_Century = 118,
            RTC_Year = 119,
            RTC_Month = 120,
            RTC_Day = 121,
            RTC_Hours = 122,
            RTC_Minutes = 123,
            RTC_Seconds = 124,
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            [CacheDataType(typeof(string), "yyyy-MM-dd, hh:mm:ss tt")]
            DateTimeFormat = 125,
            [CacheDataType(typeof(string), "hh:mm:ss tt")]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            TimeFormat = 126,
            TPCTime = 127,
            RTCOffset = 128,
            RTCLocalOffset = 129,
            RTCLocalOffsetHours = 130,
            RTCLocalOffsetMin = 131,
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            TPCDST = 132,
            TPCModelId = 133,
            DiskInfo = 134,
            DiskTotal = 135,
            DiskFree = 136,
            /// <summary>
            /// The default brightness is 128.
            /// </summary>
            [CacheDataType(typeof(int), 128)]
            TPCBrightness = 137,
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            [CacheDataType(typeof(string), "en-US")]
            ISOLanguage = 141,
            [CacheDataType(typeof(string), "")]
            OptionCardInfo = 142,
            [CacheDataType(typeof(string), "")]
            OptionCardSerialNumber = 143,
            [CacheDataType(typeof(int), 0)]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            OptionCardTemperature = 144,
            [CacheDataType(typeof(int), 0)]
            Port292CTotalErrorCount = 145,
            [CacheDataType(typeof(int), 0)]
            Port292CRecentErrorCount = 146,
            [CacheDataType(typeof(int), 0)]
            Port292DTotalErrorCount = 147,
            [CacheDataType(typeof(int), 0)]
            Port292DRecentErrorCount = 148,
            Port292CCount = 149,
            Port292DCount = 150,
            ClearOptionCardPortErrors = 151,
            [CacheDataType(typeof(KlvListMessage), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            InputPortIDList = 152,
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            ResetProjectorHardware = 153,
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            ProjectorCapabilities = 154,
            [CacheDataType(typeof(bool), false)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            StandbyIMBEnable = 155,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(string), "Message String")]
            MessageString = 156,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int), 0)]
            MessageLevel = 157,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(bool), false)]
            IMBUpgradeState = 158,
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            [CacheDataType(typeof(bool), false)]
            NTPEnabled = 159,
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            [CacheDataType(typeof(byte[]), new byte[] { 0, 0, 0, 0 })]
            NTPAddress = 160,
        }

        /// <summary>
        /// Values are sent as int32 through NiosCommsLink.
        /// </summary>
        public enum CommunicationLinkType : int
        {
            TCPIP = 0,
            Serial = 1,
        }

        [System.ComponentModel.TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum DMDType : int
        {
            DC2K_98 = 0,
            DC2K_12 = 1,
            DC4K_138 = 2,
            DC2K_69 = 3,
            NONE = 255,
        }

        /// <summary>
        /// FormatList entries are unions of single-format bits. For example, FormatList2 = 6 = 2|4
        /// and FormatList6 = 24 = 8|16. FormatList0 and FormatList1 are aliases of the 1 bit, and
        /// FormatList3-5 are empty (0).
        /// </summary>
        [Flags]
        [System.ComponentModel.TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum DataFormatType : int
        {
            None = 0,
            /// <summary>
            /// Several members share a value, so converting 1 to text may give any of its names.
            /// </summary>
            FormatYCrCb_4_2_2_10bits = 1,
            FormatList0 = 1,
            FormatList1 = 1,
            FormatRGB_4_4_4_12bits = 2,
            FormatYCrCb_4_2_2_10bitsx2 = 4,
            FormatList2 = 6,
            FormatList3 = 0,
            FormatList4 = 0,
            FormatList5 = 0,
            Format4_4_4_GBR = 8,
            Format4_2_2_YCbCr = 16,
            FormatList6 = 24,
        }

        [System.ComponentModel.TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum ICPBoardType : int
        {
            Series2_64MB = 0,
            Series2_128MB = 1,
            Series2_ICP_1_5_128MB = 2,
            /// <summary>
            /// 255 is the same value as the ICPBoardType cache default, so an unreported board
            /// reads as Unknown.
            /// </summary>
            Unknown = 255,
        }

        [System.ComponentModel.TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum ImageOrientation : int
        {
            NormalFront = 0,
            InvertedRear = 1,
            NormalRear = 2,
            InvertedFront = 3,
        }

        public enum InputPorts : int
        {
            AutoDetect = 0,
            HDSDIA = 1,
            HDSDIB = 2,
            HDSDIDUAL = 3,
            DVIA = 4,
            DVIB = 5,
            DVIDUAL = 6,
        }

        [System.ComponentModel.TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum InputType : int
        {
            Input292A = 0,
            Input292B = 1,
            Input292Dual = 2,
            InputDVIA = 3,
            InputDVIB = 4,
            InputDVITwin = 5,
            InputIMB = 6,
        }

        [System.ComponentModel.TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum PIBBoardType : int
        {
            PIBS1 = 16,
            PIB = 18,
            PIB3G = 23,
            Unknown = 255,
        }

        public enum PowerState : int
        {
            /// <summary>
            /// ChangePowerState refuses Unknown, so it is never sent as a new state.
            /// </summary>
            Unknown = 0,
            Standby = 1,
            PowerOn = 2,
            StandbyIMB = 3,
        }

        public enum RegistryKey : int
        {
            ScreenSaverActive = 0,
            ScreenSaverTimeOut = 1,
        }

        [System.ComponentModel.TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum SatBoardType : int
        {
            None = 0,
            DDR = 1,
            LVDS = 2,
            DDR_4K = 3,
        }

        [System.ComponentModel.TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum SerialIdentifier : int
        {
            IMB = 0,
            Enigma = 1,
            ICP = 2,
            Projector = 3,
            Backplane = 4,
            PIB = 5,
            EVB = 6,
            LampLoc = 7,
            ILS = 8,
            Lens = 9,
            AuxLens = 10,
            CurrentLamp = 11,
            Ballast = 12,
            OptionCard = 13,
        }

        public enum WarmupState : int
        {
            Unknown = 0,
            Off = 1,
            InProgress = 2,
            Complete = 3,
            Connected = 4,
        }
    }
}
