/*
 * Exposes tamper, enclosure, battery, log and zeroization alarm flags, plus backup-certificate
 * results, from a status KlvMessage. Every property checks KeyExists before reading, so an absent
 * key gives a fixed default instead of depending on the typed getter: false for each flag, Aborted
 * for the result code and an empty string for the name. Alarm flags are keyed by
 * MessageTable.ErrorCode values, while the backup-certificate fields use
 * TIStatusEncoder.AttributeName values, so both key sets share one message. Values are read fresh
 * on each access.
 */
namespace BrimstoneCore.Decoders
{
    public class SecurityStatusDecoder : BaseDecoder
    {
        public SecurityStatusDecoder(BrimstoneCore.Messaging.KlvMessage msg)
            : base(msg)
        {
        }

        protected override byte GetObjectKey()
        {
            return BrimstoneCore.Encoders.TIStatusEncoder.ObjectKey;
        }

        /// <summary>
        /// A false result means either that the alarm is stored as off or that its key is missing;
        /// this property cannot tell the two apart, and the same holds for every flag below.
        /// </summary>
        public bool LogicalMarriageTamper
        {
            get
            {
                bool b = false;
                if (this.Message.KeyExists(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.LogicalTamperAlarm))
                {
                    b = this.Message.GetBool(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.LogicalTamperAlarm);
                }
                return b;
            }
        }

        /// <summary>
        /// Logical tamper, physical tamper and MarriageActive each read their own key, so a tamper
        /// flag can be true while MarriageActive is false.
        /// </summary>
        public bool PhysicalMarriageTamper
        {
            get
            {
                bool b = false;
                if (this.Message.KeyExists(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.PhysicalTamperAlarm))
                {
                    b = this.Message.GetBool(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.PhysicalTamperAlarm);
                }
                return b;
            }
        }

        public bool ServiceDoorTamper
        {
            get
            {
                bool b = false;
                if (this.Message.KeyExists(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.ServiceDoorTamper))
                {
                    b = this.Message.GetBool(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.ServiceDoorTamper);
                }
                return b;
            }
        }

        public bool MarriageActive
        {
            get
            {
                bool b = false;
                if (this.Message.KeyExists(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.MarriageAlarm))
                {
                    b = this.Message.GetBool(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.MarriageAlarm);
                }
                return b;
            }
        }

        /// <summary>
        /// Reads the LowBatteryAlarm key, the same key as BatteryLowEvent, so the two properties
        /// always return the same value.
        /// </summary>
        public bool SecurityBatteryEvent
        {
            get
            {
                bool b = false;
                if (this.Message.KeyExists(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.LowBatteryAlarm))
                {
                    b = this.Message.GetBool(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.LowBatteryAlarm);
                }
                return b;
            }
        }

        /// <summary>
        /// Uses the same LowBatteryAlarm lookup as SecurityBatteryEvent above.
        /// </summary>
        public bool BatteryLowEvent
        {
            get
            {
                bool b = false;
                if (this.Message.KeyExists(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.LowBatteryAlarm))
                {
                    b = this.Message.GetBool(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.LowBatteryAlarm);
                }
                return b;
            }
        }

        /// <summary>
        /// Bottom and top enclosure openings use separate keys, BottomEnclosureOpenAlarm here and
        /// TopEnclosureOpenAlarm next, so both can read true together.
        /// </summary>
        public bool BottomEnclosureOpenEvent
        {
            get
            {
                bool b = false;
                if (this.Message.KeyExists(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.BottomEnclosureOpenAlarm))
                {
                    b = this.Message.GetBool(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.BottomEnclosureOpenAlarm);
                }
                return b;
            }
        }

        public bool TopEnclosureOpenEvent
        {
            get
            {
                bool b = false;
                if (this.Message.KeyExists(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.TopEnclosureOpenAlarm))
                {
                    b = this.Message.GetBool(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.TopEnclosureOpenAlarm);
                }
                return b;
            }
        }

        public bool SecurityTamperEvent
        {
            get
            {
                bool b = false;
                if (this.Message.KeyExists(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.SecurityTamperAlarm))
                {
                    b = this.Message.GetBool(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.SecurityTamperAlarm);
                }
                return b;
            }
        }

        /// <summary>
        /// The armed state is read like the other alarm flags: true only when its key is present
        /// and set.
        /// </summary>
        public bool SecurityEnclosureArmedEvent
        {
            get
            {
                bool b = false;
                if (this.Message.KeyExists(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.SecurityEnclosureArmedAlarm))
                {
                    b = this.Message.GetBool(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.SecurityEnclosureArmedAlarm);
                }
                return b;
            }
        }

        /// <summary>
        /// Warning and error log alarms are separate keys, so a caller wanting any log alarm must
        /// combine LogWarningEvent and LogErrorEvent.
        /// </summary>
        public bool LogWarningEvent
        {
            get
            {
                bool b = false;
                if (this.Message.KeyExists(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.LogWarningAlarm))
                {
                    b = this.Message.GetBool(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.LogWarningAlarm);
                }
                return b;
            }
        }

        public bool LogErrorEvent
        {
            get
            {
                bool b = false;
                if (this.Message.KeyExists(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.LogErrorAlarm))
                {
                    b = this.Message.GetBool(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.LogErrorAlarm);
                }
                return b;
            }
        }

        public bool SoftwareZeroization
        {
            get
            {
                bool b = false;
                if (this.Message.KeyExists(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.SotwareZeroizationAlarm))
                {
                    b = this.Message.GetBool(BrimstoneCore.ErrorCodes.MessageTable.ErrorCode.SotwareZeroizationAlarm);
                }
                return b;
            }
        }

        /// <summary>
        /// Falls back to Aborted when no result code is present, so a missing value reads the same
        /// as an aborted backup. A present byte is cast to the enum without a range check, so a
        /// value with no matching member passes through as a raw number.
        /// </summary>
        public BrimstoneCore.Encoders.TIStatusEncoder.BackupCertificateResultCode BackupCertificateResultCode
        {
            get
            {
                BrimstoneCore.Encoders.TIStatusEncoder.BackupCertificateResultCode v = BrimstoneCore.Encoders.TIStatusEncoder.BackupCertificateResultCode.Aborted;
                if (this.Message.KeyExists(BrimstoneCore.Encoders.TIStatusEncoder.AttributeName.BackupCertificateResultCode))
                {
                    byte b = this.Message.GetByte(BrimstoneCore.Encoders.TIStatusEncoder.AttributeName.BackupCertificateResultCode);
                    v = (BrimstoneCore.Encoders.TIStatusEncoder.BackupCertificateResultCode)b;
                }
                return v;
            }
        }

        /// <summary>
        /// Returns string.Empty rather than null when the name is missing; for a present key,
        /// whatever GetString yields is passed on as is.
        /// </summary>
        public string BackupCertificateName
        {
            get
            {
                string s = string.Empty;
                if (this.Message.KeyExists(BrimstoneCore.Encoders.TIStatusEncoder.AttributeName.BackupCertificateName))
                {
                    s = this.Message.GetString(BrimstoneCore.Encoders.TIStatusEncoder.AttributeName.BackupCertificateName);
                }
                return s;
            }
        }
    }

}
