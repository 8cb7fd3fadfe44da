/*
 * Reads GPIO input and output values from a message. IsInputValue and IsOutputValue report which
 * attribute is present, while GetInputValue and GetOutputValue read without checking, so callers
 * test presence first.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    public class NiosGPIOControlDecoder : BaseDecoder
    {
        protected override byte GetObjectKey()
        {
            // A literal object key, not taken from NiosGPIOControlEncoder the way the attribute
            // names are.
            return 127;
        }

        public NiosGPIOControlDecoder(KlvMessage message) : base(message) { }

        public bool IsInputValue()
        {
            return Message.KeyExists(NiosGPIOControlEncoder.AttributeNames.GpioInput);
        }

        public bool IsOutputValue()
        {
            return Message.KeyExists(NiosGPIOControlEncoder.AttributeNames.GpioOutput);
        }

        public int GetInputValue()
        {
            return Message.GetInt32(NiosGPIOControlEncoder.AttributeNames.GpioInput);
        }

        public int GetOutputValue()
        {
            return Message.GetInt32(NiosGPIOControlEncoder.AttributeNames.GpioOutput);
        }
    }
}
