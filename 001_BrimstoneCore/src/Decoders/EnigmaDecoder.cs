/*
 * Turns the fields of an Enigma-keyed KlvMessage into typed values: version and identity strings,
 * numeric status values, raw byte arrays for the certificate and CSR, and the backup-certificate
 * result. Most getters read a named EnigmaEncoder attribute directly, with no fallback when it is
 * absent. The two backup-certificate getters check KeyExists first and substitute Aborted or an
 * empty string. Each call reads the message again.
 */
using System.Diagnostics.CodeAnalysis;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    public class EnigmaDecoder : BaseDecoder
    {
        protected override byte GetObjectKey()
        {
            // Uses the encoder's constant so that encoder and decoder identify Enigma messages by
            // the same key.
            return EnigmaEncoder.ObjectKey;
        }

        public EnigmaDecoder(KlvMessage message)
            : base(message)
        { }

        public string MainVersion
        {
            get
            {
                return Message.GetString(EnigmaEncoder.AttributeName.MainVersion);
            }
        }

        public string OEMSecurityVersion
        {
            get
            {
                return Message.GetString(EnigmaEncoder.AttributeName.OEMSecurityVersion);
            }
        }

        public string LoginListVersion
        {
            get
            {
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
                return Message.GetInt32(EnigmaEncoder.AttributeName.PowerMode);
            }
        }

        public EnigmaEncoder.InputPackingFormat InputDataPackingFormat
        {
            get
            {
                // The byte is cast to InputPackingFormat without a range check, so an undefined
                // code gives an enum value that has no named member.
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
                // Returns the attribute's bytes undecoded, and leaves any parsing of the
                // certificate to the caller.
                return Message.GetProperty(EnigmaEncoder.AttributeName.EnigmaCertificate);
            }
        }

        public string PackageVersionInFlash
        {
            get
            {
                // The version in flash comes from the LoadReleasePackage attribute, not from a
                // separate version attribute.
                return Message.GetString(EnigmaEncoder.AttributeName.LoadReleasePackage);
            }
        }

        public string PackageLoadStatus
        {
            get
            {
                // The load status and install status are separate attributes, and both are
                // returned as plain strings.
                return Message.GetString(EnigmaEncoder.AttributeName.LoadReleasePackageStatus);
            }
        }

        public string PackageInstallStatus
        {
            get
            {
                return Message.GetString(EnigmaEncoder.AttributeName.InstallReleasePackageStatus);
            }
        }

        /// <summary>
        /// Because of the Obsolete attribute, every caller compiles with a warning; the getter
        /// still reads the attribute.
        /// </summary>
        [System.Obsolete("Not implemented in the handler.")]
        public string SecurityLogs
        {
            get
            {
                return Message.GetString(EnigmaEncoder.AttributeName.SecurityLogs);
            }
        }
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] CSR
        {
            get
            {
                // Reads key 79 by number rather than through AttributeName, and returns the bytes
                // undecoded.
                return Message.GetProperty(79);
            }
        }

        public TIStatusEncoder.BackupCertificateResultCode BackupCertificateResultCode
        {
            get
            {
                // When the key is absent the result defaults to Aborted, so a missing result is
                // reported the same way as a real abort. The key comes from EnigmaEncoder, but the
                // enum belongs to TIStatusEncoder.
                TIStatusEncoder.BackupCertificateResultCode resultCode = TIStatusEncoder.BackupCertificateResultCode.Aborted;
                if (Message.KeyExists(EnigmaEncoder.AttributeName.BackupCertificateResultCode))
                {   
                    byte bval = Message.GetByte(EnigmaEncoder.AttributeName.BackupCertificateResultCode);
                    resultCode = (TIStatusEncoder.BackupCertificateResultCode)bval;
                }
                return resultCode;
            }
        }

        public string BackupCertificateName
        {
            get
            {
                // Returns an empty string, never null, when no name is present, so callers can use
                // the result without a null check.
                string certName = string.Empty;
                if (Message.KeyExists(EnigmaEncoder.AttributeName.BackupCertificateName))
                {
                    certName = Message.GetString(EnigmaEncoder.AttributeName.BackupCertificateName);
                }
                return certName;
            }
        }

    }
}
