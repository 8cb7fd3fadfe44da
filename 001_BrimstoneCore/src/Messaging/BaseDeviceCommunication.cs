/*
 * Manages a link to a device over either a serial port or TCP/IP, turning received byte chunks
 * into KLV messages and handing them to a worker thread. Link objects raise ReceiveData, which
 * under a mutex appends bytes to a rolling receive buffer, cuts out complete messages found by
 * their UL header, queues them (a new NACK can be moved ahead of other messages) and signals the
 * processing thread, which calls the subclass's ProcessingIncomingMessage. A timer ticks every
 * 2000 ms to send pings through the subclass and to declare the link lost after too many ticks,
 * while any received data marks it connected again. Start must run after construction, and Stop or
 * Dispose tears down the timer, the links and the thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Common;
using Common.Logging;
using System.IO;
using BrimstoneCore.Encoders;

namespace BrimstoneCore.Messaging
{
    /// <summary>
    /// Subclasses supply SendPingCommand and ProcessingIncomingMessage: the ping timer calls the
    /// first, and the processing thread calls the second. State such as m_Connected, the queue and
    /// the receive buffer is touched from link callbacks, the timer thread and the processing
    /// thread.
    /// </summary>
    public abstract class BaseDeviceCommunication : IDisposable
    {
        //
        // Private Declarations
        // 
        public delegate void ConnectionDelegate(object sender, bool connectionEstablished);
        /// <summary>
        /// Raised through OnUpgradeData, which only subclasses can call.
        /// </summary>
        public delegate void UpgradeDataArgs(object sender, KlvMessage msg);


        /// <summary>
        /// Name of a thread-local named data slot; both catch-all handlers blank it on the current
        /// thread before writing the log entry.
        /// </summary>
        protected const string c_threadOrigin = "origin";
       
        /// <summary>
        /// Due time and period, in milliseconds, of the ping timer created in Start, so successive
        /// ConnectionPing ticks are 2000 ms apart.
        /// </summary>
        const int m_ConnectionPingTimeout = 2000;


        public event UpgradeDataArgs UpgradeData;

        /// <summary>
        /// A plain public delegate field, not an event, so assigning it replaces any earlier
        /// handler. It is invoked with false on disconnect or ping timeout, and with true once the
        /// link is connected and negotiation is complete.
        /// </summary>
        public ConnectionDelegate OnConnection = null;
        /// <summary>
        /// When set, a new connection raises this instead of OnConnection and clears the
        /// negotiation flag; NegotiationComplete must later be called for OnConnection(true) to
        /// follow.
        /// </summary>
        public EventHandler OnNegotiation = null;

        /// <summary>
        /// Filled by ParseDataToKLV on the receive path and drained by the subclass on the
        /// processing thread; ParseDataToKLV and Discard replace the instance while holding the
        /// lock on the old one.
        /// </summary>
        protected Queue<KlvMessage> m_IncomingMsgQueue;
        protected CommunicationRetryLogic m_CommunicationRetryLogic;

        /// <summary>
        /// Set only by NegotiationComplete and cleared when a connection starts with an
        /// OnNegotiation handler attached; while it is false, ResetConnectionStatus does not raise
        /// OnConnection.
        /// </summary>
        private bool m_NegotiationComplete = false;

        // The Queue and Thread for the operational messages
        private bool m_RunStateMachineThread;
        /// <summary>
        /// AutoResetEvent: each Set releases one WaitOne in ProcessingThreadLoop and then resets,
        /// so several Sets made while the thread is busy count as one.
        /// </summary>
        private EventWaitHandle m_ProcessingThreadWaitHandle;

        /// <summary>
        /// Public field also exposed as IsConnected; written by the receive path, the ping timer
        /// and the Ethernet disconnect handler.
        /// </summary>
        public bool m_Connected;

        //
        // Serial Port Links
        //
        NiosLinkSerial m_SerialLink;
        /// <summary>
        /// SendMsg tries the Ethernet link first and falls back to the serial link.
        /// </summary>
        NiosLinkEthernet m_EthernetLink;

        //
        // Constants
        //
        private static object serialPortSyncRoot = new Object();
        /// <summary>
        /// Size of m_RecvBuffer; ParseDataToKLV compacts, trims or drops data so that buffered
        /// bytes stay within it.
        /// </summary>
        private static int s_BufferSize = 65536;
        /// <summary>
        /// Serial messages longer than this are still sent; SendMsg only logs an info entry for
        /// them.
        /// </summary>
        private static int s_SerialMaxLength = 2048;


        /// <summary>
        /// Created in Start and disposed in Stop.
        /// </summary>
        private Timer m_ConnectionPingTimer;
        /// <summary>
        /// Counts timer ticks; ConnectionPing compares it with CountBeforePingGen and
        /// MaxPingRetries. It is protected, so subclasses can also read or reset it.
        /// </summary>
        protected int m_ConnectionPingCount = 0;
        /// <summary>
        /// Ticks spent on the alternate IP address while roll-back is supported; once it passes
        /// m_MaxAlternativePingCount, ConnectionPing clears UsingAltIpAddress on the Ethernet link.
        /// </summary>
        int m_AlternateIPCount = 0;

        private Thread m_ProcessingThread;

        //
        // Communication Details
        //
        private int m_Port;
        private string m_IpAddr = string.Empty;
        private int m_AlternatePort;
        private string m_strSerialPort = string.Empty;
        private int m_intBaudrate;

        private bool m_TraceMsg;

        /// <summary>
        /// Set by Start and by the ChangeCommunicationLink methods; ConnectionPing uses it to limit
        /// alternate-address handling to TCP/IP.
        /// </summary>
        private ProjectorEncoder.CommunicationLinkType m_ConnectionType;

        /// <summary>
        /// The valid received bytes occupy m_RecvBuffer from m_BufferStart for
        /// m_RecvBufferAvailableData bytes; parsing advances the start past consumed messages and
        /// compacts the data to index 0 when the tail runs short.
        /// </summary>
        private int m_BufferStart;
        private byte[] m_RecvBuffer;
        private int m_RecvBufferAvailableData;

        /// <summary>
        /// Serializes ReceiveData calls so that only one chunk is parsed at a time.
        /// </summary>
        private Mutex m_rxMutex = null;

        public ProjectorEncoder.CommunicationLinkType ConnectionLinkType
        {
            get { return m_ConnectionType; }
        }

        protected string m_DeviceLogText = "Device";

        /// <summary>
        /// Leaves the alternate address empty and the alternate port 0, and both are still passed
        /// to Connect.
        /// </summary>
        public BaseDeviceCommunication(string serial_port, int baudrate, string ipAddr, int ipPort)
        {
            InitBaseDeviceCommunication(serial_port, baudrate, ipAddr, ipPort);
        }

        /// <summary>
        /// The alternate address is stored before InitBaseDeviceCommunication, which does not touch
        /// these two fields, so they reach ConnectToEthernet.
        /// </summary>
        public BaseDeviceCommunication(string serial_port, int baudrate, string ipAddr, int ipPort, string AlternateIPAddr, int AlternateIPPort)
        {
            m_AlternateIP = AlternateIPAddr;
            m_AlternatePort = AlternateIPPort;

            InitBaseDeviceCommunication(serial_port, baudrate, ipAddr, ipPort);
        }

        /// <summary>
        /// ConnectionPing declares the connection lost once m_ConnectionPingCount reaches this
        /// value while connected.
        /// </summary>
        protected int m_MaxPingRetries = 10;
        public int MaxPingRetries
        {
            get { return m_MaxPingRetries; }
            set { m_MaxPingRetries = value; }
        }

        /// <summary>
        /// Roll-back threshold in ping ticks; with the 2000 ms period this is roughly 80 seconds on
        /// the alternate address before ConnectionPing clears UsingAltIpAddress.
        /// </summary>
        int m_MaxAlternativePingCount = 40;
        string m_AlternateIP = string.Empty;
        bool m_EnableRetryLogic = true;

        /// <summary>
        /// Pings are sent only when m_ConnectionPingCount exceeds this. With the default of 1, the
        /// ticks with counts 0 and 1 send nothing, and the third tick sends the first ping.
        /// </summary>
        public int CountBeforePingGen { get; set; }
        /// <summary>
        /// While false, which is the default, m_AlternateIPCount never increases, so the roll-back
        /// to the primary address never happens.
        /// </summary>
        public bool SupportAltRollBack { get; set; }

        /// <summary>
        /// Stores link parameters without opening anything; links are created later by Start or by
        /// a ChangeCommunicationLink method.
        /// </summary>
        private void InitBaseDeviceCommunication(string port, int baudrate, string ipAddr, int ipPort)
        {
            m_Connected = false;

            m_ProcessingThreadWaitHandle = new AutoResetEvent(false);

            m_IncomingMsgQueue = new Queue<KlvMessage>();

            m_RecvBuffer = new byte[s_BufferSize];

            m_strSerialPort = port;
            m_intBaudrate = baudrate;

            m_IpAddr = ipAddr;
            m_Port = ipPort;

            this.CountBeforePingGen = 1;
            this.SupportAltRollBack = false;
            // set up our rx Mutex
            m_rxMutex = new Mutex();
            //
            // Setup communications
            //
            m_CommunicationRetryLogic = new CommunicationRetryLogic(1000);
            // Messages the retry logic decides to resend come back through this handler.
            m_CommunicationRetryLogic.OnRetryMessage += new CommunicationRetryLogic.RetryMessage(this.m_CommunicationRetryLogic_OnRetryMessage);
        }
        /// <summary>
        /// Unhooks handlers before closing so a closed link no longer feeds ReceiveData; the timer,
        /// the thread and m_Connected are left untouched.
        /// </summary>
        private void CleanupCommunicationLinks()
        {
            // clean up and get rid of any existing communication objects
            lock (serialPortSyncRoot)
            {
                if (m_SerialLink != null)
                {
                    m_SerialLink.OnReceiveData -= new NiosLinkSerial.ReceiveData(this.ReceiveData);
                    m_SerialLink.Close();
                    m_SerialLink = null;
                }

                if (m_EthernetLink != null)
                {
                    m_EthernetLink.OnReceiveData -= new NiosLinkEthernet.ReceiveData(this.ReceiveData);
                    m_EthernetLink.OnConnection -= new NiosTcpHandler(this.EthernetLink_OnConnection);
                    m_EthernetLink.OnDisconnection -= new NiosTcpHandler(this.EthernetLink_OnDisconnection);
                    m_EthernetLink.Close();
                    m_EthernetLink = null;
                }
            }
        }

        /// <summary>
        /// Swaps the active link to serial. If Open fails the serial link is left null, so later
        /// sends log that no serial port exists and return false. No timer or processing thread is
        /// created here; those come only from Start.
        /// </summary>
        public void ChangeCommunicationLinkSerial(string port, int baudrate)
        {
            CleanupCommunicationLinks();

            lock (serialPortSyncRoot)
            {
                // Save off the serial port info
                m_strSerialPort = port;
                m_intBaudrate = baudrate;

                // change to the serial link
                m_SerialLink = new NiosLinkSerial(m_strSerialPort, m_intBaudrate);
                m_ConnectionType = ProjectorEncoder.CommunicationLinkType.Serial;

                if (m_SerialLink.Open())
                {
                    m_SerialLink.OnReceiveData += new NiosLinkSerial.ReceiveData(this.ReceiveData);
                }
                else
                {
                    m_SerialLink = null;
                }
            }
        }

        /// <summary>
        /// Keeps whatever alternate address and port were set earlier and connects at once with the
        /// new primary address.
        /// </summary>
        public void ChangeCommunicationLinkTCPIP(string sIpAddr, int port)
        {
            CleanupCommunicationLinks();

            lock (serialPortSyncRoot)
            {
                // change to the ethernet link
                m_EthernetLink = new NiosLinkEthernet();
                m_Port = port;
                m_IpAddr = sIpAddr;

                m_ConnectionType = ProjectorEncoder.CommunicationLinkType.TCPIP;
                m_EthernetLink.OnReceiveData += new NiosLinkEthernet.ReceiveData(this.ReceiveData);
                m_EthernetLink.OnConnection += new NiosTcpHandler(EthernetLink_OnConnection);
                
                m_EthernetLink.OnDisconnection += new NiosTcpHandler(EthernetLink_OnDisconnection);

                ConnectToEthernet();
            }
        }
        /// <summary>
        /// Acts only on a true-to-false transition, so repeated disconnect events raise
        /// OnConnection(false) and disable retries just once.
        /// </summary>
        private void EthernetLink_OnDisconnection(object sender, CommEventArgs e)
        {
            if (this.m_Connected)
            {
                this.m_Connected = false;
                this.SetRetryLogicEnableState(m_Connected);
                if (OnConnection != null)
                {
                    OnConnection(this, this.m_Connected);
                }
                EngineeringLog.LogEvent(LogManager.Severity.Warning, m_DeviceLogText + " Communication: lost, Remote host disconnected.");
            }
        }

        /// <summary>
        /// Forcing m_Connected to false first makes ResetConnectionStatus treat every connect event
        /// as a fresh connection, re-running the negotiation or OnConnection path even if received
        /// data had already marked the link connected.
        /// </summary>
        private void EthernetLink_OnConnection(object sender, CommEventArgs e)
        {
            // clear multi stage connect when connection established.
            if (e.Connected)
            {
                m_Connected = false;
                ResetConnectionStatus();                
            }
        }

        /// <summary>
        /// Same as the two-argument overload, but it also replaces the alternate address and port
        /// passed to Connect.
        /// </summary>
        public void ChangeCommunicationLinkTCPIP(string ipAddr, int ipPort, string AlternateIPAddr, int AlternateIPPort)
        {
            CleanupCommunicationLinks();

            lock (serialPortSyncRoot)
            {                
                // change to the ethernet link
                m_EthernetLink = new NiosLinkEthernet();
                m_IpAddr = ipAddr;
                m_Port = ipPort;
                m_AlternateIP = AlternateIPAddr;
                m_AlternatePort = AlternateIPPort;

                m_ConnectionType = ProjectorEncoder.CommunicationLinkType.TCPIP;
                m_EthernetLink.OnReceiveData += new NiosLinkEthernet.ReceiveData(this.ReceiveData);
                m_EthernetLink.OnConnection += new NiosTcpHandler(EthernetLink_OnConnection);
                m_EthernetLink.OnDisconnection += new NiosTcpHandler(EthernetLink_OnDisconnection);

                ConnectToEthernet();
            }
        }

        /// <summary>
        /// Runs only if Dispose was not called, since Dispose suppresses finalization; it disposes
        /// the links directly and then runs Dispose(false), which calls Stop.
        /// </summary>
        ~BaseDeviceCommunication()
        {
            if (m_SerialLink != null)
            {
                lock (serialPortSyncRoot)
                {
                    m_SerialLink.Dispose();
                }
            }

            if (m_EthernetLink != null)
            {
                lock (serialPortSyncRoot)
                {
                    m_EthernetLink.Dispose();
                }
            }
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stop runs first so the processing thread has already been told to end; the wait handle
        /// is then set once more before it is closed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Stop();

            if (m_ProcessingThreadWaitHandle != null)
            {
                m_ProcessingThreadWaitHandle.Set();
                m_ProcessingThreadWaitHandle.Close();
                m_ProcessingThreadWaitHandle = null;
            }
        }

        public bool IsConnected { get { return m_Connected; } }

        /// <summary>
        /// The timer is disposed first so no further ticks are scheduled, then the links, then the
        /// thread. The run flag is cleared before the handle is set so the woken loop sees false
        /// and exits; a thread still alive after 1000 ms is aborted.
        /// </summary>
        public void Stop()
        {
            if (m_ConnectionPingTimer != null)
            {
                m_ConnectionPingTimer.Dispose();
                m_ConnectionPingTimer = null;
            }

            CleanupCommunicationLinks();

            if (m_ProcessingThread != null)
            {
                m_RunStateMachineThread = false;
                if (m_ProcessingThread.IsAlive)
                {
                    m_ProcessingThreadWaitHandle.Set();
                    if (!m_ProcessingThread.Join(1000))
                    {
                        m_ProcessingThread.Abort();
                    }
                }
                m_ProcessingThread = null;
            }
        }

        /// <summary>
        /// Always passes the alternate address and port as well, even when they are empty and 0
        /// from the first constructor.
        /// </summary>
        void ConnectToEthernet()
        {
            m_EthernetLink.Connect(m_IpAddr, m_Port, m_AlternateIP, m_AlternatePort);
        }

        // Starts up the Brimstone Message System
        // Assumes all structures have been already initialized
        public bool Start(ProjectorEncoder.CommunicationLinkType linkType)
        {
            bool isStarted = false;

            // The link type is recorded even when starting fails and false is returned.
            m_ConnectionType = linkType;

            // Get things started
            if (m_ConnectionType == ProjectorEncoder.CommunicationLinkType.Serial)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Debug, "Starting Serial Nios communication.");
                m_SerialLink = new NiosLinkSerial(m_strSerialPort, m_intBaudrate);
                m_SerialLink.Open();

                // The block also runs when the port failed to open but no processing thread exists
                // yet, so the first Start always creates the timer and the thread; a later Start
                // with a closed port returns false without creating them.
                if ((m_SerialLink.IsOpen == true) || (m_ProcessingThread == null))
                {
                    m_Connected = false;
                    m_ConnectionPingCount = 0;

                    // The first tick comes 2000 ms after this call, and then one every 2000 ms.
                    m_ConnectionPingTimer = new Timer(ConnectionPing, null, m_ConnectionPingTimeout, m_ConnectionPingTimeout);

                    m_RecvBufferAvailableData = 0;
                    m_SerialLink.OnReceiveData += new NiosLinkSerial.ReceiveData(this.ReceiveData);
                    // The thread runs ProcessingThreadLoop, which waits on the handle that
                    // ParseDataToKLV sets.
                    m_ProcessingThread = BrimstoneThread.CreateThread(
                        m_DeviceLogText + " Serial Communications Thread",
                        new BrimstoneThread.StartingFunction(ProcessingThreadLoop));
                    m_ProcessingThread.Start();
                    isStarted = true;
                }
            }

            else if (m_ConnectionType == ProjectorEncoder.CommunicationLinkType.TCPIP)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Debug, "Starting TCP/IP Nios communication.");
                m_EthernetLink = new NiosLinkEthernet();
                m_EthernetLink.OnReceiveData += new NiosLinkEthernet.ReceiveData(this.ReceiveData);
                m_EthernetLink.OnConnection += new NiosTcpHandler(EthernetLink_OnConnection);
                m_EthernetLink.OnDisconnection += new NiosTcpHandler(EthernetLink_OnDisconnection);
                // Reset before Connect, whose first connect event already marks the link connected.
                m_Connected = false;
                m_RecvBufferAvailableData = 0;

                ConnectToEthernet();

                // Connected is read right after Connect returns. The block also runs when no
                // thread exists yet, so the first Start creates the timer and thread even if the
                // link is not connected; the connect event later goes through
                // ResetConnectionStatus.
                if ((m_EthernetLink.Connected == true) || (m_ProcessingThread == null))
                {
                    m_ConnectionPingCount = 0;
                    m_ConnectionPingTimer = new Timer(ConnectionPing, null, m_ConnectionPingTimeout, m_ConnectionPingTimeout);


                    m_ProcessingThread = BrimstoneThread.CreateThread(
                        m_DeviceLogText + " Communications Thread",
                        new BrimstoneThread.StartingFunction(ProcessingThreadLoop));

                    m_ProcessingThread.Start();
                    isStarted = true;
                }
            }

            return isStarted;
        }

        /// <summary>
        /// Runs on a thread-pool thread every 2000 ms and names that thread on first use for
        /// logging. Each tick rolls back the alternate address if due, checks for a ping timeout,
        /// sends a ping if due, and then counts the tick.
        /// </summary>
        private void ConnectionPing(object state)
        {
            if (string.IsNullOrEmpty(Thread.CurrentThread.Name))
            {
                Thread.CurrentThread.Name = m_DeviceLogText + " Communication ConnectionPing";
            }

            // With the default limit of 40, this fires on the tick after the count has reached 41,
            // and both counters restart from zero.
            if (m_AlternateIPCount > m_MaxAlternativePingCount)
            {
                m_ConnectionPingCount = 0;
                m_AlternateIPCount = 0;
                if ((m_EthernetLink != null) && (m_EthernetLink.UsingAltIpAddress == true) && (m_ConnectionType == ProjectorEncoder.CommunicationLinkType.TCPIP))
                {
                    m_EthernetLink.UsingAltIpAddress = false;
                }
            }

            // Trace with MaxPingRetries 10: while connected, the tick that sees count 10 marks the
            // link lost, still sends a ping and moves the count to 11. On the next tick the link
            // is not connected, so the count drops to 0 and no ping goes out until the count
            // passes CountBeforePingGen again.
            if (m_ConnectionPingCount >= m_MaxPingRetries)
            {
                // The timeout warning is logged only when an OnConnection handler is attached.
                if (this.m_Connected == true)
                {
                    m_Connected = false;
                    this.SetRetryLogicEnableState(m_Connected);
                    if (OnConnection != null)
                    {
                        OnConnection(this, m_Connected);
                        EngineeringLog.LogEvent(LogManager.Severity.Warning, m_DeviceLogText + " Communication: lost, Ping Timeout ");
                    }
                }
                else
                {
                    m_ConnectionPingCount = 0;
                }
            }

            if (m_ConnectionPingCount > this.CountBeforePingGen)
            {
                SendPingCommand();
            }

            m_ConnectionPingCount++;

            // Counts only on TCP/IP, while the link reports the alternate address and roll-back is
            // enabled.
            if ((this.m_EthernetLink != null) && (this.m_EthernetLink.UsingAltIpAddress == true) && (m_ConnectionType == ProjectorEncoder.CommunicationLinkType.TCPIP) && SupportAltRollBack)
            {
                m_AlternateIPCount++;
            }
        }

        /// <summary>
        /// Called for every received chunk and every connect event; only a false-to-true change
        /// does more than set m_Connected. With an OnNegotiation handler it starts negotiation;
        /// otherwise OnConnection(true) fires only if negotiation was already marked complete.
        /// </summary>
        void ResetConnectionStatus()
        {
            if (!m_Connected)
            {
                m_Connected = true;
                if (OnNegotiation != null)
                {
                    this.m_NegotiationComplete = false;
                    this.SetRetryLogicEnableState(m_Connected);
                    OnNegotiation(this, EventArgs.Empty);
                }
                else if ((OnConnection != null) && m_NegotiationComplete)
                {
                    this.SetRetryLogicEnableState(m_Connected);
                    if (OnConnection != null)
                    {
                        OnConnection(this, m_Connected);
                        EngineeringLog.LogEvent(LogManager.Severity.Warning, m_DeviceLogText.ToUpperInvariant() + " COMMUNICATION: Reconnected");
                    }
                }
            }
            m_Connected = true;
        }

        public bool IsNegotiationComplete { get { return m_NegotiationComplete; } }
        /// <summary>
        /// Enables retries unless EnableRetryLogic has turned the master switch off, then reports
        /// OnConnection(true) if the link is currently connected.
        /// </summary>
        public void NegotiationComplete()
        {
            m_NegotiationComplete = true;

            this.SetRetryLogicEnableState(true);
            if ((m_Connected == true) && (OnConnection != null))
            {
                OnConnection(this, m_Connected);
            }            
        }

        /// <summary>
        /// Called only from ReceiveData under m_rxMutex. It appends count bytes to the receive
        /// buffer, then repeatedly finds the next UL, reads the BER length and, once the whole
        /// message is buffered, copies it out, parses it with its CRC and queues it. A partial
        /// message stays buffered for the next call, and any exception is logged and swallowed.
        /// </summary>
        private void ParseDataToKLV(byte[] data, int count)
        {
            try
            {
                int dataSliceIndex;

                //ensure we have room in the buffer for the new data
                if ((s_BufferSize - (m_BufferStart + m_RecvBufferAvailableData)) <= count)
                {
                    // Too little free space is left past the valid data, so the valid bytes move
                    // to the front. Example: start 60000, 4000 bytes valid and 2000 incoming gives
                    // 65536 - 64000 = 1536 <= 2000, so the 4000 bytes move to index 0.
                    Buffer.BlockCopy(m_RecvBuffer, m_BufferStart, m_RecvBuffer, 0, m_RecvBufferAvailableData);
                    m_BufferStart = 0;
                    // After compaction, everything except the valid data is free; if even that
                    // cannot hold count bytes, the new chunk is dropped and the old data is kept.
                    if ((s_BufferSize - m_RecvBufferAvailableData) < count)
                    {
                        EngineeringLog.LogEvent(LogManager.Severity.Warning, m_DeviceLogText + " Communication received data length:" + count + " too large for KLV processing the buffer, dropping packet");
                        //we are not only in a bad state, but there is too much data to process - dump it all
                        return;
                    }
                    else if ((s_BufferSize - m_RecvBufferAvailableData) <= count)
                    {
                        //drop old data on the floor to make room for the new data, we have filled nearly the entire buffer     
                        dataSliceIndex = count - (s_BufferSize - m_RecvBufferAvailableData);
                        m_RecvBufferAvailableData -= dataSliceIndex;
                        Buffer.BlockCopy(m_RecvBuffer, dataSliceIndex, m_RecvBuffer, 0, m_RecvBufferAvailableData);
                    }
                }
                // The chunk is always written right after the existing valid bytes.
                Buffer.BlockCopy(data, 0, m_RecvBuffer, m_BufferStart + m_RecvBufferAvailableData, count);
                m_RecvBufferAvailableData += count;


                // As long as there is data we need to deal with scan the stream for the header
                KlvMessage recievedMsg = null;
                // FindUL returns the buffer index of the next header, or -1. Results are used as
                // absolute indices into m_RecvBuffer, not as offsets from m_BufferStart.
                int dataSlice = KlvMessage.FindUL(m_RecvBuffer, m_BufferStart, m_RecvBufferAvailableData);
                
                if (dataSlice == -1)
                {
                    //sanity check to see if we need to try clean out a partial read, but the start of the buffer is partially into the ul
                    if (m_RecvBufferAvailableData >= (s_BufferSize / 2))
                    {
                        int partialStart = m_RecvBufferAvailableData - 100;
                        Buffer.BlockCopy(m_RecvBuffer, partialStart + m_BufferStart, m_RecvBuffer, 0, 100);
                        m_RecvBufferAvailableData = 100;
                        m_BufferStart = 0;
                    }
                }
                while (dataSlice != -1)
                {
                    recievedMsg = null;
                    // we have a message header,see if we have a good msg
                    int fourthKeyPosFromDataSlice = 0;
                    int nc = 0;

                    // The header is 16 UL bytes, then one class byte and one station byte, so the
                    // BER length starts 18 bytes after the UL.
                    fourthKeyPosFromDataSlice = dataSlice + 18;

                    int endOfBuffer = (m_RecvBufferAvailableData + m_BufferStart);
                    //check to see if we have enough data to look forward at the length
                    //16 UL byte length, 1 u8 class, 1 u8 station, length ber (variable)
                    if (fourthKeyPosFromDataSlice < endOfBuffer)
                    {
                        // k is used as the number of bytes the length field itself takes and nc as
                        // the length it encodes; the message is complete once that many bytes
                        // after the field lie within the valid data.
                        int k = KlvMessage.DecodeLengthFromBer(m_RecvBuffer, fourthKeyPosFromDataSlice, out nc);
                        fourthKeyPosFromDataSlice += k;

                        if ((fourthKeyPosFromDataSlice + nc) <= endOfBuffer)
                        {
                            // Example: a UL at index 100 with a one-byte length field encoding 20
                            // gives 16+1+1+1+20 = 39 bytes copied from index 100, and
                            // m_BufferStart becomes 139.
                            int subBufferLength = 16 + 1 + 1 + k + nc;
                            byte[] dataSubCopy = new byte[subBufferLength]; ;

                            Buffer.BlockCopy(m_RecvBuffer, dataSlice, dataSubCopy, 0, subBufferLength);

                            try
                            {
                                recievedMsg = KlvMessage.FromBytesWithCRC16(dataSubCopy);
                            }
                            catch (InvalidDataException idx)
                            {
                                recievedMsg = null;
                                EngineeringLog.LogEvent(LogManager.Severity.Warning, idx.ToString());
                            }
                            // The consumed span runs from the old start to the end of the message,
                            // so any bytes before the UL are dropped too; a message that fails
                            // parsing is still consumed and only logged.
                            m_RecvBufferAvailableData -= ((dataSlice + subBufferLength) - m_BufferStart);
                            m_BufferStart = dataSlice + subBufferLength;
                            if (recievedMsg != null)
                            {
                                lock (m_IncomingMsgQueue)
                                {
                                    // Check to see if this is our first message a NACK - give priority to the NACK when found
                                    if (m_IncomingMsgQueue.Count > 0 && recievedMsg.ObjectKey == (byte)EncoderId.NACK)
                                    {
                                        bool ackInsertedInFrontOfNack = false;
                                        // We have a NACK, grab queue and move it up front if needed
                                        Queue<KlvMessage> incomingMsgQ = new Queue<KlvMessage>();
                                        foreach (KlvMessage msg in m_IncomingMsgQueue)
                                        {
                                            // See if this is the first non NACK message encountered and we haven't inserted the ACK yet
                                            if (ackInsertedInFrontOfNack == false && msg.ObjectKey != (byte)EncoderId.NACK)
                                            {
                                                ackInsertedInFrontOfNack = true;
                                                incomingMsgQ.Enqueue(recievedMsg);
                                            }
                                            incomingMsgQ.Enqueue(msg);
                                        }
                                        // see if we found a non NACK and didn't fix the order, drop the nack at the end
                                        if (ackInsertedInFrontOfNack == false)
                                        {
                                            ackInsertedInFrontOfNack = true;
                                            incomingMsgQ.Enqueue(recievedMsg);
                                        }
                                        // Set the new queue to the incoming msg queue
                                        m_IncomingMsgQueue = incomingMsgQ;
                                    }
                                    else
                                    {
                                        m_IncomingMsgQueue.Enqueue(recievedMsg);
                                    }

                                    if (m_TraceMsg)
                                    {
                                        TraceMsg(recievedMsg, " << RxMsg");
                                    }

                                    // Called with the sequence number of every message that
                                    // parsed, whatever its kind.
                                    m_CommunicationRetryLogic.ReceivedMessage(recievedMsg.SequenceNumber);
                                }
                            }
                            dataSlice = KlvMessage.FindUL(m_RecvBuffer, m_BufferStart, m_RecvBufferAvailableData);
                        }
                        else //not enough data for full message
                            break;
                    }
                    else //not enough data in the buffer to determine the message length
                        break;
                }

                // see if we have any messages ready to process
                if (m_IncomingMsgQueue.Count > 0)
                {
                    // Signals whenever the queue holds anything, including messages queued by
                    // earlier calls.
                    m_ProcessingThreadWaitHandle.Set();
                }
            }
            catch (Exception exc)
            {
                try
                {
                    Thread.SetData(Thread.GetNamedDataSlot(c_threadOrigin), "");
                    EngineeringLog.LogEvent(LogManager.Severity.Warning, exc.ToString());
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Blocks only when the queue is empty, so queued messages are handled without waiting.
        /// ProcessingIncomingMessage runs after every wake-up, including the one Stop triggers, and
        /// its exceptions are logged without ending the loop, which exits only once
        /// m_RunStateMachineThread is false.
        /// </summary>
        private void ProcessingThreadLoop()
        {
            m_RunStateMachineThread = true;
            while (m_RunStateMachineThread == true)
            {
                if (m_IncomingMsgQueue.Count == 0)
                {
                    m_ProcessingThreadWaitHandle.WaitOne();
                }

                try
                {
                    ProcessingIncomingMessage();
                }
                catch (Exception exc)
                {
                    try
                    {
                        Thread.SetData(Thread.GetNamedDataSlot(c_threadOrigin), "");

                        EngineeringLog.LogEvent(LogManager.Severity.Warning, exc.ToString());
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Messages whose object key is BIT are never resent. Others go through SendMsg with
        /// addToRetryLogic false, so they keep their sequence number and are not registered a
        /// second time.
        /// </summary>
        void m_CommunicationRetryLogic_OnRetryMessage(object msg)
        {
            KlvMessage retryMsg = (KlvMessage)msg;
            if (retryMsg.ObjectKey != (byte)EncoderId.BIT)
            {
                PerformanceMonitor.IncrementTotalPIBMsgRetries();
                SendMsg(retryMsg, false);
                EngineeringLog.LogEvent(
                    LogManager.Severity.Info,
                    "Retrying send of message (header): " + retryMsg.ToHeaderString() +
                    "Connected State: " + this.IsConnected);
            }
        }

        /// <summary>
        /// Registers the message with the retry logic if it goes out over serial.
        /// </summary>
        public bool SendMsg(KlvMessage msg)
        {
            return SendMsg(msg, true);
        }

        /// <summary>
        /// Builds one log line from the direction tag, the message length, the EncoderId name of
        /// the object key and each key value; a key with no enum member leaves the name blank.
        /// </summary>
        public void TraceMsg(KlvMessage msg, string direction)
        {
            string text = direction + " len=" + msg.Length.ToString() + " obj=" + Enum.GetName(typeof(EncoderId), msg.ObjectKey) + " key: ";
            int[] keyBytes = msg.GetMessageKeys();
            foreach (int intByte in keyBytes)
            {
                text += intByte.ToString() + " ";
            }
            EngineeringLog.logi(text);
        }

        /// <summary>
        /// Holds the static link lock for the whole send. Ethernet is used when that link exists
        /// and is connected, and serial only when Ethernet did not send. Returns true only if a
        /// link accepted the bytes; ArgumentException, InvalidOperationException and
        /// TimeoutException are logged and give false, while other exceptions reach the caller.
        /// </summary>
        public bool SendMsg(KlvMessage msg, bool addToRetryLogic)
        {
            bool msgSent = false;
            bool sendOnSerialPort = true;

            lock (serialPortSyncRoot)
            {
                if (m_EthernetLink != null)
                {
                    if (m_EthernetLink.Connected == true)
                    {
                        try
                        {
                            // Ethernet sends never assign a sequence number or register with the
                            // retry logic.
                            byte[] msgBuf = msg.ToBytesWithCRC16();
                            if (m_TraceMsg)
                            {
                                TraceMsg(msg, "TxMsg >>");
                            }
                            m_EthernetLink.Send(msgBuf);
                            sendOnSerialPort = false;
                            msgSent = true;
                            PerformanceMonitor.IncrementPibDataBytesTransmitted(msgBuf.Length);
                        }
                        catch (ArgumentException ae)
                        {
                            EngineeringLog.LogEvent(LogManager.Severity.Warning, ae.ToString());
                        }
                        catch (InvalidOperationException ie)
                        {
                            EngineeringLog.LogEvent(LogManager.Severity.Warning, ie.ToString());
                        }
                        catch (TimeoutException te)
                        {
                            EngineeringLog.LogEvent(LogManager.Severity.Warning, te.ToString());
                        }
                    }
                    else
                    {
                        //task 4349 - We are trying to send but we aren't connected debug message only as some
                        //components will want to send and queue even when not connected
                        if (IsConnected)
                            EngineeringLog.logd("SendMsg: Cannot send to an unconnected Ethernet Port");
                    }
                }
                else
                {
                    if (this.IsConnected)
                        EngineeringLog.logd("SendMsg: Cannot send to a NULL Ethernet Port");
                }
                if (sendOnSerialPort)
                {
                    if (m_SerialLink != null)
                    {
                        if (m_SerialLink.IsOpen == true)
                        {
                            try
                            {
                                if (addToRetryLogic)
                                {
                                    // The cast keeps only the low 8 bits of the retry logic's ID.
                                    // Registration happens before the bytes are built and sent,
                                    // even if the send then throws.
                                    msg.SequenceNumber = (byte)m_CommunicationRetryLogic.GetNextSequenceID();
                                    m_CommunicationRetryLogic.SentMessage(msg.SequenceNumber, msg);
                                }                    
                                byte[] msgBuf = msg.ToBytesWithCRC16();
                                if (msg.Length > s_SerialMaxLength)
                                {
                                    EngineeringLog.LogEvent(LogManager.Severity.Info, m_DeviceLogText.ToUpperInvariant() + " Message length exceeds safe limit of " + s_SerialMaxLength + ". Command " + msg.Command + ", OID " + msg.ObjectKey + ", Length " + msg.Length);
                                }
                                m_SerialLink.SendData(msgBuf);
                                sendOnSerialPort = false;
                                msgSent = true;
                                PerformanceMonitor.IncrementPibDataBytesTransmitted(msgBuf.Length);
                            }
                            catch (ArgumentException ae)
                            {
                                EngineeringLog.LogEvent(LogManager.Severity.Warning, ae.ToString());
                            }
                            catch (InvalidOperationException ie)
                            {
                                EngineeringLog.LogEvent(LogManager.Severity.Warning, ie.ToString());
                            }
                            catch (TimeoutException te)
                            {
                                EngineeringLog.LogEvent(LogManager.Severity.Warning, te.ToString());
                            }
                        }
                        else
                        {
                            //task 4349 - We are trying to send but we aren't connected debug message only as some
                            //components will want to send and queue even when not connected
                            if (IsConnected)
                                EngineeringLog.logd("SendMsg: No open Serial Port");
                        }
                    }
                    else
                    {
                        if (this.IsConnected)
                            EngineeringLog.logd("SendMsg: Cannot send to a NULL Serial Port");
                    }
                }
            }
            return msgSent;
        }

        /// <summary>
        /// Handles data from both link types and creates m_rxMutex if it is null. Parsing and the
        /// connection update both run inside the mutex, and any chunk, even one holding no complete
        /// message, marks the link connected.
        /// </summary>
        private void ReceiveData(object sender, byte[] data, int len)
        {
            if (m_rxMutex == null)
            {
                m_rxMutex = new Mutex();
            }
            m_rxMutex.WaitOne();
            PerformanceMonitor.IncrementPibDataBytesReceived(len);
            // A length mismatch is only logged; only the first len bytes are parsed.
            if (data.Length != len)
            {
                EngineeringLog.LogEvent(LogManager.Severity.Warning,
                "serial port read: " + len + " bytes, was supposed to read: " + data.Length);
            }
            ParseDataToKLV(data, len);
            ResetConnectionStatus();

            //task 11189 - hold the mutex while parsing data to fully lock out premature calls 
            //in the "await for tick" thread
            m_rxMutex.ReleaseMutex();
        }

        // This function should remove all messages from the queeue that have a given serial port type and 
        // return the total byte life of those messages.
        // NOTE: It assumes you have locked any sync objects!
        internal int Discard(NiosSerialPort.SerialPortType m_SerialPortType)
        {
            // Removes every queued message whose object key equals the given port type value and
            // returns the sum of their Length values; the others keep their order in a new queue.
            // An empty queue is left as is and 0 is returned.
            int total = 0;
            Queue<KlvMessage> queue = new Queue<KlvMessage>();
            lock (m_IncomingMsgQueue)
            {
                if (m_IncomingMsgQueue.Count > 0)
                {
                    foreach (KlvMessage msg in m_IncomingMsgQueue)
                    {
                        if (msg.ObjectKey == (byte)m_SerialPortType)
                        {
                            total = total + msg.Length;
                        }
                        else
                        {
                            queue.Enqueue(msg);
                        }
                    }
                    m_IncomingMsgQueue = queue;
                }
            }
            return total;
        }

        /// <summary>
        /// Master switch for retries: turning it off disables the retry logic at once, and turning
        /// it on makes the logic follow the current connection state.
        /// </summary>
        public void EnableRetryLogic(bool state)
        {
            m_EnableRetryLogic = state;
            if (m_EnableRetryLogic)
            {
                this.SetRetryLogicEnableState(m_Connected);
            }
            else
            {
                this.SetRetryLogicEnableState(m_EnableRetryLogic);
            }
        }

        /// <summary>
        /// Connection changes go through here, so while the master switch is off, Enable stays
        /// false whatever state is passed.
        /// </summary>
        private void SetRetryLogicEnableState(bool state)
        {
            if (m_EnableRetryLogic)
            {
                this.m_CommunicationRetryLogic.Enable = state;
            }
            else
            {
                this.m_CommunicationRetryLogic.Enable = m_EnableRetryLogic;
            }
        }

        /// <summary>
        /// Raises UpgradeData only if a handler is attached.
        /// </summary>
        protected void OnUpgradeData(KlvMessage msg)
        {
            if (UpgradeData != null)
            {
                UpgradeData(this, msg);
            }
        }
        /// <summary>
        /// Called on the ping timer thread once m_ConnectionPingCount exceeds CountBeforePingGen.
        /// </summary>
        protected abstract void SendPingCommand();
        /// <summary>
        /// The loop blocks again only once m_IncomingMsgQueue is empty, so leaving messages queued
        /// makes the loop call this again at once.
        /// </summary>
        protected abstract void ProcessingIncomingMessage();

    }
}
