namespace BrimstoneCore.Encoders
{
	using System;
	using System.Collections.Generic;
	using System.Net;
	using BrimstoneCore.Messaging;
	using Common;
	using Common.Logging;

    /// <summary>
    /// Encodes the messages for Network Encoder.
    /// </summary>
    public class NetworkEncoder : BaseEncoder
    {
        /// <summary>
        /// Network device tuple within projector's network settings.
        /// </summary>
        public class NetworkDevice : ICloneable
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="NetworkDevice" /> class.
            /// </summary>
            /// <param name="deviceId">Device identifier.</param>
            /// <param name="deviceName">Device name.</param>
            /// <param name="deviceUrl">Device URL.</param>
            /// <param name="enabled">if set to <c>true</c> [enabled].</param>
            public NetworkDevice(
                AttributeName deviceId,
                string deviceName,
                Uri deviceUrl,
                bool enabled)
            {
                this.Id = deviceId;
                this.Name = deviceName;
                this.Url = deviceUrl;
                this.Enabled = enabled;
                   // Every device starts at 75 percent zoom; Clone copies the current value
                   // afterwards because this constructor always resets it.
                   this.ZoomPercentage = 75;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="NetworkDevice" /> class.
            /// </summary>
            /// <param name="deviceId">Device identifier.</param>
            /// <param name="deviceName">Device name.</param>
            /// <param name="webAddress">Device URL.</param>
            /// <param name="enabled">if set to <c>true</c> [enabled].</param>
            public NetworkDevice(
                AttributeName deviceId,
                string deviceName,
                string webAddress,
                bool enabled)
                : this(
                    deviceId,
                    deviceName,
                    new UriBuilder(string.IsNullOrEmpty(webAddress) ? "localhost" : webAddress).Uri,
                    enabled)
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="NetworkDevice" /> class.
            /// </summary>
            /// <param name="deviceId">Device identifier.</param>
            public NetworkDevice(AttributeName deviceId)
                : this(deviceId, string.Empty, string.Empty, false)
            {
            }

            /// <summary>
            /// Gets the device identifier.
            /// </summary>
            /// <value>
            /// The device identifier.
            /// </value>
            public AttributeName Id { get; private set; }

            /// <summary>
            /// Gets the device name.
            /// </summary>
            /// <value>
            /// The device name.
            /// </value>
            public string Name { get; private set; }

            /// <summary>
            /// Gets or sets the device URL.
            /// </summary>
            /// <value>
            /// The device URL.
            /// </value>
            public Uri Url { get; set; }

            /// <summary>
            /// Gets a value indicating whether [enabled].
            /// </summary>
            /// <value>
            ///   <c>true</c> if [enabled]; otherwise, <c>false</c>.
            /// </value>
            public bool Enabled { get; private set; }

            /// <summary>
            /// Gets or sets the initial zoom factor when network device is launching
            /// for the first sruface to be created.
            /// </summary>
            /// <value>The initial zoom factor.</value>
            public Int32 ZoomPercentage { get; set; }

            /// <summary>
            /// Creates a message from <see cref="NetworkDevice"/>.
            /// </summary>
            /// <returns>Serialized form of the <see cref="NetworkDevice"/>.</returns>
            public KlvMessage ToMessage()
            {
                var msg = new KlvMessage();
                msg.SetString(AttributeName.DeviceName, this.Name);
                // AbsoluteUri throws if Url has been set to null through the public setter.
                msg.SetString(AttributeName.DeviceUrl, this.Url.AbsoluteUri);
                msg.SetBool(AttributeName.DeviceEnabled, Enabled);
                msg.SetInt32(AttributeName.DeviceZoomPercentage, this.ZoomPercentage);

                return msg;
            }

            /// <summary>
            /// Serves as a hash function for a particular type. <see cref="object.GetHashCode">GetHashCode</see> is suitable for use
            /// in hashing algorithms and data structures like a hash table.
            /// </summary>
            /// <returns>
            /// A hash code for the current <see cref="object"/>.
            /// </returns>
            public override int GetHashCode()
            {
                // The hash uses only the name, so it stays consistent with Equals, which also
                // requires equal names; it throws if Name is null.
                return Name.GetHashCode();
            }

            /// <summary>
            /// Returns a value that indicates whether the values of two <see cref="NetworkDevice"/> objects are equal.
            /// </summary>
            /// <param name="obj">The right-hand side <see cref="NetworkDevice"/> parameter.</param>
            /// <returns>
            /// true if the current object is equal to the <paramref name="obj"/> parameter; otherwise, false.
            /// </returns>
            public override bool Equals(object obj)
            {
                NetworkDevice other = obj as NetworkDevice;
                // A non-device or null object becomes null here, and the typed Equals then returns
                // false.
                return this.Equals(other);
            }

            /// <summary>
            /// Returns a value that indicates if the values of two <see cref="NetworkDevice"/> objects are equal.
            /// </summary>
            /// <param name="rhs">The RHS.</param>
            /// <returns>true if the current object is equal to the <paramref name="rhs"/> parameter; otherwise, false.</returns>
            public bool Equals(NetworkDevice rhs)
            {
                // URLs are compared on scheme, host, port, path and query only, so two URLs
                // differing only in fragment or user info count as equal.
                return rhs != null &&
                       this.Id == rhs.Id &&
                       this.Enabled == rhs.Enabled &&
                       string.Compare(this.Name, rhs.Name, StringComparison.Ordinal) == 0 &&
                       Uri.Compare(this.Url, rhs.Url, UriComponents.HttpRequestUrl, UriFormat.UriEscaped, StringComparison.Ordinal) == 0 &&
                       this.ZoomPercentage == rhs.ZoomPercentage;
            }

            /// <summary>
            /// Copies this instance.
            /// </summary>
            /// <returns>
            /// A shallow clone of this instance.
            /// </returns>
            public object Clone()
            {
                // The clone shares the same Uri instance, which is immutable, so only the object
                // itself is new.
                return new NetworkDevice(this.Id, this.Name, this.Url, this.Enabled)
                    {
                        ZoomPercentage = this.ZoomPercentage
                    };
            }
        }

