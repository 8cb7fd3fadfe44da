/*
 * Common base for all decoders. It holds the KLV message a decoder reads from and gives raw
 * key-based access to it. It also asks each subclass for the object key used to check that a
 * message matches that decoder type. Subclasses build their typed properties on the protected
 * Message.
 */
using System;
using System.Collections.Generic;

using BrimstoneCore.ErrorCodes;
using BrimstoneCore.Messaging;

namespace BrimstoneCore.Decoders
{
	public abstract class BaseDecoder
	{
		private KlvMessage m_klvMmessage;

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		protected BaseDecoder(KlvMessage message)
		{
			Message = message;
		}

		protected bool CheckObjectKey(KlvMessage message)
		{
			// True only when the message's object key equals the key this subclass reports.
			return GetObjectKey() == message.ObjectKey;
		}

		protected KlvMessage Message
		{
			get
			{
				return m_klvMmessage;
			}
			set
			{
				m_klvMmessage = value;
			}
		}

		protected abstract byte GetObjectKey();

		public int[] MessageKeys()
		{
			return Message.GetMessageKeys();
		}

		public MessageTable.ErrorCode ErrorState
		{
			get
			{
				return Message.ErrorState;
			}
		}

		public void SetProperty(int key, byte[] data)
		{
			Message.SetProperty(key, data);
		}

		public byte[] GetProperty(int key)
		{
			return Message.GetProperty(key);
		}

		public bool KeyExists(Enum key)
		{
			// Converts the enum to its integer value, so enum-named attributes and numeric keys
			// are checked the same way.
			return KeyExists(Convert.ToInt32(key, System.Globalization.CultureInfo.InvariantCulture));
		}

		public bool KeyExists(int key)
		{
			return Message.KeyExists(key);
		}

		public KlvMessageCommandId Command
		{
			get
			{
				// Command and SourceId handle a null message by returning Unknown and 0; the other
				// members here do not check for null.
				if (Message != null)
				{
					return Message.Command;
				}
				return KlvMessageCommandId.Unknown;
			}
		}

		public byte SourceId
		{
			get
			{
				if (Message == null)
				{
					return 0;
				}
				return Message.GetSourceId();
			}
		}

		//Helper functions
		public static IList<string> GetList(KlvMessage list)
		{
			// Returns one string per key, in the order GetMessageKeys gives them; an empty
			// container gives an empty list.
			int[] keys = list.GetMessageKeys();
			string[] ret = new string[keys.Length];
			for (int i = 0; i < keys.Length; i++)
			{
				ret[i] = list.GetString(keys[i]);
			}
			return ret;
		}

		public static IList<int> GetIntList(KlvMessage list)
		{
			// Same walk as GetList, but each value is read as an Int32.
			int[] keys = list.GetMessageKeys();
			int[] ret = new int[keys.Length];
			for (int i = 0; i < keys.Length; i++)
			{
				ret[i] = list.GetInt32(keys[i]);
			}
			return ret;
		}
	}
}
