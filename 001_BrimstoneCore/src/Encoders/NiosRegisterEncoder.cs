using System;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Nios Register Encoder Class: Object Class 110
    /// </summary>
    public class NiosRegisterEncoder : BaseEncoder
    {
        /// <summary>
        /// The object class key to be used in all CMAP messages
        /// </summary>
        static byte s_ObjectKey = 0x6E;

        /// <summary>
        /// Nios Register Attributes
        /// </summary>
        public enum AttributeName { 
            /// <summary>
            /// The members are register numbers sent as the attribute, so PowerState must stay at
            /// 50.
            /// </summary>
            None = 0,
            PowerState = 50 
        }


        /// <summary>
        /// This is the key to be used for object class NiosRegisterEncoder
        /// </summary>
        public static byte ObjectKey
        {
            get
            {
                return s_ObjectKey;
            }
        }

        /// <summary>
        /// Construct a NiosRegisterEncoder
        /// </summary>
        public NiosRegisterEncoder()
        {
            // This constructor does not set ErrorState, unlike the other encoders, so it keeps the
            // base class's initial value.
            base.ObjectKey = s_ObjectKey;
        }

        /// <summary>
        /// Creates a command that would be used to set a registers value
        /// </summary>
        /// <param name="register">passed in register to be modified</param>
        /// <param name="value">the value to modified too within the register</param>
        public bool SetRegisterValue(NiosRegisterEncoder.AttributeName register, int value)
        {
            bool result = false;

            Command = KlvMessageCommandId.Set;

            // SetInt32's return is passed through unchanged, so the caller learns whether the
            // value was stored.
            result = SetInt32(register, value);

            return result;
        }

        /// <summary>
        /// Creates a command that would request the value of a register.
        /// </summary>
        public bool RequestRegisterValue(NiosRegisterEncoder.AttributeName register)
        {
            bool result = false;

            Command = KlvMessageCommandId.Get;

            // The zero only fills the Get's value field.
            result = SetInt32(register, 0);

            return result;
        }

        /// <summary>
        /// Creates a command that would Update the value of a register.
        /// </summary>
        /// <param name="register">passed in register to be modified</param>
        /// <param name="value">the value to modified too within the register</param>
        public bool UpdateRegisterValue(NiosRegisterEncoder.AttributeName register, int value)
        {
            bool result = false;

            // Update is a third command type, separate from Set; the payload is the same as in
            // SetRegisterValue.
            Command = KlvMessageCommandId.Update;
            
            result = SetInt32(register, value);

            return result;
        }
    }
}
