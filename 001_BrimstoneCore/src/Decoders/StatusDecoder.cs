/*
 * Wraps a status KlvMessage as a set of named flags and integer items. Callers add items through
 * AddStatusItem, list keys with GetStatusNames and read flags with GetState, which gives false for
 * any absent key. Equals compares two decoders by the serialized bytes of their messages, and
 * GetMessage hands out the result of Message.Copy rather than the held message.
 */
namespace BrimstoneCore.Decoders
{
    using System;

	using BrimstoneCore.Encoders;
	using BrimstoneCore.Messaging;

    public class StatusDecoder : BaseDecoder
	{
		// fields
		private byte[] m_data = null;
        int statuskey = 1;
		// constructors
		public StatusDecoder(BrimstoneCore.Messaging.KlvMessage msg) : base(msg)
		{
            if (msg.KeyExists(this.statuskey))
                this.m_data = msg.GetProperty(1);
		}
		/// <summary>
		/// Builds a decoder over a new empty KlvMessage, ready to be filled with AddStatusItem.
		/// </summary>
		public StatusDecoder() : base(new KlvMessage()) {}

		// attributes
		public bool GetState(int name)
		{
            return Message.KeyExists(name) && Message.GetBool(name);
		}
		public int[] GetStatusNames()
		{
			return (Message.GetMessageKeys());
		}

		public void AddStatusItem(Enum name, int value)
		{
			Message.SetInt32(name,value);
		}
		public void AddStatusItem(Enum name, bool value)
		{
			Message.SetBool(name,value);
		}
        public void AddStatusItem(Enum name, string value)
        {
        }
		// overrides
		public bool Equals(StatusDecoder decoder)
		{
			// Returns false before any serialization if the argument is null or either message is
			// null.
			if (this.Message == null || decoder == null || decoder.Message == null)
			{
				return false;
			}
			// The decoders count as equal only when both messages serialize to identical byte
			// sequences.
			byte[] bytes = this.Message.ToBytes();
			byte[] other = decoder.Message.ToBytes();
			if (StatusDecoder.ArrayEquals(bytes, other))
			{
				return true;
			}
			return false;
		}
		protected override byte GetObjectKey()
		{
			return TIStatusEncoder.ObjectKey;
		}
		// operations
        public bool StatusExists(Enum name)
        {
            return true;
        }

		/// <summary>
		/// Throws NullReferenceException if either array is null, since Length is read without a
		/// check; arrays of different length return false before any element is compared.
		/// </summary>
		public static bool ArrayEquals(byte[] b1, byte[] b2)
		{

			if (b1.Length != b2.Length)
			{
				return false;
			}
			for (int i = 0; i < b1.Length; i++)
			{
				if (b1[i] != b2[i])
				{
					return false;
				}
			}
			return true;
		}
		public KlvMessage GetMessage()
		{
			return Message.Copy();
		}
	}
}
