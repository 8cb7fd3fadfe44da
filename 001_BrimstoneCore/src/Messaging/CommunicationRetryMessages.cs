/*
 * Holds one outgoing message together with the sequence ID that pairs it with its reply, the time
 * it was last sent or resent, and how many retries it has had.
 */
using System;

namespace BrimstoneCore.Messaging
{
    /// <summary>
    /// One message awaiting its reply in CommunicationRetryLogic.
    /// </summary>
    public class CommunicationRetryMessages
    {
        public CommunicationRetryMessages(byte sequenceID, object msg)
        {
            SequenceID = sequenceID;
            MessageObject = msg;
            UpdateTimeStamp();
        }

        public byte SequenceID { get; private set; }
        public object MessageObject { get; private set; }
        public DateTime TimeStamp { get; private set; }
        public int RetryCount { get; set; }

        public void UpdateTimeStamp()
        {
            // Local time, not UTC.
            TimeStamp = DateTime.Now;
        }
    }
}
