/*
 * Builds lamp and ballast messages on top of BaseConfigEncoder and describes the lamp
 * configuration files that travel inside them. Most methods write one attribute from AttributeName
 * and then set Command to Get, Set, Update or NotifyUpdate, so one encoder instance carries one
 * request or report. Most Request methods write the key with a zero value under Get. The
 * constructor registers LampFileFactory, through which the base class creates LampFileData
 * objects, and the file methods serialize a LampFileData with ToMessage and nest it under
 * BaseAttributeName.FileData. Static helpers convert between foot-lamberts and candelas with one
 * fixed factor.
 */
using System;
using System.Collections.Generic;
using BrimstoneCore;
using static BrimstoneCore.ErrorCodes.MessageTable;
using BrimstoneCore.Messaging;
using Common.Logging;



namespace BrimstoneCore.Encoders
{
    public class LampEncoder : BaseConfigEncoder
    {
        /// <summary>
        /// Lets the base class create lamp-specific file definitions without naming LampFileData
        /// itself; every overload returns a LampFileData, so file data the base builds from a
        /// message is parsed by LampFileData.FromMessage.
        /// </summary>
        private class LampFileFactory : IFileDefinitionFactory
        {
            #region IFileDefinitionFactory Members
            public BaseConfigEncoder.BaseFileDefinition CreateFileDefinition()
            {
                return new BrimstoneCore.Encoders.LampEncoder.LampFileData();
            }

            /// <summary>
            /// Passes the name, read-only flag and modification time straight to the matching
            /// LampFileData constructor, which also applies the 80 percent power default.
            /// </summary>
            public BaseConfigEncoder.BaseFileDefinition CreateFileDefinition(string inFileName, bool readOnly, DateTime timeLastModified)
            {
                return new BrimstoneCore.Encoders.LampEncoder.LampFileData(inFileName, readOnly, timeLastModified);
            }

            public BaseConfigEncoder.BaseFileDefinition CreateFileDefinition(KlvMessage message)
            {
                return new BrimstoneCore.Encoders.LampEncoder.LampFileData(message);
            }

            /// <summary>
            /// The array has p slots, each null until the caller fills it; a negative p makes the
            /// allocation throw.
            /// </summary>
            public BaseConfigEncoder.BaseFileDefinition[] CreateFileDefinitionArray(int p)
            {
                return new BrimstoneCore.Encoders.LampEncoder.LampFileData[p];
            }
            #endregion
        }


        /// <summary>
        /// Identifies lamp messages; the constructor copies it into base.ObjectKey and the static
        /// ObjectKey property exposes it without an instance.
        /// </summary>
        private static byte s_ObjectKey = 2;

        /// <summary>
        /// ErrorState starts at Ok, and because the factory is registered here every later file
        /// operation on this encoder works with LampFileData objects.
        /// </summary>
        public LampEncoder()
            : base()
        {
            base.ObjectKey = s_ObjectKey;
            ErrorState = ErrorCode.Ok;
            RegisterFileDefinitionFactory(new LampFileFactory());
        }


        #region Low level message construction methods
             
		/// <summary>
		/// Encodes "on" as the value 1 in LampState; UpdateLampOn uses the same 1/0 encoding. When
		/// CommandCheck rejects Set, nothing is written, Command keeps its earlier value and false
		/// is returned.
		/// </summary>
		public bool SetLampOn()
		{
            bool result = false;
            if (CommandCheck(KlvMessageCommandId.Set))
            {
                result = SetInt32(AttributeName.LampState, 1);
                Command = KlvMessageCommandId.Set;
            }
            return result;
        }

		/// <summary>
		/// Same pattern as SetLampOn, writing 0 to LampState.
		/// </summary>
		public bool SetLampOff()
        {
            bool result = false;
            if (CommandCheck(KlvMessageCommandId.Set))
            {
                result = SetInt32(AttributeName.LampState, 0);
                Command = KlvMessageCommandId.Set;
            }
            return result;
        }

