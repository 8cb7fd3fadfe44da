/*
 * Reads the green, red and blue ICP data-path signature strings from a status message keyed by
 * TIStatusEncoder.AttributeName. Any colour whose key is missing returns an empty string.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public class TIDataPathDecoder : BaseDecoder
	{
		
		public TIDataPathDecoder(KlvMessage msg) : base(msg) {}

		protected override byte GetObjectKey()
		{
			return TIStatusEncoder.ObjectKey;
		}
		public string GreenDataPathSignature
		{
			get 
			{
                // Returns "" instead of null when the key is missing, so callers can compare or
                // display the result without a null check.
                if (Message.KeyExists(TIStatusEncoder.AttributeName.ICPDataPathSignatureGreen))
				    return Message.GetString(TIStatusEncoder.AttributeName.ICPDataPathSignatureGreen);
                else return "";
			}
		}		
	
		public string RedDataPathSignature
		{
			get 
			{
                if (Message.KeyExists(TIStatusEncoder.AttributeName.ICPDataPathSignatureRed))
				    return Message.GetString(TIStatusEncoder.AttributeName.ICPDataPathSignatureRed);
                else return "";
			}
		}		
	
		public string BlueDataPathSignature
		{
			get
			{
				if (Message.KeyExists(TIStatusEncoder.AttributeName.ICPDataPathSignatureBlue))
					return Message.GetString(TIStatusEncoder.AttributeName.ICPDataPathSignatureBlue);
				else return "";
			}
		}
	}
}
