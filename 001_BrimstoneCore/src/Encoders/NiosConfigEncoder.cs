namespace BrimstoneCore.Encoders
{
	using System.Collections.Generic;
	using System.Text;
	using BrimstoneCore.ErrorCodes;
	using BrimstoneCore.Messaging;
	using Common;
	using Common.Logging;

    /// <summary>
    /// Provides the NIOS configuration datastore message properties.
    /// </summary>
    public class NiosConfigEncoder : BaseEncoder
    {
        /// <summary>
        /// Data 131
        /// </summary>
        private static byte s_ObjectKey = 131;

        /// <summary>
        /// Gets the Object Key.
        /// </summary>
        public static byte ObjectKey
        {
            get { return s_ObjectKey; }
        }

        /// <summary>
        /// Enumerates the attribute names for the NiosConfigEncoder.
        /// </summary>
        [BackupRestoreCategory(BackupRestoreResetCategory.None)]
        public enum AttributeName
        {
            /// <summary>
            /// The lamp power level
            /// </summary>
            LampPowerLevel = 0,

            /// <summary>
            /// The factory data
            /// </summary>
            FactoryData = 1,

            /// <summary>
            /// The baud rate
            /// </summary>
            BaudRate = 2,

            /// <summary>
            /// The MAC address
            /// </summary>
            MacAddress = 3,

            /// <summary>
            /// The emerg automatic on
            /// </summary>
            EmergAutoOn = 4,

            /// <summary>
            /// The RTC seconds
            /// </summary>
            RTCSeconds = 5,

            /// <summary>
            /// The RTC minutes
            /// </summary>
            RTCMinutes = 6,

            /// <summary>
            /// The RTC hours
            /// </summary>
            RTCHours = 7,

            /// <summary>
            /// The RTC day
            /// </summary>
            RTCDay = 8,

            /// <summary>
            /// The RTC month
            /// </summary>
            RTCMonth = 9,

            /// <summary>
            /// The RTC year
            /// </summary>
            RTCYear = 10,
            
            /// <summary>
            /// Mac Address Confirmed
            /// </summary>
            MacAddressConfirmed = 12,

            /// <summary>
            /// EDID
            /// </summary>
            EDID = 13
        }

        /// <summary>
        /// Gets the enum attribute names.
        /// </summary>
        /// <returns>The enum types.</returns>
        public static IList<System.Type> GetEnumAttributes()
        {
            IList<System.Type> objects = new List<System.Type>();
            objects.Add(typeof(AttributeName));
            objects.Add(typeof(GlobalAttributeName));
            return objects;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NiosConfigEncoder"/> class.
        /// </summary>
        public NiosConfigEncoder()
        {
            // Object key 131 routes these messages to the controller configuration store; the
            // error state starts cleared.
            base.ObjectKey = s_ObjectKey;
            this.ErrorState = MessageTable.ErrorCode.Ok;
        }

        /// <summary>
        /// Store the lamp power level in Nios data store
        /// </summary>
        /// <param name="LampPowerLevel">The lamp power level.</param>
        public void StoreLampPowerLevel(int LampPowerLevel)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32((int)AttributeName.LampPowerLevel, LampPowerLevel);
        }

        /// <summary>
        /// Creates a request for the projector factory data.
        /// </summary>
        public void RequestFactoryData()
        {
            this.Command = KlvMessageCommandId.Get;
            // Gets in this encoder send 0 as a placeholder value for the requested attribute.
            this.SetInt32((int)AttributeName.FactoryData, 0);
        }

        /// <summary>
        /// Stores the factory data
        /// </summary>
        /// <param name="data">The data.</param>
        public void SetFactoryData(byte[] data)
        {
            this.Command = KlvMessageCommandId.Set;
            // The factory data is stored as raw bytes with no length or content check here.
            this.SetProperty((int)AttributeName.FactoryData, data);
        }

        /// <summary>
        /// Sets the baud rate.
        /// </summary>
        /// <param name="rate">The rate.</param>
        public void SetBaudRate(int rate)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32((int)AttributeName.BaudRate, rate);
        }

        /// <summary>
        /// Requests the baud rate.
        /// </summary>
        public void RequestBaudRate()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32((int)AttributeName.BaudRate, 0);
        }

        /// <summary>
        /// Requests the MAC address.
        /// </summary>
        public void RequestMacAddress()
        {
            this.Command = KlvMessageCommandId.Get;
            // The request sends an Int32 placeholder, while SetMacAddress stores the address as
            // ASCII bytes.
            this.SetInt32((int)AttributeName.MacAddress, 0);
        }

        /// <summary>
        /// Sets the MAC address.
        /// </summary>
        /// <param name="macAddr">The MAC address.</param>
        public void SetMacAddress(string macAddr)
        {
            this.Command = KlvMessageCommandId.Set;
            // Encoding.ASCII turns each non-ASCII character into '?', and a null string throws.
            var bytes = Encoding.ASCII.GetBytes(macAddr);
            this.SetProperty((int)AttributeName.MacAddress, bytes);
        }

        /// <summary>
        /// Requests the emergency automatic on.
        /// </summary>
        public void RequestEmergAutoOn()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32((int)AttributeName.EmergAutoOn, 0);
        }

        /// <summary>
        /// Sets the emergency automatic on.
        /// </summary>
        /// <param name="autoOn">The automatic on.</param>
        public void SetEmergAutoOn(int autoOn)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32((int)AttributeName.EmergAutoOn, autoOn);
        }

        /// <summary>
        /// Requests the seconds for the RTC.
        /// </summary>
        public void RequestRTCSeconds()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32((int)AttributeName.RTCSeconds, 0);
        }

        /// <summary>
        /// Requests the RTC minutes.
        /// </summary>
        public void RequestRTCMinutes()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32((int)AttributeName.RTCMinutes, 0);
        }

        /// <summary>
        /// Requests the RTC hours.
        /// </summary>
        public void RequestRTCHours()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32((int)AttributeName.RTCHours, 0);
        }

        /// <summary>
        /// Requests the RTC days.
        /// </summary>
        public void RequestRTCDay()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32((int)AttributeName.RTCDay, 0);
        }

        /// <summary>
        /// Requests the RTC month.
        /// </summary>
        public void RequestRTCMonth()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32((int)AttributeName.RTCMonth, 0);
        }

        /// <summary>
        /// Requests the RTC year.
        /// </summary>
        public void RequestRTCYear()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32((int)AttributeName.RTCYear, 0);
        }

        /// <summary>
        /// Requests the EDID
        /// </summary>
        public void RequestEDID()
        {
            this.Command = KlvMessageCommandId.Get;
            this.SetInt32((int)AttributeName.EDID, 0);
        }

        /// <summary>
        /// Sets the RTC seconds.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetRTCSeconds(int value)
        {
            // The RTC fields are set one attribute per message; nothing here checks ranges such as
            // 0 to 59 for seconds.
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32((int)AttributeName.RTCSeconds, value);
        }

        /// <summary>
        /// Sets the RTC minutes.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetRTCMinutes(int value)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32((int)AttributeName.RTCMinutes, value);
        }

        /// <summary>
        /// Sets the RTC hours.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetRTCHours(int value)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32((int)AttributeName.RTCHours, value);
        }

        /// <summary>
        /// Sets the RTC day.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetRTCDay(int value)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32((int)AttributeName.RTCDay, value);
        }

        /// <summary>
        /// Sets the RTC month.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetRTCMonth(int value)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32((int)AttributeName.RTCMonth, value);
        }

        /// <summary>
        /// Sets the RTC year.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetRTCYear(int value)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32((int)AttributeName.RTCYear, value);
        }

        /// <summary>
        /// Sets the MacAddressConfirmed.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetMACConfirmed(int value)
        {
            this.Command = KlvMessageCommandId.Set;
            // This passes the enum directly rather than casting it to int like the other setters.
            this.SetInt32(AttributeName.MacAddressConfirmed, value);
        }

        /// <summary>
        /// Sets the EDID status
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetEDID(int value)
        {
            this.Command = KlvMessageCommandId.Set;
            this.SetInt32((int)AttributeName.EDID, value);
        }
    }
}
