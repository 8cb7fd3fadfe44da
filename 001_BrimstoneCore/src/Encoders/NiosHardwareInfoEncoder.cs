/*
 * Produces ready-made Get requests for hardware-information attributes under object key 120. Each
 * static factory creates a new encoder, sets Command to Get, sets ErrorState to Ok again, and
 * writes one zero-valued entry for its attribute. A caller therefore gets a separate encoder per
 * attribute. The backplane serial request writes its zero as Int64, while every other factory uses
 * Int32.
 */
namespace BrimstoneCore.Encoders
{
    using BrimstoneCore.Messaging;
    using ErrorCode = BrimstoneCore.ErrorCodes.MessageTable.ErrorCode;

    public class NiosHardwareInfoEncoder : BaseEncoder
    {
        public enum AttributeName
        {
            FaceplateBoard = 0,
            PIB = 1,
            Backplane = 2,
            PIBSerialNumber = 3,
            BackplaneSerialNumber = 4,
            OptionCardHw = 5,
            OptionCardSerialNumber = 6,
        }

        public NiosHardwareInfoEncoder()
        {
            // Assigned through this.ObjectKey directly, because this class declares no static
            // ObjectKey that would hide the inherited member. There is also no static accessor for
            // 120.
            this.ObjectKey = 120;
            this.ErrorState = ErrorCode.Ok;
        }

        public static NiosHardwareInfoEncoder CreatePibInfoRequest()
        {
            // A new encoder per call means factory results never share Command, ErrorState or
            // written entries.
            NiosHardwareInfoEncoder encoder = new NiosHardwareInfoEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.ErrorState = ErrorCode.Ok;
            encoder.SetInt32(AttributeName.PIB, 0);
            return encoder;
        }

        public static NiosHardwareInfoEncoder CreateFaceplateBoardInfoRequest()
        {
            NiosHardwareInfoEncoder encoder = new NiosHardwareInfoEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.ErrorState = ErrorCode.Ok;
            encoder.SetInt32(AttributeName.FaceplateBoard, 0);
            return encoder;
        }

        public static NiosHardwareInfoEncoder CreateBackplaneInfoRequest()
        {
            NiosHardwareInfoEncoder encoder = new NiosHardwareInfoEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.ErrorState = ErrorCode.Ok;
            encoder.SetInt32(AttributeName.Backplane, 0);
            return encoder;
        }

        public static NiosHardwareInfoEncoder CreateOptionCardInfoRequest()
        {
            NiosHardwareInfoEncoder encoder = new NiosHardwareInfoEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.ErrorState = ErrorCode.Ok;
            encoder.SetInt32(AttributeName.OptionCardHw, 0);
            return encoder;
        }

        public static NiosHardwareInfoEncoder CreateBackplaneSerialRequest()
        {
            NiosHardwareInfoEncoder encoder = new NiosHardwareInfoEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.ErrorState = ErrorCode.Ok;
            // This one writes Int64, while the PIB and option-card serial requests write Int32, so
            // the payload width differs among the three serial-number requests.
            encoder.SetInt64(AttributeName.BackplaneSerialNumber, 0);
            return encoder;
        }

        public static NiosHardwareInfoEncoder CreatePIBSerialRequest()
        {
            NiosHardwareInfoEncoder encoder = new NiosHardwareInfoEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.ErrorState = ErrorCode.Ok;
            encoder.SetInt32(AttributeName.PIBSerialNumber, 0);
            return encoder;
        }

        public static NiosHardwareInfoEncoder CreateOptionCardSerialRequest()
        {
            NiosHardwareInfoEncoder encoder = new NiosHardwareInfoEncoder();
            encoder.Command = KlvMessageCommandId.Get;
            encoder.ErrorState = ErrorCode.Ok;
            encoder.SetInt32(AttributeName.OptionCardSerialNumber, 0);
            return encoder;
        }
    }
}