        /// <summary>
        /// Enumeration of network encoder attributes.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.Configuration)]
        public enum AttributeName
        {
            /// <summary>
            /// IP address of the projector.
            /// </summary>
            [CacheDataType(typeof(byte[]), new byte[] { 192, 168, 206, 110 })]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            IPAddress = 0,

            /// <summary>
            /// Network mask of the projector.
            /// </summary>
            [CacheDataType(typeof(byte[]), new byte[] { 255, 255, 255, 0 })]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            NetMask = 1,

            /// <summary>
            /// Network gateway to the projector.
            /// </summary>
            [CacheDataType(typeof(byte[]), new byte[] { 192, 168, 206, 1 })]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            Gateway = 2,

            /// <summary>
            /// Host name of the projector.
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(string), "Solaria")]
            HostName = 4,

            /// <summary>
            /// MAC address of the projector.
            /// </summary>
            [CacheDataType(typeof(string), "00:C0:CA:11:0B:51")]
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            MacAddress = 5,

            /// <summary>
            /// Number of VNC Clients Connected to the projector.
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            [CacheDataType(typeof(bool), CacheDataTypeAttribute.ReasonForNoDefault.DoneInFunction)]
            VNCClients = 6,

            /// <summary>
            /// Device Enabled.
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            DeviceEnabled = 7,

            /// <summary>
            /// Device Name.
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            DeviceName = 8,

            /// <summary>
            /// Device URL.
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            DeviceUrl = 9,

            /// <summary>
            /// Device Zoom Percentage.
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            DeviceZoomPercentage = 10,
            
            /// <summary>
            /// Launcher Device List.
            /// </summary>
            [BackupRestoreCategory(BackupRestoreResetCategory.None)]
            DeviceList = 0x64,

