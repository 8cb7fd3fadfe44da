/*
 * Decoder for TIR configuration messages. All its behavior comes from BaseConfigDecoder, with the
 * object key and encoder taken from ConfigTIREncoder.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public class ConfigTIRDecoder : BaseConfigDecoder
	{
		#region "DerivedClass Methods"

		protected override byte GetObjectKey()
		{
			return ConfigTIREncoder.ObjectKey;
		}

		#endregion // "DerivedClass Methods"

		public ConfigTIRDecoder(KlvMessage message)
			: base(message)
		{
		}
        #region "BaseConfigDecoder Methods"
        /// <summary>
        /// Gives FileNameList a TIR encoder for building file definitions.
        /// </summary>
        public override BaseConfigEncoder CreateEncoder()
        {
            return new ConfigTIREncoder();
        }
        #endregion
	}
}
