/*
 * Decoder for gamma configuration messages. All its behavior comes from BaseConfigDecoder, with
 * the object key and encoder taken from ConfigGammaEncoder.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public class ConfigGammaDecoder : BaseConfigDecoder
	{
		#region "DerivedClass Methods"

		protected override byte GetObjectKey()
		{
			return ConfigGammaEncoder.ObjectKey;
		}

		#endregion // "DerivedClass Methods"

		public ConfigGammaDecoder(KlvMessage message)
			: base(message)
		{
		}
        #region "BaseConfigDecoder Methods"
        /// <summary>
        /// Gives FileNameList a gamma encoder for building file definitions.
        /// </summary>
        public override BaseConfigEncoder CreateEncoder()
        {
            return new ConfigGammaEncoder();
        }
        #endregion
	}
}
