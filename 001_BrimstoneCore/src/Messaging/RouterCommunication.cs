/*
 * Handles the router side of a device link that the base class opens from a serial port and baud
 * rate or an IP address and port. It builds the ping request and drains the shared incoming queue,
 * turning each message into an event chosen by its ObjectKey. Every message drained resets the
 * ping counter.
 */
namespace BrimstoneCore.Messaging
{
    public class RouterCommunication : BaseDeviceCommunication
    {
        public delegate void NetworkData(object sender, KlvMessage msg);
        public delegate void VersionData(object sender, KlvMessage msg);
        public delegate void RemoteLogDelegate(object sender, KlvMessage msg);

        public event NetworkData OnNetworkData;
        public event VersionData OnVersionData;
        public event RemoteLogDelegate OnRemoteLog;

        public RouterCommunication(string port, int baudrate, string routerIpAddr, int ipPort)
            : base(port, baudrate, routerIpAddr, ipPort)
        {
            m_DeviceLogText = "Router";
        }

        /// <summary>
        /// Sends a Get on key 92 with a zero payload. The reply to key 92 is dropped in the switch
        /// below, so its only effect is to reset m_ConnectionPingCount.
        /// </summary>
        protected override void SendPingCommand()
        {
            KlvMessage msg = new KlvMessage();
            msg.ObjectKey = 92;
            msg.Command = KlvMessageCommandId.Get;
            msg.SetInt32(0, 0);
            SendMsg(msg);
        }

        protected override void ProcessingIncomingMessage()
        {
            KlvMessage msg = null;
            // Count is read without the lock and checked again inside it, so Dequeue is never
            // called on a queue that another thread has just emptied.
            while (m_IncomingMsgQueue.Count > 0)
            {
                // Any incoming message shows the link is alive, so the counter resets on each pass
                // and not just for ping replies.
                m_ConnectionPingCount = 0;
                msg = null;
                lock (m_IncomingMsgQueue)
                {
                    if (m_IncomingMsgQueue.Count > 0)
                    {
                        msg = m_IncomingMsgQueue.Dequeue();
                    }
                }

                if (msg != null)
                {
                    // Keys with no case here are dequeued and dropped without notice.
                    switch (msg.ObjectKey)
                    {
                        // This is the ping reply, which needs nothing beyond the counter reset
                        // above.
                        case 92:
                            break;
                        case 31:
                            if (OnRemoteLog != null)
                            {
                                OnRemoteLog(this, msg);
                            }

                            break;
                        case 90:
                            if (OnNetworkData != null)
                            {
                                OnNetworkData(this, msg);
                            }

                            break;
                        
                        case 91:
                            if (OnVersionData != null)
                            {
                                OnVersionData(this, msg);
                            }

                            break;
                        case 93:
                            // Key 93 goes to the inherited OnUpgradeData method and not to an
                            // event.
                            OnUpgradeData(msg);
                            break;
                        case 94:
                            // Keys 94 and 31 both raise OnRemoteLog, so handlers must read
                            // msg.ObjectKey to tell them apart.
                            if (OnRemoteLog != null)
                            {
                                OnRemoteLog(this, msg);
                            }

                            break;
                    }
                }
            }
        }
    }
}