            /// <summary>
            /// Launcher Device 1.
            /// </summary>
            Device1 = 0x65,

            /// <summary>
            /// Launcher Device 2.
            /// </summary>
            Device2 = 0x66
        }

        /// <summary>
        /// Data 5
        /// </summary>
        private static byte s_ObjectKey = 5;

        /// <summary>
        /// Gets the Object Key.
        /// </summary>
        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkEncoder"/> class.
        /// </summary>
        public NetworkEncoder()
        {
            // Object key 5 routes these messages to the network attribute table.
            base.ObjectKey = s_ObjectKey;
        }

        /// <summary>
        /// Gets the enum attribute names.
        /// </summary>
        /// <returns>The enum attribute names.</returns>
        public static IList<System.Type> GetEnumAttributes()
        {
            IList<System.Type> objects = new List<System.Type>();
            objects.Add(typeof(AttributeName));
            objects.Add(typeof(GlobalAttributeName));
            return objects;
        }

        /// <summary>
        /// Encodes the data into a request to set the new network address
        /// </summary>
        /// <param name="address">The new projector address</param>
        /// <returns>Result of the operation.</returns>
        public bool SetProjectorAddress(IPAddress address)
        {
            // GetAddressBytes gives 4 bytes for IPv4 but 16 for IPv6, and the cached defaults for
            // this attribute are 4 bytes.
            var ret = SetProperty((int)AttributeName.IPAddress, address.GetAddressBytes());
            Command = KlvMessageCommandId.Set;
            return ret;
        }

        /// <summary>
        /// Encode a set network mask request.
        /// </summary>
        /// <param name="netMask">The network mask.</param>
        /// <returns>Result of the operation</returns>
        public bool SetNetMask(IPAddress netMask)
        {
            var ret = SetProperty((int)AttributeName.NetMask, netMask.GetAddressBytes());
            Command = KlvMessageCommandId.Set;
            return ret;
        }

        /// <summary>
        /// Encode a set gateway request.
        /// </summary>
        /// <param name="gateway">The gateway address</param>
        /// <returns>Result of the operation</returns>
        public bool SetGateway(IPAddress gateway)
        {
            var ret = SetProperty((int)AttributeName.Gateway, gateway.GetAddressBytes());
            Command = KlvMessageCommandId.Set;
            return ret;
        }

        /// <summary>
        /// Validates the host name.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        /// <returns><c>true</c> if the <paramref name="hostName"/> is valid, <c>false</c> otherwise.</returns>
        /// <example>
        /// Sample string validation:
        /// <code source="..\..\CrestronProjector.DomainObjectsUnitTest\Encoders\NetworkEncoderTest.cs" region="ValidateHostName" lang="cs">
        /// </code>
        /// </example>
        /// <seealso cref="SetHostName"/>
        public static bool ValidateHostName(string hostName)
        {
            // Host names must be 1 to 24 characters of letters, digits or hyphens, must not start
            // with a digit, and must not start or end with a hyphen. For example, "Proj-1" passes
            // while "1Proj" and "Proj-" fail.
            if (hostName == null)
            {
                return false;
            }

            if (hostName.Length == 0)
            {
                return false;
            }

            if (hostName.Length > 24)
            {
                return false;
            }

            if (char.IsDigit(hostName[0]))
            {
                return false;
            }

            if (hostName[0] == '-')
            {
                return false;
            }

            if (hostName[hostName.Length - 1] == '-')
            {
                return false;
            }

            foreach (char c in hostName)
            {
                // char.IsLetterOrDigit accepts Unicode letters and digits too, not just ASCII.
                if (c != '-' && !char.IsLetterOrDigit(c))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Encode a set host name request.
        /// After using this function, it is suggested to reserve a connection and then reset ProjectorCommunicationMain.
        /// </summary>
        /// <param name="hostName">Name of host</param>
        /// <returns>Result of the operation</returns>
        /// <seealso cref="ValidateHostName"/>
        public bool SetHostName(string hostName)
        {
            // No validation happens here; callers are expected to run ValidateHostName first.
            var ret = SetString((int)AttributeName.HostName, hostName);
            Command = KlvMessageCommandId.Set;
            return ret;
        }

        /// <summary>
        /// Set MAC address of the projector.
        /// </summary>
        /// <param name="macAddress">The MAC address</param>
        /// <returns>Result of the operation</returns>
        public bool SetMacAddress(string macAddress)
        {
            var ret = SetString((int)AttributeName.MacAddress, macAddress);
            Command = KlvMessageCommandId.Set;
            return ret;
        }

        /// <summary>
        /// Set network device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>Result of the operation</returns>
        public bool SetNetworkDeviceSettings(NetworkDevice device)
        {
            // The device is sent as a nested message under its own id, such as Device1 or Device2.
            var ret = SetMessage(device.Id, device.ToMessage());
            Command = KlvMessageCommandId.Set;
            return ret;
        }

        /// <summary>
        /// Encodes the data into a request for network address.  This is by the
        /// attribute name.
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestProjectorAddress()
        {
            bool ret = false;
            if (CommandCheck(KlvMessageCommandId.Get))
            {
                ret = SetProperty((int)AttributeName.IPAddress, IPAddress.None.GetAddressBytes());
                Command = KlvMessageCommandId.Get;
            }
            return ret;
        }

        /// <summary>
        /// Request a network mask
        /// This is by the attribute name
        /// </summary>
        /// <returns>Result of the operation</returns>
        public bool RequestNetMask()
        {
            bool ret = false;
            if (CommandCheck(KlvMessageCommandId.Get))
            {
                ret = SetProperty((int)AttributeName.NetMask, IPAddress.None.GetAddressBytes());
                Command = KlvMessageCommandId.Get;
            }
            return ret;
        }

        /// <summary>
        /// Creates a request for the projector VNC client status which 
        /// contains a boolean to notify the client
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestVNCClientsStatus()
        {
            bool ret = false;
            if (CommandCheck(KlvMessageCommandId.Get))
            {
                // False is only a placeholder; the reply carries the real VNC client flag.
                ret = SetBool((int)AttributeName.VNCClients, false);
                Command = KlvMessageCommandId.Get;
            }
            return ret;
        }


        /// <summary>
        /// Request a network gateway
        /// This is by the attribute name
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestGateway()
        {
            bool ret = false;
            if (CommandCheck(KlvMessageCommandId.Get))
            {
                ret = SetProperty((int)AttributeName.Gateway, IPAddress.None.GetAddressBytes());
                Command = KlvMessageCommandId.Get;
            }
            return ret;
        }

        /// <summary>
        /// Request the proj_hostname
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestHostName()
        {
            bool ret = false;
            if (CommandCheck(KlvMessageCommandId.Get))
            {
                ret = SetString((int)AttributeName.HostName, string.Empty);
                Command = KlvMessageCommandId.Get;
            }
            return ret;
        }

        /// <summary>
        /// Request the projector's MAC address attribute.
        /// </summary>
        /// <returns>Result of the operation.</returns>
        public bool RequestMacAddress()
        {
            bool ret = false;
            if (CommandCheck(KlvMessageCommandId.Get))
            {
                ret = SetString((int)AttributeName.MacAddress, string.Empty);
                Command = KlvMessageCommandId.Get;
            }
            return ret;
        }

        /// <summary>
        /// Request the projector's web URL (encoded in ASCII)
        /// </summary>
        /// <param name="deviceId">Device Identifier (Device1, or Device2)</param>
        /// <returns>Result of the operation.</returns>
        public bool RequestNetworkDeviceUrl(AttributeName deviceId)
        {
            // Zero is a placeholder; the reply for this device id is expected to hold the device
            // settings.
            var ret = SetInt32(deviceId, 0);
            this.Command = KlvMessageCommandId.Get;
            return ret;
        }
    }
}
