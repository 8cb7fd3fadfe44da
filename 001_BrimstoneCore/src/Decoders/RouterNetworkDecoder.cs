/*
 * Extracts the router host name, address, mask and gateway from one NetworkSettings ASCII
 * attribute written as semicolon-separated KEY=value pairs. Each property reparses that string
 * through GetNetworkValue. The address properties then pass the text found to IPAddress.Parse, so
 * a missing key or an unparsable value both come back as null.
 */
using System;
using BrimstoneCore.Messaging;
using Common.Logging;
using BrimstoneCore.Encoders;
using System.Net;

namespace BrimstoneCore.Decoders
{
    public class RouterNetworkDecoder : BaseDecoder
    {
        #region Constructors
        public RouterNetworkDecoder(KlvMessage msg) : base(msg)
        {
        }
        #endregion Constructors

        protected override byte GetObjectKey()
        {
            return RouterNetworkEncoder.ObjectKey;
        }

        #region Private Functions
        private string GetNetworkValue(string key)
        {
            string value = null;
            // A null or empty settings string skips parsing and yields null for every key.
            string asciiString = Message.GetAsciiString(RouterNetworkEncoder.AttributeName.NetworkSettings);
            if (!string.IsNullOrEmpty(asciiString))
            {
                // For "Hostname=alpha;X=1", the key match ignores case, so Hostname returns
                // "alpha". An entry with no '=' or with a second '=' does not split into exactly
                // two parts and is skipped. The first matching entry wins.
                string[] settings = asciiString.Split(';');
                foreach (string setting in settings)
                {
                    string[] pair = setting.Split('=');
                    if (pair.Length == 2 && pair[0].ToUpperInvariant().Equals(key.ToUpperInvariant()))
                    {
                        value = pair[1];
                        break;
                    }
                }
            }
            return value;
        }

        private IPAddress GetNetworkIPAddress(string key) 
        {
            IPAddress ipaddress = null;
            string value = GetNetworkValue(key);
            // Parse errors are logged and swallowed, so callers see null for both a missing value
            // and a malformed one.
            if (value != null)
            {
                try
                {
                    ipaddress = IPAddress.Parse(value);
                }
                catch (ArgumentException)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, "Invalid IP address received (" + value + ")");
                }
                catch (FormatException)
                {
                    EngineeringLog.LogEvent(LogManager.Severity.Error, "Invalid IP address received (" + value + ")");
                }
            }
            return ipaddress;
        }
        #endregion Private Functions
        #region Properties
        public string Hostname
        {
            get
            {
                // Key names are compared case-insensitively, so the upper-case literals here match
                // any casing in the message.
                return GetNetworkValue("HOSTNAME");
            }
        }

        public IPAddress NetworkAddress
        {
            get
            {
                return GetNetworkIPAddress("WAN");
            }
        }

        public IPAddress Netmask
        {
            get
            {
                return GetNetworkIPAddress("WANMASK");
            }
        }

        public IPAddress Gateway
        {
            get
            {
                return GetNetworkIPAddress("GATEWAY");
            }
        }
        #endregion Properties
        #region Public Functions
        #endregion Public Functions
    }
}
