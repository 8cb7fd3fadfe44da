/*
 * Reports whether each Enigma self-test passed by reading the same error codes that
 * EnigmaErrorStatusDecoder exposes, inverted and stricter about missing data. A property is true
 * only when its code is present and its value is false. An absent code counts as not passed rather
 * than as no error.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;
using static BrimstoneCore.ErrorCodes.MessageTable;

namespace BrimstoneCore.Decoders
{
	public class EnigmaSelfTestDecoder : BaseDecoder
	{
        protected override byte GetObjectKey()
        {
            return EnigmaEncoder.ObjectKey;
        }

		#region Constructors

		public EnigmaSelfTestDecoder(KlvMessage message) : base (message)
		{
		}

		#endregion

		#region Properties Obtained from SWE

		/// <summary>
		/// The &amp;&amp; short-circuits, so GetBool runs only after KeyExists confirms the code.
		/// Worked cases: absent gives false, present and true gives false, present and false gives
		/// true.
		/// </summary>
		public bool UserLoaderIntegrityTestPass
		{
			get { return (Message.KeyExists(ErrorCode.UserLoaderAlgoIntegrityError) && Message.GetBool(ErrorCode.UserLoaderAlgoIntegrityError) == false); }
		}

		public bool TLSAlgoIntegrityTestPass
		{
            get { return (Message.KeyExists(ErrorCode.TLSIntegrityError) && Message.GetBool(ErrorCode.TLSIntegrityError) == false); }
		}

		public bool SHAAlgoIntegrityTestPass
		{
            get { return (Message.KeyExists(ErrorCode.SHAAlgoIntegrityError) && Message.GetBool(ErrorCode.SHAAlgoIntegrityError) == false); }
		}

		public bool RSAAlgoIntegrityTestPass
		{
            get { return (Message.KeyExists(ErrorCode.RSAAlgoIntegrityError) && Message.GetBool(ErrorCode.RSAAlgoIntegrityError) == false); }
		}

		/// <summary>
		/// Reads RNGAlgoIntegrityError despite the Hardware name. Likewise
		/// DRNGHardwareIntegrityTestPass reads DRNGAlgoIntegrityError, and
		/// FPGAConfigAlgoIntegrityTestPass reads FPGAConfigurationIntegrityError.
		/// </summary>
		public bool RNGHardwareIntegrityTestPass
		{
            get { return (Message.KeyExists(ErrorCode.RNGAlgoIntegrityError) && Message.GetBool(ErrorCode.RNGAlgoIntegrityError) == false); }
		}

		public bool MainAppIntegrityTestPass
		{
            get { return (Message.KeyExists(ErrorCode.MainAppIntegrityError) && Message.GetBool(ErrorCode.MainAppIntegrityError) == false); }
		}

		public bool HMACAlgoIntegrityTestPass
		{
            get { return (Message.KeyExists(ErrorCode.HMACAlgoIntegrityError) && Message.GetBool(ErrorCode.HMACAlgoIntegrityError) == false); }
		}

		public bool FPGAConfigAlgoIntegrityTestPass
		{
            get { return (Message.KeyExists(ErrorCode.FPGAConfigurationIntegrityError) && Message.GetBool(ErrorCode.FPGAConfigurationIntegrityError) == false); }
		}

		public bool FPGACineLinkIntegrityTestPass
		{
            get { return (Message.KeyExists(ErrorCode.FPGACineLinkDecryptionIntegrityError) && Message.GetBool(ErrorCode.FPGACineLinkDecryptionIntegrityError) == false); }
		}

		public bool DRNGHardwareIntegrityTestPass
		{
            get { return (Message.KeyExists(ErrorCode.DRNGAlgoIntegrityError) && Message.GetBool(ErrorCode.DRNGAlgoIntegrityError) == false); }
		}

		public bool AESAlgoIntegrityTestPass
		{
            get { return (Message.KeyExists(ErrorCode.AESAlgoIntegrityError) && Message.GetBool(ErrorCode.AESAlgoIntegrityError) == false); }
		}

		#endregion
	}
}
