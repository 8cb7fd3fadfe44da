namespace Common.IMBPlugin
{
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// This class contains the methods that the plug-in
    /// can use to callback to the RCM application
    /// </summary>
    public class PluginHost : PluginInterface.IIMBPluginHost
    {
        /// <summary>
        /// Holds the last severity sent for each alert index, so a repeat report with the same
        /// severity raises no trap. An entry is written only when a trap is actually raised.
        /// </summary>
        private Dictionary<int, byte> notificationsSent;

        /// <summary>
        /// Events that would need to be sent out
        /// </summary>
        public event EventHandler<PluginEventArgs> PluginEvent;
        public event EventHandler<SNMPAlertEventArgs> SNMPAlertEvent;   

        public PluginHost()
        {
            notificationsSent = new Dictionary<int, byte>();
        }

        /// <summary>
        /// Called when plug-in UI panel is closed.
        /// This indicates that the plug-in no longer needs 
        /// to check for any status updates
        /// </summary>
        public void PanelClosed()
        {
            if (PluginEvent != null)
                PluginEvent(this, new PluginEventArgs(PluginEventArgs.EVENT_PANEL_CLOSED)); 
        }
       
        /// <summary>
        /// Called when plug-in wants to display a dialog to ask for
        /// user authorization
        /// </summary>
        /// <param name="userControl"></param>
        public void DisplayDialog(object userControl)
        {
            if (PluginEvent != null)
            {
                PluginEventArgs args = new PluginEventArgs(PluginEventArgs.EVENT_DISPLAY_DIALOG, userControl);
                PluginEvent(this, args);
            }
        }

        /// <summary>
        /// Called when plug-in user authorization dialog is closed.
        /// </summary>
        public void DialogClosed()
        {
            if (PluginEvent != null)
            {
                PluginEventArgs args = new PluginEventArgs(PluginEventArgs.EVENT_DIALOG_CLOSED);
                PluginEvent(this, args); 
            }
        }

        /// <summary>
        /// Subscribers get the level as a boxed byte through getEventArg(), so they must unbox it
        /// to byte; unboxing it straight to int throws.
        /// </summary>
        public void UpdateStatusLevel(byte newLevel)
        {
            if (PluginEvent != null)
            {
                PluginEventArgs args = new PluginEventArgs(PluginEventArgs.EVENT_UPDATE_STATUS, newLevel);

                PluginEvent(this, args);
            }
        }

        /// <summary>
        /// Tells Common client whether Playback Software and IMB are connected 
        /// </summary>
        /// <param name="connected"></param>
        public void IMBConnected(bool connected)
        {
            if (PluginEvent != null)
            {
                PluginEventArgs args = new PluginEventArgs(PluginEventArgs.EVENT_IMB_CONNECTED, connected);

                PluginEvent(this, args);
            }
        }

        /// <summary>
        /// Is the projector power currently on or not?
        /// An PluginEvent() should have been recieved in the 
        /// plugin instance indicating that the projector power 
        /// state had changed prior to calling this method.
        /// </summary>
        public Boolean GetProjectorPowerOn()
        {
            // This reads the state held by the PluginManager singleton, not by this host.
            PluginManager manager = PluginManager.GetInstance();
            return manager.IsProjectorPowerOn();
        }

        /// <summary>
        /// Send an SNMP Trap.
        /// </summary>
        public void SendStatusAlert(int index, string description, byte newSeverity)
        {
            if (SNMPAlertEvent != null)
            {
                byte lastSeverity;
                // An index with no stored severity counts as normal. A first report of severity 1
                // raises nothing, so a clear trap follows only an earlier error report for that
                // index.
                if (notificationsSent.ContainsKey(index))
                {
                    lastSeverity = notificationsSent[index];
                    if (newSeverity == lastSeverity)
                    {
                        // No change since last notification, so return.
                        return;
                    }
                }
                else
                {
                    if (newSeverity == 1)
                    {
                        // No change since no notification has been sent yet
                        // and the status that is tripping this alert is normal.
                        return;
                    }
                }
                
                string oid;
                if (newSeverity == 1)
                {
                    oid = PluginOIDMaps.GetNotificationOIDClear(index);
                }
                else
                {
                    oid = PluginOIDMaps.GetNotificationOIDError(index);
                }
                // A severity outside 1..4, or an index with no OID, is dropped without being
                // stored. The next report for that index is then compared with the older stored
                // severity.
                if ((SNMPAlertEvent != null) && (oid != null) && (newSeverity >= 1) && (newSeverity <= 4))
                {
                    // Valid status and Alert subscriber.  
                    // Send New trap.

                    // Save the severity level of the new trap.
                    notificationsSent.Remove(index);
                    // The stored value is the severity before mapping. A 3 that follows a 4
                    // therefore counts as a change and is sent again as 3.
                    notificationsSent.Add(index, newSeverity);

                    // Send the event.
                    // The problem is that the net-snmp trap subsystem does not differntiate
                    // between warning and error traps so we can only send normal,warning, and severe traps
                    if (newSeverity == 4)
                    {
                        // Example: severities 3 and 4 both reach subscribers as 3.
                        newSeverity = 3;
                    }

                    SNMPAlertEvent(this, new SNMPAlertEventArgs(oid, description, newSeverity));
                }
            }
        }

        public Boolean isBeeperEnabled()
        {
            return false;
        }

        /// <summary>
        /// Pass data down to the plugin
        /// </summary>
        /// <param name="commandId">identifier for specific command</param>
        /// <param name="arg">generic argument</param>
        /// <returns>generic return value.  Could be null</returns>
        public object genericCommand(int commandId, object arg)
        {
            return null;
        }
    }
}
