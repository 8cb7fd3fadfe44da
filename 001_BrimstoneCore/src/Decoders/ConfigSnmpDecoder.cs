/*
 * Reads SNMP configuration values out of a KlvMessage, with each property looking up one
 * ConfigSnmpEncoder.AttributeName key on every access instead of caching, so results follow later
 * changes to the message. Booleans, strings and the notice byte go through the message's typed
 * getters. The two trap addresses go through a private helper that turns a raw byte array into an
 * IPAddress. GetObjectKey ties the decoder to ConfigSnmpEncoder.ObjectKey, so the encoder and
 * decoder share one key space.
 */
using System.Net;

using BrimstoneCore.Encoders;

namespace BrimstoneCore.Decoders
{
    public class ConfigSnmpDecoder : BaseDecoder
    {
        public ConfigSnmpDecoder(BrimstoneCore.Messaging.KlvMessage message) : base(message) { }
        protected override byte GetObjectKey()
        {
            return ConfigSnmpEncoder.ObjectKey;
        }
        public bool EnableV2 { get { return Message.GetBool((int)(ConfigSnmpEncoder.AttributeName.V2Enabled)); } }
        public IPAddress TrapIPAddress { get { return CreateIPAddressFromMessageBytes(ConfigSnmpEncoder.AttributeName.TrapIPAddress); } }
        public IPAddress TrapIPAddress2 { get { return CreateIPAddressFromMessageBytes(ConfigSnmpEncoder.AttributeName.TrapIPAddress2); } }
        public bool LampExpireTrapEnabled { get { return Message.GetBool((int)(ConfigSnmpEncoder.AttributeName.LampExpireTrapEnabled));} }
        public bool LampHalfLifeTrapEnabled { get {return Message.GetBool((int)(ConfigSnmpEncoder.AttributeName.LampHalfLifeTrapEnabled)); }}
        public string LicenseText { get { return Message.GetString((int)(ConfigSnmpEncoder.AttributeName.LicenseText)); }}
        public string LicenseTextTranslated { get { return Message.GetString((int)(ConfigSnmpEncoder.AttributeName.LicenseTextTranslated)); }}
        public string Username { get {return Message.GetString((int)(ConfigSnmpEncoder.AttributeName.Username)); }}
        /// <summary>
        /// The stored byte is cast straight to UserMessage, so a byte with no matching enum member
        /// still yields a value rather than an error.
        /// </summary>
        public ConfigSnmpEncoder.UserMessage UserNotice { get { return (ConfigSnmpEncoder.UserMessage)(Message.GetByte((int)(ConfigSnmpEncoder.AttributeName.UserNotice)));} }
        public string SysContact { get { return Message.GetString((int)(ConfigSnmpEncoder.AttributeName.SysContact)); }}
        public string SysDescription { get { return Message.GetString((int)(ConfigSnmpEncoder.AttributeName.SysDescription)); }}
        public string SysLocation { get { return Message.GetString((int)(ConfigSnmpEncoder.AttributeName.SysLocation)); }}
        public string SysName { get { return Message.GetString((int)(ConfigSnmpEncoder.AttributeName.SysName)); }}
        public string SysObjectID { get { return Message.GetString((int)(ConfigSnmpEncoder.AttributeName.SysObjectID)); }}
        private IPAddress CreateIPAddressFromMessageBytes(ConfigSnmpEncoder.AttributeName eAttribute)
        {
            byte[] bytes = (byte[])Message.GetProperty((int)(eAttribute));
            if (bytes ==  null) return System.Net.IPAddress.None;
            else return new IPAddress(bytes);
        }
    }
}
