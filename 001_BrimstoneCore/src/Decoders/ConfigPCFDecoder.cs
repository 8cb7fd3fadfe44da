/*
 * Decoder for PCF configuration messages. All its behavior comes from BaseConfigDecoder, with the
 * object key and encoder taken from ConfigPCFEncoder.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public class ConfigPCFDecoder : BaseConfigDecoder
	{
		#region "DerivedClass Methods"

		protected override byte GetObjectKey()
		{
			return ConfigPCFEncoder.ObjectKey;
		}

		#endregion // "DerivedClass Methods"

		public ConfigPCFDecoder(KlvMessage message)
			: base(message)
		{
		}
        #region "BaseConfigDecoder Methods"
        /// <summary>
        /// Gives FileNameList a PCF encoder for building file definitions.
        /// </summary>
        public override BaseConfigEncoder CreateEncoder()
        {
            return new ConfigPCFEncoder();
        }
        #endregion
	}
}
