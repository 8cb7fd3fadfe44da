using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;

namespace BrimstoneCore.Decoders
{
	/// <summary>
	/// AuxLensDecoder to decode messages from the lens system related to system configuration
	/// </summary>
	public class AuxLensDecoder : BaseDecoder
	{
		protected override byte GetObjectKey()
		{
			return AuxLensEncoder.ObjectKey;
		}

		public AuxLensDecoder(KlvMessage message)
			: base(message)
		{
		}

		#region Settings

		public AuxLensEncoder.AuxiliaryLensState GetAuxLensState()
		{
			// The state is read from key 0 and cast without range checking, so unknown values pass
			// through as undefined enum members.
			return (AuxLensEncoder.AuxiliaryLensState)Message.GetInt32(0);
		}
		#endregion //Settings
	}
}
