/*
 * Tracks sent messages by sequence number, resends any that go unanswered past TimeoutMS, and
 * drops them once the retry limit is reached. Callers take an ID from GetNextSequenceID, record
 * the send with SentMessage, and clear it with ReceivedMessage when the reply arrives. A 250 ms
 * timer scans the pending list and raises OnRetryMessage for each resend. One lock guards the
 * pending list and the free-ID queue, which are shared by caller threads and the timer thread.
 */
using System;
namespace BrimstoneCore.Messaging
{
    using System.Globalization;
    using System.Timers;
    using Common.Logging;

    public class CommunicationRetryLogic : IDisposable
    {
        public delegate void RetryMessage(Object msg);

        public event RetryMessage OnRetryMessage;

        /// <summary>
        /// Pending messages, oldest first: new sends and retries are appended at the end, so the
        /// timer can stop scanning at the first entry that has not yet timed out.
        /// </summary>
        System.Collections.Generic.List<CommunicationRetryMessages> m_TransmittedMessages;
        /// <summary>
        /// Free IDs; InitializeLists fills it with 1 through 254, because its loop stops below
        /// m_MaxSequenceNumber.
        /// </summary>
        System.Collections.Generic.Queue<int> m_AvailableSequenceNumbers;
        Timer m_RetryTimer;

        public int TotalNumberOfRetries
        {
            get;
            set;
        }

        public int TotalUnsuccessfulTransmissions
        {
            get;
            set;
        }

        public int TimeoutMS
        {
            get;
            set;
        }

        int m_StartSequenceNumber = 1;
        int m_MaxSequenceNumber = 0xFF;
        /// <summary>
        /// RetryCount is incremented before this limit is checked, so with 3 a message is resent at
        /// its first and second timeouts and dropped at the third.
        /// </summary>
        int m_MaxRetryCount = 3;

        object m_SyncronizationLock = new Object();

