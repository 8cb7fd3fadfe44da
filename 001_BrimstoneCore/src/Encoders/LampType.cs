/*
 * Describes a lamp type: the model, life limit, power and current limits and range settings,
 * without the counters, serial, install reason or version that LampHistoryFile carries. It
 * serializes to and from a KlvMessage using the same LampHistoryEncoder.AttributeName keys, so a
 * full lamp history message can also be read as a LampType. The full constructor takes absolute
 * power figures and derives the lower and upper range fields as percentages of the maximum nominal
 * power. ToString exposes the model name.
 */
using System;
using System.Text;
using Common;
using System.Diagnostics.CodeAnalysis;

using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders
{
    public class LampType
    {
        /// <summary>
        /// Bounds published for LifeLimitHours; neither constructor nor FromMessage clamps to them.
        /// </summary>
        public const int MaxLifeLimitHours = 5000;
        public const int MinLifeLimitHours = 0;

        public LampType()
        {
            SetDefaults();
        }

        /// <summary>
        /// The other arguments are stored as given; only the two range fields are derived.
        /// </summary>
        public LampType(string model, int hours, int minPower, int maxPower, int minNominalPower, int maxNominalPower,
            int minCurrent, int maxCurrent, int range2220, int range2230)
        {
            LampModel = model;
            LifeLimitHours = hours;
            // Decimal math keeps the fraction until Math.Round, which rounds halves to even on
            // decimal. For example, minPower 1000 with maxNominalPower 3000 gives 33.33, stored as
            // 33, and maxPower 3300 gives 110. A maxNominalPower of 0 throws
            // DivideByZeroException.
            LampPowerLowerRange = (int)Math.Round(((decimal)minPower * 100) / maxNominalPower);
            LampPowerUpperRange = (int)Math.Round(((decimal)maxPower * 100) / maxNominalPower);
            PowerMinimum = minPower;
            PowerMaximum = maxPower;
            PowerNominalMin = minNominalPower;
            PowerNominalMax = maxNominalPower;
            CurrentMinimum = minCurrent;
            CurrentMaximum = maxCurrent;
            Range2220 = range2220;
            Range2230 = range2230;
        }

        /// <summary>
        /// No SetDefaults here: FromMessage assigns every field, falling back to 0 or "" rather
        /// than to the defaults.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public LampType(KlvMessage message)
        {
            FromMessage(message);
        }
        #region UI additions
        /// <summary>
        /// Same limit figures as LampHistoryFile's defaults, without counters, serial, install
        /// reason or version.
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
            this.Range2220 = 3;
            this.Range2230 = 0;
            this.LampModel = "na";

        }//void SetDefaults()

        #endregion UI additions

        #region Methods

        public bool FromMessage(KlvMessage message)
        {
            // Reads only the lamp-type keys and ignores DataVersion and everything else, so any
            // message holding them decodes. Always returns true, and absent keys are not reported.
            Int32 iValue = 0;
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

            // LampModel becomes "" when the key is missing, and ToString then returns "".
            String StrTemp = "";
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
            if (message.KeyExists((int)LampHistoryEncoder.AttributeName.CurrentMinimum))
            {
                iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.CurrentMinimum);
            }
            CurrentMinimum = iValue;

            iValue = 0;
            if (message.KeyExists((int)LampHistoryEncoder.AttributeName.CurrentMaximum))
            {
                iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.CurrentMaximum);
            }
            CurrentMaximum = iValue;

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

            iValue = 0;
            if (message.KeyExists((int)LampHistoryEncoder.AttributeName.PowerNominalMax))
            {
                iValue = message.GetInt32((int)LampHistoryEncoder.AttributeName.PowerNominalMax);
            }
            PowerNominalMax = iValue;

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

            return true;
        } //bool FromMessage(KlvMessage message)

        /// <summary>
        /// <See cref="FromMessage"/>
        /// </summary>
        /// <see cref="FromMessage"/>
        public KlvMessage ToMessage()
        {
            // Builds a fresh message with no base fields and no DataVersion key. Passed to
            // LampHistoryFile.FromMessage, it would take the missing-version path and return
            // false.
            KlvMessage message = new KlvMessage();
            message.SetInt32((int)LampHistoryEncoder.AttributeName.PowerMinimum, this.PowerMinimum);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.PowerNominalMin, this.PowerNominalMin);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.PowerNominalMax, this.PowerNominalMax);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.PowerMaximum, this.PowerMaximum);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.CurrentMinimum, this.CurrentMinimum);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.CurrentMaximum, this.CurrentMaximum);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.Range2220, this.Range2220);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.Range2230, this.Range2230);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.LampPowerUpperRange, this.LampPowerUpperRange);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.LampPowerLowerRange, this.LampPowerLowerRange);
            message.SetString((int)LampHistoryEncoder.AttributeName.LampModel, this.LampModel);
            message.SetInt32((int)LampHistoryEncoder.AttributeName.LifeLimitHours, this.LifeLimitHours);
            return (message);
        } // public KlvMessage ToMessage()

        public override string ToString()
        {
            // The model name is the whole text form; the limits are not shown.
            return (LampModel);
        } //public override string ToString()

        #endregion Methods

        #region Properties
        public Int32 CurrentMinimum { get; set; }
        public Int32 Range2220 { get; set; }
        public Int32 Range2230 { get; set; }
        public Int32 CurrentMaximum { get; set; }
        public Int32 PowerMinimum { get; set; }
        public Int32 PowerNominalMin { get; set; }
        public Int32 PowerNominalMax { get; set; }
        public Int32 PowerMaximum { get; set; }
        public Int32 LifeLimitHours { get; set; }
        public String LampModel { get; set; }
        public Int32 LampPowerUpperRange { get; set; }
        public Int32 LampPowerLowerRange { get; set; }
        #endregion Properties
    }//class LampType
}
