/*
 * Decoder for colorspace configuration messages. All its behavior comes from BaseConfigDecoder,
 * with the object key and encoder taken from ConfigColorspaceEncoder.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public class ConfigColorspaceDecoder : BaseConfigDecoder
	{
		#region "DerivedClass Methods"

		protected override byte GetObjectKey()
		{
			return ConfigColorspaceEncoder.ObjectKey;
		}

		#endregion // "DerivedClass Methods"

		public ConfigColorspaceDecoder(KlvMessage message)
			: base(message)
		{
		}
        #region "BaseConfigDecoder Methods"
        /// <summary>
        /// Gives FileNameList a colorspace encoder for building file definitions.
        /// </summary>
        public override BaseConfigEncoder CreateEncoder()
        {
            return new ConfigColorspaceEncoder();
        }
        #endregion
	}
}
