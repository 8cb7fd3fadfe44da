/*
 * Decodes TCGD configuration messages. It adds FileInfo to the shared file handling in
 * BaseConfigDecoder, with the object key and encoder taken from ConfigTCGDEncoder.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public class ConfigTCGDDecoder : BaseConfigDecoder
	{
		#region "DerivedClass Methods"

		protected override byte GetObjectKey()
		{
			return ConfigTCGDEncoder.ObjectKey;
		}

		#endregion // "DerivedClass Methods"

		public ConfigTCGDDecoder(KlvMessage message)
			: base(message)
		{
		}

        public ConfigTCGDEncoder.TCGDItem FileInfo
        {
            get
            {
                // Reads the sub-message under key 314 and wraps it in a TCGDItem; a null
                // sub-message gives null.
                KlvMessage msg = this.Message.GetMessage(314);
                if (msg == null)
                    return null;
                else
                {
                    return new ConfigTCGDEncoder.TCGDItem(msg);
                }
            }
        }

        #region "BaseConfigDecoder Methods"
        /// <summary>
        /// FileNameList uses this encoder's FileFactory for TCGD file entries.
        /// </summary>
        public override BaseConfigEncoder CreateEncoder()
        {
            return new ConfigTCGDEncoder();
        }
        #endregion
	}
}