        ///<summary>
        /// set the lamp cooldown state; number of seconds of the lamp cooling period (called by DPM.)
        /// Tell the client UI how long the lamp cooldown time will be and how far along we are in that period.
        /// </summary>
        /// <param name="inSecondsProgress"></param>
        /// <param name="inTotalSeconds"></param>
        public bool SetCoolDownstate(int inSecondsProgress, int inTotalSeconds)
        {
            // Both values must be written for a true result; && stops after a failed first write,
            // so CoolDownTotal is then not attempted. Unlike the Set methods above, no
            // CommandCheck guards this call, and Command and the source id are assigned whatever
            // the outcome.
            bool result = false;
            if (SetInt32(AttributeName.CoolDownTime, inSecondsProgress) && SetInt32(AttributeName.CoolDownTotal, inTotalSeconds))
            {
                result = true;
            }
            // Example: 30 seconds into a 120-second cooldown is sent as CoolDownTime 30 and
            // CoolDownTotal 120 under NotifyUpdate, with source id 0.
            Command = KlvMessageCommandId.NotifyUpdate;
            SetSourceId(0);
            return result;
        }

        /// <summary>
        /// request number of seconds of the lamp cooldown number of seconds to show on the UI, regardless of lamp state
        /// </summary>
        public bool RequestCoolDownstate()
        {
            bool result = false;

            if (CommandCheck(KlvMessageCommandId.Get) )
            {
                // Both cooldown keys are written with -1 here, not the zero the other Request
                // methods use; the result is true only if both writes succeed.
                if (SetInt32(AttributeName.CoolDownTime, -1) && SetInt32(AttributeName.CoolDownTotal, -1))
                {
                    result = true;
                }

                Command = KlvMessageCommandId.Get;
            }
            return result;
        }

		/// <summary>
		/// The Request methods from here through RequestBallastHardwareVersion share one shape:
		/// CommandCheck for Get, write the key with zero, set Command to Get; a failed check
		/// returns false without writing anything.
		/// </summary>
		public bool RequestLampState()
        {
            bool result = false;
            if (CommandCheck(KlvMessageCommandId.Get))
            {
                result = SetInt32(AttributeName.LampState, 0);
                Command = KlvMessageCommandId.Get;
            }
            return result;
        }

		/// <summary>
        /// The currently set lamp power level
		/// </summary>
		public bool RequestLampPower() // Current Power
		{
			bool result = false;
			if (CommandCheck(KlvMessageCommandId.Get))
			{
                result = SetInt32(LampEncoder.AttributeName.PowerTarget, 0);
				Command = KlvMessageCommandId.Get;
			}
			return result;
		}
        
		/// <summary>
        /// The currently set lamp power level
		/// </summary>
		public bool SetLampPower(int lampPower)
		{
			bool result = false;
			if (CommandCheck(KlvMessageCommandId.Set))
			{
                result = SetInt32(LampEncoder.AttributeName.PowerTarget, lampPower);
				Command = KlvMessageCommandId.Set;
			}
			return result;
		}

		public bool RequestBallastCurrent()
		{
			bool result = false;
			if (CommandCheck(KlvMessageCommandId.Get))
			{
				result = SetInt32(AttributeName.BallastCurrent, 0);
				Command = KlvMessageCommandId.Get;
			}
			return result;
		}

		public bool RequestBallastVoltage()
		{
			bool result = false;
			if (CommandCheck(KlvMessageCommandId.Get))
			{
                // BallastVoltage has float as its cache type in AttributeName, so it is requested
                // with SetFloat rather than SetInt32.
                result = SetFloat(AttributeName.BallastVoltage, 0f);
				Command = KlvMessageCommandId.Get;
			}
			return result;
		}

		public bool RequestBallastWattage()
		{
			bool result = false;
			if (CommandCheck(KlvMessageCommandId.Get))
			{
				result = SetInt32(AttributeName.BallastWattage, 0);
				Command = KlvMessageCommandId.Get;
			}
			return result;
		}

		public bool RequestBallastNumber()
		{
			bool result = false;
			if (CommandCheck(KlvMessageCommandId.Get))
			{
				result = SetInt32(AttributeName.BallastNumber, 0);
				Command = KlvMessageCommandId.Get;
			}
			return result;
		}

