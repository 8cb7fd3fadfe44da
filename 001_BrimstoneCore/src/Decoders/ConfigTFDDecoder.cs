/*
 * Decoder for TFD configuration messages. All its behavior comes from BaseConfigDecoder, with the
 * object key and encoder taken from ConfigTFDEncoder.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public class ConfigTFDDecoder : BaseConfigDecoder
	{
		#region "DerivedClass Methods"

		protected override byte GetObjectKey()
		{
			return ConfigTFDEncoder.ObjectKey;
		}

		#endregion // "DerivedClass Methods"

		public ConfigTFDDecoder(KlvMessage message)
			: base(message)
		{
		}
        #region "BaseConfigDecoder Methods"
        /// <summary>
        /// Gives FileNameList a TFD encoder for building file definitions.
        /// </summary>
        public override BaseConfigEncoder CreateEncoder()
        {
            return new ConfigTFDEncoder();
        }
        #endregion
	}
}
