/*
 * Turns a KLV status message into separate boolean Enigma fault flags, one read-only property per
 * error code in the message table. Every flag property follows the same pattern. It starts from
 * false, checks KeyExists for its code and only then calls GetBool. So a code missing from the
 * message reads the same as a code reported as not set. The decoder keeps no state of its own
 * beyond the message given to the base constructor, so properties may be read in any order and any
 * number of times.
 */
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;
using static BrimstoneCore.ErrorCodes.MessageTable;

namespace BrimstoneCore.Decoders
{
	/// <summary>
	/// Each property reads from Message afresh on every access and nothing is cached, so a decoder
	/// always reflects the message it was built with.
	/// </summary>
	public class EnigmaErrorStatusDecoder : BaseDecoder
	{
        /// <summary>
        /// Overrides the base hook with the Enigma encoder's object key, the same key
        /// EnigmaSelfTestDecoder returns; EnigmaGeneralStatusDecoder and both ICP decoders return
        /// TIStatusEncoder's key instead.
        /// </summary>
        protected override byte GetObjectKey()
        {
            return EnigmaEncoder.ObjectKey;
        }

        #region Constructors

		/// <summary>
		/// The message goes to BaseDecoder and is reached later through Message; nothing is read
		/// here, so a message lacking some codes only affects the properties that look them up.
		/// </summary>
		public EnigmaErrorStatusDecoder(KlvMessage msg)
			: base(msg)
		{
		}

		#endregion

		/// <summary>
		/// Returns a constant false without reading the message, so it is not derived from the
		/// individual flags below.
		/// </summary>
		public bool EnigmaErrors
		{
			get
			{
				return false;
			}
		}

		public bool SHAAlgoIntegrityError
		{
			get
			{
				// Starting at false and guarding GetBool with KeyExists means a missing code never
				// reaches GetBool. Worked cases: code absent gives false, present and true gives
				// true, present and false gives false.
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.SHAAlgoIntegrityError))
				{
				    errorFlag = Message.GetBool(ErrorCode.SHAAlgoIntegrityError);
				}
			    return errorFlag;
			}
		}

        public bool HMACAlgoIntegrityError
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.HMACAlgoIntegrityError))
				{
				    errorFlag = Message.GetBool(ErrorCode.HMACAlgoIntegrityError);
				}
			    return errorFlag;
			}
        }

        public bool AESAlgoIntegrityError
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.AESAlgoIntegrityError))
				{
				    errorFlag = Message.GetBool(ErrorCode.AESAlgoIntegrityError);
				}
			    return errorFlag;
			}
        }

        public bool RSAAlgoIntegrityError
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.RSAAlgoIntegrityError))
				{
				    errorFlag = Message.GetBool(ErrorCode.RSAAlgoIntegrityError);
				}
			    return errorFlag;
			}
        }

        public bool DRNGAlgoIntegrityError
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.DRNGAlgoIntegrityError))
				{
				    errorFlag = Message.GetBool(ErrorCode.DRNGAlgoIntegrityError);
				}
			    return errorFlag;
			}
        }

        public bool RNGAlgoIntegrityError
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.RNGAlgoIntegrityError))
				{
				    errorFlag = Message.GetBool(ErrorCode.RNGAlgoIntegrityError);
				}
			    return errorFlag;
			}
        }

        public bool MainAppIntegrityError
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.MainAppIntegrityError))
				{
				    errorFlag = Message.GetBool(ErrorCode.MainAppIntegrityError);
				}
			    return errorFlag;
			}
        }

        public bool UserLoaderAlgoIntegrityError
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.UserLoaderAlgoIntegrityError))
				{
				    errorFlag = Message.GetBool(ErrorCode.UserLoaderAlgoIntegrityError);
				}
			    return errorFlag;
			}
        }

        public bool EnigmaRTCError
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.EnigmaRTCError))
				{
				    errorFlag = Message.GetBool(ErrorCode.EnigmaRTCError);
				}
			    return errorFlag;
			}
        }

        public bool FPGACineLinkDecryptionIntegrityError
        {
			get
			{
				// Reads the same code that EnigmaSelfTestDecoder.FPGACineLinkIntegrityTestPass
				// inverts. The two views disagree on an absent code: this property reads false (no
				// error), and the pass property also reads false (not passed).
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.FPGACineLinkDecryptionIntegrityError))
				{
				    errorFlag = Message.GetBool(ErrorCode.FPGACineLinkDecryptionIntegrityError);
				}
			    return errorFlag;
			}
        }

        public bool FPGAConfigurationIntegrityError
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.FPGAConfigurationIntegrityError))
				{
				    errorFlag = Message.GetBool(ErrorCode.FPGAConfigurationIntegrityError);
				}
			    return errorFlag;
			}
        }

        public bool TLSIntegrityError
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.TLSIntegrityError))
				{
				    errorFlag = Message.GetBool(ErrorCode.TLSIntegrityError);
				}
			    return errorFlag;
			}
        }

        /// <summary>
        /// The duplicate-output codes are separate keys from the DRNG and RNG integrity codes
        /// above, so each pair of flags is read independently of the other.
        /// </summary>
        public bool DRNGAlgoDuplicateOutputError
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.DRNGAlgoDuplicateOutputError))
				{
				    errorFlag = Message.GetBool(ErrorCode.DRNGAlgoDuplicateOutputError);
				}
			    return errorFlag;
			}
        }

        public bool RNGHardwareDuplicateOutputError
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.RNGHardwareDuplicateOutputError))
				{
				    errorFlag = Message.GetBool(ErrorCode.RNGHardwareDuplicateOutputError);
				}
			    return errorFlag;
			}
        }

        public bool FPGATempOutOfRange
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.FPGATempOutOfRange))
				{
				    errorFlag = Message.GetBool(ErrorCode.FPGATempOutOfRange);
				}
			    return errorFlag;
			}
        }

        public bool FPGAConfigurationError
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.FPGAConfigurationError))
				{
				    errorFlag = Message.GetBool(ErrorCode.FPGAConfigurationError);
				}
			    return errorFlag;
			}
        }

        /// <summary>
        /// Each voltage rail is its own error-code key in the message, parallel to the V33 to V12
        /// bits that ICPErrorStatusDecoder reads from raw bytes.
        /// </summary>
        public bool RegulatorOutOfRange33v
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.RegulatorOutOfRange33v))
				{
				    errorFlag = Message.GetBool(ErrorCode.RegulatorOutOfRange33v);
				}
			    return errorFlag;
			}
        }

        public bool SupplyOutOfRange25v
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.SupplyOutOfRange25v))
				{
				    errorFlag = Message.GetBool(ErrorCode.SupplyOutOfRange25v);
				}
			    return errorFlag;
			}
        }

        public bool SupplyOutOfRange18v
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.SupplyOutOfRange18v))
				{
				    errorFlag = Message.GetBool(ErrorCode.SupplyOutOfRange18v);
				}
			    return errorFlag;
			}
        }

        public bool SupplyOutOfRange12v
        {
			get
			{
				bool errorFlag = false;
				if (Message.KeyExists(ErrorCode.SupplyOutOfRange12v))
				{
				    errorFlag = Message.GetBool(ErrorCode.SupplyOutOfRange12v);
				}
			    return errorFlag;
			}
        }
	}
}
