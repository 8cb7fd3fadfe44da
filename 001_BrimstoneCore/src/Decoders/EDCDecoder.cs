/*
 * Reads optional red, green and blue horizontal and vertical byte values and a supported flag out
 * of a KlvMessage once, at construction, and exposes them as nullable properties. A null property
 * means the message lacked that attribute, not that it held zero or false. The decoder pairs with
 * EDCEncoder through GetObjectKey and CreateEncoder. GetEDCData is a second path that reads any
 * EDC attribute straight from the message on each call instead of from the cached fields.
 */
using BrimstoneCore.Messaging;
using BrimstoneCore.Encoders;

namespace BrimstoneCore.Decoders
{
    /// <summary>
    /// This class parses an EDC Packet from a KlvMessage object
    /// </summary>
    public class EDCDecoder : BaseConfigDecoder
    {
		#region Member Variables
		/// <summary>
		/// Cached attribute values, filled only by the constructor; each stays null when its key is
		/// absent, so callers can tell "not sent" from 0 or false.
		/// </summary>
		private byte? m_RedH;
        private byte? m_RedV;
        private byte? m_GreenH;
        private byte? m_GreenV;
        private byte? m_BlueH;
        private byte? m_BlueV;
        private bool? m_Supported;
		#endregion
		
		#region Constructors
		/// <summary>
        /// This is the constructor
        /// </summary>
        public EDCDecoder(KlvMessage message)
            : base(message)
        {
            // KeyExists is checked before GetByte so a missing key yields null rather than a read
            // of an absent attribute; the cast to byte? lets both branches of the conditional
            // share one type with null.
            m_RedH = (message.KeyExists(EDCEncoder.AttributeName.RHorizontal)) ? (byte?)message.GetByte(EDCEncoder.AttributeName.RHorizontal) : null;
            m_GreenH = (message.KeyExists(EDCEncoder.AttributeName.GHorizontal)) ? (byte?)message.GetByte(EDCEncoder.AttributeName.GHorizontal) : null;
            m_BlueH = (message.KeyExists(EDCEncoder.AttributeName.BHorizontal)) ? (byte?)message.GetByte(EDCEncoder.AttributeName.BHorizontal) : null;
            m_RedV = (message.KeyExists(EDCEncoder.AttributeName.RVertical)) ? (byte?)message.GetByte(EDCEncoder.AttributeName.RVertical) : null;
            m_GreenV = (message.KeyExists(EDCEncoder.AttributeName.GVertical)) ? (byte?)message.GetByte(EDCEncoder.AttributeName.GVertical) : null;
            m_BlueV = (message.KeyExists(EDCEncoder.AttributeName.BVertical)) ? (byte?)message.GetByte(EDCEncoder.AttributeName.BVertical) : null;
            // The supported flag follows the same pattern but reads through GetBool.
            m_Supported = (message.KeyExists(EDCEncoder.AttributeName.Supported)) ? (bool?)message.GetBool(EDCEncoder.AttributeName.Supported) : null;
        }
		#endregion
		
		#region Override Functions
		/// <summary>
        /// This function returns a new configuration encoder object of type EDCEncoder
        /// </summary>
        public override BaseConfigEncoder CreateEncoder()
        {
            // Supplies a fresh EDCEncoder, the same type whose ObjectKey GetObjectKey reports.
            return new EDCEncoder();
        }

        protected override byte GetObjectKey()
        {
            return EDCEncoder.ObjectKey;
        }
		#endregion
		
		#region Properties
		public byte? RedHorizontal
        {
            get
            {
                return m_RedH;
            }
        }

        public byte? RedVertical
        {
            get
            {
                return m_RedV;
            }
        }

        public byte? GreenHorizontal
        {
            get
            {
                return m_GreenH;
            }
        }

        public byte? GreenVertical
        {
            get
            {
                return m_GreenV;
            }
        }

        public byte? BlueHorizontal
        {
            get
            {
                return m_BlueH;
            }
        }

        public byte? BlueVertical
        {
            get
            {
                return m_BlueV;
            }
        }

        public bool? IsSupported
        {
            get
            {
                return m_Supported;
            }
        }

        #endregion Properties
        #region Functions
		/// <summary>
		/// Reads from Message at call time, so it accepts any EDCEncoder attribute, not only the
		/// seven cached ones, and returns null when that key is absent.
		/// </summary>
		public byte? GetEDCData(EDCEncoder.AttributeName attrName)
        {
            byte? returnValue = null;
            if (Message.KeyExists(attrName))
            {
                returnValue = Message.GetByte(attrName);
            }

            return returnValue;
        }
		#endregion
    }
}
