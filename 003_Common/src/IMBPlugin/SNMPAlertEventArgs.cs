namespace Common.IMBPlugin
{
    using System;

    /// <summary>
    /// EventArgs class defined by Common client to be
    /// passed into the SNMPAlertEvent event
    /// </summary>
    public class SNMPAlertEventArgs : EventArgs
    {
        private string m_oid;
        private string m_description;
        /// <summary>
        /// When raised by PluginHost.SendStatusAlert this is 1, 2 or 3, because 4 is sent as 3.
        /// </summary>
        private byte m_severity;
        private short m_alarmId;

        /// <summary>
        /// Only constructor for the class
        /// </summary>
        /// <param name="oid">OID of SNMP trap to be sent</param>
        /// <param name="description">Description of the Alert</param>
        /// <param name="severity">Severity level of the Alert</param>
        public SNMPAlertEventArgs(string oid, string description, byte severity)
        {
            this.m_oid = oid;
            this.m_description = description;
            this.m_severity = severity;
            // Every instance carries the same alarm id, since no constructor accepts another
            // value.
            this.m_alarmId = 4000;
        }

        /// <summary>
        /// Returns the OID for the SNMP trap
        /// </summary>
        /// <returns>OID for SNMP trap</returns>
        public string getOID()
        {
            // SendStatusAlert never passes a null OID, because it drops alerts that have no OID.
            return this.m_oid;
        }

        /// <summary>
        /// Returns Description of the SNMP trap
        /// </summary>
        /// <returns>Description of SNMP trap</returns>
        public string getDescription()
        {
            return this.m_description;
        }

        /// <summary>
        /// Returns Severity of the SNMP trap
        /// </summary>
        /// <returns>Severity of SNMP trap</returns>
        public byte getSeverity()
        {
            return this.m_severity;
        }

        public short getAlarmId()
        {
            return this.m_alarmId;
        }
    }
}
