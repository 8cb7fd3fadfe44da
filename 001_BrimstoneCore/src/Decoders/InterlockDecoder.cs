/*
 * Turns an interlock message into an array of BrimstoneInterlock objects by walking two levels of
 * nesting: an outer message at key 0 whose child messages each hold one interlock. A
 * MissingFieldException during decoding is logged to EngineeringLog together with the exception
 * and the message text, and the result becomes an empty array.
 */
using System;

using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;
using Common.Logging;

namespace BrimstoneCore.Decoders
{
    public class InterlockDecoder : BaseDecoder
    {
        protected override byte GetObjectKey()
        {
            return InterlockEncoder.ObjectKey;
        }

        public InterlockDecoder(KlvMessage message)
            : base(message)
        { }

        public InterlockEncoder.BrimstoneInterlock[] InterlockList()
        {
            InterlockEncoder.BrimstoneInterlock[] list = new InterlockEncoder.BrimstoneInterlock[0];

            try
            {
                KlvMessage outerInterlockMsg = Message.GetMessage(0);
                int[] msgIds = outerInterlockMsg.GetMessageKeys();

                // The array is sized before any entry is decoded. A MissingFieldException part way
                // through gives the empty array below, so no caller sees a null slot.
                list = new InterlockEncoder.BrimstoneInterlock[msgIds.Length];

                int j = 0;
                // Entries are decoded in the order that GetMessageKeys returns, so index j follows
                // that order and not the key values.
                foreach (int msgId in msgIds)
                {
                    KlvMessage innerInterlockMsg = outerInterlockMsg.GetMessage(msgId);
                    list[j] = new InterlockEncoder.BrimstoneInterlock();
                    list[j].FromMessage(innerInterlockMsg);
                    j++;
                }
            }
            catch (MissingFieldException missinge)
            {
                // The log entry includes the whole message text so the failing field can be
                // traced. Exceptions other than MissingFieldException are not caught here and
                // reach the caller.
                string msg = "An exception was generated while decoding Interlock info.  Exception: " + missinge.ToString() + " Message: " + Message.ToString();
                EngineeringLog.LogEvent(LogManager.Severity.Error, msg);
                list = new InterlockEncoder.BrimstoneInterlock[0];
            }

            return list;
        }
    }
}
