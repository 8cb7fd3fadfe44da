/*
 * Reads lamp history configuration: a nested file definition built through the encoder's
 * FileFactory, and a list of lamp type names unpacked by the base class's GetList.
 */
using System.Collections.Generic;
 
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    public class LampHistoryDecoder : BaseConfigDecoder
    {
        protected override byte GetObjectKey()
        {
            return LampHistoryEncoder.ObjectKey;
        }

        public override BaseConfigEncoder CreateEncoder()
        {
            return new LampHistoryEncoder();
        }

        public LampHistoryDecoder(KlvMessage message)
            : base(message)
        { }

        public BaseConfigEncoder.BaseFileDefinition LampHistoryFileInfo
        {
            get
            {
                KlvMessage nested = Message.GetMessage(0x013A);
                // A new LampHistoryEncoder is created on every access only to reach its
                // FileFactory. The nested message is read from literal key 0x013A.
                return CreateEncoder().FileFactory.CreateFileDefinition(nested);
            }
        }

        public IList<string> LampTypeList
        {
            get
            {
                KlvMessage nested = Message.GetMessage(LampHistoryEncoder.AttributeName.LampTypeDefinition);
                return GetList(nested);
            }
        }
    }
}
