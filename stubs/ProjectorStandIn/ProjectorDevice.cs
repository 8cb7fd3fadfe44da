// Stand-in for the projector itself (its controller and NIOS board): answers KLV over TCP through
// KlvCommunication's server side, and NIOS/router frames with CRC16, from values it holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using BrimstoneCore.Encoders;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Messaging;

namespace ProjectorStandIn
{
    public class ProjectorDevice : IDisposable
    {
        private readonly Dictionary<long, byte[]> m_Values = new Dictionary<long, byte[]>();
        private readonly Dictionary<string, KeyValuePair<string, SecurityEncoder.Permission>> m_Users = new Dictionary<string, KeyValuePair<string, SecurityEncoder.Permission>>();
        private readonly List<TcpListener> m_Listeners = new List<TcpListener>();
        private readonly List<Action> m_Clients = new List<Action>();
        private byte m_NextId;
        private int m_PingCount;

        public ProjectorDevice()
        {
            AnswerPings = true;
        }

        /// <summary>Contents served as the NIOS log file.</summary>
        public byte[] LogFile { get; set; }

        /// <summary>When false, pings are counted but not answered, as by a hung board.</summary>
        public bool AnswerPings { get; set; }

        public int PingCount { get { return m_PingCount; } }

        public void SetValue(byte objectKey, int key, byte[] value)
        {
            lock (m_Values)
            {
                m_Values[((long)objectKey << 32) | (uint)key] = value;
            }
        }

        public byte[] GetValue(byte objectKey, int key)
        {
            byte[] value;
            lock (m_Values)
            {
                m_Values.TryGetValue(((long)objectKey << 32) | (uint)key, out value);
            }
            return value;
        }

        public void AddUser(string name, string password, SecurityEncoder.Permission permission)
        {
            m_Users[name] = new KeyValuePair<string, SecurityEncoder.Permission>(password, permission);
        }

        /// <summary>Listens for KLV clients; port 0 picks a free port. Returns the port.</summary>
        public int StartKlv(int port)
        {
            return Listen(port, AcceptKlv);
        }

        /// <summary>Listens for NIOS or router clients; port 0 picks a free port. Returns the port.</summary>
        public int StartNios(int port)
        {
            return Listen(port, client => Serve(client.GetStream(), () => Close(client)));
        }

        /// <summary>Answers NIOS frames read from any stream, such as one end of a pty pair.</summary>
        public void ServeNios(Stream stream)
        {
            Serve(stream, stream.Dispose);
        }

        /// <summary>Closes every client connection; the listeners stay open.</summary>
        public void DropClients()
        {
            List<Action> clients;
            lock (m_Clients)
            {
                clients = new List<Action>(m_Clients);
                m_Clients.Clear();
            }
            foreach (Action close in clients)
            {
                close();
            }
        }

        public void Dispose()
        {
            foreach (TcpListener listener in m_Listeners)
            {
                listener.Stop();
            }
            DropClients();
        }

        private int Listen(int port, Action<TcpClient> accepted)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            m_Listeners.Add(listener);
            Thread thread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        accepted(listener.AcceptTcpClient());
                    }
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private void AcceptKlv(TcpClient client)
        {
            KlvCommunication comm = new KlvCommunication(client, ++m_NextId, SecurityEncoder.Permission.Status, Communication.ConnectionType.Ethernet);
            comm.Notify += msg =>
            {
                foreach (KlvMessage reply in Answer(msg, comm))
                {
                    comm.Send(reply);
                }
            };
            lock (m_Clients)
            {
                m_Clients.Add(() => { Close(client); comm.Dispose(); });
            }
            comm.Init();
        }

