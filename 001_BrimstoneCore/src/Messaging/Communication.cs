using System;
using System.Collections.Generic;
using System.Threading;

namespace BrimstoneCore.Messaging
{
    /// <summary>
    /// Base of the KLV links: the security state of one connection, the outgoing message queue
    /// that a writer thread drains, and the events a link raises.
    /// </summary>
    public abstract class Communication
    {
        public enum ConnectionType
        {
            Ethernet,
            EthernetSerial,
            Serial
        }

        protected int m_port;
        protected byte m_DefaultSecurityPermission;

        private Queue<KlvMessage> m_SendQueue = new Queue<KlvMessage>();
        private bool m_WriterStopped;

        public byte SecurityPermission { get; set; }
        public string SecurityUserName { get; set; }
        public byte ConnectionID { get; set; }
        public ConnectionType Type { get; set; }

        public event NotifyHandler Notify;
        public event ConnectionStateChangedHandler ConnectionStateChanged;

        protected void OnNotify(KlvMessage msg)
        {
            NotifyHandler handler = Notify;
            if (handler != null)
            {
                handler(msg);
            }
        }

        protected void OnConnectionStateChanged(bool connected)
        {
            ConnectionStateChangedHandler handler = ConnectionStateChanged;
            if (handler != null)
            {
                handler(this, connected);
            }
        }

        /// <summary>
        /// Queues the message for the writer thread.
        /// </summary>
        public void Send(KlvMessage msg)
        {
            lock (m_SendQueue)
            {
                m_SendQueue.Enqueue(msg);
                Monitor.Pulse(m_SendQueue);
            }
        }

        /// <summary>
        /// Blocks until a message is queued; null once StopWriterThread has been called.
        /// </summary>
        protected KlvMessage Dequeue()
        {
            lock (m_SendQueue)
            {
                while (m_SendQueue.Count == 0 && !m_WriterStopped)
                {
                    Monitor.Wait(m_SendQueue);
                }
                return m_WriterStopped ? null : m_SendQueue.Dequeue();
            }
        }

        /// <summary>
        /// Drops every queued message; with stopWriter, Dequeue returns null from then on.
        /// </summary>
        protected void ClearQueue(bool stopWriter)
        {
            lock (m_SendQueue)
            {
                m_SendQueue.Clear();
                m_WriterStopped = m_WriterStopped || stopWriter;
                Monitor.PulseAll(m_SendQueue);
            }
        }

        protected void StopWriterThread()
        {
            ClearQueue(true);
        }

        public virtual void DefaultSecurityPermission()
        {
            SecurityPermission = m_DefaultSecurityPermission;
        }

        public abstract void Init();

        public abstract string IPAddress { get; set; }

        public abstract void Disconnect();
    }
}
