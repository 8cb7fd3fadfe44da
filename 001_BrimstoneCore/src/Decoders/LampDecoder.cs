#region Imports
using System;
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;
#endregion

namespace BrimstoneCore.Decoders
{
    /// <summary>
    /// Decodes a Lamp control object
    /// </summary>
    public class LampDecoder : BaseConfigDecoder
    {
        /// <summary>
        /// 
        /// Identifies the object as a lamp source
        /// 
        /// </summary>
        /// <returns>Object key</returns>
        protected override byte GetObjectKey()
        {
            return LampEncoder.ObjectKey;
        }

        /// <summary>
        /// 
        /// Constructs a LampDecoder object that parses the following message:
        /// 
        /// msg
        /// {
        ///     lamp
        ///     {
        ///         file_info
        ///         {
        ///             file_version
        ///             file_description
        ///             file_author
        ///         }
        ///         LampOn                              std.bool
        ///         BallastWattage                      std.int16   174
        ///         LampAmps                            std.int32   13

        ///         LampHours                           std.int32   100


        ///         BallastHardwareVersion              std.int32   0x3
        ///         BallastSoftwareVersion              std.int32   0x17 - major version 1, minor version 23
        ///         BallastModel                        std.int32   0x0
        ///         BallastNumber                       std.int32   0x1234
        ///         BallastVoltage                      std.float   0.0

        ///         LampVoltage                         std.float   385.0


        ///         MaxLightIntensityFootlamberts       std.float   0.0
        ///         MinLightIntensityFootlamberts       std.float   0.0
        ///         MaxLightIntensity                   std.int32   0
        ///         MinLightIntensity                   std.int32   0
        ///         LampLightSourceIntensity            std.int32   1234
        ///         BallastStatus                       std.int32   1
        ///         BallastDimmingLevel                 std.int32   100
        ///         BallastLedVoltage                   std.int32   24
        ///         LampEnabled                         std.bool
        ///         RemoteLampOn                        std.int32
        ///         BallastStartupTime                  std.int32
        ///         IntensityUnits                      std.int8
        ///         FmaxRollOffType                     std.int32
        ///         CalibrationFootlamberts             std.int32
        ///         FlashingAlarm                       4 DFW_SGI_CONFIG_HEADER
        ///         MaxCoolingTime                      4 DFW_SGI_CONFIG_HEADER
        ///         IgnitionLampamps                    4 DFW_SGI_CONFIG_HEADER
        ///     }
        /// }
        /// 
        /// </summary>
        /// <param name="message"></param>
        public LampDecoder(KlvMessage message) : base(message)
        {
        }

        /// <summary>
        /// Gets if the projector lamp is on or off
        /// </summary>
        public bool LampOn
        {
            get
            {
                bool bState = true;
                // The value is read from the LampState key, not from LampOn. Any nonzero value
                // counts as on.
                if (this.Message.GetInt32((int)LampEncoder.AttributeName.LampState) == 0)
                    bState = false;
                
                return bState;
            }
        }

        /// <summary>
        /// Gets the setting for the ballast wattage
        /// </summary>
        public int BallastWattage
        {
            get { return this.Message.GetInt32((int)LampEncoder.AttributeName.BallastWattage); }
        }

        /// <summary>
        /// Gets the current setting of the ballast
        /// </summary>
        public int BallastCurrent
        {
            get { return this.Message.GetInt32((int)LampEncoder.AttributeName.BallastCurrent); }
        }

        /// <summary>
        /// Gets the current voltage setting of the ballast
        /// </summary>
        public float BallastVoltage
        {
            get { return this.Message.GetFloat(LampEncoder.AttributeName.BallastVoltage); }
        }

        /// <summary>
        /// Gets the serial n umber of the ballast
        /// </summary>
        public int BallastNumber
        {
            get { return this.Message.GetInt32(LampEncoder.AttributeName.BallastNumber); }
        }

        /// <summary>
        /// Gets the ID of the ballast model
        /// </summary>
        public int BallastModel
        {
            get { return this.Message.GetInt32(LampEncoder.AttributeName.BallastModel); }
            
        }

        /// <summary>
        /// Gets the current ballast software version
        /// </summary>
        public int BallastSoftwareVersion
        {
            get { return this.Message.GetInt32(LampEncoder.AttributeName.BallastSoftwareVersion); }
        }

        /// <summary>
        /// Gets the current ballast hardware version
        /// </summary>
        public int BallastHardwareVersion
        {
            get { return this.Message.GetInt32((int)LampEncoder.AttributeName.BallastHardwareVersion); }
        }

        /// <summary>
        /// Gets the Maximum Footlamberts setting for the ballast
        /// </summary>
        public float MaxFootlamberts
        {
            get { return this.Message.GetFloat((int)LampEncoder.AttributeName.MaxFootLamberts); }
        }

        /// <summary>
        /// Gets the Minimum Footlamberts setting for the ballast
        /// </summary>
        public float MinFootlamberts
        {
            get { return this.Message.GetFloat((int)LampEncoder.AttributeName.MinFootLamberts); }
        }

        /// <summary>
        /// Gets the maximum light intensity for this ballast
        /// </summary>
        public int MaxLightIntensity
        {
            get { return this.Message.GetInt32((int)LampEncoder.AttributeName.MaxSensorRaw); }
        }

        /// <summary>
        /// Gets the minimum light intensity for this ballast
        /// </summary>
        public int MinLightIntensity
        {
            get { return this.Message.GetInt32((int)LampEncoder.AttributeName.MinSensorRaw); }
        }

        /// <summary>
        /// Gets the type of intensity measurement used
        /// </summary>
        public int IntensityUnits 
        {
            // This is stored as a single byte and widened to int, so it always falls between 0 and
            // 255.
            get { return this.Message.GetByte(LampEncoder.AttributeName.IntensityUnits); }
        }

        /// <summary>
        /// Gets the cool down time
        /// </summary>
        public int CoolDownTime
        {
            get { return this.Message.GetInt32((int)LampEncoder.AttributeName.CoolDownTime); }
        }

        /// <summary>
        /// Gets the total cool down time
        /// </summary>
        public int CoolDownTotal
        {
            get { return this.Message.GetInt32((int)LampEncoder.AttributeName.CoolDownTotal); }
        }

        /// <summary>
        /// Gets the File information for the lamp file
        /// </summary>
        public BaseConfigEncoder.BaseFileDefinition LampFileInfo
        {
            get
            {
                KlvMessage msg = this.Message.GetMessage((int)LampEncoder.BaseAttributeName.FileData);
                // A new LampEncoder is built on every read just to get its file factory.
                return this.CreateEncoder().FileFactory.CreateFileDefinition(msg);
            }
        }

        /// <summary>
        /// Creates a LampEncoder parser object
        /// </summary>
        /// <returns>Return specific LampEncoder</returns>
        public override BaseConfigEncoder CreateEncoder()
        {
            // Each call returns a fresh encoder and does not share state with this decoder.
            return new LampEncoder();
        }
    }
}
