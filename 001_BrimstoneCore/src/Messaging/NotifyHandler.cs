using System;

namespace BrimstoneCore.Messaging
{
    /// <summary>
    /// Receives a message pushed by the projector rather than a reply to a request.
    /// </summary>
    public delegate void NotifyHandler(KlvMessage msg);

    /// <summary>
    /// Called when the connection state of a specific instance of a communication class has changed
    /// </summary>
    /// <param name="com">the communication class whose state changed</param>
    /// <param name="connected">state</param>
    public delegate void ConnectionStateChangedHandler(Communication com, Boolean connected);
}
