namespace BrimstoneCore.Encoders
{
	using BrimstoneCore.ErrorCodes;
	using BrimstoneCore.Messaging;
	using Common;
	using Common.Logging;

    /// <summary>
    /// Encodes the Nios Data Store
    /// </summary>
    public class NiosDataStoreEncoder : BaseEncoder
    {
        /// <summary>
        /// Enum Attribute names
        /// </summary>
        public enum AttributeName
        {
            /// <summary>
            /// Control Eeprom Clear Datastores
            /// </summary>
            Datastore_Control = 0x00
        }

        /// <summary>
        /// Enum Attribute values
        /// </summary>
        public enum AttributeValue
        {
            /// <summary>
            /// Control Eeprom Clear Datastore values
            /// </summary>
            Datastore_Control_Clear = 0x01
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NiosDataStoreEncoder"/> class.
        /// </summary>
        public NiosDataStoreEncoder()
        {
            // Object key 130 addresses the datastore object, so the same encoder can request or
            // replace another encoder's stored data.
            ObjectKey = 130;
            ErrorState = MessageTable.ErrorCode.Ok;
        }

        /// <summary>
        /// Requests the data store.
        /// </summary>
        /// <param name="dataStore">The data store.</param>
        public void RequestDataStore(EncoderId dataStore)
        {
            Command = KlvMessageCommandId.Get;

            // The encoder id serves as both the attribute and the value; the cast to byte keeps
            // only the low 8 bits of the id.
            SetInt32(dataStore, (byte)dataStore);
        }

        /// <summary>
        /// Sets the data store.
        /// </summary>
        /// <param name="dataStore">The data store.</param>
        /// <param name="source">The source.</param>
        public void SetDataStore(EncoderId dataStore, KlvMessage source)
        {
            Command = KlvMessageCommandId.Set;

            // The compressor's dictionary size is a static shared setting, so the previous value
            // is saved and put back after compressing.
            int prevLzmaDictionarySize = SevenZip.SevenZipCompressor.LzmaDictionarySize;
            // 1 << 15 gives a 32768-byte dictionary for this payload.
            SevenZip.SevenZipCompressor.LzmaDictionarySize = 1 << 15;
            byte[] lzmaCompressed = SevenZip.SevenZipCompressor.CompressBytes(source.PayloadToBytes());
            SetProperty(dataStore, lzmaCompressed);
            // The restore is not in a finally block, so an exception from compression leaves the
            // smaller dictionary size in place.
            SevenZip.SevenZipCompressor.LzmaDictionarySize = prevLzmaDictionarySize;            
        }

        /// <summary>
        /// Requests to clear the data store.
        /// </summary>
        public void ClearDataStore()
        {
            Command = KlvMessageCommandId.Set;

            // Writing the clear value 0x01 to the control attribute asks the device to clear its
            // datastores.
            SetInt32(AttributeName.Datastore_Control, (int)AttributeValue.Datastore_Control_Clear);
        }
    }
}
