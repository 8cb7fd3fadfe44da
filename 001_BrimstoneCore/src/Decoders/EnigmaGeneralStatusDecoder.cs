/*
 * Decodes a KLV general-status message for the Enigma into two kinds of value. The first kind is
 * package, self-test, system, key/certificate and ICP-connection flags, read by error code. The
 * second is four link states, read as raw bytes under EnigmaEncoder attribute names. The error
 * flags use the KeyExists-then-GetBool pattern and answer false when a code is absent. Each LinkN
 * status property casts its byte to LinkStatus, or returns Unknown when the attribute is missing.
 * Each LinkN string property passes that value through GetLinkStatus to get display text.
 */
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;
using static BrimstoneCore.ErrorCodes.MessageTable;

namespace BrimstoneCore.Decoders
{
    public class EnigmaGeneralStatusDecoder : BaseDecoder
    {
        #region Enums

        /// <summary>
        /// Members take the implicit values 0 to 4 in declaration order, and the link properties
        /// cast the received byte straight to this enum. Reordering or inserting members therefore
        /// changes how every byte is read; byte 2 means DecryptionActive only because it is the
        /// third member.
        /// </summary>
        public enum LinkStatus
        {
            NoSource,
            DecryptionNotActive,
            DecryptionActive,
            DecryptionError,
            /// <summary>
            /// Unknown (4) is also what the link properties return for a missing attribute, so a
            /// received byte of 4 and an absent attribute look the same to callers.
            /// </summary>
            Unknown
        }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Returns the TI status encoder's key, while the link attributes below are looked up with
        /// EnigmaEncoder.AttributeName.
        /// </summary>
        protected override byte GetObjectKey()
        {
            return TIStatusEncoder.ObjectKey;
        }

        public EnigmaGeneralStatusDecoder(KlvMessage msg) : base(msg)
		{
        }

		#endregion

        #region Properties

        /// <summary>
        /// Constant false; the message is not consulted.
        /// </summary>
        public bool SecurityOfficerLoginListPackageError
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the LoginListInstallError code, so the property name and the code name differ;
        /// renaming one does not carry over to the other.
        /// </summary>
        public bool TILoginListPackageError
        {
            get
            {
                bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.LoginListInstallError))
				{
				    errorFlag = Message.GetBool(ErrorCode.LoginListInstallError);
				}
			    return errorFlag;
            }
        }

        public bool LoadReleasePackageError
        {
            get
            {
                bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.LoadReleasePkgError))
				{
				    errorFlag = Message.GetBool(ErrorCode.LoadReleasePkgError);
				}
			    return errorFlag;
            }
        }

        public bool InstallReleasePackageError
        {
            get
            {
                bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.InstallReleasePkgError))
				{
				    errorFlag = Message.GetBool(ErrorCode.InstallReleasePkgError);
				}
			    return errorFlag;
            }
        }

        /// <summary>
        /// The LD-prefixed codes read here and below are separate keys from the Enigma integrity
        /// codes. ICPGeneralStatusDecoder exposes the same property names from raw bit masks
        /// instead.
        /// </summary>
        public bool SelfTestError
        {
            get
            {
                bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.LDSelfTestError))
				{
				    errorFlag = Message.GetBool(ErrorCode.LDSelfTestError);
				}
			    return errorFlag;
            }
        }

        public bool SystemError
        {
            get
            {
                bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.LDSystemError))
				{
				    errorFlag = Message.GetBool(ErrorCode.LDSystemError);
				}
			    return errorFlag;
            }
        }

        public bool KeyCertError
        {
            get
            {
                bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.LDKeyCertError))
				{
				    errorFlag = Message.GetBool(ErrorCode.LDKeyCertError);
				}
			    return errorFlag;
            }
        }

        public bool ICPConnectionError
        {
            get
            {
                bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.LDICPConnectionError))
				{
				    errorFlag = Message.GetBool(ErrorCode.LDICPConnectionError);
				}
			    return errorFlag;
            }
        }

        /// <summary>
        /// Constant false, like SecurityOfficerLoginListPackageError.
        /// </summary>
        public bool SecurityEvent
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Maps the four named states to text and lets everything else fall through to the initial
        /// "UNKNOWN". That covers LinkStatus.Unknown and also any unnamed value produced by casting
        /// a byte such as 7.
        /// </summary>
        private string GetLinkStatus(LinkStatus status)
        {
            string statusText = "UNKNOWN";
            if (status == LinkStatus.NoSource)
            {
                statusText = "No Source";
            }
            else if (status == LinkStatus.DecryptionActive)
            {
                statusText = "Decryption Active";
            }
            else if (status == LinkStatus.DecryptionNotActive)
            {
                statusText = "Decryption not Active";
            }
            else if (status == LinkStatus.DecryptionError)
            {
                statusText = "Decryption Error";
            }

            return statusText;
        }

        /// <summary>
        /// Each string property re-reads its LinkN status property on every access, so the text
        /// always matches the current message.
        /// </summary>
        public string Link0StatusString
        {
            get
            {
                return GetLinkStatus(Link0Status);
            }
        }

        public string Link1StatusString
        {
            get
            {
                return GetLinkStatus(Link1Status);
            }
        }

        public string Link2StatusString
        {
            get
            {
                return GetLinkStatus(Link2Status);
            }
        }

        public string Link3StatusString
        {
            get
            {
                return GetLinkStatus(Link3Status);
            }
        }

        public LinkStatus Link0Status
        {
            get
            {
                // A missing attribute gives Unknown; otherwise the byte is cast with no range
                // check. Byte 3 gives DecryptionError, while 200 gives an unnamed enum value that
                // GetLinkStatus renders as "UNKNOWN".
                if (Message.KeyExists(EnigmaEncoder.AttributeName.Link0Status))
                {
                    return
                        (LinkStatus)
                        Message.GetByte(EnigmaEncoder.AttributeName.Link0Status);
                }
                else
                {
                    return LinkStatus.Unknown;
                }
            }
        }

        public LinkStatus Link1Status
        {
            get
            {
                if (Message.KeyExists(EnigmaEncoder.AttributeName.Link1Status))
                {
                    return
                        (LinkStatus)
                        Message.GetByte(EnigmaEncoder.AttributeName.Link1Status);
                }
                else
                {
                    return LinkStatus.Unknown;
                }
            }
        }

        public LinkStatus Link2Status
        {
            get
            {
                if (Message.KeyExists(EnigmaEncoder.AttributeName.Link2Status))
                {
                    return
                        (LinkStatus)
                        Message.GetByte(EnigmaEncoder.AttributeName.Link2Status);
                }
                else
                {
                    return LinkStatus.Unknown;
                }
            }
        }

        public LinkStatus Link3Status
        {
            get
            {
                // Links 0 to 3 each read their own attribute and there is no indexer, so adding a
                // link means adding a new status and string property pair.
                if (Message.KeyExists(EnigmaEncoder.AttributeName.Link3Status))
                {
                    return
                        (LinkStatus)
                        Message.GetByte(EnigmaEncoder.AttributeName.Link3Status);
                }
                else
                {
                    return LinkStatus.Unknown;
                }
            }
        }

        #endregion
    }
}
