/*
 * Runs the NIOS and router links over loopback TCP against a ProjectorDevice, and runs PibLogs and
 * NiosSerialPort on top of a NIOS link. Each link is added to m_Links so that Dispose closes it
 * before the device. Tests wait on the shared m_Up and m_Down events, which each link's
 * OnConnection handler sets. m_Negotiations counts OnNegotiation calls, so a reconnect shows up as
 * a second negotiation. Every wait has a time limit, so a stalled link fails its test instead of
 * hanging.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using BrimstoneCore;
using BrimstoneCore.Decoders;
using BrimstoneCore.Encoders;
using BrimstoneCore.Messaging;
using ProjectorStandIn;
using Xunit;

namespace Tests.BrimstoneCore
{
    /// <summary>
    /// The NIOS and router links over TCP against the projector stand-in, PIB log download
    /// and serial ports tunnelled over NIOS.
    /// </summary>
    public class LinksNiosTests : IDisposable
    {
        /// <summary>
        /// The server side of every test except the malformed-frame one. The value returned by
        /// StartNios(0) is passed in the position where the failover test passes a port.
        /// </summary>
        private readonly ProjectorDevice m_Device = new ProjectorDevice();
        private readonly List<IDisposable> m_Links = new List<IDisposable>();
        /// <summary>
        /// AutoResetEvent releases one WaitOne per Set and then resets. Tests therefore wait for
        /// each up and down in the order they happen, and two Sets with no wait between them count
        /// as one.
        /// </summary>
        private readonly AutoResetEvent m_Up = new AutoResetEvent(false);
        private readonly AutoResetEvent m_Down = new AutoResetEvent(false);
        /// <summary>
        /// Incremented with Interlocked because OnNegotiation may run on the link's own thread
        /// rather than the test thread.
        /// </summary>
        private int m_Negotiations;

        public LinksNiosTests()
        {
            // Seeds the boot loader version attribute with 7, so the device holds a value for the
            // version request that StartNios sends.
            m_Device.SetValue(NiosVersionsEncoder.ObjectKey, (int)NiosVersionsEncoder.AttributeNames.VersionBootLoader, BitConverter.GetBytes(7));
        }

        public void Dispose()
        {
            // Links go first, so they close while the device they talk to is still running.
            m_Links.ForEach(link => link.Dispose());
            m_Device.Dispose();
        }

        /// <summary>
        /// Negotiation as a caller does it: ask the board its version, complete on the answer.
        /// </summary>
        private NiosCommunication StartNios()
        {
            // The empty string and 0 in the last two positions leave no alternate address. The
            // failover test fills these with an address and a live port.
            NiosCommunication nios = new NiosCommunication(string.Empty, 115200, "127.0.0.1", m_Device.StartNios(0), string.Empty, 0);
            m_Links.Add(nios);
            // Negotiation is split across two handlers: this one marks the state running and asks
            // for the boot loader version. Only the OnVersionData handler below marks a match and
            // completes it, so the link is not up until the board has answered.
            nios.OnNegotiation = (sender, e) =>
            {
                Interlocked.Increment(ref m_Negotiations);
                nios.NegotiateState = NiosCommunication.NegotiateRunning;
                NiosVersionsEncoder request = new NiosVersionsEncoder();
                request.RequestBootLoaderVersion();
                nios.SendMsg(request);
            };
            nios.OnVersionData += (sender, msg) =>
            {
                nios.NegotiateState = NiosCommunication.NegotiateCompleteMatch;
                nios.NegotiationComplete();
            };
            // true sets m_Up and false sets m_Down. One handler serves both directions.
            nios.OnConnection = (sender, connected) => (connected ? m_Up : m_Down).Set();
            // Start can return before the link is up, so the test then waits up to 5 seconds for
            // m_Up.
            Assert.True(nios.Start(ProjectorEncoder.CommunicationLinkType.TCPIP));
            Assert.True(m_Up.WaitOne(5000));
            return nios;
        }

        [Fact]
        public void NiosNegotiatesPingsAndRaisesTypedEvents()
        {
            // The decoder below reads this value as AC ok and DC not ok.
            m_Device.SetValue(NiosStatusControlEncoder.ObjectKey, (int)NiosStatusControlEncoder.AttributeNames.StatusInput, BitConverter.GetBytes(4));
            NiosCommunication nios = StartNios();
            // Both ping tests set this to -1 once the link is up, then rely on the device counting
            // pings.
            nios.CountBeforePingGen = -1;
            // Exactly one negotiation for a first connect.
            Assert.Equal(1, m_Negotiations);
            Assert.Equal(NiosCommunication.NegotiateCompleteMatch, nios.NegotiateState);

            NiosStatusControlDecoder status = null;
            AutoResetEvent typed = new AutoResetEvent(false);
            nios.OnStatusData += (sender, decoder) => { status = decoder; typed.Set(); };
            // The reply arrives through the typed OnStatusData event as a
            // NiosStatusControlDecoder.
            Assert.True(nios.SendMsg(NiosStatusControlEncoder.CreateStatusInputRequest()));
            Assert.True(typed.WaitOne(5000));
            Assert.True(status.LVPS_AC_OK());
            Assert.False(status.LVPS_DC_OK());

            // SpinUntil polls for up to 5 seconds until the device has seen at least one ping.
            Assert.True(SpinWait.SpinUntil(() => m_Device.PingCount > 0, 5000));
            Assert.True(nios.IsConnected);
        }

        [Fact]
        public void NiosDroppedByDeviceRenegotiates()
        {
            NiosCommunication nios = StartNios();
            // The device closes its side. The link must report down, reconnect on its own and
            // negotiate again, which makes the count 2.
            m_Device.DropClients();
            Assert.True(m_Down.WaitOne(5000));
            Assert.True(m_Up.WaitOne(5000));
            Assert.Equal(2, m_Negotiations);
        }

        /// <summary>
        /// A main address that refuses the connection gives way to the alternate one.
        /// </summary>
        [Fact]
        public void NiosFailsOverToTheAlternateAddress()
        {
            // The main port comes from FreePort, which has already been released, so nothing
            // listens there and the connect is refused. The alternate address and port lead to the
            // device.
            NiosCommunication nios = new NiosCommunication(string.Empty, 115200, "127.0.0.1", Common.FtpClientTests.FreePort(), "127.0.0.1", m_Device.StartNios(0));
            m_Links.Add(nios);
            // Negotiation completes at once, with no version exchange, because only connecting is
            // under test here.
            nios.OnNegotiation = (sender, e) => nios.NegotiationComplete();
            nios.OnConnection = (sender, connected) => (connected ? m_Up : m_Down).Set();
            Assert.True(nios.Start(ProjectorEncoder.CommunicationLinkType.TCPIP));
            Assert.True(m_Up.WaitOne(5000));
        }

        [Fact]
        public void UnansweredPingsLoseTheLink()
        {
            NiosCommunication nios = StartNios();
            nios.CountBeforePingGen = -1;
            // With one retry allowed and the device ignoring pings, the link must declare itself
            // down. The wait is longer than elsewhere to leave time for the ping cycle.
            nios.MaxPingRetries = 1;
            m_Device.AnswerPings = false;
            Assert.True(m_Down.WaitOne(8000));
            Assert.False(nios.IsConnected);
            Assert.True(m_Device.PingCount > 0);
        }

        /// <summary>
        /// A frame whose CRC holds but whose attribute length runs past its end is skipped, and
        /// the frame after it is still delivered.
        /// </summary>
        [Fact]
        public void MalformedFrameWithAGoodCrcIsSkipped()
        {
            // A bare listener stands in for the board, so the test can write arbitrary bytes to
            // the link.
            TcpListener board = new TcpListener(IPAddress.Loopback, 0);
            board.Start();
            NiosCommunication nios = new NiosCommunication(string.Empty, 115200, "127.0.0.1", ((IPEndPoint)board.LocalEndpoint).Port, string.Empty, 0);
            m_Links.Add(nios);
            nios.OnNegotiation = (sender, e) => nios.NegotiationComplete();
            AutoResetEvent typed = new AutoResetEvent(false);
            nios.OnStatusData += (sender, decoder) => typed.Set();
            Assert.True(nios.Start(ProjectorEncoder.CommunicationLinkType.TCPIP));
            using (TcpClient client = board.AcceptTcpClient())
            {
                // The listener is stopped after the one accept, so the link cannot open a second
                // connection.
                board.Stop();
                byte[] good = NiosStatusControlEncoder.CreateStatusInputRequest().ToBytesWithCRC16();
                byte[] bad = (byte[])good.Clone();
                // Damages one byte near the end of the copy. The CRC is then recomputed with
                // KlvMessage's private static Crc16 over all but the last two bytes, and written
                // into those two bytes, so the frame still passes the CRC check.
                bad[bad.Length - 7] = 0x7F;
                object crc = typeof(KlvMessage).GetMethod("Crc16", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { bad, 0, bad.Length - 2 });
                BitConverter.GetBytes((ushort)crc).CopyTo(bad, bad.Length - 2);
                // The bad frame goes first. The typed event fires only if the reader gets past it
                // to the good frame.
                client.GetStream().Write(bad, 0, bad.Length);
                client.GetStream().Write(good, 0, good.Length);
                Assert.True(typed.WaitOne(5000));
            }
        }

        [Fact]
        public void RouterLinkAnswersNetworkRequest()
        {
            // 42 is read back from the reply at the end of the test.
            m_Device.SetValue(RouterNetworkEncoder.ObjectKey, (int)RouterNetworkEncoder.AttributeName.NetworkSettings, BitConverter.GetBytes(42));
            RouterCommunication router = new RouterCommunication(string.Empty, 0, "127.0.0.1", m_Device.StartNios(0));
            m_Links.Add(router);
            router.OnConnection = (sender, connected) => (connected ? m_Up : m_Down).Set();
            KlvMessage network = null;
            AutoResetEvent received = new AutoResetEvent(false);
            router.OnNetworkData += (sender, msg) => { network = msg; received.Set(); };
            Assert.True(router.Start(ProjectorEncoder.CommunicationLinkType.TCPIP));
            // The router has no negotiation handler. The test waits for the socket to connect,
            // calls NegotiationComplete itself, and only then waits for m_Up.
            Assert.True(SpinWait.SpinUntil(() => router.IsConnected, 5000));
            router.NegotiationComplete();
            Assert.True(m_Up.WaitOne(5000));

            RouterNetworkEncoder request = new RouterNetworkEncoder();
            request.RequestNetworkSettings();
            Assert.True(router.SendMsg(request));
            Assert.True(received.WaitOne(5000));
            Assert.Equal(42, network.GetInt32(RouterNetworkEncoder.AttributeName.NetworkSettings));
        }

        [Fact]
        public void PibLogsDownloadTwice()
        {
            NiosCommunication nios = StartNios();
            // A fixed seed makes the log contents the same on every run.
            Random random = new Random(5);
            using (PibLogs logs = new PibLogs(nios))
            {
                // Two downloads of different sizes through the same PibLogs, so a second download
                // after the first must also return the whole file.
                foreach (int size in new[] { 3000, 5000 })
                {
                    byte[] log = new byte[size];
                    random.NextBytes(log);
                    // The device's log is replaced before each GetPIBLogs, so each download must
                    // return the newest contents.
                    m_Device.LogFile = log;
                    Assert.Equal(log, logs.GetPIBLogs());
                }
            }
        }

        [Fact]
        public void SerialPortTunnelsBytesThroughNios()
        {
            NiosCommunication nios = StartNios();
            using (NiosSerialPort port = new NiosSerialPort(nios, NiosSerialPort.SerialPortType.TISerial, true))
            {
                byte[] sent = { 0x02, 0x41, 0x42, 0x03 };
                Assert.True(port.SendBytes(sent));
                // The device returns the sent bytes, and ReadBytes waits up to 5000 ms for all
                // four.
                Assert.Equal(sent, port.ReadBytes(sent.Length, 5000));
                // Bytes received and not read yet are gone after a flush.
                Assert.True(port.SendBytes(sent));
                // Reads one of the four bytes, leaving three in the receive buffer.
                Assert.Equal(new byte[] { 0x02 }, port.ReadBytes(1, 5000));
                port.FlushReceiveBuffer();
                // A short 200 ms wait, because nothing should arrive. null means no byte was read.
                Assert.Null(port.ReadBytes(1, 200));
            }
        }
    }
}
