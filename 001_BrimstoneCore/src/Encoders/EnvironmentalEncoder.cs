/*
 * Builds and reads KlvMessage-based encoders for cooling and environment data: fan and thermal
 * sensor lists, ballast temperature and fan health, board temperature, versions, serial number,
 * power state, power-good and the temperature display mode. Static factories and instance methods
 * set a command (Get, Set, Update or List) plus one or more AttributeName keys, and the guarded
 * instance methods first ask CommandCheck and write nothing when it refuses. Sensor lists nest
 * three deep: an Update message holds a List message under a list key, and the List's numbered
 * entries are per-sensor Update messages read back through the ID, SensorValue, alarm, state and
 * name properties. Each constructed instance is tagged with object key 3 from the static field.
 */
using Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using BrimstoneCore.Messaging;
using static BrimstoneCore.ErrorCodes.MessageTable;

namespace BrimstoneCore.Encoders
{
    public class EnvironmentalEncoder: BaseEncoder
    {
        /// <summary>
        /// Implicit members take the previous value plus one, so SensorValue is 4, SensorID is 12,
        /// BallastTemperatureGood is 42 and TestResponse is 51; inserting a member in a run would
        /// shift the numbers of those after it.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            [CacheDataType(typeof(KlvMessage), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            FanList = 0,
            [CacheDataType(typeof(KlvMessage), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            ThermalList,
            SensorValue = 4,
            SensorAlarmState,
            CriticalLowValue,
            WarningLowValue,
            WarningHighValue,
            CriticalHighValue,
            SensorName,
            SensorState,
            SensorID,
            [CacheDataType(typeof(bool), true)]
            BallastTemperatureGood = 42,
            [CacheDataType(typeof(bool), true)]
            BallastFanGood,
            BootVersion,
            MainVersion,
            HardwareVersion,
            FanNotification,
            CoolingPumpNotification,
            ThermalNotification,
            TestCommand,
            TestResponse,
            [CacheDataType(typeof(string), "")]
            SerialNumber = 53,
            [CacheDataType(typeof(int), 0)]
            BoardTemperature = 54,
            [CacheDataType(typeof(bool), false)]
            CRCCheck = 55,
            [CacheDataType(typeof(byte), (byte)0)]
            PowerState = 56,
            [CacheDataType(typeof(byte), (byte)0)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            TemperatureDisplayMode = 57,
            ThermalListInitial = 58,
            FanListInitial = 59,
            [CacheDataType(typeof(int), 0)]
            PowerGood = 60,
            [CacheDataType(typeof(bool), false)]
            [BackupRestoreCategory(BackupRestoreResetCategory.ProjectorUnique)]
            InstalledCardCageFans = 61,
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ZenrolioSerialMessage = 149
        }

        /// <summary>
        /// True only for values 50 through 64 inclusive. Because the test is numeric, LocalAThermal
        /// (52) and BlueDmdThermal (53) are inside it despite their enum order, while Unknown (0),
        /// Local (65) and Internal (73) are not.
        /// </summary>
        public static bool IsThermalSensorID(SensorID inSensorID)
        {
            bool isThermalSensor = false;

            if ((inSensorID >= SensorID.RedDmdThermal) && (inSensorID <= SensorID.IntakeAirThermal))
            {
                isThermalSensor = true;
            }

            return isThermalSensor;
        }

        /// <summary>
        /// True for 80 (MainInlet2Fan) through 104 (LETopBlower); MainInlet2Fan holds the lowest
        /// fan value, so MainInlet1Fan (81) is included, and CoolingPump (98) and the blowers count
        /// as fans too.
        /// </summary>
        public static bool IsFanSensorID(SensorID inSensorID)
        {
            bool isFanSensor = false;

            if ((inSensorID >= SensorID.MainInlet2Fan) && (inSensorID <= SensorID.LETopBlower))
            {
                isFanSensor = true;
            }

            return isFanSensor;
        }

        /// <summary>
        /// Static view of the key the constructor copies into the base ObjectKey, readable without
        /// an instance.
        /// </summary>
        public static byte ObjectKey
        {
            get
            {
                return s_ObjectKey;
            }
        }

        /// <summary>
        /// Returns false and writes nothing when CommandCheck rejects Update; otherwise returns
        /// SetBool's result. Example: over = true stores false under BallastTemperatureGood.
        /// </summary>
        public bool UpdateBallastOverTemperature(bool over)
        {
            bool retVal = false;

            if (CommandCheck(KlvMessageCommandId.Update))
            {
                // The value is stored under BallastTemperatureGood inverted, since the attribute
                // reports a good temperature.
                retVal = SetBool(AttributeName.BallastTemperatureGood, !over);
                Command = KlvMessageCommandId.Update;
            }

            return retVal;
        }

        /// <summary>
        /// Same guard as UpdateBallastOverTemperature; failure = false stores true under
        /// BallastFanGood.
        /// </summary>
        public bool UpdateBallastFanFailure(bool failure)
        {
            bool retVal = false;

            if (CommandCheck(KlvMessageCommandId.Update))
            {
                // The value is stored under BallastFanGood inverted, since the attribute reports a
                // good fan.
                retVal = SetBool(AttributeName.BallastFanGood, !failure);
                Command = KlvMessageCommandId.Update;
            }

            return retVal;
        }

        #region Constructor and CreateEncoder functions

        /// <summary>
        /// All factories in this class go through this constructor, so the object key is in place
        /// before any attribute is written.
        /// </summary>
        public EnvironmentalEncoder()
        {
            base.ObjectKey = s_ObjectKey;
        }

        /// <summary>
        /// Update command with ErrorState Ok and no attributes; used for per-sensor entries and for
        /// the outer tier of sensor lists.
        /// </summary>
        public static EnvironmentalEncoder CreateUpdateMessage()
        {
            return new EnvironmentalEncoder { Command = KlvMessageCommandId.Update, ErrorState = ErrorCode.Ok };
        }

        /// <summary>
        /// Unguarded: does not consult CommandCheck and discards SetBool's result.
        /// </summary>
        public void SetMonitorFansState(bool MonitorState)
        {
            Command = KlvMessageCommandId.Set;
            SetBool(AttributeName.InstalledCardCageFans, MonitorState);
        }

        /// <summary>
        /// Same attribute as SetMonitorFansState but under Get, carrying true.
        /// </summary>
        public void RequestMonitorFansState()
        {
            Command = KlvMessageCommandId.Get;
            SetBool(AttributeName.InstalledCardCageFans, true);
        }

        #endregion

        #region Power Good

        /// <summary>
        /// Get for PowerGood carrying 0; BuildPowerGoodUpdate is the Update form that fills an
        /// existing encoder with a real value.
        /// </summary>
        public static EnvironmentalEncoder RequestPowerGood()
        {
            EnvironmentalEncoder encoder = new EnvironmentalEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.SetInt32(AttributeName.PowerGood, 0);
            encoder.ErrorState = ErrorCode.Ok;
            return encoder;
        }

        public void BuildPowerGoodUpdate(int power)
        {
            Command = KlvMessageCommandId.Update;
            SetInt32(AttributeName.PowerGood, power);
            ErrorState = ErrorCode.Ok;
        }

        #endregion

        #region Anything list related

        /// <summary>
        /// The four list requests differ only in the key: ThermalList, ThermalListInitial, FanList
        /// or FanListInitial.
        /// </summary>
        public bool RequestThermalSensorInfo()
        {
            return RequestEnvironmentSensorInfo(AttributeName.ThermalList);
        }

        public bool RequestInitialThermalSensorInfo()
        {
            return RequestEnvironmentSensorInfo(AttributeName.ThermalListInitial);
        }

        public bool RequestFanSensorInfo()
        {
            return RequestEnvironmentSensorInfo(AttributeName.FanList);
        }

        public bool RequestInitialFanSensorInfo()
        {
            return RequestEnvironmentSensorInfo(AttributeName.FanListInitial);
        }

        /// <summary>
        /// Takes Enum so one body serves all four list keys. Writes byte 0 under the key and
        /// switches to List only if CommandCheck allows List; otherwise returns false with nothing
        /// written.
        /// </summary>
        private bool RequestEnvironmentSensorInfo(Enum sensortype)
        {
            bool retVal = false;

            if (CommandCheck(KlvMessageCommandId.List))
            {
                retVal = SetByte(sensortype, (byte)0);
                Command = KlvMessageCommandId.List;
            }

            return retVal;
        }

        /// <summary>
        /// Get for BallastFanGood carrying false, guarded by CommandCheck.
        /// </summary>
        public bool RequestBallastFan()
        {
            bool retVal = false;

            if (CommandCheck(KlvMessageCommandId.Get))
            {
                retVal = SetBool(AttributeName.BallastFanGood, false);
                Command = KlvMessageCommandId.Get;
            }

            return retVal;
        }

        /// <summary>
        /// Asks for the three notification attributes in one Get message, each carrying 0.
        /// </summary>
        public bool RequestNotifications()
        {
            bool retVal = false;

            if (CommandCheck(KlvMessageCommandId.Get))
            {
                retVal = SetInt32(AttributeName.CoolingPumpNotification, 0);
                retVal = SetInt32(AttributeName.ThermalNotification, 0);
                retVal = SetInt32(AttributeName.FanNotification, 0);
                Command = KlvMessageCommandId.Get;
            }

            return retVal;
        }

        #endregion

        #region Serial and Version related

        /// <summary>
        /// One Get message naming all three version attributes with empty strings;
        /// CreateaVersionUpdate builds the Update for one of them.
        /// </summary>
        public static EnvironmentalEncoder CreateaVersionRequest()
        {
            EnvironmentalEncoder encoder = new EnvironmentalEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.SetString(AttributeName.BootVersion, String.Empty);
            encoder.SetString(AttributeName.MainVersion, String.Empty);
            encoder.SetString(AttributeName.HardwareVersion, String.Empty);
            return encoder;
        }

        /// <summary>
        /// versionType is not checked here; whatever AttributeName is passed is written as a string
        /// attribute.
        /// </summary>
        public static EnvironmentalEncoder CreateaVersionUpdate(AttributeName versionType, string version)
        {
            EnvironmentalEncoder encoder = new EnvironmentalEncoder();
            encoder.Command = KlvMessageCommandId.Update;
            encoder.SetString(versionType, version);
            return encoder;
        }

        /// <summary>
        /// serialType is not checked either; the Get form is CreateaSerialRequest, which uses
        /// SerialNumber.
        /// </summary>
        public static EnvironmentalEncoder CreateaSerialUpdate(AttributeName serialType, string serial)
        {
            EnvironmentalEncoder encoder = new EnvironmentalEncoder();
            encoder.Command = KlvMessageCommandId.Update;
            encoder.SetString(serialType, serial);
            return encoder;
        }

        public static EnvironmentalEncoder CreateaSerialRequest()
        {
            EnvironmentalEncoder encoder = new EnvironmentalEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.SetString(AttributeName.SerialNumber, String.Empty);
            return encoder;
        }

        #endregion

        #region Temperature related

        /// <summary>
        /// BoardTemperature travels as Int32. CreateTemperatureRequest is the static Get form
        /// carrying 0, and GetBoardTemperature builds the same Get on an existing encoder behind
        /// CommandCheck.
        /// </summary>
        public static EnvironmentalEncoder CreateTemperatureUpdate(int value)
        {
            EnvironmentalEncoder encoder = new EnvironmentalEncoder();

            encoder.Command = KlvMessageCommandId.Update;
            encoder.SetInt32(AttributeName.BoardTemperature, value);

            return encoder;
        }

        public static EnvironmentalEncoder CreateTemperatureRequest()
        {
            EnvironmentalEncoder encoder = new EnvironmentalEncoder();

            encoder.Command = KlvMessageCommandId.Get;
            encoder.SetInt32(AttributeName.BoardTemperature, 0);

            return encoder;
        }

        public bool GetBoardTemperature()
        {
            bool retVal = false;

            if (CommandCheck(KlvMessageCommandId.Get))
            {
                retVal = SetInt32(AttributeName.BoardTemperature, 0);
                Command = KlvMessageCommandId.Get;
            }

            return retVal;
        }

        #endregion

        #region Heath Check related

        /// <summary>
        /// One Get message for both health attributes, CRCCheck with false and PowerState with 0;
        /// their Update forms are CreateCRCCheckUpdate and CreatePowerStateUpdate.
        /// </summary>
        public static EnvironmentalEncoder CreateHealthRequest()
        {
            EnvironmentalEncoder encoder = new EnvironmentalEncoder();

            encoder.Command = KlvMessageCommandId.Get;
            encoder.SetBool(AttributeName.CRCCheck, false);
            encoder.SetByte(AttributeName.PowerState, 0);
            return encoder;
        }

        public static EnvironmentalEncoder CreateCRCCheckUpdate(bool value)
        {
            EnvironmentalEncoder encoder = new EnvironmentalEncoder();
            encoder.Command = KlvMessageCommandId.Update;
            encoder.SetBool(AttributeName.CRCCheck, value);
            return encoder;
        }

        /// <summary>
        /// The stored byte is the mode's numeric value: AutoPowerMode becomes 11 and Unknown
        /// becomes 255.
        /// </summary>
        public static EnvironmentalEncoder CreatePowerStateUpdate(EVBIMCBPowerMode value)
        {
            EnvironmentalEncoder encoder = new EnvironmentalEncoder();

            encoder.Command = KlvMessageCommandId.Update;
            encoder.SetByte(AttributeName.PowerState, Convert.ToByte(value, CultureInfo.InvariantCulture));

            return encoder;
        }

        /// <summary>
        /// Inverse of the byte conversion in CreatePowerStateUpdate: 0, 1, 2 and 11 map to Off, On,
        /// ProgramMode and AutoPowerMode; any other byte, such as 3 or 255, yields Unknown.
        /// </summary>
        public static EVBIMCBPowerMode TranslatePowerMode(byte value)
        {
            EVBIMCBPowerMode powerMode = EVBIMCBPowerMode.Unknown;

            switch (value)
            {
                case 0:
                    powerMode = EVBIMCBPowerMode.Off;
                    break;
                case 1:
                    powerMode = EVBIMCBPowerMode.On;
                    break;
                case 2:
                    powerMode = EVBIMCBPowerMode.ProgramMode;
                    break;
                case 11:
                    powerMode = EVBIMCBPowerMode.AutoPowerMode;
                    break;
            }

            return powerMode;
        }

        public bool RequestBallastTemperature()
        {
            bool retVal = false;

            if (CommandCheck(KlvMessageCommandId.Get))
            {
                retVal = SetByte(AttributeName.BallastTemperatureGood, 0);
                Command = KlvMessageCommandId.Get;
            }

            return retVal;
        }

        /// <summary>
        /// Unknown is 255, which TranslatePowerMode never matches, so it stays distinct from the
        /// four mapped bytes.
        /// </summary>
        [TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum EVBIMCBPowerMode
        {
            Unknown = 255,
            Off = 0,
            On = 1,
            ProgramMode = 2,
            AutoPowerMode = 11
        }

        #endregion

        #region Common Attributes

        /// <summary>
        /// Builds a new list on each call holding this encoder's AttributeName enum and the shared
        /// GlobalAttributeName enum.
        /// </summary>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> attributes = new List<Type>();
            attributes.Add(typeof(AttributeName));
            attributes.Add(typeof(GlobalAttributeName));
            return attributes;
        }

        #endregion

        #region Thermal and Fan Sensor related

        /// <summary>
        /// GetSensorStateFromNumber casts only 0 to 8; Undefined is int.MaxValue and lies outside
        /// that range.
        /// </summary>
        [TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum SensorState
        {
            Ok = 0,
            NotReadYet,
            CouldNotReadDevice,
            CriticalHigh,
            WarningHigh,
            WarningLow,
            CriticalLow,
            SensorFailedShort,
            SensorFailedOpen,
            Undefined = 2147483647
        }

        /// <summary>
        /// Explicit values break declaration order: GreenDmdThermal is 51, LocalAThermal 52 and
        /// BlueDmdThermal 53, and MainInlet2Fan is 80 while MainInlet1Fan is 81. Later members
        /// count up from the previous one, so the fans run from CardcageFan 83 to LETopBlower 104;
        /// IsThermalSensorID and IsFanSensorID depend on these numbers.
        /// </summary>
        [TypeConverter(typeof(Common.ComponentModel.EnumConverter))]
        public enum SensorID
        {
            Unknown = 0,
            RedDmdThermal = 50,
            GreenDmdThermal,
            BlueDmdThermal = 53,
            LocalAThermal = 52,
            PrismThermal = 54,
            LocalCThermal, // 55
            ExhaustAirThermal, // 56
            AmbientAirThermal, // 57
            LocalDThermal, // 58
            IntegratorThermal, // 59
            MotherboardThermal, // 60
            PcmThermal, // 61
            LocalEThermal, // 62
            CardcageThermal, // 63
            IntakeAirThermal, // 64
            Local = 65,
            Internal = 73,
            MainInlet1Fan = 81,
            MainInlet2Fan = 80,
            MainInlet3Fan = 82,
            CardcageFan,
            LadFan,
            PumpFan,
            Lamp1Fan,
            Lamp2Fan,
            RadiatorFan,
            LightEngineFan,
            Cardcage2Fan,
            Mediablock1Fan,
            Mediablock2Fan,
            MainInlet4Fan,
            CardcageFanPackTopLeft,
            CardcageFanPackTopRight,
            CardcageFanPackBottomLeft,
            CardcageFanPackBottomRight,
            CoolingPump,
            DCBlowerCathode,
            DCBlowerAnode,
            LampAnodeBlower,
            LampCathodeBlower,
            LEBottomFan,
            LETopBlower
        }

        /// <summary>
        /// Byte-backed; CreateTemperatureDisplayModeUpdate writes Celsius as 0 and Fahrenheit as 1.
        /// </summary>
        public enum TemperatureDisplayMode : byte
        {
            Unknown = 255,
            Celsius = 0,
            Fahrenheit
        }

        /// <summary>
        /// Builds a full three-tier list: an outer Update message whose listID attribute holds the
        /// List message from CreateDummySensorSubMessage. listID is not checked against the list
        /// keys.
        /// </summary>
        public static BrimstoneCore.Messaging.KlvMessage CreateDummyMessage(AttributeName listID, bool includeRangeInMessage, int criticalLow, int warningLow, int warningHigh, int criticalHigh, params SensorID[] sensorIDList)
        {
            KlvMessage sensorMessage = CreateDummySensorSubMessage(includeRangeInMessage, criticalLow, warningLow, warningHigh, criticalHigh, sensorIDList);
            return CreateTopTierMessage(listID, sensorMessage);
        }

        
        /// <summary>
        /// Every sensor gets the same readings: value warningLow + 1, alarm Ok and state Ok. With
        /// includeRangeInMessage the four thresholds and a name are added, so warningLow 30 with
        /// RedDmdThermal gives value 31 and name "Sensor RedDmdThermal". An empty sensorIDList
        /// returns the List message with no entries.
        /// </summary>
        internal static BrimstoneCore.Messaging.KlvMessage CreateDummySensorSubMessage(bool includeRangeInMessage, int criticalLow, int warningLow, int warningHigh, int criticalHigh, params SensorID[] sensorIDList)
        {
            EnvironmentalEncoder messageList = CreateMiddleTierMessage();

            EnvironmentalEncoder update;
            // Entries are appended in array order, so the first ID lands at index 0.
            foreach (SensorID dummyID in sensorIDList)
            {                
                update = CreateUpdateMessage();
                update.ID = dummyID;
                update.SensorValue = warningLow + 1;
                update.SensorAlarmState = AlarmEncoder.AlarmState.Ok;
                update.SensorStatusState = SensorState.Ok;

                if (includeRangeInMessage)
                {
                    update.SetSensorRange(criticalLow, warningLow, warningHigh, criticalHigh);
                    update.SetString(AttributeName.SensorName, string.Format(CultureInfo.InvariantCulture, "Sensor {0}", dummyID.ToString()));
                }               

                messageList.AddSensorMessage(update);
            }
            
            return messageList;
        }
        
        /// <summary>
        /// Values 0 to 8 are cast straight to SensorState, so 3 gives CriticalHigh; anything else,
        /// such as -1 or 9, gives Undefined.
        /// </summary>
        public static SensorState GetSensorStateFromNumber(int value)
        {
            SensorState state = SensorState.Undefined;

            if ((value >= 0) && (value <= 8))
            {
                state = (SensorState)value;
            }

            return state;
        }

        /// <summary>
        /// Only 1 to 4 are cast to AlarmState; 0, 5 or a negative value gives UnknownState.
        /// </summary>
        public static AlarmEncoder.AlarmState GetSensorAlarmStateFromNumber(int value)
        {
            AlarmEncoder.AlarmState state = AlarmEncoder.AlarmState.UnknownState;

            if ((value >= 1) && (value <= 4))
            {
                state = (AlarmEncoder.AlarmState)value;
            }

            return state;
        }

        /// <summary>
        /// Get for TemperatureDisplayMode carrying byte 0.
        /// </summary>
        public static EnvironmentalEncoder RequestTemperatureDisplayMode()
        {
            EnvironmentalEncoder request = new EnvironmentalEncoder();
            request.Command = KlvMessageCommandId.Get;
            request.SetByte(AttributeName.TemperatureDisplayMode, 0);
            return request;
        }

        /// <summary>
        /// Converts the mode to its byte, so Fahrenheit becomes 1, and sends it with a Set command
        /// and ErrorState Ok.
        /// </summary>
        public static EnvironmentalEncoder CreateTemperatureDisplayModeUpdate(TemperatureDisplayMode mode)
        {
            EnvironmentalEncoder update = new EnvironmentalEncoder();
            update.Command = KlvMessageCommandId.Set;
            update.SetByte(AttributeName.TemperatureDisplayMode, Convert.ToByte(mode, CultureInfo.InvariantCulture));
            update.ErrorState = ErrorCode.Ok;
            return update;
        }

        /// <summary>
        /// listType selects the key under which secondTier is nested; the outer message takes its
        /// Update command and Ok state from CreateUpdateMessage.
        /// </summary>
        public static EnvironmentalEncoder CreateTopTierMessage(AttributeName listType, KlvMessage secondTier)
        {
            EnvironmentalEncoder thermalList = CreateUpdateMessage();
            thermalList.SetMessage(listType, secondTier);
            return thermalList;
        }

        /// <summary>
        /// List-command container that AddSensorMessage fills with numbered entries.
        /// </summary>
        public static EnvironmentalEncoder CreateMiddleTierMessage()
        {
            return new EnvironmentalEncoder { Command = KlvMessageCommandId.List, ErrorState = ErrorCode.Ok };
        }

        /// <summary>
        /// Appends at an index equal to the current number of message keys, so entries get 0, 1, 2
        /// in the order added; with two entries present, the next goes under key 2.
        /// </summary>
        public void AddSensorMessage(KlvMessage sensorMsg)
        {
            int count = GetMessageKeys().Length;//which is number of entries currently contained in list
            int index = count;
            SetMessage(index, sensorMsg);
        }

        /// <summary>
        /// The getter throws InvalidOperationException when the SensorID key is absent instead of
        /// returning Unknown. The stored Int32 is cast back without a range check, so a number with
        /// no matching member still comes back as a SensorID.
        /// </summary>
        public SensorID ID
        {
            get
            {
                if (KeyExists(AttributeName.SensorID))
                    return (SensorID)GetInt32(AttributeName.SensorID);
                else
                    throw new InvalidOperationException("Encoder does not contain a sensor ID");
            }
            set
            {
                SetInt32(AttributeName.SensorID, Convert.ToInt32(value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when no SensorValue has been set.
        /// </summary>
        public int SensorValue
        {
            get 
            {
                if (KeyExists(AttributeName.SensorValue))
                    return GetInt32(AttributeName.SensorValue);
                else
                    throw new InvalidOperationException("Encoder does not contain a sensor value");
            }
            set
            {
                SetInt32(AttributeName.SensorValue, value);
            }
        }

        /// <summary>
        /// Stored as Int32; the getter passes it through GetSensorAlarmStateFromNumber, so a stored
        /// 0 or 7 reads back as UnknownState, and a missing key throws.
        /// </summary>
        public AlarmEncoder.AlarmState SensorAlarmState
        {
            get
            {
                if (KeyExists(AttributeName.SensorAlarmState))
                {
                    int value = GetInt32(AttributeName.SensorAlarmState);
                    return GetSensorAlarmStateFromNumber(value);
                }
                else
                {
                    throw new InvalidOperationException("Encoder does not contain a sensor alarm state");
                }
            }
            set
            {
                SetInt32(AttributeName.SensorAlarmState, Convert.ToInt32(value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Kept under the SensorState key; a stored 9 reads back as Undefined, and a missing key
        /// throws.
        /// </summary>
        public SensorState SensorStatusState
        {
            get
            {
                if (KeyExists(AttributeName.SensorState))
                {
                    int value = GetInt32(AttributeName.SensorState);                    
                    return GetSensorStateFromNumber(value);
                }
                else
                {
                    throw new InvalidOperationException("Encoder does not contain a sensor state");
                }
            }
            set
            {
                SetInt32(AttributeName.SensorState, Convert.ToInt32(value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Writes the four thresholds as Int32 attributes; no ordering between them is enforced.
        /// </summary>
        public void SetSensorRange( int criticalLow, int warningLow, int warningHigh, int criticalHigh)
        {
            SetInt32(AttributeName.CriticalLowValue, criticalLow);
            SetInt32(AttributeName.WarningLowValue, warningLow);
            SetInt32(AttributeName.WarningHighValue, warningHigh);
            SetInt32(AttributeName.CriticalHighValue, criticalHigh);
        }

        /// <summary>
        /// Throws InvalidOperationException when no name was set, as happens for dummy entries
        /// built without includeRangeInMessage.
        /// </summary>
        public string SensorName
        {
            get
            {
                if (KeyExists(AttributeName.SensorName))
                    return GetString(AttributeName.SensorName);
                else
                    throw new InvalidOperationException("Encoder does not contain a Sensor Name");
            }
            set
            {
                SetString(AttributeName.SensorName, value);
            }
        }

        #endregion

        /// <summary>
        /// Object key for this encoder type, read by both the constructor and the static ObjectKey
        /// property.
        /// </summary>
        static byte s_ObjectKey = 3;
    }
}
