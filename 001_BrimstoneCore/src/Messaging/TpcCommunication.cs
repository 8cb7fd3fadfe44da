/*
 * Sets the default security permission of a TCP KLV connection from the peer's address. The
 * loopback address gets the local default of 20, and every other address gets the base default.
 */
using System;
using System.Net.Sockets;
using BrimstoneCore.Encoders;
using System.Diagnostics.CodeAnalysis;

namespace BrimstoneCore.Messaging
{
    public class TpcCommunication : KlvCommunication
    {
        /// <summary>
        /// The field is protected so a subclass can change the local default before
        /// DefaultSecurityPermission runs.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        protected Byte m_DefaultLocalSecurityPermission = 20;

        public TpcCommunication(TcpClient socket, Byte id, SecurityEncoder.Permission defaultPermission, Communication.ConnectionType type)
            :
            base(socket, id, defaultPermission, type)
        {
        }

        public override void DefaultSecurityPermission()
        {
            if (IPAddress.Equals("127.0.0.1"))
            {
                SecurityPermission = m_DefaultLocalSecurityPermission;
            }
            else
            {
                SecurityPermission = m_DefaultSecurityPermission;
            }
        }
    }
}
