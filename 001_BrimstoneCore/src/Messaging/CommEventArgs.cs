using System;

namespace BrimstoneCore.Messaging
{
    /// <summary>
    /// Connection state carried by the NIOS link's connect and disconnect events.
    /// </summary>
    public class CommEventArgs : EventArgs
    {
        public CommEventArgs(bool connected)
        {
            Connected = connected;
        }

        public bool Connected { get; private set; }
    }
}
