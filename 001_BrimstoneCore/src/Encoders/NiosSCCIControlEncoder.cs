using System;
using BrimstoneCore.Messaging;
using BrimstoneCore.ErrorCodes;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Nios SCCI Control Encoder: Object Class 124
    /// </summary>
    public class NiosSCCIControlEncoder : BaseEncoder
    {
        /// <summary>
        /// The object class key to be used in all CMAP messages
        /// </summary>
        static byte s_ObjectKey = 0x7C;

        /// <summary>
        /// Nios SCCI attributes:
        /// </summary>
        public enum AttributeNames { 
            /// <summary>
            /// turn off the lamp
            /// </summary>
            ScciLampOff = 0,
            /// <summary>
            /// turn on the lamp
            /// </summary>
            ScciLampOn = 1, 
            /// <summary>
            /// open the douser
            /// </summary>
            ScciDouserOpen = 2, 
            /// <summary>
            /// close the douser
            /// </summary>
            ScciDouserClose = 3 
        };


        /// <summary>
        /// Initialize and set the base object key
        /// </summary>
        public NiosSCCIControlEncoder()
        {
            // The base class carries the key into every message built by this instance, so it must
            // be set before any request method runs.
            base.ObjectKey = s_ObjectKey;

            ErrorState = ErrorCodes.MessageTable.ErrorCode.Ok;
        }

        /// <summary>
        /// This is the key to be used for object class NiosSCCIControlEncoder
        /// </summary>
        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// Request scci lamp off
        /// </summary>
        public void RequestScciLampOff()
        {
            // Lamp and douser actions are each their own attribute, and every one is sent as a Get
            // with a zero filler, not as a Set.
            Command = KlvMessageCommandId.Get;

            // Attribute 0 is lamp off. The action is chosen by the attribute id, not by the value,
            // which is always 0.
            SetInt32(NiosSCCIControlEncoder.AttributeNames.ScciLampOff, 0);
        }

        /// <summary>
        /// Request scci lamp on
        /// </summary>
        public void RequestScciLampOn()
        {
            Command = KlvMessageCommandId.Get;

            SetInt32(NiosSCCIControlEncoder.AttributeNames.ScciLampOn, 0);
        }
        /// <summary>
        /// Request scci douser open
        /// </summary>
        public void RequestScciDouserOpen()
        {
            Command = KlvMessageCommandId.Get;

            // The douser uses attributes 2 and 3, which follow the lamp's 0 and 1 on the same
            // object.
            SetInt32(NiosSCCIControlEncoder.AttributeNames.ScciDouserOpen, 0);
        }
        /// <summary>
        /// Request scci douser close
        /// </summary>
        public void RequestScciDouserClose()
        {
            Command = KlvMessageCommandId.Get;

            SetInt32(NiosSCCIControlEncoder.AttributeNames.ScciDouserClose, 0);
        }

    }
}