        public bool Enable
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
                // Only disabling resets the lists; enabling again keeps whatever IDs and pending
                // messages are already there.
                if (!m_Enabled)
                    InitializeLists();
            }
        }

        bool m_Enabled = true;

        private void InitializeLists()
        {
            lock (m_SyncronizationLock)
            {
                m_TransmittedMessages.Clear();
                m_AvailableSequenceNumbers.Clear();
                for (int x = m_StartSequenceNumber; x < m_MaxSequenceNumber; x++)
                {
                    m_AvailableSequenceNumbers.Enqueue(x);
                }
            }
        }

        public CommunicationRetryLogic(int msTimeout)
        {
            TimeoutMS = msTimeout;
            m_TransmittedMessages = new System.Collections.Generic.List<CommunicationRetryMessages>();
            m_AvailableSequenceNumbers = new System.Collections.Generic.Queue<int>();
            // Setting Enable to false here is what first fills the ID queue, so the lists must be
            // created above this line. The object starts disabled: GetNextSequenceID returns -1
            // and SentMessage returns false until Enable is set to true.
            Enable = false;
            TotalNumberOfRetries = 0;
            TotalUnsuccessfulTransmissions = 0;

            m_RetryTimer = new Timer();
            // The scan interval is fixed and independent of TimeoutMS, so a resend can happen up
            // to 250 ms after the timeout. The timer is not started here; SentMessage starts it.
            m_RetryTimer.Interval = 250;
            m_RetryTimer.AutoReset = true;
            m_RetryTimer.Elapsed += new ElapsedEventHandler(RetryTimer_Elapsed);
        }

        void RetryTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            System.Collections.Generic.List<CommunicationRetryMessages> messageList = new System.Collections.Generic.List<CommunicationRetryMessages>();
            lock (m_SyncronizationLock)
            {
                // One reference time is used for the whole scan.
                DateTime dtNow = DateTime.Now;
                bool bKeepTrying = true;
                while ((m_TransmittedMessages.Count > 0) && bKeepTrying)
                {
                    TimeSpan timeSpan = dtNow - m_TransmittedMessages[0].TimeStamp;
                    if (timeSpan.TotalMilliseconds > TimeoutMS)
                    {
                        CommunicationRetryMessages crm = (CommunicationRetryMessages)m_TransmittedMessages[0];
                        m_TransmittedMessages.RemoveAt(0);
                        crm.UpdateTimeStamp();
                        crm.RetryCount++;
                        if (crm.RetryCount < m_MaxRetryCount)
                        {
                            TotalNumberOfRetries++;
                            messageList.Add(crm);
                            m_TransmittedMessages.Add(crm);
                        }
                        else
                        {
                            // The dropped message's ID goes back to the free queue so it can be
                            // handed out again.
                            m_AvailableSequenceNumbers.Enqueue(crm.SequenceID);
                            PerformanceMonitor.IncrementTotalPIBMsgDropped();
                            TotalUnsuccessfulTransmissions++;
                            EngineeringLog.LogEvent(LogManager.Severity.Error, "Unsuccessful communication after " + m_MaxRetryCount.ToString(CultureInfo.InvariantCulture) + " retries.  Throwing away message: " + crm.MessageObject.ToString());
                        }
                    }
                    else
                    {
                        bKeepTrying = false;
                    }
                }
            }

            // Events are raised after the lock is released, so other threads can send or
            // acknowledge while handlers run.
            if (messageList.Count > 0)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Info, "About to Retry " + messageList.Count + " number of messages");
            }

            for (int x = 0; x < messageList.Count; x++)
            {
                if (OnRetryMessage != null)
                {
                    OnRetryMessage(((CommunicationRetryMessages)(messageList[x])).MessageObject);
                    // Sleep for 1ms to give time for COM to push out another message..otherwise we may
                    // get COM errors trying to push out messages that fast.
                    System.Threading.Thread.Sleep(1);
                }
            }
        }

        /// <summary>
        /// Returns -1 when disabled or when every ID is in use.
        /// </summary>
        public int GetNextSequenceID()
        {
            int rc = 0;

            lock (m_SyncronizationLock)
            {
                if ((m_AvailableSequenceNumbers.Count > 0) && (m_Enabled))
                {
                    rc = m_AvailableSequenceNumbers.Dequeue();
                }
                else
                {
                    rc = -1;
                }
            }
            return rc;
        }

        public bool SentMessage(int sequenceID, Object msg)
        {
            bool rc = false;

            lock (m_SyncronizationLock)
            {
                if (m_Enabled)
                {
                    // The ID is stored as a byte; IDs from GetNextSequenceID are at most 254, so
                    // they fit.
                    CommunicationRetryMessages commReqResp = new CommunicationRetryMessages((byte)sequenceID, msg);
                    m_TransmittedMessages.Add(commReqResp);
                    rc = true;
                    // The timer runs only while there is something pending; ReceivedMessage stops
                    // it when the list empties.
                    if (!m_RetryTimer.Enabled)
                        m_RetryTimer.Start();
                }
            }

            return rc;
        }

        public void ReceivedMessage(int sequenceID)
        {
            if (m_Enabled)
            {
                lock (m_SyncronizationLock)
                {
                    bool rc = false;
                    for (int x = 0; x < m_TransmittedMessages.Count; x++)
                    {
                        if (((CommunicationRetryMessages)(m_TransmittedMessages[x])).SequenceID == sequenceID)
                        {
                            m_TransmittedMessages.RemoveAt(x);
                            m_AvailableSequenceNumbers.Enqueue(sequenceID);
                            rc = true;
                            break;
                        }
                    }

                    // An ID with no pending message, such as a late reply to a message already
                    // dropped, is re-queued only if it is not already free, which keeps duplicates
                    // out of the queue.
                    if (!rc && !(m_AvailableSequenceNumbers.Contains(sequenceID)))
                    {
                        m_AvailableSequenceNumbers.Enqueue(sequenceID);
                    }

                    if (m_TransmittedMessages.Count == 0)
                    {
                        if (m_RetryTimer.Enabled)
                            m_RetryTimer.Stop();
                    }
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the timer is released; the lists and counters are left as they are.
        /// </summary>
        protected void Dispose(bool resource)
        {
            if (resource)
            {
                m_RetryTimer.Elapsed -= new ElapsedEventHandler(RetryTimer_Elapsed);
                m_RetryTimer.Close();
                m_RetryTimer = null;
            }
        }
    }
}
