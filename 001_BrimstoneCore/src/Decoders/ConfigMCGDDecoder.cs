/*
 * Decodes MCGD configuration messages on top of BaseConfigDecoder. It adds raw access to the
 * message, the file-data item, and an active test pattern that can be read and written.
 * CreateSetMessage builds a new Set message wrapped in this decoder, and the ActivePattern setter
 * then writes into that new message.
 */
using System;

using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public class ConfigMCGDDecoder : BaseConfigDecoder
	{
		#region "DerivedClass Methods"

		protected override byte GetObjectKey()
		{
			return ConfigMCGDEncoder.ObjectKey;
		}

		#endregion // "DerivedClass Methods"

		public ConfigMCGDDecoder(KlvMessage message)
			: base(message)
		{
		}

		public KlvMessage GetMessage()
		{
			// Returns the wrapped message object itself, so values written through ActivePattern
			// appear in it.
			return Message;
		}

        public ConfigMCGDEncoder.MCGDItem MCGDInfo
        {
            get
            {
                KlvMessage msg = this.Message.GetMessage(BaseConfigEncoder.BaseAttributeName.FileData);
                if (msg == null)
                    return null;
                else
                {
                    // A null file-data sub-message gives null; otherwise the sub-message is
                    // wrapped in an MCGDItem.
                    return new ConfigMCGDEncoder.MCGDItem(msg);
                }
            }
        }

        #region "BaseConfigDecoder Methods"
        public override BaseConfigEncoder CreateEncoder()
        {
            return new ConfigMCGDEncoder();
        }
        #endregion

		public TestPatternEncoder.UncorrectedPattern ActivePattern
		{
			get
			{
				TestPatternEncoder.UncorrectedPattern pattern = TestPatternEncoder.UncorrectedPattern.None;

				if (Message.KeyExists(ConfigMCGDEncoder.AttributeName.ActivePattern))
				{
					byte val = Message.GetByte(ConfigMCGDEncoder.AttributeName.ActivePattern);

					// Looks for an enum member with this byte value. A byte with no match gives
					// None, the same result as a missing key.
					foreach (TestPatternEncoder.UncorrectedPattern p in Enum.GetValues(typeof(TestPatternEncoder.UncorrectedPattern)))
					{
						if ((byte)p == val)
						{
							pattern = p;
							break;
						}
					}
				}
				return pattern;
			}
			set
			{
				Message.SetByte(ConfigMCGDEncoder.AttributeName.ActivePattern, (byte)value);
			}
		}

		public static ConfigMCGDDecoder CreateSetMessage()
		{
			ConfigMCGDEncoder encoder = new ConfigMCGDEncoder();
			encoder.Command = KlvMessageCommandId.Set;
			encoder.ErrorState = ErrorCodes.MessageTable.ErrorCode.Ok;

			// The encoder is passed as the message, so this decoder reads and writes the encoder's
			// own data. The message starts with the Set command and an Ok error state.
			return new ConfigMCGDDecoder(encoder);
		}
	}
}
