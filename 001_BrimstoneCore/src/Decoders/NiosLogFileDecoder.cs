/*
 * Reads the log file size from a message, returning 0 when the NiosLogFileSize attribute is
 * absent, so an absent size and an empty log look the same to callers.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    public class NiosLogFileDecoder : BaseDecoder
    {
        public NiosLogFileDecoder(KlvMessage msg) : base(msg) { }

        protected override byte GetObjectKey()
        {
            return NiosLogFileEncoder.ObjectKey;
        }

        /// <summary>
        /// Size of NIOS Log file
        /// </summary>
        public int LogFileSize
        {
            get
            {
                int value = 0;
                if (Message.KeyExists(NiosLogFileEncoder.AttributeName.NiosLogFileSize))
                {
                    value = Message.GetInt32(NiosLogFileEncoder.AttributeName.NiosLogFileSize);
                }
                return value;
            }
        }
    }
}
