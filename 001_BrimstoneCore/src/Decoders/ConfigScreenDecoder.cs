/*
 * Decodes screen configuration messages. It adds ScreenInfo to the shared file handling in
 * BaseConfigDecoder, with the object key and encoder taken from ConfigScreenEncoder.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public class ConfigScreenDecoder : BaseConfigDecoder
	{
		#region "DerivedClass Methods"

		protected override byte GetObjectKey()
		{
			return ConfigScreenEncoder.ObjectKey;
		}

		#endregion // "DerivedClass Methods"

		public ConfigScreenDecoder(KlvMessage message)
			: base(message)
		{
		}
        public ConfigScreenEncoder.ScreenItem ScreenInfo
        {
            get
            {
                // Reads the sub-message under key 314 and wraps it in a ScreenItem; a null
                // sub-message gives null.
                KlvMessage msg = this.Message.GetMessage(314);
                if (msg == null)
                    return null;
                else
                {
                    return new ConfigScreenEncoder.ScreenItem(msg);
                }
            }
        }

        #region "BaseConfigDecoder Methods"
        /// <summary>
        /// FileNameList uses this encoder's FileFactory for screen file entries.
        /// </summary>
        public override BaseConfigEncoder CreateEncoder()
        {
            return new ConfigScreenEncoder();
        }
        #endregion
	}
}
