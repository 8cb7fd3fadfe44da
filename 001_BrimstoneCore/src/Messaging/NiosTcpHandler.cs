using System;
using System.Net.Sockets;
using System.Diagnostics.CodeAnalysis;

namespace BrimstoneCore.Messaging
{
    //-----------------------------------------------------------------------
    /// <summary>
    /// called when client has data ready to process
    /// </summary>
    /// <param name="sender">the object using this delegate</param>
    /// <param name="e">the delegate arguments</param>
    [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
    public delegate void NiosTcpHandler(object sender, CommEventArgs e);

    /// <summary>
    ///        Communication error message delegate.  Use this to hook up that communication error event notification (not 
    /// NAK's but rather low-level communication errors) in the Communication class.  This should 
    /// be triggered anytime the Communication instance needs to display an error message (such as retries failed, 
    /// socket exceptions, or other errors that it detects)
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
    public delegate void NiosTcpError(object sender, Exception e);
}
