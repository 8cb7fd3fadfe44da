/*
 * Wraps a KlvMessage and exposes environmental sensor data as typed properties. Each getter and
 * setter reads or writes one keyed attribute on the shared Message. Most getters call KeyExists
 * first and return a fallback when the key is absent: Unknown, -1, an empty string, UnknownState,
 * Undefined or false. The shelf header getters other than ThermalDisplayMode read directly with no
 * such check. Because the setters write into the same Message, a decoder can also fill in a
 * message. The debug helpers carry Conditional("DEBUG"), so calls to them are removed from builds
 * without that symbol.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Globalization;

using Common.Logging;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    /// <summary>
    /// Parses out Environmental data from a BrimstoneCore.Messaging.KlvMessage object.
    /// </summary>
    public class EnvironmentalDecoder : BaseDecoder
    {
        public EnvironmentalDecoder(KlvMessage msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Reports the EnvironmentalEncoder's object key, so this decoder and that encoder use one
        /// key for environmental messages.
        /// </summary>
        protected override byte GetObjectKey()
        {
            return BrimstoneCore.Encoders.EnvironmentalEncoder.ObjectKey;
        }

        /// <summary>
        /// Walks every key of msg and writes its value into this decoder's message with
        /// SetProperty. Keys that exist only in this message are not touched by the loop. A null
        /// msg throws on the GetMessageKeys call.
        /// </summary>
        public void Merge(KlvMessage msg)
        {
            foreach (int key in msg.GetMessageKeys())
            {
                this.Message.SetProperty(key, msg.GetProperty(key));
            }
        }


        #region Global Sensor Data


        /// <summary>
        /// Returns the inverse of the value stored under BallastTemperatureGood, so the flag reads
        /// true when the ballast temperature is not good, matching the property name.
        /// </summary>
        public bool BallastOverTemperature
        {
            get
            {
                // There is no KeyExists check here, so a missing key yields whatever GetBool
                // returns for it, inverted.
                return !this.Message.GetBool(BrimstoneCore.Encoders.EnvironmentalEncoder.AttributeName.BallastTemperatureGood);
            }
        }

        /// <summary>
        /// Returns the inverse of the value stored under BallastFanGood, so the flag reads true
        /// when the ballast fan is not good, matching the property name.
        /// </summary>
        public bool BallastFanFailure
        {
            get
            {
                return !this.Message.GetBool(BrimstoneCore.Encoders.EnvironmentalEncoder.AttributeName.BallastFanGood);
            }
        }

        #endregion

        #region Sensor Fields

        /// <summary>
        /// Gets or Sets the Environmental Sensor ID.
        /// </summary>
        public EnvironmentalEncoder.SensorID ID
        {
            get
            {
                EnvironmentalEncoder.SensorID val = EnvironmentalEncoder.SensorID.Unknown;
                // Unknown is returned when the key is missing. The cast below does not validate,
                // so an integer that matches no SensorID member comes back as that raw numeric
                // enum value.
                if (Message.KeyExists(EnvironmentalEncoder.AttributeName.SensorID))
                {
                    val = (EnvironmentalEncoder.SensorID)Message.GetInt32(EnvironmentalEncoder.AttributeName.SensorID);
                }
                return val;
            }
            set
            {
                // Convert.ToInt32 stores the enum's underlying numeric value, which is what the
                // getter casts back.
                this.Message.SetInt32(EnvironmentalEncoder.AttributeName.SensorID, Convert.ToInt32(value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gets or Sets the Sensor Value.
        /// </summary>
        public Int32 SensorValue
        {
            get
            {
                if (Message.KeyExists(EnvironmentalEncoder.AttributeName.SensorValue))
                {
                    return Message.GetInt32(EnvironmentalEncoder.AttributeName.SensorValue);
                }

                // -1 marks a missing value, so callers cannot tell an absent key from a stored -1.
                return -1;
            }
            set
            {
                this.Message.SetInt32(EnvironmentalEncoder.AttributeName.SensorValue, value);
            }
        }
        
        /// <summary>
        /// Gets or Sets the Sensor's Alarm State.
        /// </summary>
        public AlarmEncoder.AlarmState SensorAlarmState
        {
            get
            {
                if (Message.KeyExists(EnvironmentalEncoder.AttributeName.SensorAlarmState))
                {
                    int alarmValue = Message.GetInt32(EnvironmentalEncoder.AttributeName.SensorAlarmState);
                    // Unlike ID, the stored integer goes through the encoder's mapping helper
                    // rather than a direct cast.
                    return EnvironmentalEncoder.GetSensorAlarmStateFromNumber(alarmValue);
                }

                return AlarmEncoder.AlarmState.UnknownState;
            }
            set
            {
                // The setter stores the raw numeric enum value, while the getter maps it back
                // through GetSensorAlarmStateFromNumber. A round trip therefore returns whatever
                // that helper gives for the number.
                this.Message.SetInt32(EnvironmentalEncoder.AttributeName.SensorAlarmState, Convert.ToInt32(value, CultureInfo.InvariantCulture));
            }
        }

		/// <summary>
		/// Gets or sets the Environmental Sensor Status.
		/// </summary>
		public EnvironmentalEncoder.SensorState SensorStatus
		{
			get
			{
				if( Message.KeyExists(EnvironmentalEncoder.AttributeName.SensorState) )
				{
					int stateValue = Message.GetInt32(EnvironmentalEncoder.AttributeName.SensorState);
					// The state number is mapped through the encoder's helper in the same way as
					// the alarm state.
					return EnvironmentalEncoder.GetSensorStateFromNumber( stateValue );
				}

				// Undefined is the fallback when the message carries no SensorState key.
				return EnvironmentalEncoder.SensorState.Undefined;
			}
			set
			{
				this.Message.SetInt32(EnvironmentalEncoder.AttributeName.SensorState, Convert.ToInt32(value, CultureInfo.InvariantCulture));
			}
		}

        /// <summary>
        /// Gets or Sets the Sensor string representation.
        /// (Ex. Card Cage Fan 1, HD-SDI Board Temp, Ballast Board Voltage-2)
        /// </summary>
        public string SensorName
        {
            get
            {
                // When the key is absent the result is string.Empty.
                string sensorName = string.Empty;
                if (Message.KeyExists(EnvironmentalEncoder.AttributeName.SensorName))
                {
                    sensorName = Message.GetString(EnvironmentalEncoder.AttributeName.SensorName);
                }
                return sensorName;
            }
            set
            {
                this.Message.SetString(EnvironmentalEncoder.AttributeName.SensorName, value);
            }
        }

        /// <summary>
        /// Gets whether or not the Sensor message contains Range alarm data.
        /// </summary>
        public bool ContainsRanges
        {
            get
            {
                // Only CriticalHighValue is checked. A message holding just CriticalLowValue
                // reports false, and one holding just CriticalHighValue reports true even though
                // the other three range getters then return -1.
                return Message.KeyExists(EnvironmentalEncoder.AttributeName.CriticalHighValue);
            }
        }
        #endregion

        #region Chassis Fans

        public bool MonitorFansEnabled
        {
            get
            {
                // This defaults to false when InstalledCardCageFans is absent. Otherwise the
                // stored bool decides whether fan monitoring is on.
                bool monitorFans = false;
                if (Message.KeyExists(EnvironmentalEncoder.AttributeName.InstalledCardCageFans))
                {
                    monitorFans = Message.GetBool(EnvironmentalEncoder.AttributeName.InstalledCardCageFans);
                }
                return monitorFans;
            }
        }
        #endregion

        #region Range Data Fields

        /// <summary>
        /// Gets or Sets the Critical Low Value (if the decoded message contains range data).
        /// </summary>
        public int CriticalLowValue
        {
            get
            {
                // This delegates to GetRangeValue, which returns -1 when the key is absent.
                return EnvironmentalDecoder.GetRangeValue(Message, EnvironmentalEncoder.AttributeName.CriticalLowValue);
            }
            set
            {
                this.Message.SetInt32(EnvironmentalEncoder.AttributeName.CriticalLowValue, value);
            }
        }

        /// <summary>
        /// Gets or Sets the Warning Low Value (if the decoded message contains range data).
        /// </summary>
        public int WarningLowValue
        {
            get
            {
                return EnvironmentalDecoder.GetRangeValue(Message, EnvironmentalEncoder.AttributeName.WarningLowValue);
            }
            set
            {
                this.Message.SetInt32(EnvironmentalEncoder.AttributeName.WarningLowValue, value);
            }
        }

        /// <summary>
        /// Gets or Sets the Warning High Value (if the decoded message contains range data).
        /// </summary>
        public int WarningHighValue
        {
            get
            {
                return EnvironmentalDecoder.GetRangeValue(Message, EnvironmentalEncoder.AttributeName.WarningHighValue);
            }
            set
            {
                this.Message.SetInt32(EnvironmentalEncoder.AttributeName.WarningHighValue, value);
            }
        }

        /// <summary>
        /// Gets or Sets the Critical High Value (if the decoded message contains range data).
        /// </summary>
        public int CriticalHighValue
        {
            get
            {
                return EnvironmentalDecoder.GetRangeValue(Message, EnvironmentalEncoder.AttributeName.CriticalHighValue);
            }
            set
            {
                this.Message.SetInt32(EnvironmentalEncoder.AttributeName.CriticalHighValue, value);
            }
        }

        /// <summary>
        /// This is a shared helper for the four range properties and takes the message explicitly.
        /// For example, if a message holds only CriticalHighValue=85, CriticalHighValue returns 85
        /// and CriticalLowValue returns -1.
        /// </summary>
        private static int GetRangeValue(KlvMessage msg, EnvironmentalEncoder.AttributeName attrib)
        {
            if (!msg.KeyExists(attrib))
            {
                return -1;
            }
            return msg.GetInt32(attrib);
        }
        #endregion

        #region Shelf Header Data Fields
        public bool CRCCheck
        {
            get
            {
                // The shelf header getters read with no KeyExists check, so a missing key yields
                // whatever the message's typed getter returns.
                return this.Message.GetBool(EnvironmentalEncoder.AttributeName.CRCCheck);
            }
        }

        public string BootVersion
        {
            get
            {
                return this.Message.GetString(EnvironmentalEncoder.AttributeName.BootVersion);
            }
        }

        public string MainVersion
        {
            get
            {
                return this.Message.GetString(EnvironmentalEncoder.AttributeName.MainVersion);
            }
        }

        public string HardwareVersion
        {
            get
            {
                return this.Message.GetString(EnvironmentalEncoder.AttributeName.HardwareVersion);
            }
        }

        public string SerialNumber
        {
            get
            {
                return this.Message.GetString(EnvironmentalEncoder.AttributeName.SerialNumber);
            }
        }

        public int BoardTemperature
        {
            get
            {
                return this.Message.GetInt32(EnvironmentalEncoder.AttributeName.BoardTemperature);
            }
        }

        public EnvironmentalEncoder.EVBIMCBPowerMode PowerState
        {
            get
            {
                // The power state is stored as a byte and converted to the enum by the encoder's
                // TranslatePowerMode rather than by a cast.
                byte mode = this.Message.GetByte(EnvironmentalEncoder.AttributeName.PowerState);
                return EnvironmentalEncoder.TranslatePowerMode(mode);
            }
        }

        public EnvironmentalEncoder.TemperatureDisplayMode ThermalDisplayMode
        {
            get
            {
                EnvironmentalEncoder.TemperatureDisplayMode ret = EnvironmentalEncoder.TemperatureDisplayMode.Unknown;
                if (Message.KeyExists(EnvironmentalEncoder.AttributeName.TemperatureDisplayMode))
                {
                    // The byte is cast without validation, so an undefined value passes through as
                    // a raw enum number. A missing key gives Unknown.
                    ret = (EnvironmentalEncoder.TemperatureDisplayMode)Message.GetByte(EnvironmentalEncoder.AttributeName.TemperatureDisplayMode);
                }
                return ret;
            }
        }

        #endregion

        #region Debug Code

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are removed from builds without
        /// DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        public static void DumpMessage(KlvMessage message)
        {
        }

        [Conditional("DEBUG")]
        public void DumpMessage()
        {
            // ThermalList is checked before FanList, and the method returns as soon as either list
            // key is present.
            if (this.Message.KeyExists(EnvironmentalEncoder.AttributeName.ThermalList))
            {
                return;
            }
            if (this.Message.KeyExists(EnvironmentalEncoder.AttributeName.FanList))
            {
                return;
            }

            // This is reached only when the message has neither a ThermalList nor a FanList key.
            EngineeringLog.LogEvent(LogManager.Severity.Debug, "Not sure what is in the Environmental msg");
        }

        [Conditional("DEBUG")]
        private static void DumpSubMessages(KlvMessage msg, string title, EnvironmentalEncoder.AttributeName listAttribute)
        {
            KlvMessage list = msg.GetMessage(listAttribute);
            // Each Debug.Indent call raises the Debug output indent level by one.
            Debug.Indent();
            Debug.Indent();
            // This reads the same list attribute as a collection of sub-messages, one per sensor.
            IList<KlvMessage> sensors = msg.GetMessageCollection(listAttribute);
            foreach (KlvMessage sensor in sensors)
            {
            }
        }

        [Conditional("DEBUG")]
        private static void DumpSensorMessage(KlvMessage msg)
        {
            // A decoder is built around the sub-message so its getters, with their -1 and Unknown
            // fallbacks, can be reused for formatting.
            EnvironmentalDecoder dec = new EnvironmentalDecoder(msg);
            StringBuilder sb = new StringBuilder();
            // For example, this produces text such as "ID (Unknown)=-1, state=UnknownState" for a
            // sub-message with none of these keys.
            sb.Append("ID (" + dec.ID.ToString() + ")=" + dec.SensorValue .ToString(CultureInfo.InvariantCulture) + ", state=" + dec.SensorAlarmState.ToString());
            // The range part is appended only when CriticalHighValue is present. The other three
            // range values then print -1 if their keys are missing.
            if (dec.ContainsRanges)
            {
                sb.Append(". Has Ranges; CritLow=" + dec.CriticalLowValue.ToString(CultureInfo.InvariantCulture) + ", WarnLow=" + dec.WarningLowValue.ToString(CultureInfo.InvariantCulture) + ", WarnHigh=" + dec.WarningHighValue.ToString(CultureInfo.InvariantCulture) + ", CritHigh=" + dec.CriticalHighValue .ToString(CultureInfo.InvariantCulture));
            }
        }
        #endregion


    }
}
