/*
 * Holds one lamp's history record as a BaseConfigEncoder file definition and converts it to and
 * from a KlvMessage keyed by LampHistoryEncoder.AttributeName. The parameterless and file-name
 * constructors start from SetDefaults, while the message constructor relies entirely on
 * FromMessage. FromMessage is gated on the DataVersion key: a missing key marks the object
 * unusable and returns false, version 0 decodes every field and defers to the base result, and any
 * other version returns false without touching fields. ToMessage starts from the base message and
 * adds every property, DataVersion included. LampOnHours, LampExpiredStatus and
 * LampExceedsHalfLife are computed on each read from the stored seconds and life limit.
 */
using System;
using System.Text;
using Common;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Messaging;
using System.Diagnostics.CodeAnalysis;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// The client UI or software must, at the very least, review and pass
    /// back down the values for:  Type and Serial.
    /// </summary>
    public class LampHistoryFile : BaseConfigEncoder.BaseFileDefinition
    {

        /// <summary>
        /// A new record starts from the SetDefaults figures, not from zeros.
        /// </summary>
        public LampHistoryFile()
            : base()
        {
            SetDefaults();
        }

        /// <summary>
        /// Same defaults; the base keeps the name, read-only flag and modification time.
        /// </summary>
        public LampHistoryFile(String inFileName, Boolean readOnly, DateTime timeLastModified)
            : base(inFileName, readOnly, timeLastModified)
        {
            SetDefaults();
        }

        /// <summary>
        /// FromMessage is virtual and runs before any derived constructor body. No SetDefaults is
        /// called here, so fields that FromMessage does not assign keep the C# defaults of 0, null
        /// and false.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public LampHistoryFile(KlvMessage message)
            : base()
        {
            FromMessage(message);
        }

        #region UI additions
        /// <summary>
        /// Limits are set to typical figures, counters are zeroed and text fields are set to "na".
        /// DataVersion 0 means ToMessage output decodes through FromMessage's version-0 branch.
        /// </summary>
        private void SetDefaults()
        {
            this.CurrentMinimum = 80;
            this.CurrentMaximum = 128;
            this.PowerMinimum = 1000;
            this.PowerNominalMin = 1000;
            this.PowerNominalMax = 3000;
            this.PowerMaximum = 3333;
            this.LampPowerUpperRange = 110;
            this.LampPowerLowerRange = 33;
            this.LifeLimitHours = 2000;

            this.LampOnSeconds = 0;
            this.TotalStrikes = 0;
            this.TotalFailedStrikes = 0;
            this.TotalFailedRestrikes = 0;
            this.TotalUnexpectedOffs = 0;
            this.Range2220 = 3;
            this.Range2230 = 0;
            this.LampSerial = "na";
            this.LampModel = "na";
            this.InstallReason = "na";
            this.DataVersion = 0;
            // Matches the true that FromMessage assumes when the MaxLightOutput key is absent.
            this.MaxLightOutput = true;
        }//void SetDefaults()
        #endregion UI additions



        /// <summary>
        /// Convert a KLV bundled message to a fileDefinition
        /// </summary>
        /// <param name="message">KlvMessage to create fileDefinition content from.</param>
        public override Boolean FromMessage(KlvMessage message)
        {
            // Starts false so any branch that skips base.FromMessage reports failure.
            Boolean validMessage = false;
            Int32 iValue = 0;
            Int64 lValue = 0;
            // -1 stands for "no DataVersion key". The value read only selects a branch and is
            // never stored in DataVersion, which therefore stays 0 on an object built from a
            // message.
            int iVersion = -1;
            bool b = true;

            if (message.KeyExists((int)LampHistoryEncoder.AttributeName.DataVersion))
            {
                iVersion = (int)message.GetInt32((int)LampHistoryEncoder.AttributeName.DataVersion);
            }

            // Missing version: nothing is decoded, base fields included. FileName becomes fixed
            // warning text with the current local time appended, and InstallReason becomes a
            // data-error note, so the object reads as unusable even if the false result is
            // ignored. LampSerial and LampModel stay null when reached from the message
            // constructor.
            if (-1 == iVersion) // defaulting to -1 to help avoid any issues
            {
                DateTime nt = DateTime.Now;
                this.FileName = "Unknown, do no use" + nt.ToString();
                this.InstallReason = "Data error: Unknown, do no use.";
                validMessage = false;  // return false on error to be sure consumer does not use
            } // if
            else if (0 == iVersion)
            {
                lValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.LampOnSeconds))
                {
                    // The only 64-bit field, read with GetInt64 to pair with SetInt64 in
                    // ToMessage.
                    lValue = message.GetInt64((int)LampHistoryEncoder.AttributeName.LampOnSeconds);
                }
                LampOnSeconds = lValue;

                iValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.LampPowerLowerRange))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.LampPowerLowerRange);
                }
                LampPowerLowerRange = iValue;

                iValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.LampPowerUpperRange))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.LampPowerUpperRange);
                }
                LampPowerUpperRange = iValue;

                String StrTemp = "";
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.LampSerial))
                {
                    StrTemp = message.GetString((int)LampHistoryEncoder.AttributeName.LampSerial);
                }
                LampSerial = StrTemp;

                StrTemp = "";
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.LampModel))
                {
                    StrTemp = message.GetString((int)LampHistoryEncoder.AttributeName.LampModel);
                }
                LampModel = StrTemp;

                iValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.LifeLimitHours))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.LifeLimitHours);
                }
                LifeLimitHours = iValue;

                iValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.CurrentMaximum))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.CurrentMaximum);
                }
                CurrentMaximum = iValue;

                iValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.CurrentMinimum))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.CurrentMinimum);
                }
                CurrentMinimum = iValue;

                iValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.PowerMaximum))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.PowerMaximum);
                }
                PowerMaximum = iValue;

                iValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.PowerMinimum))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.PowerMinimum);
                }
                PowerMinimum = iValue;

                iValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.PowerNominalMin))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.PowerNominalMin);
                }
                PowerNominalMin = iValue;

                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.PowerNominalMax))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.PowerNominalMax);
                }
                PowerNominalMax = iValue;

                iValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.TotalFailedRestrikes))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.TotalFailedRestrikes);
                }
                TotalFailedRestrikes = iValue;

                iValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.TotalFailedStrikes))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.TotalFailedStrikes);
                }
                TotalFailedStrikes = iValue;

                iValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.TotalStrikes))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.TotalStrikes);
                }
                TotalStrikes = iValue;

                iValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.TotalUnexpectedOffs))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.TotalUnexpectedOffs);
                }
                TotalUnexpectedOffs = iValue;

                iValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.Range2220))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.Range2220);
                }
                Range2220 = iValue;

                iValue = 0;
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.Range2230))
                {
                    iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.Range2230);
                }
                Range2230 = iValue;

                iValue = 0;
                String temp = "";
                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.InstallReason))
                {
                    temp = message.GetString((int)LampHistoryEncoder.AttributeName.InstallReason);
                }
                InstallReason = temp;

                if (message.KeyExists((int)LampHistoryEncoder.AttributeName.MaxLightOutput))
                {
                    // b keeps its initial true when the key is absent, so such messages decode
                    // with MaxLightOutput on.
                    b = message.GetBool((int)LampHistoryEncoder.AttributeName.MaxLightOutput);
                }
                MaxLightOutput = b;

                // Lamp fields are already assigned when the base decodes, so the object holds the
                // lamp values even if this returns false. The method's result is solely the base
                // result.
                validMessage = base.FromMessage(message);
            } // else if

            return validMessage;
        } //bool FromMessage(KlvMessage message)

        /// <summary>
        /// <See cref="FromMessage"/>
        /// </summary>
        /// <see cref="FromMessage"/>
        public override KlvMessage ToMessage()
        {
            // Starting from the base message lets base fields travel with the lamp fields. Because
            // DataVersion is written too, a round trip lands in FromMessage's version-0 branch
            // only while DataVersion is 0.
            KlvMessage message = base.ToMessage();
            message.SetInt32((int)LampHistoryEncoder.AttributeName.CurrentMinimum, this.CurrentMinimum);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.CurrentMaximum, this.CurrentMaximum);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.CurrentMinimum, this.CurrentMinimum);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.CurrentMaximum, this.CurrentMaximum);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.PowerMinimum, this.PowerMinimum);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.PowerNominalMin, this.PowerNominalMin);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.PowerNominalMax, this.PowerNominalMax);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.PowerMaximum, this.PowerMaximum);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.LampPowerUpperRange, this.LampPowerUpperRange);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.LampPowerLowerRange, this.LampPowerLowerRange);
            // Written as Int64 to match the GetInt64 read in FromMessage.
            message.SetInt64((int)LampHistoryEncoder.AttributeName.LampOnSeconds, this.LampOnSeconds);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.TotalStrikes, this.TotalStrikes);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.TotalFailedStrikes, this.TotalFailedStrikes);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.TotalFailedRestrikes, this.TotalFailedRestrikes);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.TotalUnexpectedOffs, this.TotalUnexpectedOffs);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.TotalFailedStrikes, this.TotalFailedStrikes);
            message.SetString((int)LampHistoryEncoder.AttributeName.LampSerial, this.LampSerial);
            message.SetString((int)LampHistoryEncoder.AttributeName.LampModel, this.LampModel);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.TotalFailedStrikes, this.TotalFailedStrikes);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.Range2220, this.Range2220);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.Range2230, this.Range2230);
            message.SetString((int)LampHistoryEncoder.AttributeName.InstallReason, this.InstallReason);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.LifeLimitHours, this.LifeLimitHours);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.DataVersion, this.DataVersion);
            message.SetBool((int)LampHistoryEncoder.AttributeName.MaxLightOutput, this.MaxLightOutput);

            return (message);
        } // public override KlvMessage ToMessage()


        #region Properties
        public Int32 CurrentMinimum { get; set; }
        public Int32 CurrentMaximum { get; set; }
        public Int32 PowerMinimum { get; set; }
        public Int32 PowerNominalMin { get; set; }
        public Int32 PowerNominalMax { get; set; }
        public Int32 PowerMaximum { get; set; }
        public Int32 LifeLimitHours { get; set; }
        /// <summary>
        /// Whole hours by integer division, truncating: 7199 seconds gives 1 and 7200 gives 2.
        /// </summary>
        public Int32 LampOnHours { get { return (int)(LampOnSeconds / 3600); } }
        public Int64 LampOnSeconds { get; set; }
        public Int32 TotalStrikes { get; set; }
        public Int32 TotalFailedStrikes { get; set; }
        public Int32 TotalFailedRestrikes { get; set; }
        public Int32 TotalUnexpectedOffs { get; set; }
        /// <summary>
        /// Can be null on an object whose message lacked DataVersion, because that path assigns no
        /// string except InstallReason.
        /// </summary>
        public String LampSerial { get; set; }
        public String LampModel { get; set; }
        public Int32 Range2220 { get; set; }
        public Int32 Range2230 { get; set; }
        public Int32 LampPowerUpperRange { get; set; }
        public Int32 LampPowerLowerRange { get; set; }
        public String InstallReason { get; set; }
        public Boolean LampExpiredStatus
        {
            get
            {
                // Strictly greater, on truncated hours. With LifeLimitHours 2000, 2000 h 59 min is
                // not expired, while 2001 h is.
                return LampOnHours > LifeLimitHours;
            }
        } //bool LampExpiredStatus

        public Boolean LampExceedsHalfLife
        {
            get
            {
                // The half limit uses integer division: LifeLimitHours 2001 gives 1000, so 1001
                // hours is the first value that exceeds it.
                return LampOnHours > LifeLimitHours / 2;
            }
        } //bool LampExceedsHalfLife

        /// <summary>
        /// Written by ToMessage and set by SetDefaults; FromMessage never assigns it.
        /// </summary>
        public int DataVersion { get; set; }
        public bool MaxLightOutput { get; set; }

        #endregion Properties
    }//class LampHistoryFile
}
