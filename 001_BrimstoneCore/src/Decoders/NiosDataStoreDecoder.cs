/*
 * Unpacks one compressed data store from a message into its own nested message.
 */
using SevenZip;
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;

namespace BrimstoneCore.Decoders
{
    public class NiosDataStoreDecoder : BaseDecoder
    {
        public NiosDataStoreDecoder(KlvMessage message) : base(message) { }

        protected override byte GetObjectKey()
        {
            return 130;
        }

        /// <summary>
        /// Returns null when dataStore is not a key of Message. Otherwise it decompresses the
        /// stored bytes with SevenZipExtractor.ExtractBytes and writes the result under the same
        /// key on newMessage rather than on Message. It then parses that entry as a nested message
        /// and stamps the dataStore id, cast to a byte, as its ObjectKey.
        /// </summary>
        public KlvMessage GetDataStore(EncoderId dataStore)
        {
            if (Message.KeyExists(dataStore))
            {
                KlvMessage newMessage = Message.Copy();

                byte[] rawBytes = Message.GetProperty(dataStore);
                byte[] message = SevenZipExtractor.ExtractBytes(rawBytes);

                newMessage.SetProperty(dataStore, message);
                KlvMessage retVal = newMessage.GetMessage(dataStore);
                retVal.ObjectKey = (byte)dataStore;

                return retVal;
            }
            return null;
        }
    }
}
