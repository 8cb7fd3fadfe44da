using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BrimstoneCore.Decoders;
using BrimstoneCore.Encoders;
using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Messaging;
using ProjectorStandIn;
using Xunit;

namespace Tests.BrimstoneCore
{
    /// <summary>
    /// The KLV link over TCP against the projector stand-in, and its server side.
    /// </summary>
    public class LinksKlvTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so each test gets its own
        /// device and link list.
        /// </summary>
        private readonly ProjectorDevice m_Device = new ProjectorDevice();
        private readonly List<IDisposable> m_Links = new List<IDisposable>();

        /// <summary>
        /// Links are disposed first, then the device they connected to.
        /// </summary>
        public void Dispose()
        {
            m_Links.ForEach(link => link.Dispose());
            m_Device.Dispose();
        }

        /// <summary>
        /// The state handler is attached before Init, so the first connect or failure raises an
        /// event that the test can wait on.
        /// </summary>
        private KlvCommunication Connect(int port, AutoResetEvent up, AutoResetEvent down)
        {
            KlvCommunication link = new KlvCommunication("127.0.0.1", port);
            m_Links.Add(link);
            link.ConnectionStateChanged += (com, connected) => (connected ? up : down).Set();
            link.Init();
            return link;
        }

        /// <summary>
        /// Returns null when no reply arrives within timeoutSeconds; otherwise it returns only the
        /// first reply.
        /// </summary>
        private static KlvMessage Call(BaseEncoder request, KlvCommunication link, int timeoutSeconds)
        {
            using (SynchCall call = new SynchCall(request, link))
            {
                IList<KlvMessage> replies = call.GetResponse(timeoutSeconds);
                return replies == null ? null : replies[0];
            }
        }

        [Fact]
        public void LogsInAndQueriesThroughSynchCall()
        {
            m_Device.AddUser("service", "secret", SecurityEncoder.Permission.Service);
            // The serial number is stored as UTF-16 bytes, and ProjectorDecoder reads "SN-4711"
            // back out of them.
            m_Device.SetValue(ProjectorEncoder.ObjectKey, (int)ProjectorEncoder.AttributeName.SerialNumber, Encoding.Unicode.GetBytes("SN-4711"));
            AutoResetEvent up = new AutoResetEvent(false);
            KlvCommunication link = Connect(m_Device.StartKlv(0), up, new AutoResetEvent(false));
            Assert.True(up.WaitOne(5000));

            SecurityEncoder refused = new SecurityEncoder();
            // LogIn returning true only means the request was built. The unknown user is refused
            // by the device, and AlertFactory turns that refusal into an InvalidUserName alert.
            Assert.True(refused.LogIn("nobody", "secret"));
            Assert.IsType<InvalidUserName>(AlertFactory.NewAlert(Call(refused, link, 5)));

            SecurityEncoder login = new SecurityEncoder();
            Assert.True(login.LogIn("service", "secret"));
            KlvMessage reply = Call(login, link, 5);
            Assert.Equal(MessageTable.ErrorCode.Ok, reply.ErrorState);
            // A successful login returns the user's permission level in the reply.
            Assert.Equal((int)SecurityEncoder.Permission.Service, reply.GetInt32(SecurityEncoder.AttributeName.Permissions));

            ProjectorEncoder query = new ProjectorEncoder();
            query.RequestSerialNumber();
            Assert.Equal("SN-4711", new ProjectorDecoder(Call(query, link, 5)).SerialNumber);
        }

