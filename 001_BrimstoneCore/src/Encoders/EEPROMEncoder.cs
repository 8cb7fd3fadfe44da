using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders
{
    public class EEPROMEncoder: BaseEncoder
    {
        
        // This is an estimate of the number of words per second 
        // that the eeprom can write.
        // the guess I got is 75 words (150 bytes) for every two seconds
        public static int WriteSpeedBps = 2000; 
        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        public EEPROMEncoder()
        {
            base.ObjectKey = s_ObjectKey;
        }

        /// <summary>
        /// The offset is used as the attribute key, so each write is keyed by its memory position.
        /// </summary>
        public void WriteData(byte[] data, int offset)
        {
            Command = KlvMessageCommandId.Set;
            SetProperty( offset, data );
        }

        /// <summary>
        /// The offset is the key and the requested byte count is its value.
        /// </summary>
        public void RequestData( int offset, int size )
        {
            Command = KlvMessageCommandId.Get;
            SetInt32( offset, size );
        }

        private static byte s_ObjectKey = 151;
    }
}
