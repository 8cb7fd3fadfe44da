/*
 * Decoder for TFR configuration messages. All its behavior comes from BaseConfigDecoder, with the
 * object key and encoder taken from ConfigTFREncoder.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public class ConfigTFRDecoder : BaseConfigDecoder
	{
		#region "DerivedClass Methods"

		protected override byte GetObjectKey()
		{
			return ConfigTFREncoder.ObjectKey;
		}

		#endregion // "DerivedClass Methods"

		public ConfigTFRDecoder(KlvMessage message)
			: base(message)
		{
		}
        #region "BaseConfigDecoder Methods"
        /// <summary>
        /// Gives FileNameList a TFR encoder for building file definitions.
        /// </summary>
        public override BaseConfigEncoder CreateEncoder()
        {
            return new ConfigTFREncoder();
        }
        #endregion
	}
}
