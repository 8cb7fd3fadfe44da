/*
 * Keeps a TCP client connection to a device and passes each received chunk to OnReceiveData.
 * Connect makes one attempt on the caller's thread, then starts a reader thread. That thread reads
 * while a client exists; without one, it sleeps a second and tries again. A failed or empty read
 * closes the client, clears m_Client and raises OnDisconnection, which leads to the next attempt.
 * When an alternate address is set, each failed attempt flips UsingAltIpAddress. The reader
 * thread, Send, Close and the UsingAltIpAddress setter share m_Client, and each copies it into a
 * local before use.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

using Common;
using Common.Logging;

namespace BrimstoneCore.Messaging
{
    /// <summary>
    /// The TCP twin of NiosLinkSerial: a client socket to the device whose received bytes go to
    /// OnReceiveData. A reader thread redials after a drop until Close. With an alternate address,
    /// a failed attempt sends the next one to the other address.
    /// </summary>
    internal class NiosLinkEthernet : IDisposable
    {
        /// <summary>
        /// length equals data.Length, and data is a fresh array on every call, so handlers may keep
        /// it.
        /// </summary>
        public delegate void ReceiveData(object sender, byte[] data, int length);

        public event ReceiveData OnReceiveData;
        public event NiosTcpHandler OnConnection;
        public event NiosTcpHandler OnDisconnection;

        /// <summary>
        /// Milliseconds to sleep between attempts while disconnected.
        /// </summary>
        private const int cRetryInterval = 1000;
        /// <summary>
        /// Milliseconds an attempt may take before it counts as failed.
        /// </summary>
        private const int cConnectTimeout = 2000;

        private TcpClient m_Client;
        private string m_IpAddr;
        private int m_Port;
        private string m_AltIpAddr;
        private int m_AltPort;
        private volatile bool m_UsingAltIpAddress;
        private volatile bool m_Running;
        private Thread m_ReaderThread;

        /// <summary>
        /// Clearing it while connected to the alternate address closes that connection, so the
        /// reader redials the main address.
        /// </summary>
        public bool UsingAltIpAddress
        {
            get { return m_UsingAltIpAddress; }
            set
            {
                // Only a change from alternate to main closes the socket. The read then fails, and
                // the reader redials with the flag now false.
                bool rollBack = m_UsingAltIpAddress && !value;
                m_UsingAltIpAddress = value;
                TcpClient client = m_Client;
                if (rollBack && (client != null))
                {
                    client.Close();
                }
            }
        }

        public bool Connected
        {
            get
            {
                TcpClient client = m_Client;
                // TcpClient.Connected reflects the last socket operation, so it can stay true
                // until a read or write notices a drop.
                return client != null && client.Connected;
            }
        }

        ~NiosLinkEthernet()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The finalizer and Dispose both end up in Close, which stops the reader and closes
            // the socket.
            Close();
        }

        /// <summary>
        /// Makes the first attempt at once, so Connected tells its outcome, then leaves the
        /// reading and redialling to a thread.
        /// </summary>
        public void Connect(string ipAddr, int port, string altIpAddr, int altPort)
        {
            m_IpAddr = ipAddr;
            m_Port = port;
            m_AltIpAddr = altIpAddr;
            m_AltPort = altPort;
            m_Running = true;
            // May block for up to cConnectTimeout. On failure m_Client stays null, and the reader
            // thread keeps retrying.
            TryConnect();
            m_ReaderThread = BrimstoneThread.CreateThread("NiosLinkEthernet " + ipAddr + ":" + port, new BrimstoneThread.StartingFunction(ReadLoop));
            m_ReaderThread.Start();
        }

        private void TryConnect()
        {
            bool useAlt = UsingAltIpAddress;
            string ipAddr = useAlt ? m_AltIpAddr : m_IpAddr;
            int port = useAlt ? m_AltPort : m_Port;
            TcpClient client = new TcpClient();
            try
            {
                // Wait returns false once the timeout passes. The catch then closes the client and
                // abandons the pending connect, and it also receives connect failures wrapped by
                // the task.
                if (!client.ConnectAsync(ipAddr, port).Wait(cConnectTimeout))
                {
                    throw new SocketException((int)SocketError.TimedOut);
                }
                m_Client = client;
            }
            catch (Exception e)
            {
                client.Close();
                EngineeringLog.LogEvent(LogManager.Severity.Debug, "NiosLinkEthernet: connect to " + ipAddr + ":" + port + " failed, " + e.Message);
                if (!string.IsNullOrEmpty(m_AltIpAddr))
                {
                    // Alternates addresses on each failure: if main fails, the next attempt uses
                    // the alternate, and if that fails, the one after goes back to main.
                    UsingAltIpAddress = !useAlt;
                }
                return;
            }

            if (OnConnection != null)
            {
                // Raised on the connecting thread: the caller of Connect for the first attempt,
                // the reader thread afterwards.
                OnConnection(this, new CommEventArgs(true));
            }
        }

        private void ReadLoop()
        {
            byte[] buffer = new byte[4096];
            while (m_Running)
            {
                TcpClient client = m_Client;
                if (client == null)
                {
                    Thread.Sleep(cRetryInterval);
                    // Close may have been called during the sleep.
                    if (m_Running)
                    {
                        TryConnect();
                    }
                    continue;
                }

                int count = 0;
                try
                {
                    // Blocks until data arrives; when Close closes the client, the wait ends with
                    // one of the exceptions caught below.
                    count = client.GetStream().Read(buffer, 0, buffer.Length);
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }

                // Zero bytes means the peer closed, and a caught exception also leaves zero, so
                // both are handled as a drop.
                if (count > 0)
                {
                    if (OnReceiveData != null)
                    {
                        byte[] data = new byte[count];
                        Buffer.BlockCopy(buffer, 0, data, 0, count);
                        OnReceiveData(this, data, count);
                    }
                }
                else
                {
                    client.Close();
                    m_Client = null;
                    // A drop caused by Close raises no disconnection event.
                    if (m_Running && OnDisconnection != null)
                    {
                        OnDisconnection(this, new CommEventArgs(false));
                    }
                }
            }
        }

        public void Send(byte[] data)
        {
            TcpClient client = m_Client;
            if (client == null)
            {
                // Fails at once while disconnected instead of queueing, and write failures are
                // reported as InvalidOperationException too.
                throw new InvalidOperationException("NIOS Ethernet link is not connected");
            }
            try
            {
                client.GetStream().Write(data, 0, data.Length);
            }
            catch (IOException e)
            {
                throw new InvalidOperationException(e.Message, e);
            }
        }

        public void Close()
        {
            m_Running = false;
            TcpClient client = m_Client;
            m_Client = null;
            if (client != null)
            {
                client.Close();
            }
            // The reader thread is never joined from itself, as happens when Close is called from
            // one of its event handlers. The join waits at most two seconds.
            if (m_ReaderThread != null && m_ReaderThread != Thread.CurrentThread)
            {
                m_ReaderThread.Join(2000);
            }
            m_ReaderThread = null;
        }
    }
}