        /// <summary>
        /// Shutdown sends the FIN at once, even while a reader is blocked on the socket.
        /// </summary>
        private static void Close(TcpClient client)
        {
            try
            {
                client.Client.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            client.Close();
        }

        private void Serve(Stream stream, Action close)
        {
            lock (m_Clients)
            {
                m_Clients.Add(close);
            }
            Thread thread = new Thread(() =>
            {
                List<byte> pending = new List<byte>();
                byte[] buffer = new byte[4096];
                try
                {
                    int count;
                    while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        pending.AddRange(new ArraySegment<byte>(buffer, 0, count));
                        KlvMessage request;
                        while ((request = NextFrame(pending)) != null)
                        {
                            foreach (KlvMessage reply in Answer(request, null))
                            {
                                byte[] frame = reply.ToBytesWithCRC16();
                                stream.Write(frame, 0, frame.Length);
                            }
                        }
                    }
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                close();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Takes the first whole frame off pending; a malformed frame, or one whose CRC fails, is skipped.
        /// </summary>
        private static KlvMessage NextFrame(List<byte> pending)
        {
            while (true)
            {
                byte[] data = pending.ToArray();
                int start = KlvMessage.FindUL(data);
                if (start < 0 || data.Length < start + 19)
                {
                    return null;
                }
                int length;
                int size = KlvMessage.DecodeLengthFromBer(data, start + 18, out length);
                int frameLength = 18 + size + length;
                if (length < 0 || data.Length < start + frameLength)
                {
                    return null;
                }
                byte[] frame = new byte[frameLength];
                Array.Copy(data, start, frame, 0, frameLength);
                pending.RemoveRange(0, start + frameLength);
                try
                {
                    return KlvMessage.FromBytesWithCRC16(frame);
                }
                catch (InvalidDataException)
                {
                }
            }
        }

        /// <summary>
        /// The device's replies to one request; comm is the KLV session it came on, if any.
        /// </summary>
        private IList<KlvMessage> Answer(KlvMessage request, KlvCommunication comm)
        {
            List<KlvMessage> replies = new List<KlvMessage>();
            KlvMessage reply = request.Copy();
            reply.ErrorState = MessageTable.ErrorCode.Ok;
            byte key = request.ObjectKey;

            if (key == (byte)EncoderId.NiosPing || key == (byte)EncoderId.RouterPing)
            {
                Interlocked.Increment(ref m_PingCount);
                if (!AnswerPings)
                {
                    return replies;
                }
            }
            else if (key == SecurityEncoder.ObjectKey && request.Command == KlvMessageCommandId.Set && request.KeyExists(SecurityEncoder.AttributeName.ActiveUser))
            {
                LogIn(request.GetMessage(SecurityEncoder.AttributeName.ActiveUser), reply, comm);
            }
            else if (key == NiosLogFileEncoder.ObjectKey && request.Command == KlvMessageCommandId.Get)
            {
                ServeLogFile(request, reply);
            }
            else if (key >= (byte)EncoderId.NiosBallastSerial && key <= (byte)EncoderId.NiosEVBSerial && request.Command == KlvMessageCommandId.Set)
            {
                // A loopback plug on the tunnelled serial port: the bytes come back as an Update.
                KlvMessage echo = request.Copy();
                echo.Command = KlvMessageCommandId.Update;
                replies.Add(echo);
            }
            else if (request.Command == KlvMessageCommandId.Get)
            {
                foreach (int attribute in request.GetMessageKeys())
                {
                    byte[] value = GetValue(key, attribute);
                    if (value == null)
                    {
                        reply.ErrorState = MessageTable.ErrorCode.InvalidParameter;
                    }
                    else
                    {
                        reply.SetProperty(attribute, value);
                    }
                }
            }
            else if (request.Command == KlvMessageCommandId.Set)
            {
                foreach (int attribute in request.GetMessageKeys())
                {
                    SetValue(key, attribute, request.GetProperty(attribute));
                }
            }
            else if (request.Command == KlvMessageCommandId.Delete)
            {
                // A flash clear: the whole area held under the object key is emptied.
                lock (m_Values)
                {
                    foreach (long stored in new List<long>(m_Values.Keys))
                    {
                        if ((stored >> 32) == key)
                        {
                            m_Values.Remove(stored);
                        }
                    }
                }
            }
            else if (request.Command != KlvMessageCommandId.Add)
            {
                reply.ErrorState = MessageTable.ErrorCode.UnknownError;
            }

            replies.Insert(0, reply);
            return replies;
        }

        private void LogIn(KlvMessage login, KlvMessage reply, KlvCommunication comm)
        {
            string name = login.GetString(SecurityEncoder.AttributeName.ActiveUser);
            KeyValuePair<string, SecurityEncoder.Permission> user;
            if (name.Length == 0)
            {
                if (comm != null)
                {
                    comm.DefaultSecurityPermission();
                    comm.SecurityUserName = String.Empty;
                }
            }
            else if (m_Users.TryGetValue(name, out user) && login.KeyExists(SecurityEncoder.AttributeName.Password)
                     && user.Key == login.GetString(SecurityEncoder.AttributeName.Password))
            {
                reply.SetInt32(SecurityEncoder.AttributeName.Permissions, (int)user.Value);
                if (comm != null)
                {
                    comm.SecurityPermission = (byte)user.Value;
                    comm.SecurityUserName = name;
                }
            }
            else
            {
                reply.ErrorState = m_Users.ContainsKey(name) ? MessageTable.ErrorCode.InvalidPassword : MessageTable.ErrorCode.InvalidUsername;
                reply.SetString(SecurityEncoder.AttributeName.Username, name);
            }
        }

        private void ServeLogFile(KlvMessage request, KlvMessage reply)
        {
            byte[] log = LogFile ?? new byte[0];
            if (request.KeyExists(NiosLogFileEncoder.AttributeName.NiosLogFileSize))
            {
                reply.SetInt32(NiosLogFileEncoder.AttributeName.NiosLogFileSize, log.Length);
                return;
            }
            foreach (int offset in request.GetMessageKeys())
            {
                int size = Math.Max(0, Math.Min(request.GetInt32(offset), log.Length - offset));
                byte[] chunk = new byte[size];
                Array.Copy(log, offset, chunk, 0, size);
                reply.SetProperty(offset, chunk);
            }
        }
    }
}
