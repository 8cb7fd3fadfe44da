using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;

using BrimstoneCore.Messaging;

namespace BrimstoneCore.Encoders
{
    /// <summary>
    /// Encodes information for getters and setters into an ASN structuret to send to Hugin.
    /// </summary>
    public class RouterNetworkEncoder : BaseEncoder
    {
        /// <summary>
        /// Router network attribute names.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            NetworkSettings,
            EnablePorts,
            DisablePorts,
        }

        /// <summary>
        /// The object key is a unique value that tells the EMBCServer what encoder to use.
        /// </summary>
        public static byte ObjectKey
        {
            get
            {
                return s_ObjectKey;
            }
        }

        #region BaseEncoder Methods

        public static IList<Type> GetEnumAttributes()
        {
            IList<Type> result = new List<Type>();
            result.Add(typeof(AttributeName));
            result.Add(typeof(GlobalAttributeName));

            return result;
        }

        private static byte s_ObjectKey = 90;

        /// <summary>
        /// Prepare the KLV struct so that its ready to transmit
        /// from the IMBClient to the EMBCServer
        /// </summary>
        public RouterNetworkEncoder()
            : base()
        {
            base.ObjectKey = s_ObjectKey;
            base.ErrorState = ErrorCodes.MessageTable.ErrorCode.Ok;
        }
        #endregion

        /// <summary>
        /// Request the network settings.
        /// </summary>
        public void RequestNetworkSettings()
        {
            Command = KlvMessageCommandId.Get;
            // Key 0 is NetworkSettings because it is the first enum member; the literal follows
            // that order.
            SetInt32(0, 0);
        }

        /// <summary>
        /// Sets the router's user changable network settings.
        /// </summary>
        /// <param name="host">Hostname to change.</param>
        /// <param name="ipAddress">IP Address to set to.</param>
        /// <param name="gateway">Gateway to set to.</param>
        /// <param name="netmask">Netmask to set to.</param>
        public void SetNetworkSettings(string host, IPAddress ipAddress, IPAddress gateway, IPAddress netmask)
        {
            Command = KlvMessageCommandId.Set;
            // Invariant culture keeps the addresses formatted the same regardless of locale; the
            // fields appear in the order hostname, address, mask, gateway, which differs from the
            // parameter order.
            string payload = string.Format(CultureInfo.InvariantCulture,
                "HOSTNAME={0};WAN={1};WANMASK={2};GATEWAY={3}", host, ipAddress, netmask, gateway);
            SetAsciiString(AttributeName.NetworkSettings, payload);
        }

        /// <summary>
        /// Enables or disables forwarding of a range of router ports.
        /// </summary>
        /// <param name="enable">Whether to enable or disable the ports.</param>
        /// <param name="startport">The starting port.</param>
        /// <param name="endport">The ending port points.</param>
        public void EnablePortForwarding(bool enable, string startport, string endport)
        {
            // One method covers both directions; enable picks EnablePorts, otherwise DisablePorts,
            // with the same "start:end" payload.
            AttributeName msgAttribute = AttributeName.EnablePorts;
            if (!enable)
            {
                msgAttribute = AttributeName.DisablePorts;
            }
            Command = KlvMessageCommandId.Set;
            // The concatenated string is passed as the format itself, so a brace in either port
            // string would make Format throw.
            string payload = string.Format(CultureInfo.InvariantCulture,
                startport+":"+endport);
            SetAsciiString(msgAttribute, payload);
        }
    }
}