		public bool RequestBallastModel()
		{
			bool result = false;
			if (CommandCheck(KlvMessageCommandId.Get))
			{
				result = SetInt32(AttributeName.BallastModel, 0);
				Command = KlvMessageCommandId.Get;
			}
			return result;
		}

		public bool RequestBallastSoftwareVersion()
		{
			bool result = false;
			if (CommandCheck(KlvMessageCommandId.Get))
			{
				result = SetInt32(AttributeName.BallastSoftwareVersion, 0);
				Command = KlvMessageCommandId.Get;
			}
			return result;
		}

		public bool RequestBallastHardwareVersion()
		{
			bool result = false;
			if (CommandCheck(KlvMessageCommandId.Get))
			{
				result = SetInt32(AttributeName.BallastHardwareVersion, 0);
				Command = KlvMessageCommandId.Get;
			}
			return result;
		}


        /// <summary>
        /// Writes only the nested file data under FileData with Command Set; unlike SetLampFile it
        /// does not write the FileName attribute at the top level, and the name is given only to
        /// the LampFileData constructor.
        /// </summary>
        public bool SetActiveDetails(string fileName, int lampPower, bool enableLiteLoc, int liteLocTarget)
        {
            // success starts true and no later step changes it, so true is returned on every path.
            bool success = true;
            // The modification time is the current UTC time at the moment of encoding, not a value
            // read from any file.
            LampFileData lampData = new LampFileData(fileName, false, DateTime.UtcNow);
            lampData.LampPowerPercent = lampPower;

            lampData.LiteLOC = enableLiteLoc;
            lampData.LiteLocTarget = liteLocTarget;

            KlvMessage message = lampData.ToMessage();

            SetMessage(BaseAttributeName.FileData, message);
            Command = KlvMessageCommandId.Set;
            ErrorState = ErrorCode.Ok;
            return success;
        }

        /// <summary>
        /// Identical to SetLampFile except that Command is Add; both write FileName at the top
        /// level and the serialized LampFileData under FileData.
        /// </summary>
        public bool AddLampFile(string fileName, int lampPower, bool enableLiteLoc, int liteLocTarget)
        {
            bool success = true;
            LampFileData lampData = new LampFileData(fileName, false, DateTime.UtcNow);
            lampData.LampPowerPercent = lampPower;

            lampData.LiteLOC = enableLiteLoc;
            lampData.LiteLocTarget = liteLocTarget;

            KlvMessage message = lampData.ToMessage();

            SetString(BaseAttributeName.FileName, fileName);
            SetMessage(BaseAttributeName.FileData, message);
            Command = KlvMessageCommandId.Add;
            ErrorState = ErrorCode.Ok;
            return success;
        }

        /// <summary>
        /// Builds the same message shape as AddLampFile but with Command Set, so it targets a file
        /// by the FileName written here.
        /// </summary>
        public bool SetLampFile(string fileName, int lampPower, bool enableLiteLoc, int liteLocTarget)
        {
            bool success = true;
            LampFileData lampData = new LampFileData(fileName, false, DateTime.UtcNow);
            lampData.LampPowerPercent = lampPower;

            lampData.LiteLOC = enableLiteLoc;
            lampData.LiteLocTarget = liteLocTarget;

            KlvMessage message = lampData.ToMessage();

            SetString(BaseAttributeName.FileName, fileName);
            SetMessage(BaseAttributeName.FileData, message);
            Command = KlvMessageCommandId.Set;
            ErrorState = ErrorCode.Ok;
            return success;
        }

        /// <summary>
        /// This message is for client diagnostics only
        /// </summary>
        public static bool WantToShowDumpMessages()
        {
            // Returns false on every call, so any dump output gated on it stays off.
            return false;
        }
        #endregion


        #region high level convenience methods
        /// <summary>
        /// Multiplies by s_LambertCandelas; for example 10 becomes 34.26259.
        /// </summary>
        public static float ConvertFootLambertsCandelas( float intensity)
        {
            return intensity * s_LambertCandelas;
        }

