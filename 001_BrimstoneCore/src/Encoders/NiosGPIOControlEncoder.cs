/*
 * Builds Get and Set requests for GPIO input and output state under object key 127, and each
 * method sets Command before writing one entry. The plain input and output calls use Int32. The
 * pulse requests pack pin and duration into a single Int64 written with SetInt64.
 */
namespace BrimstoneCore.Encoders
{
    using BrimstoneCore.Messaging;

    public class NiosGPIOControlEncoder : BaseEncoder
    {
        public enum AttributeNames
        {
            GpioInput = 0,
            GpioOutput = 1,
            GpioOutputPulseHigh = 2,
            GpioOutputPulseLow = 3,
        }

        private static byte s_ObjectKey = 127;

        public NiosGPIOControlEncoder()
        {
            base.ObjectKey = s_ObjectKey;
        }

        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        public void RequestInput()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeNames.GpioInput, 0);
        }

        public void RequestOutput()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32(AttributeNames.GpioOutput, 0);
        }

        public void SetOutput(int output)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32(AttributeNames.GpioOutput, output);
        }

        public void SetOutputPulseHigh(int pin, int duration)
        {
            this.Command = KlvMessageCommandId.Set;
            // The pin fills the upper 32 bits and the duration is added below it: pin 3 with
            // duration 500 gives 3 × 4294967296 + 500 = 12884902388. A negative duration is
            // sign-extended and borrows from the pin half, so pin 1 with duration -1 gives
            // 4294967295.
            long param = ((long)pin << 32) + duration;
            this.SetInt64(AttributeNames.GpioOutputPulseHigh, param);
        }

        public void SetOutputPulseLow(int pin, int duration)
        {
            this.Command = KlvMessageCommandId.Set;
            // Uses the same packing as SetOutputPulseHigh and differs only in the attribute it
            // writes.
            long param = ((long)pin << 32) + duration;
            this.SetInt64(AttributeNames.GpioOutputPulseLow, param);
        }
    }
}
