/*
 * Builds KLV messages for the ballast. Each method sets Get or Set and writes one attribute keyed
 * by AttributeName. Reads carry Int32 0 as a placeholder, the range setter sends one byte, and the
 * current and power setters send a two-byte big-endian array. The constructor writes object key
 * 156 and an Ok error state directly, since this class keeps no static key field.
 */
using BrimstoneCore.Messaging;
using static BrimstoneCore.ErrorCodes.MessageTable;

namespace BrimstoneCore.Encoders
{
    public class NiosBallastControlEncoder : BaseEncoder
    {
        /// <summary>
        /// Hugin attribute type names for the NIOS Ballast
        /// </summary>
        public enum AttributeName
        {
            BallastInfo = 0,
            BallastPowerCondition = 1,
            BallastRangeAndTimer = 2,
            SetBallastRange = 3,
            SetBallastCurrent = 4,
            SetBallastPower = 5,
            BallastErrorState = 6,
        }

        /// <summary>
        /// Codes separate from the base ErrorState property. Unknown is -1, outside the 0x00 to
        /// 0x02 range of the other codes.
        /// </summary>
        public enum BallastErrorState
        {
            ErrorState_Unknown   = -1,
            ErrorState_Ok        = 0x00,
            ErrorState_Comm_Timeout   = 0x01,
            ErrorState_Comm_Parse     = 0x02
        }

        public NiosBallastControlEncoder()
            : base()
        {
            this.ObjectKey = 156;
            this.ErrorState = ErrorCode.Ok;
        }

        public void RequestBallastInfo()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeName.BallastInfo, 0);
        }

        public void RequestBallastPowerCondition()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeName.BallastPowerCondition, 0);
        }
        public void RequestBallastRangeAndTime()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeName.BallastRangeAndTimer, 0);
        }
        public void RequestSetBallastRange(byte range)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetByte(AttributeName.SetBallastRange, range);
        }
        public void RequestSetBallastCurrent(ushort current)
        {
            // High byte first: current 0x1234 (4660) becomes {0x12, 0x34}.
            byte[] data = new byte[2];
            data[0] = (byte)((current >> 8) & 0xFF);
            data[1] = (byte)((current >> 0) & 0xFF);
            this.Command = KlvMessageCommandId.Set;
            this.SetProperty(AttributeName.SetBallastCurrent, data);
        }

        public void RequestSetBallastPower(ushort power) // sent in units of 10 watts
        {
            // Integer division truncates: 1505 W becomes 150, sent as {0x00, 0x96}. The largest
            // ushort, 65535, becomes 6553, so the result always fits the two bytes.
            power /= 10;
            byte[] data = new byte[2];
            data[0] = (byte)((power >> 8) & 0xFF);
            data[1] = (byte)((power >> 0) & 0xFF);
            this.Command = KlvMessageCommandId.Set;
            this.SetProperty(AttributeName.SetBallastPower, data);
        }

        public void RequestErrorState()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeName.BallastErrorState, 0);
        }
    }
}
