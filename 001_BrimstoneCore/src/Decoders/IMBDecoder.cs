/*
 * Three decoders for messages under the IMB object key turn KLV attributes into typed values.
 * IMBDecoder exposes version strings, identity and certificate data, power and packing settings.
 * It reads most of them straight from the message with no presence check, so on a missing key they
 * do whatever the message getters do. IMBGeneralStatusDecoder and IMBSecurityStatusDecoder expose
 * error and alarm flags, most of which fall back to false when their key is absent. Nothing is
 * cached: each property read goes back to the message.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;
using BrimstoneCore.ErrorCodes;

namespace BrimstoneCore.Decoders
{
    /// <summary>
    /// Reads attributes named in both the IMBEncoder and EnigmaEncoder tables, while GetObjectKey
    /// reports IMBEncoder.ObjectKey.
    /// </summary>
    public class IMBDecoder : BaseDecoder
    {
        protected override byte GetObjectKey()
        {
            return IMBEncoder.ObjectKey;
        }

        #region Constructors
        /// <summary>
        /// Does no parsing of its own; every value is decoded when its property is read.
        /// </summary>
        public IMBDecoder(BrimstoneCore.Messaging.KlvMessage message) : base(message)
        {
        }
        #endregion Constructors

        #region Properties
        public string MainVersion
        {
            get
            {
                // Read with no KeyExists guard, as are the other plain string and integer
                // properties up to PackageInstallStatus.
                return Message.GetString(IMBEncoder.AttributeName.MainVersion);
            }
        }

        public string OEMSecurityVersion
        {
            get
            {
                return Message.GetString(IMBEncoder.AttributeName.OEMSecurityVersion);
            }
        }

        public string LoginListVersion
        {
            get
            {
                // The login list version comes from the EnigmaEncoder attribute table, not
                // IMBEncoder.
                return Message.GetString(EnigmaEncoder.AttributeName.LoginListVersion);
            }
        }

        public string SerialNumber
        {
            get
            {
                return Message.GetString(EnigmaEncoder.AttributeName.SerialNumber);
            }
        }

        public string AuthorizedIdentity
        {
            get
            {
                return Message.GetString(EnigmaEncoder.AttributeName.AuthorizedIdentity);
            }
        }

        public int PowerMode
        {
            get
            {
                // The power mode is returned as the raw Int32 with no mapping to named modes.
                return Message.GetInt32(EnigmaEncoder.AttributeName.PowerMode);
            }
        }

        public EnigmaEncoder.InputPackingFormat InputDataPackingFormat
        {
            get
            {
                // The stored byte is cast to the packing-format enum with no range check, so an
                // unlisted byte comes back as an unnamed enum value rather than an error.
                return (EnigmaEncoder.InputPackingFormat)Message.GetByte(EnigmaEncoder.AttributeName.InputDataPackingFormat);
            }
        }

        public int ParityErrorCount
        {
            get
            {
                return Message.GetInt32(EnigmaEncoder.AttributeName.ParityErrorCount);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] EnigmaCertificate
        {
            get
            {
                // Returns the certificate as the raw byte array from the message property, with no
                // decoding.
                return Message.GetProperty(EnigmaEncoder.AttributeName.EnigmaCertificate);
            }
        }

        public string PackageVersionInFlash
        {
            get
            {
                // The flash package version is read from the LoadReleasePackage attribute.
                return Message.GetString(EnigmaEncoder.AttributeName.LoadReleasePackage);
            }
        }

        public string PackageLoadStatus
        {
            get
            {
                // Status text for the load step, read from the LoadReleasePackageStatus attribute.
                return Message.GetString(EnigmaEncoder.AttributeName.LoadReleasePackageStatus);
            }
        }

        public string IMB4KMode
        {
            get
            {
                string mode = "OFF";
                // Maps the stored bool to display text: true gives "ON", false gives "OFF".
                if (Message.GetBool(IMBEncoder.AttributeName.IMB4KMode))
                {
                    mode = "ON";
                }
                return mode;
            }
        }

        public string PackageInstallStatus
        {
            get
            {
                // Status text for the install step, read from the InstallReleasePackageStatus
                // attribute.
                return Message.GetString(EnigmaEncoder.AttributeName.InstallReleasePackageStatus);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] CSR
        {
            get
            {
                return Message.GetProperty(79);
            }
        }

        public TIStatusEncoder.BackupCertificateResultCode BackupCertificateResultCode
        {
            get
            {
                // Aborted is the fallback when the attribute is absent, so a missing result and a
                // real Aborted code read the same.
                TIStatusEncoder.BackupCertificateResultCode resultCode = TIStatusEncoder.BackupCertificateResultCode.Aborted;
                if (Message.KeyExists(EnigmaEncoder.AttributeName.BackupCertificateResultCode))
                {
                    byte ret = Message.GetByte(EnigmaEncoder.AttributeName.BackupCertificateResultCode);
                    // The byte is cast to the TIStatusEncoder result-code enum unchecked, although
                    // the key comes from the EnigmaEncoder table.
                    resultCode = (TIStatusEncoder.BackupCertificateResultCode)ret;
                }
                return resultCode;
            }
        }

        public string BackupCertificateName
        {
            get
            {
                // An absent name gives an empty string rather than null.
                string name = string.Empty;
                if (Message.KeyExists(EnigmaEncoder.AttributeName.BackupCertificateName))
                {
                    name = Message.GetString(EnigmaEncoder.AttributeName.BackupCertificateName);
                }
                return name;
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Used to obtain general error status information from the IMB:
    /// </summary>
    public class IMBGeneralStatusDecoder : BaseDecoder
    {
        /// <summary>
        /// Uses the same object key as IMBDecoder, so all three decoders read one IMB message
        /// family.
        /// </summary>
        protected override byte GetObjectKey()
        {
            return IMBEncoder.ObjectKey;
        }

        #region Constructors
        /// <summary>
        /// No parsing at construction; each flag is read from the message on demand.
        /// </summary>
        public IMBGeneralStatusDecoder(KlvMessage msg) : base(msg)
        {
           
        }
        #endregion Constructors

        #region Properties
        public bool SecurityOfficerLoginListPackageError
        {
            get
            {
                return false;

            }
        }

        public bool TILoginListPackageError
        {
            get
            {
                bool result = false;
                // Each flag below follows the same rule: false unless the key exists, otherwise
                // the stored bool, so a missing key and an explicit false look alike.
                if (Message.KeyExists(MessageTable.ErrorCode.LoginListInstallError))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.LoginListInstallError);
                }
                return result;
            }
        }

        public bool LoadReleasePackageError
        {
            get
            {
                bool result = false;
                // Reads the LoadReleasePkgError code from MessageTable.ErrorCode.
                if (Message.KeyExists(MessageTable.ErrorCode.LoadReleasePkgError))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.LoadReleasePkgError);
                }
                return result;
            }
        }

        public bool InstallReleasePackageError
        {
            get
            {
                bool result = false;
                // Reads the InstallReleasePkgError code from MessageTable.ErrorCode.
                if (Message.KeyExists(MessageTable.ErrorCode.InstallReleasePkgError))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.InstallReleasePkgError);
                }
                return result;
            }
        }

        public bool SelfTestError
        {
            get
            {
                bool result = false;
                // The LD-prefixed error codes here and below each drive one flag.
                if (Message.KeyExists(MessageTable.ErrorCode.LDSelfTestError))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.LDSelfTestError);
                }
                return result;
            }
        }

        public bool SystemError
        {
            get
            {
                bool result = false;
                if (Message.KeyExists(MessageTable.ErrorCode.LDSystemError))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.LDSystemError);
                }
                return result;
            }
        }

        public bool KeyCertError
        {
            get
            {
                bool result = false;
                if (Message.KeyExists(MessageTable.ErrorCode.LDKeyCertError))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.LDKeyCertError);
                }
                return result;
            }
        }

        public bool ICPConnectionError
        {
            get
            {
                bool result = false;
                if (Message.KeyExists(MessageTable.ErrorCode.LDICPConnectionError))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.LDICPConnectionError);
                }
                return result;
            }
        }

        public bool SecurityEvent
        {
            get
            {
                return false;
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Decodes IMB security alarm flags with the same absent-means-false rule as
    /// IMBGeneralStatusDecoder; keys come from MessageTable.ErrorCode.
    /// </summary>
    public class IMBSecurityStatusDecoder : BaseDecoder
    {
        #region Constructors
        public IMBSecurityStatusDecoder(KlvMessage msg) : base(msg)
        {
        }
        #endregion Constructors

        /// <summary>
        /// Same IMB object key as the other two decoders in this file.
        /// </summary>
        protected override byte GetObjectKey()
        {
            return IMBEncoder.ObjectKey;
        }

        #region Properties
        public bool LogicalMarriageTamper
        {
            get
            {
                bool result = false;
                // Logical and physical marriage tamper use separate alarm codes.
                if (Message.KeyExists(MessageTable.ErrorCode.IMBLogicalTamperAlarm))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.IMBLogicalTamperAlarm);
                }
                return result;

            }
        }

        public bool PhysicalMarriageTamper
        {
            get
            {
                bool result = false;
                if (Message.KeyExists(MessageTable.ErrorCode.IMBPhysicalTamperAlarm))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.IMBPhysicalTamperAlarm);
                }
                return result;
            }
        }

        public bool ServiceDoorTamper
        {
            get
            {
                bool result = false;
                if (Message.KeyExists(MessageTable.ErrorCode.IMBServiceDoorTamper))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.IMBServiceDoorTamper);
                }
                return result;
            }
        }

        public bool ServiceDoorArmed
        {
            get
            {
                bool result = false;
                if (Message.KeyExists(MessageTable.ErrorCode.IMBServiceDoorArmed))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.IMBServiceDoorArmed);
                }
                return result;
            }
        }

        public bool MarriageActive
        {
            get
            {
                bool result = false;
                // MarriageActive is driven by the IMBMarriageAlarm code.
                if (Message.KeyExists(MessageTable.ErrorCode.IMBMarriageAlarm))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.IMBMarriageAlarm);
                }
                return result;
            }
        }

        public bool SecurityBatteryEvent
        {
            get
            {
                bool result = false;
                // Reads IMBLowBatteryAlarm, the same code BatteryLowEvent reads, so the two
                // properties always return the same value.
                if (Message.KeyExists(MessageTable.ErrorCode.IMBLowBatteryAlarm))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.IMBLowBatteryAlarm);
                }
                return result;
            }
        }

        public bool BatteryLowEvent
        {
            get
            {
                bool result = false;
                // Same key and logic as SecurityBatteryEvent.
                if (Message.KeyExists(MessageTable.ErrorCode.IMBLowBatteryAlarm))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.IMBLowBatteryAlarm);
                }
                return result;
            }
        }

        public bool BottomEnclosureOpenEvent
        {
            get
            {
                bool result = false;
                // Bottom and top enclosure open events read separate alarm codes.
                if (Message.KeyExists(MessageTable.ErrorCode.IMBBottomEnclosureOpenAlarm))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.IMBBottomEnclosureOpenAlarm);
                }
                return result;
            }
        }

        public bool TopEnclosureOpenEvent
        {
            get
            {
                bool result = false;
                if (Message.KeyExists(MessageTable.ErrorCode.IMBTopEnclosureOpenAlarm))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.IMBTopEnclosureOpenAlarm);
                }
                return result;
            }
        }

        public bool SecurityTamperEvent
        {
            get
            {
                bool result = false;
                // Reads IMBSecurityTamperAlarm, a different code from the marriage and service
                // door tamper flags.
                if (Message.KeyExists(MessageTable.ErrorCode.IMBSecurityTamperAlarm))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.IMBSecurityTamperAlarm);
                }
                return result;
            }
        }

        public bool SecurityEnclosureArmedEvent
        {
            get
            {
                bool result = false;
                if (Message.KeyExists(MessageTable.ErrorCode.IMBSecurityEnclosureArmedAlarm))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.IMBSecurityEnclosureArmedAlarm);
                }
                return result;
            }
        }

        public bool LogWarningEvent
        {
            get
            {
                bool result = false;
                // Log warning and log error are separate alarm codes and are reported
                // independently.
                if (Message.KeyExists(MessageTable.ErrorCode.IMBLogWarningAlarm))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.IMBLogWarningAlarm);
                }
                return result;
            }
        }

        public bool LogErrorEvent
        {
            get
            {
                bool result = false;
                if (Message.KeyExists(MessageTable.ErrorCode.IMBLogErrorAlarm))
                {
                    result = Message.GetBool(MessageTable.ErrorCode.IMBLogErrorAlarm);
                }
                return result;
            }
        }

        public bool SoftwareZeroization
        {
            get
            {
                return false;
            }
        }
        #endregion Properties
    }
}
