/*
 * Numbers the KLV commands from 1 to 9. Zero stays Unknown.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BrimstoneCore.Messaging
{
    public enum KlvMessageCommandId
    {
        Unknown = 0,
        Set = 1,
        Get = 2,
        List = 3,
        Add = 4,
        Delete = 5,
        Update = 6,
        NotifyList = 7,
        NotifyUpdate = 8,
        NotifyGet = 9,
    }
}
