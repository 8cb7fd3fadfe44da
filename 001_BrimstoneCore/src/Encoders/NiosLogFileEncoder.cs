/*
 * Requests the log file size and chunks of log data under object key 155. Each method sets Command
 * to Get before writing one entry.
 */
namespace BrimstoneCore.Encoders
{
    using BrimstoneCore.Messaging;
    using ErrorCode = BrimstoneCore.ErrorCodes.MessageTable.ErrorCode;

    public class NiosLogFileEncoder : BaseEncoder
    {
        public enum AttributeName
        {
            /// <summary>
            /// This negative ID differs from every non-negative offset that RequestLogFileData puts
            /// in the same attribute slot.
            /// </summary>
            NiosLogFileSize = -256,
        }

        private static byte s_ObjectKey = 155;

        public NiosLogFileEncoder()
        {
            base.ObjectKey = s_ObjectKey;
            this.ErrorState = ErrorCode.Ok;
        }

        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        public void RequestLogFileSize()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetUInt32(AttributeName.NiosLogFileSize, 0);
        }

        public void RequestLogFileData(int offset, int size)
        {
            this.Command = KlvMessageCommandId.Get;
            // The offset is written as the attribute ID and the size as the value. For example,
            // RequestLogFileData(1024, 512) writes attribute 1024 with value 512.
            this.SetInt32(offset, size);
        }
    }
}
