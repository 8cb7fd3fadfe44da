using System.Net.Sockets;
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
}