        [Fact]
        public void DroppedLinkReportsAndRedials()
        {
            AutoResetEvent up = new AutoResetEvent(false);
            AutoResetEvent down = new AutoResetEvent(false);
            KlvCommunication link = Connect(m_Device.StartKlv(0), up, down);
            Assert.True(up.WaitOne(5000));
            ProjectorEncoder query = new ProjectorEncoder();
            query.RequestSerialNumber();
            // No serial number has been stored yet, so the query comes back with InvalidParameter
            // instead of a value.
            Assert.Equal(MessageTable.ErrorCode.InvalidParameter, Call(query, link, 5).ErrorState);

            // Dropping the device's clients must raise down and then up again as the link redials.
            // The same query object is then sent again and sees the new value.
            m_Device.DropClients();
            Assert.True(down.WaitOne(5000));
            Assert.True(up.WaitOne(5000));
            m_Device.SetValue(ProjectorEncoder.ObjectKey, (int)ProjectorEncoder.AttributeName.SerialNumber, Encoding.Unicode.GetBytes("SN-2"));
            Assert.Equal("SN-2", new ProjectorDecoder(Call(query, link, 5)).SerialNumber);
        }

        [Fact]
        public void NoDeviceTimesOut()
        {
            // Nothing listens on this port, so the link reports down and the one-second call gives
            // null.
            int port = Tests.Common.FtpClientTests.FreePort();

            AutoResetEvent down = new AutoResetEvent(false);
            KlvCommunication link = Connect(port, new AutoResetEvent(false), down);
            Assert.True(down.WaitOne(5000));
            ProjectorEncoder query = new ProjectorEncoder();
            query.RequestSerialNumber();
            Assert.Null(Call(query, link, 1));
        }

        /// <summary>
        /// TpcCommunication: a session from the IPv4 loopback starts at the local level (Operator,
        /// 20). On a serial connection type, a Set below Admin comes back refused, except a login.
        /// </summary>
        [Theory]
        [InlineData(Communication.ConnectionType.Ethernet, false, MessageTable.ErrorCode.Ok)]
        [InlineData(Communication.ConnectionType.EthernetSerial, false, MessageTable.ErrorCode.InsufficientPermission)]
        [InlineData(Communication.ConnectionType.EthernetSerial, true, MessageTable.ErrorCode.Ok)]
        public void LocalSessionRules(Communication.ConnectionType type, bool login, MessageTable.ErrorCode expected)
        {
            // A loopback listener on port 0 plays the server. AcceptTcpClient blocks until the
            // client, which started connecting in Init, arrives.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            AutoResetEvent up = new AutoResetEvent(false);
            KlvCommunication client = Connect(((IPEndPoint)listener.LocalEndpoint).Port, up, new AutoResetEvent(false));
            // The server session is created with 3, which delivered messages later report as their
            // source ID, and with Status as the default permission. A loopback client is still
            // raised to Operator, as the next assertion shows.
            TpcCommunication server = new TpcCommunication(listener.AcceptTcpClient(), 3, SecurityEncoder.Permission.Status, type);
            // The listener only serves this one accept.
            listener.Stop();
            m_Links.Add(server);
            Assert.Equal((byte)SecurityEncoder.Permission.Operator, server.SecurityPermission);

            List<KlvMessage> delivered = new List<KlvMessage>();
            // Each message handed to Notify is recorded and sent straight back, and that echo is
            // the reply the client sees.
            server.Notify += msg => { lock (delivered) delivered.Add(msg); server.Send(msg); };
            server.Init();
            Assert.True(up.WaitOne(5000));

            BaseEncoder request = new SecurityEncoder();
            if (login)
            {
                ((SecurityEncoder)request).LogIn("service", "secret");
            }
            else
            {
                request = new ProjectorEncoder();
                // A Set at Operator level is let through on Ethernet but refused on
                // EthernetSerial, where a Set below Admin is turned away.
                request.Command = KlvMessageCommandId.Set;
                request.SetString(ProjectorEncoder.AttributeName.SerialNumber, "X");
            }
            KlvMessage reply = Call(request, client, 5);
            Assert.Equal(expected, reply.ErrorState);
            lock (delivered)
            {
                // A refused Set is answered by the server itself and never reaches Notify.
                Assert.Equal(expected == MessageTable.ErrorCode.Ok ? 1 : 0, delivered.Count);
                Assert.All(delivered, msg => Assert.Equal(3, msg.GetSourceId()));
            }
        }
    }
}
