using System.Net.Sockets;
using System.Text;
using System.Threading;
using BrimstoneCore.Upgrade;
using Common.Logging;
using System.Diagnostics.CodeAnalysis;

namespace BrimstoneCore.Telnet
{
    /// <summary>
    /// Telnet option codes.  Only a few are supported
    /// </summary>
    enum Options
    {
        /// <summary>
        /// Suppress Go Ahead option code, used in negotiation after IAC.
        /// </summary>
        SGA = 3
    }

    /// <summary>
    /// Telnet verbs
    /// </summary>
    enum Verbs
    {
        WILL = 251,
        WONT = 252,
        DO = 253,
        DONT = 254,
        /// <summary>
        /// Interpret As Command: byte 255 prefixes every verb and option sequence.
        /// </summary>
        IAC = 255
    }

    /// <summary>
    /// A telnet client that reads what the host prints. Option negotiation is answered as it
    /// arrives: suppress go ahead is accepted, every other option refused.
    /// </summary>
    public class TelnetConnection
    {
        /// <summary>
        /// How long Read waits for more output before returning what it has.
        /// </summary>
        private const int cReadTimeoutMs = 100;

        private TcpClient m_TcpSocket;

        public TelnetConnection(string hostname, int port)
        {
            m_TcpSocket = new TcpClient(hostname, port);
        }

        public bool IsConnected
        {
            get { return m_TcpSocket.Connected; }
        }

        public void Close()
        {
            m_TcpSocket.Close();
        }

        /// <summary>
        /// Returns the text that arrived within the read timeout; empty if none did.
        /// </summary>
        public string Read()
        {
            StringBuilder sb = new StringBuilder();
            do
            {
                ParseTelnet(sb);
                Thread.Sleep(cReadTimeoutMs);
            } while (m_TcpSocket.Available > 0);
            return sb.ToString();
        }

        private void ParseTelnet(StringBuilder sb)
        {
            NetworkStream stream = m_TcpSocket.GetStream();
            while (m_TcpSocket.Available > 0)
            {
                int input = stream.ReadByte();
                if (input != (int)Verbs.IAC)
                {
                    sb.Append((char)input);
                    continue;
                }
                int verb = stream.ReadByte();
                if (verb == (int)Verbs.IAC)
                {
                    // A doubled IAC is the data byte 255.
                    sb.Append((char)verb);
                }
                else if (verb == (int)Verbs.DO || verb == (int)Verbs.DONT || verb == (int)Verbs.WILL || verb == (int)Verbs.WONT)
                {
                    int option = stream.ReadByte();
                    byte answer;
                    if (option == (int)Options.SGA)
                    {
                        answer = (byte)(verb == (int)Verbs.DO ? Verbs.WILL : Verbs.DO);
                    }
                    else
                    {
                        answer = (byte)(verb == (int)Verbs.DO ? Verbs.WONT : Verbs.DONT);
                    }
                    stream.Write(new byte[] { (byte)Verbs.IAC, answer, (byte)option }, 0, 3);
                }
            }
        }
    }
}