        /// <summary>
        /// The inverse of ConvertFootLambertsCandelas: 34.26259 divided by the factor gives back
        /// 10, within float rounding.
        /// </summary>
        public static float ConvertCandelasFootLamberts( float intensity)
        {
            return intensity / s_LambertCandelas;
        }

        /// <summary>
        /// The maximum and minimum foot-lambert settings share the same bounds, 1 to 1000; no
        /// method in this class checks values against them.
        /// </summary>
        public const float UpperLimitMaxFootLamberts = 1000;
        public const float LowerLimitMaxFootLamberts = 1;
        public const float UpperLimitMinFootLamberts = 1000;
        public const float LowerLimitMinFootLamberts = 1;
        #endregion

        #region member properties
        /// <summary>
		/// The Lamp message's object key
		/// </summary>
		public new static byte ObjectKey
        {
            // Hides the base class's ObjectKey with new, so code holding a LampEncoder type reads
            // the key 2 without an instance.
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// The None category applies to the enum as a whole; some members carry their own
        /// Preferences or ProjectorUnique category.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        ///<summary>
        ///These are the keys for Attributes which are uniquely for Lamp objects, rather than file objects.
        ///There are some Attribute keys that the LampEncoder class uses that are defined in the BaseConfigEncoder
        ///class because they are for managing files.
        ///</summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
        public enum AttributeName
        {
            /// <summary>
            /// Each CacheDataType gives the cached value's type and a default; entries marked
            /// ReasonForNoDefault.NotRequired give that reason instead of a default.
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PowerTarget = 1,

            [CacheDataType(typeof(int), 0)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Preferences)]
            IntensityUnits = 7,
            [CacheDataType(typeof(int), 0)]
            [BackupRestoreCategory(BackupRestoreResetCategory.ProjectorUnique)]
            MinFootLamberts = 8,
            [CacheDataType(typeof(int), 0)]
            [BackupRestoreCategory(BackupRestoreResetCategory.ProjectorUnique)]
            MaxFootLamberts = 9,
            [CacheDataType(typeof(int), 0)]
            [BackupRestoreCategory(BackupRestoreResetCategory.ProjectorUnique)]
            MinSensorRaw = 10,
            /// <summary>
            /// MaxSensorRaw is the only entry here whose default is not zero or false: its default
            /// is 10.
            /// </summary>
            [CacheDataType(typeof(int), 10)]
            [BackupRestoreCategory(BackupRestoreResetCategory.ProjectorUnique)]
            MaxSensorRaw = 11,
            [CacheDataType(typeof(int), 0)]
            LifeLimitHours = 12,
            /// <summary>
            /// The number of seconds the lamp has been turned on
            /// </summary>
            [CacheDataType(typeof(long), 0L)]
            LampOnSeconds = 13,

            /// <summary>
            /// The ballast readings from here to BallastWattage have gaps in their numbering (29
            /// and 30 are unused), so new members must pick values that do not collide.
            /// </summary>
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            BallastCurrent = 23,
            [CacheDataType(typeof(float), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            BallastVoltage = 24,
            [CacheDataType(typeof(int), 0)]
            BallastModel = 25,
            [CacheDataType(typeof(int), 0)]
            BallastNumber = 26,
            [CacheDataType(typeof(int), 0)]
            BallastHardwareVersion = 27,
            [CacheDataType(typeof(int), 0)]
            BallastSoftwareVersion = 28,
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            BallastWattage = 31,
            /// <summary>
            /// EnableLiteLoc and LiteLocTarget have no explicit value, so they follow
            /// BallastWattage = 31 and become 32 and 33; inserting a member before them would
            /// renumber them and change the keys LampFileData writes and reads.
            /// </summary>
            [CacheDataType(typeof(bool), false)]
            EnableLiteLoc,
            [CacheDataType(typeof(int), 0)]
            LiteLocTarget,
            ///<summary>
            ///The number of seconds elapsed in the lamp cooling period
            ///</summary>
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            CoolDownTime = 35,

            ///<summary>
            ///Total cooldown seconds for COOLDOWN_TIME
            ///</summary>
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            CoolDownTotal = 36,
            [CacheDataType(typeof(int), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            LampState = 40,
            [BackupRestoreCategory(BackupRestoreResetCategory.ProjectorUnique)]
            [CacheDataType(typeof(float), 0.0f)]
            FootLambertSlope = 41,
            [CacheDataType(typeof(float), 0.0f)]
            [BackupRestoreCategory(BackupRestoreResetCategory.ProjectorUnique)]
            FootLambertMinLightIntensity = 42,
            [CacheDataType(typeof(float), 0.0f)]
            [BackupRestoreCategory(BackupRestoreResetCategory.ProjectorUnique)]
            BallastCableLength = 43,
            [BackupRestoreCategory(BackupRestoreResetCategory.ProjectorUnique)]
            [CacheDataType(typeof(float), 0.0f)]
            FootLambertMinFootLamberts = 44,
            [BackupRestoreCategory(BackupRestoreResetCategory.ProjectorUnique)]
            [CacheDataType(typeof(int), 0)]
            SensorRaw = 45,
            
            
            
        }
        /// <summary>
        /// Shared by both conversion methods; changing it changes both directions at once.
        /// </summary>
        private static float s_LambertCandelas = 3.426259f;
        #endregion

        #region member methods

		/// <summary>
		/// Hides the base method with new; the list order is FileCacheKeys, then this class's
		/// AttributeName, then GlobalAttributeName.
		/// </summary>
		public static new IList<System.Type> GetEnumAttributes()
		{
			IList<System.Type> attributeList = new List<System.Type>();
			attributeList.Add(typeof(FileCacheKeys));
			attributeList.Add(typeof(AttributeName));
			attributeList.Add(typeof(GlobalAttributeName));
			return attributeList;
		}


        /// <summary>
        /// The Update methods report a value under Command Update with no CommandCheck; the result
        /// only says whether the write succeeded, and Command is assigned either way.
        /// </summary>
        public bool UpdateBallastWattage(int cachedBallastWattage)
        {
            bool result = false;
            result = SetInt32(LampEncoder.AttributeName.BallastWattage, cachedBallastWattage);
            Command = KlvMessageCommandId.Update;
            return result;
        }

        public bool UpdateBallastVoltage(float cachedBallastVoltage)
        {
            bool result = false;
            result = SetFloat(AttributeName.BallastVoltage, cachedBallastVoltage);
            Command = KlvMessageCommandId.Update;
            return result;
        }

        public bool UpdateBallastAmperage(int cachedBallastAmperage)
        {
            bool result = false;
            result = SetInt32(LampEncoder.AttributeName.BallastCurrent, cachedBallastAmperage);
            Command = KlvMessageCommandId.Update;
            return result;
        }

        public bool UpdateBallastModel(int ballastModel)
        {
            bool result = false;
            result = SetInt32(LampEncoder.AttributeName.BallastModel, ballastModel);
            Command = KlvMessageCommandId.Update;
            return result;
        }

        public bool UpdateBallastNumber(int ballastNumber)
        {
            bool result = false;
            result = SetInt32(LampEncoder.AttributeName.BallastNumber, ballastNumber);
            Command = KlvMessageCommandId.Update;
            return result;
        }

        public bool UpdateBallastSWVersion(int ballastSWVersion)
        {
            bool result = false;
            result = SetInt32(LampEncoder.AttributeName.BallastSoftwareVersion, ballastSWVersion);
            Command = KlvMessageCommandId.Update;
            return result;
        }

        public bool UpdateBallastHWVersion(int ballastHWVersion)
        {
            bool result = false;
            result = SetInt32(LampEncoder.AttributeName.BallastHardwareVersion, ballastHWVersion);
            Command = KlvMessageCommandId.Update;
            return result;
        }

        public bool UpdateBallastCableLength(float length)
        {
            bool result = false;
            result = SetFloat(LampEncoder.AttributeName.BallastCableLength, length);
            Command = KlvMessageCommandId.Update;
            return result;
        }

        /// <summary>
        /// Same write as UpdateBallastCableLength, but sent as Set, so the distinction lies
        /// entirely in Command.
        /// </summary>
        public bool SetBallastCableLength(float length)
        {
            bool result = false;
            result = SetFloat(LampEncoder.AttributeName.BallastCableLength, length);
            Command = KlvMessageCommandId.Set;
            return result;
        }

        /// <summary>
        /// Unlike the guarded Request methods earlier, this one and the Request methods below skip
        /// CommandCheck and always set Command to Get.
        /// </summary>
        public bool RequestBallastCableLength()
        {
            bool result = false;
            result = SetFloat(LampEncoder.AttributeName.BallastCableLength, 0);
            Command = KlvMessageCommandId.Get;
            return result;
        }

        /// <summary>
        /// true becomes 1 and false 0, matching SetLampOn and SetLampOff.
        /// </summary>
        public bool UpdateLampOn(bool lampOn)
        {
            bool result = false;
            result = SetInt32(LampEncoder.AttributeName.LampState, lampOn ? 1 : 0);
            Command = KlvMessageCommandId.Update;
            return result;
        }

        public bool RequestIntensityUnits()
        {
            bool result = false;
            // IntensityUnits is written with SetByte even though its cache type in AttributeName
            // is int.
            result = SetByte(LampEncoder.AttributeName.IntensityUnits, (byte)0);
            Command = KlvMessageCommandId.Get;
            return result;
        }

        public bool RequestLampMinIntensity()
        {
            bool result = false;
            result = SetInt32(LampEncoder.AttributeName.MinSensorRaw, 0);
            Command = KlvMessageCommandId.Get;
            return result;
        }

        public bool RequestFootLambertSlope()
        {
            bool result = false;
            result = SetInt32(LampEncoder.AttributeName.FootLambertSlope, 0);
            Command = KlvMessageCommandId.Get;
            return result;
        }

        public bool RequestLampMaxIntensity()
        {
            bool result = false;
            result = SetInt32(LampEncoder.AttributeName.MaxSensorRaw, 0);
            Command = KlvMessageCommandId.Get;
            return result;
        }

        public bool RequestLampMinFootLambert()
        {
            bool result = false;
            result = SetFloat(LampEncoder.AttributeName.MinFootLamberts, 0);
            Command = KlvMessageCommandId.Get;
            return result;
        }

        public bool RequestLampMaxFootLambert()
        {
            bool result = false;
            result = SetFloat(LampEncoder.AttributeName.MaxFootLamberts, 0);
            Command = KlvMessageCommandId.Get;
            return result;
        }

        public bool SetIntensityUnits(int value)
        {
            bool result = false;
            // (byte)value keeps the low eight bits in an unchecked context, so 300 would be sent
            // as 44.
            result = SetByte(LampEncoder.AttributeName.IntensityUnits, (byte)value);
            Command = KlvMessageCommandId.Set;
            return result;
        }

        public bool SetFootlambertMax(float value)
        {
            bool result = false;
            result = SetFloat(LampEncoder.AttributeName.MaxFootLamberts, value);
            Command = KlvMessageCommandId.Set;
            return result;
        }

        public bool SetFootlambertMin(float value)
        {
            bool result = false;
            result = SetFloat(LampEncoder.AttributeName.MinFootLamberts, value);
            Command = KlvMessageCommandId.Set;
            return result;
        }

        public bool SetSlopeFootlambert(float value)
        {
            bool result = false;
            result = SetFloat(LampEncoder.AttributeName.FootLambertSlope, value);
            Command = KlvMessageCommandId.Set;
            return result;
        }

        public bool SetFootlambertMinLightIntensity(float value)
        {
            bool result = false;
            result = SetFloat(LampEncoder.AttributeName.FootLambertMinLightIntensity, value);
            Command = KlvMessageCommandId.Set;
            return result;
        }

        public bool SetFootlambertMinFootLamberts(float value)
        {
            bool result = false;
            result = SetFloat(LampEncoder.AttributeName.FootLambertMinFootLamberts, value);
            Command = KlvMessageCommandId.Set;
            return result;
        }

        /// <summary>
        /// Raw sensor values (MaxSensorRaw, SensorRaw, MinSensorRaw) are written with SetInt32 and
        /// sent under Set.
        /// </summary>
        public bool SetLightIntensityMax(int value)
        {
            bool result = false;
            result = SetInt32(LampEncoder.AttributeName.MaxSensorRaw, value);
            Command = KlvMessageCommandId.Set;
            return result;
        }


        public bool SetLightIntensity(int value)
        {
            bool result = false;
            result = SetInt32(LampEncoder.AttributeName.SensorRaw, value);
            Command = KlvMessageCommandId.Set;
            return result;
        }

        public bool SetLightIntensityMin(int value)
        {
            bool result = false;
            result = SetInt32(LampEncoder.AttributeName.MinSensorRaw, value);
            Command = KlvMessageCommandId.Set;
            return result;
        }

        #endregion

        /// <summary>
        /// Describes the data in a LampFile
        /// </summary>
        [Serializable]
        public class LampFileData : BaseFileDefinition
        {
            /// <summary>
            /// These three properties are what ToMessage adds under PowerTarget, EnableLiteLoc and
            /// LiteLocTarget, and what FromMessage reads back.
            /// </summary>
            public int LampPowerPercent { get; set; }
            public bool LiteLOC { get; set; }
            public int LiteLocTarget { get; set; }

            /// <summary>
            /// New files start at 80 percent power with LiteLOC off and target 0; the parameterless
            /// constructor applies the same defaults.
            /// </summary>
            public LampFileData(string inFileName, bool readOnly, DateTime timeLastModified)
                : base(inFileName, readOnly, timeLastModified)
            {
                LampPowerPercent = 80;
                LiteLOC = false;
                LiteLocTarget = 0;
            }

            /// <summary>
            /// Sets no defaults of its own; the properties come only from FromMessage, so a null
            /// message leaves them at 0 and false.
            /// </summary>
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
            public LampFileData(KlvMessage message)
            {
                FromMessage(message);
            }

            public LampFileData()
            {
                LampPowerPercent = 80;
                LiteLOC = false;
                LiteLocTarget = 0;

            }

            /// <summary>
            /// A missing key yields 0 or false, not the 80 percent default of the other
            /// constructors; for example a message holding only EnableLiteLoc true gives
            /// LampPowerPercent 0, LiteLocTarget 0 and LiteLOC true.
            /// </summary>
            public override bool FromMessage(KlvMessage message)
            {
                // A null message is logged and rejected before any property is changed or the base
                // class is called.
                if (null == message)
                {
                    EngineeringLog.logd("LampEncoder.FromMessage() was passed a null message");
                    return false;
                }

                int presumedInt = default(int);
                bool presumedBool = default(bool);

                if (message.KeyExists(LampEncoder.AttributeName.PowerTarget))
                {
                    presumedInt = message.GetInt32(LampEncoder.AttributeName.PowerTarget);
                }
                LampPowerPercent = presumedInt;
                // Reset so that a message lacking LiteLocTarget gets 0 rather than the power value
                // just read.
                presumedInt = default(int);
                
                if (message.KeyExists(LampEncoder.AttributeName.LiteLocTarget))
                {
                    presumedInt = message.GetInt32(LampEncoder.AttributeName.LiteLocTarget);
                }
                LiteLocTarget = presumedInt;

                if (message.KeyExists(LampEncoder.AttributeName.EnableLiteLoc))
                {
                    presumedBool = message.GetBool(LampEncoder.AttributeName.EnableLiteLoc);
                }
                LiteLOC = presumedBool;
                // Lamp fields are read first, then the base class reads its own part and its
                // result becomes the return value.
                return base.FromMessage(message);
            }

            public override KlvMessage ToMessage()
            {
                // Starts from the base class's message and adds the three lamp keys that
                // FromMessage reads, so a LampFileData round-trips through ToMessage and
                // FromMessage.
                KlvMessage message = base.ToMessage();

                message.SetInt32(LampEncoder.AttributeName.PowerTarget, LampPowerPercent);
                message.SetBool(LampEncoder.AttributeName.EnableLiteLoc, LiteLOC);
                message.SetInt32(LampEncoder.AttributeName.LiteLocTarget, LiteLocTarget);


                return message;
            }
        }



    }



}
