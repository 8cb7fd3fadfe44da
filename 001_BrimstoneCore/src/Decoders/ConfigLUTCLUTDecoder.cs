/*
 * Decoder for LUTCLUT configuration messages. All its behavior comes from BaseConfigDecoder, with
 * the object key and encoder taken from ConfigLUTCLUTEncoder.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public class ConfigLUTCLUTDecoder : BaseConfigDecoder
	{
		#region "DerivedClass Methods"

		protected override byte GetObjectKey()
		{
			return ConfigLUTCLUTEncoder.ObjectKey;
		}

		#endregion // "DerivedClass Methods"

		public ConfigLUTCLUTDecoder(KlvMessage message)
			: base(message)
		{
		}
        #region "BaseConfigDecoder Methods"
        /// <summary>
        /// Gives FileNameList a LUTCLUT encoder for building file definitions.
        /// </summary>
        public override BaseConfigEncoder CreateEncoder()
        {
            return new ConfigLUTCLUTEncoder();
        }
        #endregion
	}
}
