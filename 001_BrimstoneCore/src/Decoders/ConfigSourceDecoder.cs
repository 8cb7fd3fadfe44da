/*
 * Decodes a config-source KlvMessage. It exposes the message's FileData entry as a SourceItem and
 * supplies a matching ConfigSourceEncoder through CreateEncoder.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;
namespace BrimstoneCore.Decoders
{
    public class ConfigSourceDecoder : BaseConfigDecoder
    {
        protected override byte GetObjectKey()
        {
            return ConfigSourceEncoder.ObjectKey;
        }

        public ConfigSourceDecoder(KlvMessage message)
            : base(message)
        {
        }

        public ConfigSourceEncoder.SourceItem SourceInfo
        {
            get
            {
                KlvMessage energyMessage = this.Message.GetMessage((int)
                     ConfigSourceEncoder.BaseAttributeName.FileData);
                // A message without a FileData entry yields null rather than an empty SourceItem,
                // so callers must check for null before use.
                if (energyMessage == null)
                {
                    return null;
                }

                return new ConfigSourceEncoder.SourceItem(energyMessage);
            }
        }

        public override BaseConfigEncoder CreateEncoder()
        {
            return new ConfigSourceEncoder();
        }
    }
}
