namespace Common.IMBPlugin
{
    using System;

    /// <summary>
    /// EventArgs class defined by Common client to be
    /// passed into the PluginEvent event
    /// </summary>
    public class PluginEventArgs : EventArgs
    {
        /// <summary>
        /// Event type for plug-in panel close
        /// </summary>
        public const byte EVENT_PANEL_CLOSED = 1;

        /// <summary>
        /// Event type for authorization dialog close
        /// </summary>
        public const byte EVENT_DIALOG_CLOSED = 2;

        /// <summary>
        /// Event type for to get Common client to 
        /// display an authorizing dialog
        /// </summary>
        public const byte EVENT_DISPLAY_DIALOG = 3;

        /// <summary>
        /// Event type for an updated status level 
        /// </summary>
        public const byte EVENT_UPDATE_STATUS = 4;

        /// <summary>
        /// Event type to let Common client know the playback software - IMB connection status
        /// </summary>
        public const byte EVENT_IMB_CONNECTED = 5;

        /// <summary>
        /// Type should belong to one of the 
        /// EVENT_* byte listed above
        /// </summary>
        private byte m_eventType;

        /// <summary>
        /// Optional argument
        /// </summary>
        private object m_eventArg;

        /// <summary>
        /// Constructor taking only the event type
        /// </summary>
        /// <param name="type">type of event</param>
        public PluginEventArgs(byte type)
        {
            // The byte is stored without any check against the EVENT_* constants, so any value
            // reaches subscribers unchanged.
            this.m_eventType = type;
        }

        /// <summary>
        /// Used when the event carries a payload. That is the dialog control for
        /// EVENT_DISPLAY_DIALOG, the boxed level byte for EVENT_UPDATE_STATUS and the boxed bool
        /// for EVENT_IMB_CONNECTED.
        /// </summary>
        public PluginEventArgs(byte type, object arg) : this(type)
        {
            this.m_eventArg = arg;
        }

        /// <summary>
        /// Returns the type of the event
        /// </summary>
        /// <returns>event type</returns>
        public byte getEventType()
        {
            return this.m_eventType;
        }

        /// <summary>
        /// Returns null for events built with the type-only constructor.
        /// </summary>
        public object getEventArg()
        {
            return this.m_eventArg;
        }
    }
}
