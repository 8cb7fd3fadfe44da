/*
 * Extracts one log entry's severity and text from a message at construction time. The severity is
 * the first key found when probing Error, Info, Warning and Trace in that order, and the text is
 * the ASCII string stored under that key. With none of those keys present the severity stays
 * Unknown and the text stays empty.
 */
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
    public class RemoteLogDecoder : BaseDecoder
    {
        protected override byte GetObjectKey()
        {
            return RemoteLogEncoder.ObjectKey;
        }

        private string m_RemoteLogMessage = "";
        RemoteLogEncoder.AttributeName m_Severity = RemoteLogEncoder.AttributeName.Unknown;

        public RemoteLogDecoder(KlvMessage message) : base(message)
        {
            // Runs after the base constructor has set Message, and because the values are read
            // once here, the two getters below always return what was found at construction.
            m_Severity = GetKey();

            if (m_Severity != RemoteLogEncoder.AttributeName.Unknown)
            {
                m_RemoteLogMessage = Message.GetAsciiString(m_Severity);
            }
        }

        public RemoteLogEncoder.AttributeName GetLogSeverity()
        {
            return m_Severity;
        }

        public string GetLogMessage()
        {
            return m_RemoteLogMessage;
        }

        private RemoteLogEncoder.AttributeName GetKey()
        {
            // The probe order decides the winner when several keys are present: a message with
            // both Info and Warning reports Info, and its Warning text is never read.
            if (Message.KeyExists(RemoteLogEncoder.AttributeName.Error))
            {
                return RemoteLogEncoder.AttributeName.Error;
            }
            if (Message.KeyExists(RemoteLogEncoder.AttributeName.Info))
            {
                return RemoteLogEncoder.AttributeName.Info;
            }
            if (Message.KeyExists(RemoteLogEncoder.AttributeName.Warning))
            {
                return RemoteLogEncoder.AttributeName.Warning;
            }
            if (Message.KeyExists(RemoteLogEncoder.AttributeName.Trace))
            {
                return RemoteLogEncoder.AttributeName.Trace;
            }
            return RemoteLogEncoder.AttributeName.Unknown;
        }
    }
}
#pragma warning restore 1591
