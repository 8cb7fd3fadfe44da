/*
 * Decodes PCT configuration messages. File handling comes from BaseConfigDecoder, and PCTBypass
 * reads one boolean flag by its ConfigPCTEncoder attribute.
 */
using System;

using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public class ConfigPCTDecoder : BaseConfigDecoder
	{
		#region "DerivedClass Methods"

		protected override byte GetObjectKey()
		{
			return ConfigPCTEncoder.ObjectKey;
		}

		#endregion // "DerivedClass Methods"

		public ConfigPCTDecoder(KlvMessage message)
			: base(message)
		{
		}
        #region "BaseConfigDecoder Methods"
        /// <summary>
        /// Supplies the ConfigPCTEncoder that FileNameList uses to build file definitions.
        /// </summary>
        public override BaseConfigEncoder CreateEncoder()
        {
            return new ConfigPCTEncoder();
        }
        #endregion

        public Boolean PCTBypass
        {
            get
            {
                return Message.GetBool(ConfigPCTEncoder.AttributeName.PCTBypass);
            }
        }
	}
}
