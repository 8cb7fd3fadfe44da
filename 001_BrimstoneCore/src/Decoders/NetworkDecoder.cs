#region Imports
using System;
using System.Text;
using BrimstoneCore.Messaging;
using System.Net;
using BrimstoneCore.Encoders;
#endregion
namespace BrimstoneCore.Decoders
{
    /// <summary>
    /// 
    /// NetworkDecoder reads an encapsulated network object from
    /// the communications stream.
    /// 
    /// </summary>
    public class NetworkDecoder : BaseDecoder
    {
        #region Properties

        /// <summary>
        /// 
        /// Identifies the object to the Message Processor
        /// 
        /// </summary>
        /// <returns>Object Id</returns>
        protected override byte GetObjectKey()
        {
            return NetworkEncoder.ObjectKey;
        }

        #endregion
        
        #region Public Methods


        /// <summary>
        /// 
        /// Constructs a NetworkDecoder object that parses the following message:
        /// 
        /// msg
        /// {
        ///     network
        ///     {
        ///         ip_address
        ///         mask
        ///         gateway
        ///         hostname
        ///         macaddress
        ///     }
        /// }
        /// </summary>
        /// <param name="message"></param>
        public NetworkDecoder(KlvMessage message)
            : base(message)
        {
        }

        #region Network Device Information

        /// <summary>
        /// Gets the IP Address for the projector
        /// </summary>
        public IPAddress ProjectorAddress
        {
            get { return this.CreateIPAddressFromMessageBytes(NetworkEncoder.AttributeName.IPAddress); }
        }

        /// <summary>
        /// Gets the IP mask address for the projector
        /// </summary>
        public IPAddress NetMask
        {
            get {return this.CreateIPAddressFromMessageBytes(NetworkEncoder.AttributeName.NetMask);}
        }

        /// <summary>
        /// Gets the IP gateway address for the projector
        /// </summary>
        public IPAddress Gateway
        {
            get { return this.CreateIPAddressFromMessageBytes(NetworkEncoder.AttributeName.Gateway); }
        }

        /// <summary>
        /// Gets the host name
        /// </summary>
        public string HostName
        {
            get { return this.Message.GetString((int)NetworkEncoder.AttributeName.HostName); }
        }

        /// <summary>
        /// Gets the Phisical address of the projector
        /// </summary>
        public string MacAddress
        {
            get { return FormatMacAddress(this.Message.GetString((int)NetworkEncoder.AttributeName.MacAddress)); }
        }

        public static string FormatMacAddress(string text)
        {
            StringBuilder sbMac = new StringBuilder(text);
            // Separators are inserted only when the text has none of ':', '-' or '.'; text that is
            // already formatted is only upper-cased.
            if (text.IndexOf(':') <0 && text.IndexOf('-') <0 && text.IndexOf('.')<0)
            {
                // Inserts a colon after every two characters. For example, "001a2b3c4d5e" (length
                // 12) gets 5 colons and becomes "00:1A:2B:3C:4D:5E".
                int iIntervals = (sbMac.Length / 2) -1;
                int iIndex = 2;
                for(int i = 0; i < iIntervals; i++)
                {
                    sbMac.Insert(iIndex, ":");
                    // Steps by 3 to move past the two hex digits and the colon just inserted.
                    iIndex += 3;
                }
            }
            // A null text throws here through IndexOf.
            return sbMac.ToString().ToUpperInvariant();
        }

        /// <summary>
        /// Gets a NetworkDevice object
        /// </summary>
        /// <param name="id">ID of the desired device</param>
        /// <returns>Specific NetworkDevice</returns>
        public NetworkEncoder.NetworkDevice GetNetworkDevice(NetworkEncoder.AttributeName id)
        {
            // The zoom defaults to 100 percent when the device message does not carry it.
            int iZoom = 100;
            KlvMessage msg = this.Message.GetMessage(id);
            if (msg.KeyExists(NetworkEncoder.AttributeName.DeviceZoomPercentage))
            {
                iZoom = msg.GetInt32(NetworkEncoder.AttributeName.DeviceZoomPercentage);
            }
            return new NetworkEncoder.NetworkDevice(id,msg.GetString(NetworkEncoder.AttributeName.DeviceName), msg.GetString(NetworkEncoder.AttributeName.DeviceUrl), msg.GetBool(NetworkEncoder.AttributeName.DeviceEnabled))
                {ZoomPercentage = iZoom};
        }

        #endregion
        #endregion

        #region Private Methods


        /// <summary>
        /// Converts an 4 byte IP numner stored in a message to an IPAddress
        /// object
        /// </summary>
        /// <param name="eAttribute"></param>
        /// <returns></returns>
        private IPAddress CreateIPAddressFromMessageBytes(NetworkEncoder.AttributeName eAttribute)
        {
            byte[] baBytes = this.Message.GetProperty((int)eAttribute);
            if (baBytes == null)
            {
                // A missing address returns IPAddress.None, not null, so callers can compare
                // against it.
                return IPAddress.None;
            }
            else
            {
                // IPAddress accepts 4 bytes (IPv4) or 16 bytes (IPv6); any other length throws
                // ArgumentException.
                return new IPAddress(baBytes);
            }
        }
        #endregion
    }
}
