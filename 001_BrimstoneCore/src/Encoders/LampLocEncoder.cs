namespace BrimstoneCore.Encoders
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Diagnostics.CodeAnalysis;
    using BrimstoneCore.Messaging;
    
    /// <summary>
    /// This class enforces the ST specification for LAMPLOC TLV attribute
    /// </summary>
    public class LampLocEncoder : BaseEncoder
    {
        /// <summary>
        /// The supported attribute types
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
        public enum AttributeName
        {
            #region Hardware configuration.
            /// <summary>
            /// Current value of X
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionX = 0,

            /// <summary>
            /// Current vale of Y
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionY = 1,

            /// <summary>
            /// Current value of Z
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionZ = 2,

            /// <summary>
            /// Lower range of X
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionXRangeLower = 3,

            /// <summary>
            /// Lower range of Y
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionYRangeLower = 4,

            /// <summary>
            /// Lower range of Z
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionZRangeLower = 5,

            /// <summary>
            /// Upper range of X
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionXRangeUpper = 6,

            /// <summary>
            /// Upper range of Y
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionYRangeUpper = 7,

            /// <summary>
            /// Upper range of Z
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionZRangeUpper = 8,
            
            /// <summary>
            /// Starts or stops the auto calibration
            /// </summary>
            [CacheDataType(typeof(bool), false)]
            DoAuto = 9,

            /// <summary>
            /// Status of calibration
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            Progress = 10,

            /// <summary>
            /// Start Xmotor
            /// </summary>
            StartXMotor = 11,

            /// <summary>
            /// Stop Xmotor
            /// </summary>
            StopXMotor = 12,

            /// <summary>
            /// Start Ymotor
            /// </summary>
            StartYMotor = 13,

            /// <summary>
            /// Stop Ymotor
            /// </summary>
            StopYMotor = 14,

            /// <summary>
            /// Start Zmotor
            /// </summary>
            StartZMotor = 15,

            /// <summary>
            /// Stop Zmotor
            /// </summary>
            StopZMotor = 16,

            /// <summary>
            /// Shows or hides the full screen white test pattern
            /// </summary>
            [CacheDataType(typeof(bool), false)]
            DisplayFullScreenWhiteTestPattern = 17,

            /// <summary>
            /// Closes or opens the douser
            /// </summary>
            [CacheDataType(typeof(byte), (byte)0)]
            Douser = 18,

            /// <summary>
            /// Set or Get Lamp intensity
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            LampIntensity = 19,

            /// <summary>
            /// Get calibrated Lamp intensity
            /// </summary>
            [CacheDataType(typeof(float), 0f)]
            CalibratedLampIntensity = 20,

            /// <summary>
            /// Current value of X
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionXRelative = 21,

            /// <summary>
            /// Current vale of Y
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionYRelative = 22,

            /// <summary>
            /// Current value of Z
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionZRelative = 23,

            /// <summary>
            /// Current vale of F
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionFRelative = 24,

            /// <summary>
            /// Current value of F
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionF = 25,
      			
            /// <summary>
            /// Lower range of F
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionFRangeLower = 26,
      			
            /// <summary>
            /// Upper range of F
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            PositionFRangeUpper = 27,

            /// <summary>
            /// MALM IN position (Positions to move into MALM)
            /// </summary>
            [CacheDataType(typeof(int), -1000)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
            PositionMalmIn = 28,

            /// <summary>
            /// Bring Z to zero position before moving into MALM
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
            [CacheDataType(typeof(int), 0)]
            PositionMalmInApproach = 29,
        
            /// <summary>
            /// MALM OUT position (Positions to move out of MALM)
            /// </summary>
            [CacheDataType(typeof(int), 12000)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
            PositionMalmOut = 30,
        
            /// <summary>
            /// Bring Z to zero position before moving out of MALM
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
            PositionMalmOutApproach = 31,
        
            /// <summary>
            /// Move into or out of MALM
            /// MALM State
            /// Present MALM state (OUT/IN) 
            /// </summary>
            [CacheDataType(typeof(bool), false)]
            MalmState = 32,
      			
            /// <summary>
            /// Start Fmotor
            /// </summary>
            StartFMotor = 33,
      
            /// <summary>
            /// Stop Fmotor
            /// </summary>
            StopFMotor = 34,
            
            /// <summary>
            /// Reset MALM
            /// </summary>
            MALMReset = 35,
      			
            /// <summary>
            /// Boot Loader Version
            /// </summary>
            [CacheDataType(typeof(int))]
            BootVersion = 44,

            /// <summary>
            /// Main Software Version
            /// </summary>
            [CacheDataType(typeof(int))]
            MainVersion = 45,

            /// <summary>
            /// Hardware Version
            /// </summary>
            [CacheDataType(typeof(int))]
            HardwareVersion = 46,

            /// <summary>
            /// Default LampLoc Type
            /// </summary>
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.NotRequired)]
            DefaultDevice = 65,
            #endregion

            #region Non-User Configurable Settings
            /// <summary>
            /// Current value of X
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            LastGoodPositionX = 128,

            /// <summary>
            /// Current vale of Y
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            LastGoodPositionY = 129,

            /// <summary>
            /// Current value of Z
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            LastGoodPositionZ = 130,


            /// <summary>
            /// LampLoc sensor state information
            /// </summary>
            [CacheDataType(typeof(byte), (byte)0)]
            SensorFlags = 131,

            /// <summary>
            /// Board temperature of the lamploc
            /// </summary>
            [CacheDataType(typeof(int), 0)]
            BoardTemperature = 132,

            /// <summary>
            /// Specifies whether the CRC on the device should be performed after each change
            /// </summary>
            [CacheDataType(typeof(bool), false)]
            CRCCheck = 133,

            /// <summary>
            /// Serial Number
            /// </summary>
            [CacheDataType(typeof(string), "")]
            SerialNumber = 134,

            /// <summary>
            /// Power state
            /// </summary>
            [CacheDataType(typeof(byte), (byte)0)]
            PowerState = 135,
      			
            /// <summary>
            ///get set douser Steps
            /// </summary>
            [CacheDataType(typeof(int), 60)]
            DouserSteps = 136,

            /// <summary>
            /// Get or set Zoom torque current
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int), 250)]
            ZoomTRQC = 137,

            /// <summary>
            /// Get or set Zoom torque duration
            /// </summary>
            [CacheDataType(typeof(int), 250)]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ZoomTRQD = 138,

            /// <summary>
            /// Get or set Zoom state of control
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ZoomSTAT = 139,

            /// <summary>
            /// Get or set Focus torque current
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int), 0)]
            FocusTRQC = 140,

            /// <summary>
            /// Get or set Focus torque duration
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int), 0)]
            FocusTRQD = 141,

            /// <summary>
            /// Get or set Focus state of control
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            FocusSTAT = 142,

            /// <summary>
            /// Get or set X's torque current
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int), 0)]
            PositionXTRQC = 143,

            /// <summary>
            /// Get or set X's torque duration
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int), 0)]
            PositionXTRQD = 144,

            /// <summary>
            /// Get or set position X's state of control
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int), 0)]
            PositionXSTAT = 145,

            /// <summary>
            /// Get or set Y's torque current
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int), 0)]
            PositionYTRQC = 146,

            /// <summary>
            /// Get or set Y's torque duration
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(int), 0)]
            PositionYTRQD = 147,

            /// <summary>
            /// Get or set position Y's state of control
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            PositionYSTAT = 148,

            /// <summary>
            /// Contains information about the LampLoc's serial communications
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            ZenrolioSerialMessage = 149
            #endregion
        }

        /// <summary>
        /// The object class this class handles
        /// </summary>
        private static byte s_ObjectKey = 23;

        /// <summary>
        /// Default value for douser steps.
        /// </summary>
        public const int DEFAULT_DOUSER_STEPS = 60;

        /// <summary>
        /// Minimum value for douser steps.
        /// </summary>
        public const int MIN_DOUSER_STEPS = 30;

        /// <summary>
        /// Maximum value for douser steps.
        /// </summary>
        public const int MAX_DOUSER_STEPS = 200;

        /// <summary>
        /// Valid range indexes for the malm lens motor steps for the in position.
        /// In-Steps between -1440 - 0
        /// </summary>
        public const int MALM_LENS_IN_MIN = -1440;
        /// <summary>
        /// This is the upper bound of the in range, so valid in-steps run from -1440 to 0
        /// inclusive. The cached default of -1000 for PositionMalmIn lies inside it.
        /// </summary>
        public const int MALM_LENS_IN_MAX = 0;
      
        /// <summary>
        /// Valid range indexes for the malm lens motor steps for the out position.
        /// Out Steps between 0 - 12700
        /// </summary>
        public const int MALM_LENS_OUT_MIN = 0;
        /// <summary>
        /// This is the upper bound of the out range, so valid out-steps run from 0 to 12700
        /// inclusive. The cached default of 12000 for PositionMalmOut lies inside it.
        /// </summary>
        public const int MALM_LENS_OUT_MAX = 12700;

        /// <summary>
        /// Gets the object class type ID
        /// </summary>
        public static byte ObjectKey
        {
            get
            {
                return s_ObjectKey;
            }
        }


        /// <summary>
        /// Constructor for this encoder
        /// </summary>
        public LampLocEncoder()
        {
            // Every message built by this encoder is tagged with object class 23, which tells the
            // receiver which attribute table the keys belong to.
            base.ObjectKey = s_ObjectKey;
        }

        /// <summary>
        /// Gets the Attributes in this class encoder
        /// </summary>
        /// <returns>List of attributes</returns>
        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> enumList = new List<Type>();
            // Both enums are returned so a caller can resolve this class's own attribute keys as
            // well as the keys shared through BaseEncoder.GlobalAttributeName.
            enumList.Add(typeof(AttributeName));
            enumList.Add(typeof(BaseEncoder.GlobalAttributeName));
            return enumList;
        }


        #region Put Calls

        /// <summary>
        /// Sends a message to set the Intensity.
        /// </summary>
        /// <param name="intensity">The Intensity value.</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetIntensity(int intensity)
        {
            bool bRet = false;

            // Unlike the douser methods, this writes the value and sets Command without calling
            // CommandCheck first.
            bRet = this.SetInt32(AttributeName.LampIntensity, intensity);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Sends a message to set the calibrated Intensity.
        /// </summary>
        /// <param name="intensity">The Intensity value.</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetCalibratedIntensity(float intensity)
        {
            bool bRet = false;
            // The calibrated intensity is encoded as a float, matching the float cache type of
            // CalibratedLampIntensity.
            bRet = this.SetFloat(AttributeName.CalibratedLampIntensity, intensity);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Sends a message to Open the douser
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetDouserOpen()
        {
            bool bRet = false;

            // The attribute is written only when CommandCheck(Set) returns true. Otherwise the
            // method returns false and adds nothing to the message.
            if (this.CommandCheck(KlvMessageCommandId.Set) == true)
            {
                // On the douser attribute, 0x00 means open and 0x01 means closed, so SetDouserOpen
                // and SetDouserClosed differ only in this byte.
                bRet = this.SetByte((byte)AttributeName.Douser, 0x00);
                this.Command = KlvMessageCommandId.Set;
            }

            return bRet;
        }

        /// <summary>
        /// Sends a message to close the douser
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetDouserClosed()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Set) == true)
            {
                bRet = this.SetByte((byte)AttributeName.Douser, 0x01);
                this.Command = KlvMessageCommandId.Set;
            }

            return bRet;
        }

        /// <summary>
        /// Sends a message to Set Douser's position X
        /// </summary>
        /// <param name="positionX">Position X to set</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetPositionX(int positionX)
        {
            return SetPosition(AttributeName.PositionX, positionX);
        }

        /// <summary>
        /// Sends a message to set the douser's position Y
        /// </summary>
        /// <param name="positionY">Position Y to set</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetPositionY(int positionY)
        {
            return SetPosition(AttributeName.PositionY, positionY);
        }

        /// <summary>
        /// Sends a message to set the douser's position Z
        /// </summary>
        /// <param name="positionZ">Position Z to set</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetPositionZ(int positionZ)
        {
            return SetPosition(AttributeName.PositionZ, positionZ);
        }

        /// <summary>
        /// Sends a message to set the PositionMalmIn
        /// </summary>
        /// <param name="positionMalmIn">PositionMalmIn to move into the MALM</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool PositionMalmIn(int positionMalmIn)
        {
            // This builds the same message as SetPositionMalmIn: attribute PositionMalmIn encoded
            // as Int32.
            return SetPosition(AttributeName.PositionMalmIn, positionMalmIn);
        }

        /// <summary>
        /// Sends a message to set the PositionMalmOut
        /// </summary>
        /// <param name="positionMalmOut">PositionMalmOut to move out of the MALM</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool PositionMalmOut(int positionMalmOut)
        {
            // This builds the same message as SetPositionMalmOut.
            return SetPosition(AttributeName.PositionMalmOut, positionMalmOut);
        }

        /// <summary>
        /// Sends a message to set the Douser's position F
        /// </summary>
        /// <param name="positionF">Position F to set</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetPositionF(int positionF)
        {
            return SetPosition(AttributeName.PositionF, positionF);
        }

        /// <summary>
        /// Sends a message to set the douser's relative position X
        /// </summary>
        /// <param name="positionX">Relative Position X to set</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetPositionXRelative(int positionX)
        {
            return SetPosition(AttributeName.PositionXRelative, positionX);
        }

        /// <summary>
        /// Sends a message to set the douser's relative position Y
        /// </summary>
        /// <param name="positionY">Relative Position Y to set</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetPositionYRelative(int positionY)
        {
            return SetPosition(AttributeName.PositionYRelative, positionY);
        }

        /// <summary>
        /// Sends a message to set the douser's Relative position Z
        /// </summary>
        /// <param name="positionZ">Relative Position Z to set</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetPositionZRelative(int positionZ)
        {
            return SetPosition(AttributeName.PositionZRelative, positionZ);
        }

        /// <summary>
        /// Sends a message to set the Douser's relative position F
        /// </summary>
        /// <param name="positionF">Relative Position F to set</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetPositionFRelative(int positionF)
        {
            return SetPosition(AttributeName.PositionFRelative, positionF);
        }

        /// <summary>
        /// Sends a message to set the MALMIN position
        /// </summary>
        /// <param name="malmPos">The MALMIN position</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetPositionMalmIn(int malmPos)
        {
            return SetPosition(AttributeName.PositionMalmIn, malmPos);
        }

        /// <summary>
        /// Sends a message to set the MALMOUT position
        /// </summary>
        /// <param name="malmPos">The MALMOUT position</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetPositionMalmOut(int malmPos)
        {
            return SetPosition(AttributeName.PositionMalmOut, malmPos);
        }

        /// <summary>
        /// Sends a message to Set the Douser's offset position
        /// </summary>
        /// <param name="attribute">Attribute to set</param>
        /// <param name="offset">Offset value to set</param>
        /// <returns>
        /// True if successful
        /// </returns>
        private bool SetPosition(AttributeName attribute, int offset)
        {
            bool bRet = false;
            // Every absolute, relative and MALM position goes through here as an Int32 Set. For
            // example, SetPositionXRelative(-50) writes -50 on PositionXRelative. This method
            // performs no CommandCheck.
            bRet = this.SetInt32((int)attribute, offset);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }
        
        /// <summary>
        /// Sends a message to Set the Auto Calibration
        /// </summary>
        /// <param name="start">Start or stop calibration</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool SetDoAuto(bool start)
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Set) == true)
            {
                // true starts auto calibration and false stops it.
                bRet = this.SetBool((int)AttributeName.DoAuto, start);
                this.Command = KlvMessageCommandId.Set;
            }

            return bRet;
        }

        /// <summary>
        /// Sends a message to Set the Douser's Full Screeen white test pattern
        /// </summary>
        /// <param name="start">Show or hide the test pattern</param>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool DisplayFullScreenWhiteTestPattern(bool start)
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Set) == true)
            {
                // true shows the full-screen white pattern and false hides it.
                bRet = this.SetBool((int)AttributeName.DisplayFullScreenWhiteTestPattern, start);
                this.Command = KlvMessageCommandId.Set;
            }

            return bRet;
        }

        /// <summary>
        /// Sets the Startposition X motor moving
        /// </summary>
        /// <returns>True if successful</returns>
        public bool SetPositionXStartMovingPositive()
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            // The start attribute carries the direction: 1 moves the X motor positive and 0 moves
            // it negative. Both start methods use the same key, StartXMotor.
            bool bRet = this.SetByte((uint)AttributeName.StartXMotor, 1);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Sets the Startposition X motor moving
        /// </summary>
        /// <returns>True if successful</returns>
        public bool SetPositionXStartMovingNegative()
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            bool bRet = this.SetByte((uint)AttributeName.StartXMotor, 0);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Stops the motor from moving
        /// </summary>
        /// <returns>True if successful</returns>
        public bool SetPositionXStopMoving()
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            // Stopping sends true on a separate stop key. The value selects nothing, because there
            // is no stop-false case here.
            bool bRet = this.SetBool((uint)AttributeName.StopXMotor, true);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Specifies the Torque for the positon X calibration motor
        /// </summary>
        /// <param name="trq">The torque for the positon X calibration motor</param>
        /// <returns>True if successful</returns>
        public bool SetPositionXCalibrationTorque(byte trq)
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            // The calibration torque is written as a single byte, while the drive torque below is
            // written as Int32.
            bool bRet = this.SetByte((byte)AttributeName.PositionXTRQC, trq);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Specifies the Torque for the positon X calibration motor
        /// </summary>
        /// <param name="trq">The torque for the positon X calibration motor</param>
        /// <returns>True if successful</returns>
        public bool SetPositionXDriveTorque(byte trq)
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            // The drive torque is widened from byte to Int32, so any input from 0 to 255 goes out
            // as a 32-bit value.
            bool bRet = this.SetInt32((uint)AttributeName.PositionXTRQD, (Int32)trq);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Sets the Startposition Y motor moving
        /// </summary>
        /// <returns>True if successful</returns>
        public bool SetPositionYStartMovingPositive()
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            // As for X, 1 starts the Y motor positive and 0 starts it negative, on the one key
            // StartYMotor.
            bool bRet = this.SetByte((uint)AttributeName.StartYMotor, 1);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Sets the Startposition Y motor moving negative
        /// </summary>
        /// <returns>True if successful</returns>
        public bool SetPositionYStartMovingNegative()
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            bool bRet = this.SetByte((uint)AttributeName.StartYMotor, 0);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Stops the Y Motor from moving
        /// </summary>
        /// <returns>True if successful</returns>
        public bool SetPositionYStopMoving()
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            bool bRet = this.SetBool((uint)AttributeName.StopYMotor, true);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Specifies the Torque for the positon Y calibration motor
        /// </summary>
        /// <param name="trq">The torque for the positon Y calibration motor</param>
        /// <returns>True if successful</returns>
        public bool SetPositionYCalibrationTorque(byte trq)
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            bool bRet = this.SetByte((byte)AttributeName.PositionYTRQC, trq);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Specifies the Torque for the positon Y calibration motor
        /// </summary>
        /// <param name="trq">The torque for the positon Y calibration motor</param>
        /// <returns>True if successful</returns>
        public bool SetPositionYDriveTorque(byte trq)
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            bool bRet = this.SetInt32((uint)AttributeName.PositionYTRQD, (Int32)trq);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Sets the Startposition Z motor moving
        /// </summary>
        /// <returns>True if successful</returns>
        public bool SetPositionZStartMovingPositive()
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            // 1 starts the Z motor positive and 0 starts it negative, on StartZMotor.
            bool bRet = this.SetByte((uint)AttributeName.StartZMotor, 1);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Sets the Startposition Z motor moving negative
        /// </summary>
        /// <returns>True if successful</returns>
        public bool SetPositionZStartMovingNegative()
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            bool bRet = this.SetByte((uint)AttributeName.StartZMotor, 0);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Stops the Z Motor from moving
        /// </summary>
        /// <returns>True if successful</returns>
        public bool SetPositionZStopMoving()
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            bool bRet = this.SetBool((uint)AttributeName.StopZMotor, true);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Specifies the Torque for the positon Z calibration motor
        /// </summary>
        /// <param name="trq">The torque for the positon Z calibration motor</param>
        /// <returns>True if successful</returns>
        public bool SetPositionZCalibrationTorque(byte trq)
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            // The Z calibration torque is written to the ZoomTRQC attribute, widened to Int32, so
            // the input range 0..255 is kept.
            bool bRet = this.SetInt32((int)AttributeName.ZoomTRQC, (Int32)trq);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Specifies the Torque for the positon Z calibration motor
        /// </summary>
        /// <param name="trq">The torque for the positon Z calibration motor</param>
        /// <returns>True if successful</returns>
        public bool SetPositionZDriveTorque(byte trq)
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            // The Z drive torque goes to ZoomTRQD as Int32.
            bool bRet = this.SetInt32((int)AttributeName.ZoomTRQD, (Int32)trq);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Sets the Startposition F motor moving
        /// </summary>
        /// <returns>True if successful</returns>
        public bool SetPositionFStartMovingPositive()
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            // 1 starts the F motor positive and 0 starts it negative, on StartFMotor.
            bool bRet = this.SetByte((uint)AttributeName.StartFMotor, 1);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Sets the Startposition F motor moving negative
        /// </summary>
        /// <returns>True if successful</returns>
        public bool SetPositionFStartMovingNegative()
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            bool bRet = this.SetByte((uint)AttributeName.StartFMotor, 0);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Stops the F Motor from moving
        /// </summary>
        /// <returns>True if successful</returns>
        public bool SetPositionFStopMoving()
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            bool bRet = this.SetBool((uint)AttributeName.StopFMotor, true);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Specifies the Torque for the positon F calibration motor
        /// </summary>
        /// <param name="trq">The torque for the positon F calibration motor</param>
        /// <returns>True if successful</returns>
        public bool SetPositionFCalibrationTorque(byte trq)
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            // The F calibration torque is written to FocusTRQC as a single byte.
            bool bRet = this.SetByte((byte)AttributeName.FocusTRQC, trq);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Specifies the Torque for the positon F calibration motor
        /// </summary>
        /// <param name="trq">The torque for the positon F calibration motor</param>
        /// <returns>True if successful</returns>
        public bool SetPositionFDriveTorque(byte trq)
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            // The F drive torque goes to FocusTRQD as Int32.
            bool bRet = this.SetInt32((int)AttributeName.FocusTRQD, (Int32)trq);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Sets the MALM to move in or out
        /// </summary>
        /// <param name="inPath">True - to move in path, false - to move out of path</param>
        /// <returns>True if successful</returns>
        public bool MoveMalm(bool inPath)
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            // true asks the MALM to move into the path and false asks it to move out. This key is
            // the same one RequestMalmState reads.
            bool bRet = this.SetBool((uint)AttributeName.MalmState, inPath);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Resets the MALM system.
        /// </summary>
        /// <returns>True if successful</returns>
        public bool SendMALMReset()
        {
            this.CommandCheck(KlvMessageCommandId.Set);
            // The reset carries true as a trigger value. The key alone names the action.
            bool bRet = this.SetBool((uint)AttributeName.MALMReset, true);
            this.Command = KlvMessageCommandId.Set;
            return bRet;
        }

        /// <summary>
        /// Sends a message to request for Douser MALM state
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestMalmState()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                // For a Get, the value written is only a placeholder. The message differs from
                // other requests only in the attribute key and the encoded type, so the false here
                // carries no meaning.
                bRet = this.SetBool((uint)AttributeName.MalmState, false);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }

        /// <summary>
        /// Sends a message to request for MALM IN positions
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestMalmInPositions()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                // The MALM in-position is requested as Int32 with a 0 placeholder.
                bRet = this.SetInt32((int)AttributeName.PositionMalmIn, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }

        /// <summary>
        /// Sends a message to request for MALM OUT positions
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestMalmOutPositions()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                // The MALM out-position is requested as Int32 with a 0 placeholder.
                bRet = this.SetInt32((int)AttributeName.PositionMalmOut, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }

        /// <summary>
        /// Sends a message to request for Douser Open/close state
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestDouser()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                // The douser state is requested with a 0x00 placeholder, the same byte that opens
                // it in a Set. Only the command distinguishes the two.
                bRet = this.SetByte((byte)AttributeName.Douser, 0x00);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }

        /// <summary>
        /// Sends a message to request for MALM douser motor steps
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestDouserSteps()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                // The douser steps are requested as Int32, the same width SetDouserSteps writes.
                bRet = this.SetInt32((int)AttributeName.DouserSteps, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }
        
        /// <summary>
        /// Sends a message to request for Position X
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestPositionX()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                bRet = this.SetInt32((int)AttributeName.PositionX, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }
        
        /// <summary>
        /// Sends a message to request for Position Y
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestPositionY()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                bRet = this.SetInt32((int)AttributeName.PositionY, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }
        
        /// <summary>
        /// Sends a message to request for Position Z
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestPositionZ()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                bRet = this.SetInt32((int)AttributeName.PositionZ, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }

        /// <summary>
        /// Sends a message to request for Position F
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestPositionF()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                bRet = this.SetInt32((int)AttributeName.PositionF, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }
        
        /// <summary>
        /// Sends a message to request for Position X
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestPositionXRangeLower()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                bRet = this.SetInt32((int)AttributeName.PositionXRangeLower, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }
        
        /// <summary>
        /// Sends a message to request for Position Y
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestPositionYRangeLower()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                bRet = this.SetInt32((int)AttributeName.PositionYRangeLower, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }
        
        /// <summary>
        /// Sends a message to request for Position Z
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestPositionZRangeLower()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                bRet = this.SetInt32((int)AttributeName.PositionZRangeLower, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }
        
        /// <summary>
        /// Sends a message to request for Position F
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestPositionFRangeLower()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                bRet = this.SetInt32((int)AttributeName.PositionFRangeLower, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }
            
        /// <summary>
        /// Sends a message to request for Position X
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestPositionXRangeUpper()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                bRet = this.SetInt32((int)AttributeName.PositionXRangeUpper, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }
        
        /// <summary>
        /// Sends a message to request for Position Y
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestPositionYRangeUpper()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                bRet = this.SetInt32((int)AttributeName.PositionYRangeUpper, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }
        
        /// <summary>
        /// Sends a message to request for Position Z
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestPositionZRangeUpper()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                bRet = this.SetInt32((int)AttributeName.PositionZRangeUpper, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }
        
        /// <summary>
        /// Sends a message to request for Position F
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestPositionFRangeUpper()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                bRet = this.SetInt32((int)AttributeName.PositionFRangeUpper, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }

        /// <summary>
        /// Sends a message to request Calibration states
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestDoAuto()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                // The calibration state is requested with a false placeholder on the same DoAuto
                // key that starts and stops calibration.
                bRet = this.SetBool((int)AttributeName.DoAuto, false);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }

        /// <summary>
        /// Sends a message to request Calibration progress
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestProgress()
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Get) == true)
            {
                bRet = this.SetInt32((int)AttributeName.Progress, 0);
                this.Command = KlvMessageCommandId.Get;
            }
            return bRet;
        }

        /// <summary>
        /// Sends a message to get Lamp intensity
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestLampIntensity()
        {
            bool bRet = false;
            // The intensity is requested with a 0 placeholder and no CommandCheck.
            bRet = this.SetInt32(AttributeName.LampIntensity, 0);
            this.Command = KlvMessageCommandId.Get;
            return bRet;
        }

        /// <summary>
        /// Sends a message to get the calibrated Lamp intensity
        /// </summary>
        /// <returns>
        /// True if successful
        /// </returns>
        public bool RequestLampCalibratedIntensity()
        {
            bool bRet = false;
            // The calibrated intensity is requested with a 0f placeholder, which keeps the float
            // encoding.
            bRet = this.SetFloat(AttributeName.CalibratedLampIntensity, 0f);
            this.Command = KlvMessageCommandId.Get;
            return bRet;
        }

        /// <summary>
        /// Sets the douser steps value.
        /// </summary>
        /// <param name="douserSteps">The douser steps value.</param>
        /// <returns>Successful.</returns>
        public bool SetDouserSteps(short douserSteps)
        {
            bool bRet = false;

            if (this.CommandCheck(KlvMessageCommandId.Set) == true)
            {
                // The short is widened to Int32 and sent as given. The 30..200 limits declared
                // above are not applied in this method.
                bRet = this.SetInt32((int)AttributeName.DouserSteps, douserSteps);
                this.Command = KlvMessageCommandId.Set;
            }

            return bRet;
        }

        #endregion // PUT CALLS 

        #region Miscellaneous
        /// <summary>
        /// Creates version encoder
        /// </summary>
        /// <returns>Request version encoder TLV object</returns>
        public static LampLocEncoder CreateaVersionRequest()
        {
            // The request reads three versions but creates a fresh encoder, so nothing from
            // another message is mixed in.
            LampLocEncoder wlpLoc = new LampLocEncoder();

            wlpLoc.Command = KlvMessageCommandId.Get;
            // One Get message asks for all three versions. Each entry carries an empty string as a
            // placeholder.
            wlpLoc.SetString(AttributeName.BootVersion, string.Empty);
            wlpLoc.SetString(AttributeName.MainVersion, string.Empty);
            wlpLoc.SetString(AttributeName.HardwareVersion, string.Empty);

            return wlpLoc;
        }

        /// <summary>
        /// Creates version encoder.
        /// </summary>
        /// <param name="versionType">Firmware version type.</param>
        /// <param name="version">The version.</param>
        /// <returns>
        /// Update version encoder TLV object.
        /// </returns>
        public static LampLocEncoder CreateaVersionUpdate(AttributeName versionType, string version)
        {
            LampLocEncoder enc = new LampLocEncoder();
            // Update is used rather than Set. Any attribute may be passed as versionType, and the
            // string is written unchanged.
            enc.Command = KlvMessageCommandId.Update;
            enc.SetString(versionType, version);

            return enc;
        }

        /// <summary>
        /// Creates serial number encoder.
        /// </summary>
        /// <param name="serialType">The serial number attribute.</param>
        /// <param name="serial">The serial number value.</param>
        /// <returns>
        /// Update Serial Number encoder TLV object.
        /// </returns>
        public static LampLocEncoder CreateaSerialUpdate(AttributeName serialType, string serial)
        {
            LampLocEncoder enc = new LampLocEncoder();
            // The serial number is written as a string under whichever attribute the caller
            // passes.
            enc.Command = KlvMessageCommandId.Update;
            enc.SetString(serialType, serial);

            return enc;
        }

        /// <summary>
        /// Creates serial number encoder.
        /// </summary>
        /// <returns>Request serial number encoder TLV object</returns>
        public static LampLocEncoder CreateaSerialRequest()
        {
            LampLocEncoder enc = new LampLocEncoder();

            enc.Command = KlvMessageCommandId.Get;
            // The serial number is requested with an empty-string placeholder.
            enc.SetString(AttributeName.SerialNumber, string.Empty);

            return enc;
        }

        /// <summary>
        /// Creates Temperature encoder
        /// </summary>
        /// <param name="value">Board temperature in terms of degree centigrade</param>
        /// <returns>Update Temperature encoder TLV object</returns>
        public static LampLocEncoder CreateTemperatureUpdate(int value)
        {
            LampLocEncoder enc = new LampLocEncoder();

            enc.Command = KlvMessageCommandId.Update;
            // The value is the board temperature in degrees centigrade, sent as Int32 in an
            // Update.
            enc.SetInt32(AttributeName.BoardTemperature, value);

            return enc;
        }

        /// <summary>
        /// Creates Temperature encoder
        /// </summary>
        /// <returns>Request Temperature encoder TLV object</returns>
        public static LampLocEncoder CreateTemperatureRequest()
        {
            LampLocEncoder enc = new LampLocEncoder();

            enc.Command = KlvMessageCommandId.Get;
            enc.SetInt32(AttributeName.BoardTemperature, 0);

            return enc;
        }

        /// <summary>
        /// Creates sensor state encoder
        /// </summary>
        /// <param name="value">bitmap representing the present health state of the lamploc.</param>
        /// <returns>Update sensor state encoder TLV object</returns>
        public static LampLocEncoder CreateSensorStateUpdate(byte value)
        {
            LampLocEncoder enc = new LampLocEncoder();

            enc.Command = KlvMessageCommandId.Update;
            // The byte is a bitmap of sensor health, passed through unchanged.
            enc.SetByte(AttributeName.SensorFlags, value);

            return enc;
        }

        /// <summary>
        /// Creates sensor state encoder
        /// </summary>
        ///<returns>Request sensor encoder TLV object</returns>
        public static LampLocEncoder CreateSensorStateRequest()
        {
            LampLocEncoder enc = new LampLocEncoder();

            enc.Command = KlvMessageCommandId.Get;
            enc.SetByte(AttributeName.SensorFlags, 0);

            return enc;
        }

        /// <summary>
        /// Create an encoder to fetch the LampLoc health
        /// </summary>
        /// <returns>Request Health encoder TLV object</returns>
        public static LampLocEncoder CreateHealthRequest()
        {
            LampLocEncoder enc = new LampLocEncoder();

            enc.Command = KlvMessageCommandId.Get;
            // The health request bundles three attributes into one Get message: CRCCheck,
            // SensorFlags and PowerState, each with a zero or false placeholder.
            enc.SetBool(AttributeName.CRCCheck, false);
            enc.SetByte(AttributeName.SensorFlags, 0);
            enc.SetByte(AttributeName.PowerState, 0);

            return enc;
        }

        /// <summary>
        /// Creates CRC encoder
        /// </summary>
        /// <param name="value">CRC check</param>
        /// <returns>Update CRC encoder TLV object</returns>
        public static LampLocEncoder CreateCRCCheckUpdate(bool value)
        {
            LampLocEncoder enc = new LampLocEncoder();

            enc.Command = KlvMessageCommandId.Update;
            // true and false are sent as given in an Update on CRCCheck.
            enc.SetBool(AttributeName.CRCCheck, value);

            return enc;
        }

        /// <summary>
        /// Creates power state encoder
        /// </summary>
        /// <param name="value">Power State</param>
        /// <returns>Update power state encoder TLV object for LampLoc</returns>
        public static LampLocEncoder CreatePowerStateUpdate(EnvironmentalEncoder.EVBIMCBPowerMode value)
        {
            LampLocEncoder enc = new LampLocEncoder();

            enc.Command = KlvMessageCommandId.Update;
            // The enum's underlying value is sent as a single byte. Convert.ToByte throws
            // OverflowException for any power mode outside 0..255, and then no attribute is
            // written.
            enc.SetByte(AttributeName.PowerState, Convert.ToByte(value, CultureInfo.CurrentCulture));

            return enc;
        }

        /// <summary>
        /// Creates encoder
        /// </summary>
        /// <returns>Request Defaults encoder TLV object</returns>
        public static LampLocEncoder CreateResetToFactorySettingsRequest()
        {
            LampLocEncoder enc = new LampLocEncoder();

            // The factory-reset request is a Set of DefaultDevice to true.
            enc.SetBool(AttributeName.DefaultDevice, true);

            enc.Command = KlvMessageCommandId.Set;

            return enc;
        }
        #endregion // Miscellaneous
    }
}
