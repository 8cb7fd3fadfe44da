/*
 * Runs one KLV-encoded TCP connection on two background threads that share a TcpClient and a
 * running flag. It can start from an address and port, reconnecting on its own, or from an already
 * accepted socket, which stops for good on disconnect. Init starts the threads. The reader
 * resynchronises on the header marker, decodes the BER length, rebuilds each message, applies
 * serial-link security rules and passes it on through OnNotify. The writer drains the outgoing
 * queue onto the stream. A logout timer, re-armed by each received message, drops the connection
 * back to its default permission after inactivity.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Security.Permissions;

using Common;
using Common.Logging;

using BrimstoneCore;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;
using BrimstoneCore.Logging;
using BrimstoneCore.ErrorCodes;

namespace BrimstoneCore.Messaging
{
    /// <summary>
    /// Communication object for exchange of message informatoin with 
    /// a TCP/IP server using KLV encoding.
    /// </summary>
    public class KlvCommunication : Communication, IDisposable
    {
        /// <summary>
        /// Each received message re-arms the logout timer with this due time, 15 minutes, so
        /// TimerCallback runs once after that long without a message.
        /// </summary>
        private const int cLogoutInterval = 15 * 60 * 1000;
        /// <summary>
        /// Fixed header length, 18 bytes, read before the BER length; a valid header must start
        /// with the marker that KlvMessage.FindUL finds.
        /// </summary>
        private const int cHeaderSize = 2 + 16;

        /// <summary>
        /// Set by Init and cleared by Disconnect; SetCultureInfo needs both thread fields to be
        /// non-null.
        /// </summary>
        private Thread ReaderThread;
        private Thread WriterThread;

        // socket to connect to
        private TcpClient socket;

        // ip address to connect to
        private string m_ipAddress;

        /// <summary>
        /// Shared stop flag for both loops. Disconnect clears it, the writer clears it when Dequeue
        /// returns null, and the reader clears it when it will not reconnect.
        /// </summary>
        private bool running = true;
        /// <summary>
        /// Only the address/port constructor sets this; a connection built from an accepted socket
        /// keeps false and shuts down instead of reconnecting.
        /// </summary>
        private bool m_reconnect;

        /// <summary>
        /// Only the accepted-socket constructor creates this, so the reader and Dispose null-check
        /// it. Client connections never time out.
        /// </summary>
        private Timer m_LogoutTimer;

        // a simple constructor that sets the ip address and port
        public KlvCommunication(string ipAddress, int port) 
        {
            // There is no socket yet, so the reader thread's first pass goes straight to
            // Reconnect. ConnectionID 0 leaves the source id of incoming messages as parsed.
            SecurityPermission = (byte)SecurityEncoder.Permission.Anonymous;
            SecurityUserName = String.Empty;
            m_ipAddress = ipAddress;
            m_port = port;
            ConnectionID = 0x00;
            m_DefaultSecurityPermission = (byte)SecurityEncoder.Permission.Anonymous;
            DefaultSecurityPermission();
            m_reconnect = true;
        }

        /// <summary>
        /// Fires once cLogoutInterval after the last received message. It resets permission and
        /// user name, then delivers a logout SecurityEncoder through OnNotify as though it had come
        /// from the peer, stamped with this connection's id and its now-default level.
        /// </summary>
        private void TimerCallback(object state)
        {
            SecurityLog.LogTimerTrigger(ConnectionID);
            DefaultSecurityPermission();
            SecurityUserName = String.Empty;

            SecurityEncoder enc = new SecurityEncoder();
            enc.LogOut();
            enc.SetSourceId (ConnectionID);
            enc.SetSecurityLevel(SecurityPermission);

            OnNotify(enc);
        }
        
        /// <summary>
        /// Wraps a socket that is already connected. The id is stamped on every incoming message,
        /// and defaultPermission is the level that TimerCallback falls back to.
        /// </summary>
        public KlvCommunication(TcpClient socket, byte id,SecurityEncoder.Permission defaultPermission,ConnectionType type) 
        {
            m_ipAddress = ((System.Net.IPEndPoint)(socket.Client.RemoteEndPoint)).Address.ToString();
            // A timer built with only a callback has no due time, so it stays idle until the first
            // received message arms it through Change.
            m_LogoutTimer = new Timer(new System.Threading.TimerCallback(this.TimerCallback));

            SecurityPermission = (byte)SecurityEncoder.Permission.Anonymous;
            SecurityUserName = String.Empty;
            ConnectionID = id;
            m_DefaultSecurityPermission = (byte)defaultPermission;
            DefaultSecurityPermission();
            this.socket = socket;

            this.Type = type;
            // The port comes from the local end, so log and thread names show the listening port,
            // not the peer's port.
            m_port = ((System.Net.IPEndPoint)(socket.Client.LocalEndPoint)).Port;
        }



        // initialize starts the comm up by running the threads to read and write to the socket
        public override void Init()
        {
            // make sure we are connected
            if (Type != ConnectionType.Ethernet)
            {
                // Only non-Ethernet types report connected here; for Ethernet, Reconnect is what
                // reports a successful connect.
                OnConnectionStateChanged(true);
            }

            // parse the message in another thread
            ReaderThread = BrimstoneThread.CreateThread("KLVCommunication_ReaderThread " + m_ipAddress + " :" + m_port, new BrimstoneThread.StartingFunction(ReadFromSocket));
            ReaderThread.Start();

            // write data to the socket in another thread
            WriterThread = BrimstoneThread.CreateThread("KLVCommunication_WriterThread" + m_ipAddress + " :" + m_port, new BrimstoneThread.StartingFunction(WriteToSocket));
            WriterThread.Start();
        }

        /// <summary>
        /// The socket is closed through Disconnect rather than disposed here.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "socket")]

        public void Dispose()
        {
            // The field is nulled as well as disposed, so the reader's null check stops re-arming
            // it afterwards.
            if (m_LogoutTimer != null)
            {
                m_LogoutTimer.Dispose();
                m_LogoutTimer = null;
            }

            Disconnect();
            GC.SuppressFinalize(this); 
        }
        

        public override string IPAddress
        {
            // A new value only takes effect at the next Reconnect and in log text.
            get { return m_ipAddress; }
            set { m_ipAddress = value; }
        }

        // reconnect tries to re-establish the connection
        private void Reconnect()
        {
            // since we are reconnecting, send out the queue.
            ClearQueue(false);

            // reconnect!!
            try
            {
                // This blocks until the connect attempt succeeds or throws. Writes then fail after
                // 15 seconds instead of hanging the writer.
                socket = new TcpClient(m_ipAddress, m_port);
                socket.SendTimeout = 15000;
            }
            catch (SocketException)
            {
                socket = null;
                EngineeringLog.LogEvent (LogManager.Severity.Warning, "Connected to " + m_ipAddress + " : " + m_port + " FAILED.");
                OnConnectionStateChanged(false);
            }


            // if the socket still isn't connected, sleep for 2 secs and go get messages from queue.
            if (socket == null)
            {
                // Paces the retries: the reader loop calls Reconnect again straight away, so
                // without this a dead peer would spin the thread.
                Thread.Sleep(2000);
                return;
            }
            OnConnectionStateChanged(true);
            EngineeringLog.LogEvent (LogManager.Severity.Info, "Connected to " + m_ipAddress + " : " + m_port);
        }

        public override void Disconnect()
        {
            // The writer is stopped and given up to 1 s before running is cleared for the reader,
            // which gets up to 2 s.
            StopWriterThread();
            if (WriterThread != null && WriterThread.ThreadState == ThreadState.Running)
                WriterThread.Join(1000);

            running = false;
            if (ReaderThread != null && ReaderThread.ThreadState == ThreadState.Running)
                ReaderThread.Join(2000);

            // stop the threads and close the connections
            WriterThread = null;
            ReaderThread = null;

            if (socket != null)
            {
                // Closing the client closes its stream, which ends a blocked read in the reader's
                // exception handlers.
                socket.Close();
                socket = null;
            }
        }


        // WriteToSocket writes KLV items to the output socket
        private void WriteToSocket()
        {
            // writer is here so that we can reset it upon error
            BinaryWriter writer = null;

            // The writer is created lazily from the current socket and discarded after any
            // failure, so after a reconnect the next pass builds one on the new stream.
            while (running)
            {
                try
                {
                    if ((socket != null) && (socket.Connected))
                    {
                        if (writer == null)
                        {
                            writer = new BinaryWriter(socket.GetStream());
                            writer.BaseStream.WriteTimeout = 15000;
                        }
                        // dequeue messages until the length is null
                        KlvMessage message = Dequeue();

                        // A null from Dequeue ends this loop and also clears the shared running
                        // flag, which the reader loop checks too.
                        if (message != null)
                        {
                            byte[] data = message.ToBytes();

                            try
                            {
                                writer.Write(data);
                                writer.Flush();
                            }
                            catch (ObjectDisposedException)
                            {
                                // One retry: if the socket is still connected, a fresh writer is
                                // built and the same bytes are sent again; otherwise the writer is
                                // dropped.
                                writer.Close();

                                if ((socket != null) && (socket.Connected))
                                {
                                    writer = new BinaryWriter(socket.GetStream());
                                    writer.BaseStream.WriteTimeout = 15000;
                                    writer.Write(data);
                                    writer.Flush();
                                }
                                else
                                {
                                    writer = null;
                                }
                            }

                        }
                        else
                        {
                            running = false;
                        }
                    }
                    else
                    {
                        // The socket is gone or disconnected, so the stale writer is released and
                        // the loop polls every 2 seconds for the reader to reconnect.
                        if (writer != null)
                        {
                            writer.Close();
                            writer = null;
                        }
                        // otherwise, we are disconnected.
                        if (running)
                        {
                            // sleep for 2 seconds to wait for connection status
                            Thread.Sleep(2000);
                        }
                    }
                }
                catch (System.IO.IOException) //catch the error if an disconnect happens while sending to socket
                {
                    // The message being written is lost; the next pass builds a new writer if the
                    // socket is connected again.
                    if (writer != null)
                    {
                        writer.Close();
                    }
                    writer = null;
                }
                catch (System.Net.Sockets.SocketException) //catch the error if an disconnect happens while sending to socket
                {
                    if (writer != null)
                    {
                        writer.Close();
                    }
                    writer = null;
                }
                catch (Exception ex)
                {
                    // Unexpected errors are logged and the writer is reset, but the loop keeps
                    // running.
                    string message = "Unhandled Exception in WriteToSocket " + (m_ipAddress ?? "null")
                                    + " : " + m_port + Environment.NewLine + ex.ToString();
                    
                    Common.Logging.EngineeringLog.LogEvent(LogManager.Severity.Error, message);
                    if (writer != null)
                    {
                        writer.Close();
                    }
                    writer = null;
                }
            }
            
            if (writer != null)
            {
                writer.Close();
            }
        }

        /// <summary>
        /// ReadFromSocket is running on another thread and should be called only from Init.
        /// 
        /// It reads KLV-encoded data off the socket, forms BrimstoneCore messages, and fires OnNotify
        /// </summary>
        private void ReadFromSocket()
        {
            // This outer try only catches what escapes the per-pass handlers; it stops the loop
            // and logs to the operational log.
            try
            {
                // reader is here so that we can reset it upon disconnect/exception
                BinaryReader reader = null;

                // state has changed to running.
                while (running)
                {
                    try
                    {
                        if ((socket != null) && (socket.Connected))
                        {
                            if (reader == null)
                            {
                                reader = new BinaryReader(socket.GetStream());
                            }

                            // Header resync: the first read asks for 18 bytes and keeps only what
                            // starts at the marker. With the marker at offset 5, 13 bytes are kept
                            // and 5 more are read and appended at index 13. With no marker, the
                            // bytes are dropped and 18 are read again.
                            byte[] header = new byte[cHeaderSize];
                            int readLength = cHeaderSize;

                            while (readLength > 0)
                            {
                                byte[] tmp = reader.ReadBytes(readLength);
                                // if the length is 0, then we need to get to work on disconnecting
                                if (tmp.Length == 0)
                                {
                                    // ReadBytes returns nothing only at end of stream, meaning the
                                    // peer closed; the IOException path releases the connection.
                                    throw new IOException();
                                }

                                if (readLength == cHeaderSize)
                                {
                                    // look for the start of the header in what was read
                                    int UL_offset = KlvMessage.FindUL(tmp);

                                    if (UL_offset != -1)
                                    {
                                        int length = tmp.Length - UL_offset;
                                        Array.Copy(tmp, UL_offset, header, cHeaderSize - readLength, length);
                                        readLength -= length;
                                    }
                                }
                                else
                                {
                                    Array.Copy(tmp, 0, header, cHeaderSize - readLength, tmp.Length);
                                    readLength -= tmp.Length;
                                }

                                // A full buffer that does not start with the marker is discarded
                                // and the header search starts over.
                                if ((readLength == 0) && (KlvMessage.FindUL(header) != 0))
                                {
                                    readLength = cHeaderSize;
                                }
                            }

                            // now we have the header
                            int byteCount;
                            // The first length byte tells DecodeLengthFromBer how many length
                            // bytes there are (skip). Up to 4 fit in len; more counts as a stream
                            // error.
                            byte[] len = new byte[4];
                            len[0] = reader.ReadByte();
                            int skip = KlvMessage.DecodeLengthFromBer(len, 0, out byteCount);
                            if (skip > len.Length)
                            {
                                throw new IOException();
                            }
                            if (skip > 1)
                            {
                                for (int loop = 1; loop < skip; loop++)
                                {
                                    len[loop] = reader.ReadByte();
                                }
                                // The length is decoded again once all skip bytes are present, so
                                // byteCount reflects the full length field.
                                skip = KlvMessage.DecodeLengthFromBer(len, 0, out byteCount);
                            }

                            if (byteCount < 0)
                            {
                                throw new IOException();
                            }

                            // now we know the length of the message
                            byte[] klvMessage = ReadMessageBody(reader, byteCount);

                            // allocate a whole message for consumption.
                            int dataIndex = cHeaderSize + skip;
                            // The message is rebuilt as header, then length bytes, then body. With
                            // skip 2 and a 300-byte body, it is 320 bytes with the body at index
                            // 20.
                            byte[] wholeMessage = new byte[dataIndex + klvMessage.Length];
                            header.CopyTo(wholeMessage, 0);
                            Array.Copy(len, 0, wholeMessage, cHeaderSize, skip);
                            klvMessage.CopyTo(wholeMessage, dataIndex);

                            try
                            {
                                KlvMessage message = KlvMessage.FromBytes(wholeMessage);

                                // Only accepted-socket connections have a nonzero id, so only they
                                // overwrite the source id.
                                if (ConnectionID > 0x00)
                                {
                                    message.SetSourceId(ConnectionID);
                                }

                                if (m_LogoutTimer != null)
                                {
                                    // One-shot re-arm: any traffic pushes the logout back a full
                                    // interval, and Timeout.Infinite keeps it from repeating.
                                    m_LogoutTimer.Change(cLogoutInterval, Timeout.Infinite);
                                }

                                message.SetSecurityLevel(SecurityPermission);

								// Permission gating applies only to serial link types, and only to
								// Set commands; all other messages go straight to OnNotify.
								if (Type == ConnectionType.EthernetSerial || Type == ConnectionType.Serial)
                                {
                                    if (message.Command == KlvMessageCommandId.Set)
                                    {
                                        // Only run security checks on set messages.
                                        if (!CheckMessageSecurity(message))
                                        {
                                            // A Set that is not the plain diagnostics query passes
                                            // only for Admin or higher, or if it is a
                                            // Security-encoder message carrying ActiveUser or
                                            // ConnectionAddress. Otherwise it goes back to the
                                            // sender marked InsufficientPermission.
                                            if ((SecurityPermission >= (byte)SecurityEncoder.Permission.Admin) ||
                                                ((message.ObjectKey == (UInt16)EncoderId.Security) && (message.KeyExists(SecurityEncoder.AttributeName.ActiveUser) || message.KeyExists(SecurityEncoder.AttributeName.ConnectionAddress))))
                                            {
                                                OnNotify(message);
                                            }
                                            else
                                            {
                                                message.ErrorState = MessageTable.ErrorCode.InsufficientPermission;
                                                Send(message);
                                            }
                                            // Skips the general OnNotify below, so a gated message
                                            // is either delivered once or answered, never both.
                                            continue;
                                        }
                                    }
                                }

                                //Fire off all other messages
                                OnNotify(message);
                            }
                            catch (ArgumentException)
                            {
                                // An unparsable message is logged as hex and turned into an
                                // IOException, so the connection is closed and resynchronised
                                // rather than the loop ending.
                                Common.Logging.EngineeringLog.LogEvent(LogManager.Severity.Warning, "Got Parse Exception from thread " + ReaderThread.ManagedThreadId + " with Data " + BitConverter.ToString(wholeMessage));
                                throw new System.IO.IOException();
                            }
                        }
                        else 
                        {
                            // we are disconnected.  if we are in auto-reconnect mode, reconnect
                            if (m_reconnect && running)
                            {
                                Reconnect();

                                if (socket != null)
                                {
                                    // After a successful connect, closing the socket waits at most
                                    // 1 second for unsent data.
                                    LingerOption lo = new LingerOption(true, 1);
                                    socket.Client.SetSocketOption(SocketOptionLevel.Socket,
                                    SocketOptionName.Linger, lo);
                                }
                            }
                            else
                            {
                                // No reconnect is wanted, or the connection is stopping: the
                                // socket is closed, disconnected is reported, and the loop ends.
                                if (socket != null)
                                {
                                    socket.Close();
                                }

                                OnConnectionStateChanged(false);
                                running = false;
                            }
                        }

                    }
                    catch (IOException)
                    {
                        // Close leaves the socket field set but no longer connected, so the next
                        // pass takes the reconnect or shutdown branch.
                        if (reader != null)
                        {
                            reader.Close();
                        }
                        reader = null;

                        if (socket != null)
                        {
                            // need to release the netStream
                            socket.Close();
                        }
                        OnConnectionStateChanged(false);
                  }
                  catch (ObjectDisposedException)
                  {
                      if (reader != null)
                      {
                          reader.Close();
                      }
                      reader = null;

                      if (socket != null)
                      {
                          // need to release the netStream
                          socket.Close();
                      }
                      OnConnectionStateChanged(false);
                  }
                    catch (SocketException)
                    {
                        if (reader != null)
                        {
                            reader.Close();
                        }
                        reader = null;
                        if (socket != null)
                        {
                            // need to release the netStream
                            socket.Close();
                        }
                        OnConnectionStateChanged(false);
                    }
                    catch (Exception ex)
                    {
                        // When crash logging is on, the exception is also written to a crash
                        // folder and compressed; like the other handlers, the connection is then
                        // reset and the loop keeps going.
                        bool CrashFolderExists = false;
                        string message = "Unhandled Exception in ReadFromSocket " + (m_ipAddress ?? "null")
                                        + " : " + m_port + Environment.NewLine + ex.ToString();
                        Common.Logging.EngineeringLog.LogEvent(LogManager.Severity.Error, message);

                        //if crashlogging is enabled at the config file log the exception.
                        if (OSInfo.LogCrashData)
                        {
                            String crashlog = OSInfo.HandleUnhandledException(ex, "CommunicationReader", OSInfo.LogsPath, CrashFolderExists);
                            OSInfo.CompressCrashFolder(crashlog);
                        }

                        if (reader != null)
                        {
                            reader.Close();
                        }
                        reader = null;
                        if (socket != null)
                        {
                            // need to release the netStream
                            socket.Close();
                        }
                        OnConnectionStateChanged(false);
                    }
                }

                // The reader is released when the loop ends normally.
                if (reader != null)
                {
                    reader.Close();
                }
                reader = null;
            }
            catch (Exception ex)
            {
                // if reader isn't running anymore, set running to false as well
                running = false;
                // Only failures thrown from the handlers themselves reach here; the reader thread
                // then ends.
                OperationalLog.LogEvent(LogManager.Severity.Error, "ReadFromSocket Exception " + (m_ipAddress ?? "null")
                                		+ " : " + m_port + Environment.NewLine + ex.ToString());
            }
        }

        /// <summary>
        /// Reads up to byteCount bytes of message body, growing the buffer only as data arrives.
        /// </summary>
        private static byte[] ReadMessageBody(BinaryReader reader, int byteCount)
        {
            // The buffer starts at no more than 4096 bytes and grows only as bytes arrive, so a
            // large claimed length does not allocate up front. For 10000 bytes the reads are 4096,
            // 4096 and 1808.
            const int chunkSize = 4096;
            using (MemoryStream body = new MemoryStream(Math.Min(byteCount, chunkSize)))
            {
                int remaining = byteCount;
                while (remaining > 0)
                {
                    byte[] chunk = reader.ReadBytes(Math.Min(remaining, chunkSize));
                    if (chunk.Length == 0)
                    {
                        // At end of stream the bytes read so far are returned, so the result can
                        // be shorter than byteCount; FromBytes then sees the short message.
                        break;
                    }
                    body.Write(chunk, 0, chunk.Length);
                    remaining -= chunk.Length;
                }
                return body.ToArray();
            }
        }

        /// <summary>
        /// Verify if the message meets the security criteria.
        /// </summary>
        /// <param name="klvMsg">Message in consideration</param>
        private bool CheckMessageSecurity(KlvMessage klvMsg)
        {
            // Exclude configure message
            return (klvMsg.ObjectKey == (UInt16)EncoderId.Diagnostics) &&
                   (klvMsg.Command == KlvMessageCommandId.Set) &&
                   klvMsg.GetMessageKeys().Length == 1 &&
                   klvMsg.KeyExists(DiagnosticEncoder.AttributeName.InterrogatorBasic);
        }

        /// <summary>
        /// Call only between Init and Disconnect; both thread fields are null outside that window.
        /// </summary>
        public void SetCultureInfo(CultureInfo inCulture)
        {
            this.ReaderThread.CurrentCulture = inCulture;
            this.ReaderThread.CurrentUICulture = inCulture;

            this.WriterThread.CurrentCulture = inCulture;
            this.WriterThread.CurrentUICulture = inCulture;
        }
    }
}
