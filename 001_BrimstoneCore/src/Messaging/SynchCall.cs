using System;
using System.Collections.Generic;
using System.Threading;
using BrimstoneCore.Encoders;
using Common;
using Common.Logging;

namespace BrimstoneCore.Messaging
{
    /// <summary>
    /// KLV Synchronous Call Utility
    /// </summary>
    /// <remarks>
    ///     This utility class is used when a klv request/response needs
    ///     to be synchronized prior to sending the next request.
    ///
    /// Example:
    ///     try
    ///     {
    ///         using (SynchCall call = new SynchCall(new HardwareInventoryMessage(), m_KlvCommunication))
    ///         {
    ///             IList<KlvMessage> msgs = call.GetResponse(15); // 15 second timeout, msg is only valid until using() scope is broken
    ///             if (msgs != null)
    ///             {
    ///                 // process messages
    ///             } // if msg!=null
    ///         } // using
    ///     }
    ///     catch (Exception excep)
    ///     {
    ///         EngineeringLog.LogEvent(EngineeringLog.Severity.Critical, excep.Message);
    ///     }
    ///     
    /// </remarks>
    public class SynchCall : IDisposable
    {
        private KlvCommunication m_KlvMsgProcessor = null;
        private BaseEncoder      m_Message;
        private IList<KlvMessage> m_NewMessages = null;

        /// <summary>
        /// Construct a sychronous KLV Request/Response
        /// </summary>
        /// <param name="message">KLV Message expecting response.</param>
        /// <param name="klvMsgProcessor">Connection for KLV message traffic.</param>
        public SynchCall(BaseEncoder message, KlvCommunication klvMsgProcessor)
            : this(message)
        {
            // The handler is attached before Send so that a reply arriving at once is not missed.
            m_KlvMsgProcessor = klvMsgProcessor;

            // setup synchronous event target
            klvMsgProcessor.Notify += new NotifyHandler(KlvRequestResponse);

            // send the message
            klvMsgProcessor.Send(message);
        }

        /// <summary>
        /// Construct a sychronous KLV Request/Response
        /// </summary>
        /// <param name="message">KLV Message expecting response.</param>
        protected SynchCall(BaseEncoder message)
        {
            m_Message = message;
            m_NewMessages = new List<KlvMessage>();
        }

        // lock object to make event handler thread safe
        private object m_LockObject = new object();

        /// <summary>
        ///  Event handler for all typed KlvMessages.
        /// </summary>
        /// <param name="msg">KlvMessage that originated the event.</param>
        public void KlvRequestResponse(KlvMessage msg)
        {
            try
            {
                lock (m_LockObject)
                {
                    // After Dispose both fields are null, so events that arrive late are dropped
                    // here.
                    if (m_Message == null ||
                        m_NewMessages == null)
                    {
                        return;
                    }

                    // A reply matches on ObjectKey and on either the request's own command or an
                    // Update for the same object. Several messages can collect before GetResponse
                    // drains them.
                    if (msg.ObjectKey == m_Message.ObjectKey &&
                        (msg.Command == m_Message.Command || msg.Command == KlvMessageCommandId.Update))
                    {
                        this.m_NewMessages.Add(msg);
                        Monitor.Pulse(m_LockObject);
                    }
                }
            }
            catch (Exception excep)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Warning, "SynchCall.KlvRequestResponse - Unhandled Exception (event recieved after object disposed?): " + excep.Message.ToString());
            }
        }

        /// <summary>
        /// Encapsulates Monitor.TryEnter() and Monitor.Pulse() + recieves the response previously sent.
        /// </summary>
        /// <returns>A collection of KLV Response messages</returns>
        public IList<KlvMessage> GetResponse()
        {
            // -1 waits with no limit until at least one matching message arrives.
            return GetResponse(-1);
        }

        /// <summary>
        /// Specifies a time to wait for the response.
        /// </summary>
        /// <param name="timeoutSeconds">timeout specified in seconds</param>
        /// <returns>A collection of KLV Response messages or null</returns>
        /// <remarks>
        /// The CHECK your return value to ensure you recieved a response.
        /// </remarks>
        public IList<KlvMessage> GetResponse(int timeoutSeconds)
        {
            // Example: 15 seconds gives 15000 ms, and the loop runs while 15000 > 200*i, so 74
            // waits of at most 200 ms, about 14.8 s. Zero, or any negative value other than -1,
            // skips the loop and returns null at once.
            int timeout = timeoutSeconds * 1000;

            // wait forever (-1) or the timeout in increments of no more than 200 milliseconds
            for (int i = 1; (timeoutSeconds == -1 || (timeout > 200 * i)); i++)
            {
                // try to get monitor
                lock (m_LockObject)
                {
                    // Wait returns on a Pulse or after 200 ms. The count is checked after every
                    // wait, so a reply queued before the wait began is still picked up.
                    Monitor.Wait(m_LockObject, 200);
                }

                if (m_NewMessages.Count > 0)
                {
                    IList<KlvMessage> returnItems = new List<KlvMessage>(); ;

                    lock (m_LockObject)
                    {
                        // All queued messages are moved out under the lock, so one added
                        // concurrently is either returned now or kept for the next call.
                        while (m_NewMessages.Count > 0)
                        {
                            KlvMessage item = m_NewMessages[0];
                            returnItems.Add(item);
                            m_NewMessages.Remove(item);
                        } // while m_NewMessages.Count>0
                    } // lock m_LockObject

                    return (returnItems);
                }
            } // for

            return (null);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing first stops new events. The lock below then lets a handler already
                // running finish before the fields are cleared.
                if (m_KlvMsgProcessor != null)
                {
                    m_KlvMsgProcessor.Notify -= new NotifyHandler(KlvRequestResponse);
                    m_KlvMsgProcessor = null;
                } // if m!=null

                lock (m_LockObject)
                {
                    // IQ-6626: SynchCall does not properly dispose member data.
                    m_Message = null;
                    if (m_NewMessages != null)
                    {
                        m_NewMessages.Clear();
                        m_NewMessages = null;
                    }
                }

            } // if disposing
        } // Dispose()
    }
}
