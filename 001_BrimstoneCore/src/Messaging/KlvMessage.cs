/*
 * Builds, encodes and decodes KLV frames whose attributes are stored as raw bytes under int keys.
 * Typed setters turn values into bytes, and typed getters turn them back after a size check.
 * Encode writes the label, object key, command and BER length, then the sequence number, error
 * state and the payload of every attribute. Decode reverses this and hands the payload to
 * DeserializePayload, which GetMessage also uses to rebuild nested messages. The CRC forms differ
 * only by two trailing checksum bytes, which are checked before parsing. FindUL and
 * DecodeLengthFromBer are public and work on any raw buffer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using BrimstoneCore.ErrorCodes;

namespace BrimstoneCore.Messaging
{
    /// <summary>
    /// One KLV message: an object key, a command and an error state, plus attributes kept by
    /// integer key in the order they were first set.
    /// 
    /// On the wire a frame is: universal label (16 bytes) | object key (1) | command (1) |
    /// BER length | value, where the value is sequence number (1) | error state (2, as
    /// MessageTable.ToByte writes it) | payload. The payload is the attributes, each as key
    /// (Int32) | BER length | data. Numbers are little-endian, strings UTF-16 (ASCII strings
    /// one byte a character), dates Int64 seconds since 1970. A nested message is stored as its
    /// payload. The CRC16 form adds two bytes (CRC-16/CCITT, little-endian, over every byte before
    /// it) at the end of the value, and the BER length counts them.
    /// </summary>
    public class KlvMessage
    {
        /// <summary>
        /// Fixed 16 bytes that start every frame; Decode rejects data whose first 16 bytes differ
        /// from them, and FindUL searches for them.
        /// </summary>
        private static readonly byte[] s_UniversalLabel = new byte[]
        {
            0x06, 0x0E, 0x2B, 0x34, 0x02, 0x05, 0x01, 0x01,
            0x0E, 0x10, 0x01, 0x01, 0x00, 0x00, 0x00, 0x00,
        };

        /// <summary>
        /// Label, object key and command.
        /// </summary>
        private const int cHeaderSize = 16 + 1 + 1;

        /// <summary>
        /// Sequence number and error state, ahead of the payload in the value.
        /// </summary>
        private const int cValueHeaderSize = 1 + 2;

        /// <summary>
        /// Epoch for date attributes. DateTime subtraction ignores Kind, so a local-kind value is
        /// measured from this origin without any conversion.
        /// </summary>
        public static readonly DateTime posixTimeOrigin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Keys in the order they were first set, which fixes the payload layout and
        /// GetMessageKeys. Each key appears once, because Set only appends keys not yet stored.
        /// </summary>
        private readonly List<int> m_Keys = new List<int>();
        /// <summary>
        /// Encoded bytes per key. Set keeps the caller's array itself, so SetProperty and
        /// GetProperty share arrays with their callers.
        /// </summary>
        private readonly Dictionary<int, byte[]> m_Values = new Dictionary<int, byte[]>();

        /// <summary>
        /// Source and security level belong to the link the message came in on; they are not sent.
        /// </summary>
        private byte m_SourceId;
        private byte m_SecurityLevel;

        public KlvMessage()
        {
        }

        public byte ObjectKey { get; set; }

        public KlvMessageCommandId Command { get; set; }

        public MessageTable.ErrorCode ErrorState { get; set; }

        public byte SequenceNumber { get; set; }

        /// <summary>
        /// Length of the encoded message (without CRC).
        /// </summary>
        public int Length
        {
            get
            {
                // Encodes the whole frame on every read. An empty message gives 22: 18 header
                // bytes, one length byte and three value-header bytes.
                return ToBytes().Length;
            }
        }

        public void SetSourceId(byte sourceId)
        {
            m_SourceId = sourceId;
        }

        public byte GetSourceId()
        {
            return m_SourceId;
        }

        public void SetSecurityLevel(byte securityLevel)
        {
            m_SecurityLevel = securityLevel;
        }

        /// <summary>
        /// Starts with no attributes, error state Ok and sequence number 0; callers may still
        /// change Command afterwards.
        /// </summary>
        public static KlvMessage CreateSetMessage(byte objectKey)
        {
            KlvMessage message = new KlvMessage();
            message.ObjectKey = objectKey;
            message.Command = KlvMessageCommandId.Set;
            message.ErrorState = MessageTable.ErrorCode.Ok;
            return message;
        }

        #region keys
        /// <summary>
        /// An enum key becomes its underlying integer, so an enum member and its number address the
        /// same attribute.
        /// </summary>
        private static int ToKey(Enum key)
        {
            return Convert.ToInt32(key, CultureInfo.InvariantCulture);
        }

        public int[] GetMessageKeys()
        {
            return m_Keys.ToArray();
        }

        public bool KeyExists(int key)
        {
            return m_Values.ContainsKey(key);
        }

        public bool KeyExists(Enum key)
        {
            return KeyExists(ToKey(key));
        }

        /// <summary>
        /// Drops the key from both the order list and the store; an absent key returns false and
        /// changes nothing.
        /// </summary>
        public bool Remove(int key)
        {
            m_Keys.Remove(key);
            return m_Values.Remove(key);
        }

        public bool Remove(Enum key)
        {
            return Remove(ToKey(key));
        }

        private bool Set(int key, byte[] data)
        {
            // A new key goes to the end of the order. Overwriting an existing key keeps its first
            // position, so replacing a value never reorders the payload.
            if (!m_Values.ContainsKey(key))
            {
                m_Keys.Add(key);
            }
            m_Values[key] = data;
            return true;
        }

        /// <summary>
        /// A missing key, or a value of another size than the type asks for, throws
        /// ArgumentException.
        /// </summary>
        private byte[] Get(int key, int size)
        {
            byte[] data;
            if (!m_Values.TryGetValue(key, out data))
            {
                throw new MissingFieldException("Key " + key + " not found in message " + ObjectKey);
            }
            // A negative size skips this check, as strings and nested messages need. For example,
            // GetInt32 on a key stored by SetByte throws, since 1 byte is not 4.
            if ((size >= 0) && (data.Length != size))
            {
                throw new ArgumentException("Key " + key + " holds " + data.Length + " bytes, not " + size, "key");
            }
            return data;
        }
        #endregion

        #region setters and getters
        public bool SetInt32(int key, int value)
        {
            return Set(key, BitConverter.GetBytes(value));
        }

        /// <summary>
        /// The cast reinterprets the bits, so key 0xFFFFFFFF is stored as -1 and is read back
        /// through the int overload with -1.
        /// </summary>
        public bool SetInt32(uint key, int value)
        {
            return SetInt32((int)key, value);
        }

        public bool SetInt32(Enum key, int value)
        {
            return SetInt32(ToKey(key), value);
        }

        public int GetInt32(int key)
        {
            return BitConverter.ToInt32(Get(key, 4), 0);
        }

        public int GetInt32(Enum key)
        {
            return GetInt32(ToKey(key));
        }

        public bool SetUInt32(int key, uint value)
        {
            return Set(key, BitConverter.GetBytes(value));
        }

        public bool SetUInt32(Enum key, uint value)
        {
            return SetUInt32(ToKey(key), value);
        }

        public uint GetUInt32(int key)
        {
            return BitConverter.ToUInt32(Get(key, 4), 0);
        }

        public bool SetInt64(int key, long value)
        {
            return Set(key, BitConverter.GetBytes(value));
        }

        public bool SetInt64(Enum key, long value)
        {
            return SetInt64(ToKey(key), value);
        }

        public long GetInt64(int key)
        {
            return BitConverter.ToInt64(Get(key, 8), 0);
        }

        public long GetInt64(Enum key)
        {
            return GetInt64(ToKey(key));
        }

        public bool SetByte(int key, byte value)
        {
            return Set(key, new byte[] { value });
        }

        public bool SetByte(uint key, byte value)
        {
            return SetByte((int)key, value);
        }

        public bool SetByte(Enum key, byte value)
        {
            return SetByte(ToKey(key), value);
        }

        public byte GetByte(int key)
        {
            return Get(key, 1)[0];
        }

        public byte GetByte(Enum key)
        {
            return GetByte(ToKey(key));
        }

        public bool SetBool(int key, bool value)
        {
            // BitConverter writes a bool as one byte, 1 for true, so it passes GetBool's one-byte
            // check; on reading, any non-zero byte is true.
            return Set(key, BitConverter.GetBytes(value));
        }

        public bool SetBool(uint key, bool value)
        {
            return SetBool((int)key, value);
        }

        public bool SetBool(Enum key, bool value)
        {
            return SetBool(ToKey(key), value);
        }

        public bool GetBool(int key)
        {
            return Get(key, 1)[0] != 0;
        }

        public bool GetBool(Enum key)
        {
            return GetBool(ToKey(key));
        }

        public bool SetFloat(int key, float value)
        {
            return Set(key, BitConverter.GetBytes(value));
        }

        public bool SetFloat(Enum key, float value)
        {
            return SetFloat(ToKey(key), value);
        }

        public float GetFloat(int key)
        {
            return BitConverter.ToSingle(Get(key, 4), 0);
        }

        public float GetFloat(Enum key)
        {
            return GetFloat(ToKey(key));
        }

        public bool SetString(int key, string value)
        {
            // Stored as UTF-16 little-endian with two bytes per character and no terminator; "ab"
            // becomes 61 00 62 00.
            return Set(key, Encoding.Unicode.GetBytes(value));
        }

        public bool SetString(uint key, string value)
        {
            return SetString((int)key, value);
        }

        public bool SetString(Enum key, string value)
        {
            return SetString(ToKey(key), value);
        }

        public string GetString(int key)
        {
            // Any length is accepted. An odd byte count leaves a trailing byte, which the decoder
            // turns into a replacement character.
            return Encoding.Unicode.GetString(Get(key, -1));
        }

        public string GetString(Enum key)
        {
            return GetString(ToKey(key));
        }

        public bool SetAsciiString(int key, string value)
        {
            // Characters outside ASCII become '?' through Encoding.ASCII's default replacement.
            return Set(key, Encoding.ASCII.GetBytes(value));
        }

        public bool SetAsciiString(Enum key, string value)
        {
            return SetAsciiString(ToKey(key), value);
        }

        public string GetAsciiString(int key)
        {
            return Encoding.ASCII.GetString(Get(key, -1));
        }

        public string GetAsciiString(Enum key)
        {
            return GetAsciiString(ToKey(key));
        }

        public bool SetDateTime(int key, DateTime value)
        {
            // Keeps whole seconds only, because the cast truncates toward zero: 1.9 s after the
            // origin stores 1, and a time before the origin stores a negative count.
            return SetInt64(key, (long)(value - posixTimeOrigin).TotalSeconds);
        }

        public bool SetDateTime(uint key, DateTime value)
        {
            return SetDateTime((int)key, value);
        }

        public bool SetDateTime(Enum key, DateTime value)
        {
            return SetDateTime(ToKey(key), value);
        }

        public DateTime GetDateTime(int key)
        {
            // Inverse of SetDateTime; AddSeconds keeps the origin's Utc kind on the result.
            return posixTimeOrigin.AddSeconds(GetInt64(key));
        }

        public DateTime GetDateTime(Enum key)
        {
            return GetDateTime(ToKey(key));
        }

        public bool SetProperty(int key, byte[] value)
        {
            // Stores the array with no copy and no size check, so later changes to it show up in
            // the message.
            return Set(key, value);
        }

        public bool SetProperty(Enum key, byte[] value)
        {
            return SetProperty(ToKey(key), value);
        }

        /// <summary>
        /// Raw bytes of an attribute, or null when the key is missing.
        /// </summary>
        public byte[] GetProperty(int key)
        {
            byte[] data;
            // Unlike Get, a missing key gives null instead of an exception, and the stored array
            // itself is returned.
            m_Values.TryGetValue(key, out data);
            return data;
        }

        public byte[] GetProperty(Enum key)
        {
            return GetProperty(ToKey(key));
        }

        public bool SetMessage(int key, KlvMessage value)
        {
            // Keeps only the nested attributes. Its object key, command, error state and sequence
            // number are dropped, and GetMessage rebuilds it with default header fields.
            return Set(key, value.PayloadToBytes());
        }

        public bool SetMessage(Enum key, KlvMessage value)
        {
            return SetMessage(ToKey(key), value);
        }

        public KlvMessage GetMessage(int key)
        {
            byte[] data = Get(key, -1);
            KlvMessage message = new KlvMessage();
            message.DeserializePayload(data, 0, data.Length);
            return message;
        }

        public KlvMessage GetMessage(Enum key)
        {
            return GetMessage(ToKey(key));
        }

        /// <summary>
        /// The messages nested in the list message held under key, in key order.
        /// </summary>
        public IList<KlvMessage> GetMessageCollection(Enum key)
        {
            KlvMessage list = GetMessage(key);
            List<KlvMessage> messages = new List<KlvMessage>();
            // Each attribute of the list message holds a nested payload. Its key is ignored, and
            // only the order of the attributes is kept.
            foreach (int item in list.GetMessageKeys())
            {
                messages.Add(list.GetMessage(item));
            }
            return messages;
        }
        #endregion

        #region serialization
        public KlvMessage Copy()
        {
            KlvMessage copy = new KlvMessage();
            copy.ObjectKey = ObjectKey;
            copy.Command = Command;
            copy.ErrorState = ErrorState;
            copy.SequenceNumber = SequenceNumber;
            copy.m_SourceId = m_SourceId;
            copy.m_SecurityLevel = m_SecurityLevel;
            foreach (int key in m_Keys)
            {
                // Cloning the arrays keeps the two messages independent when either one's bytes
                // are changed through SetProperty or GetProperty. Set also rebuilds the key order.
                copy.Set(key, (byte[])m_Values[key].Clone());
            }
            return copy;
        }

        /// <summary>
        /// The attributes alone, without header, sequence number or error state.
        /// </summary>
        public byte[] PayloadToBytes()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                foreach (int key in m_Keys)
                {
                    byte[] data = m_Values[key];
                    // Each attribute is written as a 4-byte key, a BER length and the data;
                    // SetInt32(7, 1) adds 07 00 00 00 04 01 00 00 00, nine bytes.
                    stream.Write(BitConverter.GetBytes(key), 0, 4);
                    // EncodeLengthToBer throws ArgumentException for data longer than 0xFFFFFF
                    // bytes.
                    byte[] length = EncodeLengthToBer(data.Length);
                    stream.Write(length, 0, length.Length);
                    stream.Write(data, 0, data.Length);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Adds the attributes found in data[offset..offset+length) to this message. Malformed
        /// data throws ArgumentException.
        /// </summary>
        public void DeserializePayload(byte[] data, int offset, int length)
        {
            int end = offset + length;
            // Checks that the whole window lies inside data before any byte is read.
            if ((offset < 0) || (length < 0) || (end > data.Length))
            {
                throw new ArgumentException("Payload out of range", "data");
            }
            int position = offset;
            while (position < end)
            {
                // Fewer than 5 bytes cannot hold a 4-byte key plus the shortest, one-byte, length.
                if (end - position < 5)
                {
                    throw new ArgumentException("Truncated attribute key at " + position, "data");
                }
                int key = BitConverter.ToInt32(data, position);
                position += 4;
                int itemLength;
                // A bad BER form sets itemLength to -1, and a long form may reach past end; the
                // next check catches both before any copy.
                position += DecodeLengthFromBer(data, position, out itemLength);
                // Compares itemLength with end - position rather than adding to position, so a
                // huge length cannot overflow the sum.
                if ((itemLength < 0) || (position > end) || (itemLength > end - position))
                {
                    throw new ArgumentException("Bad length of attribute " + key, "data");
                }
                byte[] item = new byte[itemLength];
                Array.Copy(data, position, item, 0, itemLength);
                // A key repeated in the data overwrites its earlier value and keeps the first
                // position. Attributes already in this message stay unless the data overwrites
                // them.
                Set(key, item);
                position += itemLength;
            }
        }

        public byte[] ToBytes()
        {
            return Encode(false);
        }

        public byte[] ToBytesWithCRC16()
        {
            return Encode(true);
        }

        private byte[] Encode(bool withCrc)
        {
            byte[] payload = PayloadToBytes();
            // The value holds the sequence number, error state, payload and, with CRC, two more
            // bytes; the BER length covers all of these.
            int valueLength = cValueHeaderSize + payload.Length + (withCrc ? 2 : 0);
            byte[] length = EncodeLengthToBer(valueLength);
            // With an empty payload and no CRC, valueLength is 3 and the length takes one byte, so
            // the frame is 18 + 1 + 3 = 22 bytes; with CRC it is 24.
            byte[] frame = new byte[cHeaderSize + length.Length + valueLength];

            s_UniversalLabel.CopyTo(frame, 0);
            frame[16] = ObjectKey;
            frame[17] = (byte)Command;
            length.CopyTo(frame, cHeaderSize);
            int position = cHeaderSize + length.Length;
            frame[position] = SequenceNumber;
            // The layout leaves two bytes for the error state here, so ToByte's result has to fit
            // in them.
            MessageTable.ToByte(ErrorState).CopyTo(frame, position + 1);
            payload.CopyTo(frame, position + cValueHeaderSize);
            if (withCrc)
            {
                // The CRC covers every earlier byte, label included, and goes little-endian into
                // the last two bytes.
                ushort crc = Crc16(frame, 0, frame.Length - 2);
                BitConverter.GetBytes(crc).CopyTo(frame, frame.Length - 2);
            }
            return frame;
        }

        /// <summary>
        /// Null for null or empty data; ArgumentException when the data is not one whole frame.
        /// </summary>
        public static KlvMessage FromBytes(byte[] data)
        {
            // Null or empty input returns null rather than throwing, so callers must check the
            // result.
            if ((data == null) || (data.Length == 0))
            {
                return null;
            }
            return Decode(data, 0);
        }

        /// <summary>
        /// InvalidDataException when the frame is too short, its CRC does not match or it is
        /// otherwise malformed.
        /// </summary>
        public static KlvMessage FromBytesWithCRC16(byte[] data)
        {
            // 24 bytes is the smallest CRC frame: 18 header, 1 length, 3 value header and 2 CRC,
            // which is exactly what an empty message encodes to.
            if ((data == null) || (data.Length < cHeaderSize + 1 + cValueHeaderSize + 2))
            {
                throw new InvalidDataException("KLV frame too short for a CRC16");
            }
            // The checksum is verified before parsing, so a corrupted frame fails with a mismatch
            // rather than a parse error.
            ushort crc = Crc16(data, 0, data.Length - 2);
            ushort received = BitConverter.ToUInt16(data, data.Length - 2);
            if (crc != received)
            {
                throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture,
                    "KLV frame CRC16 mismatch: computed 0x{0:X4}, received 0x{1:X4}", crc, received));
            }
            try
            {
                return Decode(data, 2);
            }
            catch (ArgumentException ex)
            {
                // An ArgumentException from parsing is rewrapped as InvalidDataException, the same
                // type the length and CRC checks above throw.
                throw new InvalidDataException(ex.Message, ex);
            }
        }

        private static KlvMessage Decode(byte[] data, int crcSize)
        {
            // More than 18 bytes are needed so that the length byte at offset 18 exists. With 16
            // bytes always available, FindUL returns 0 only for a full label match at the start.
            if ((data.Length <= cHeaderSize) || (FindUL(data, 0, s_UniversalLabel.Length) != 0))
            {
                throw new ArgumentException("Data does not start with a KLV header", "data");
            }
            int valueLength;
            int position = cHeaderSize + DecodeLengthFromBer(data, cHeaderSize, out valueLength);
            // A valueLength of -1 from a bad BER form fails the first test. The value must hold at
            // least the value header plus the CRC, and bytes after the value are ignored.
            if ((valueLength < cValueHeaderSize + crcSize) || (position > data.Length) || (valueLength > data.Length - position))
            {
                throw new ArgumentException("Bad KLV length " + valueLength, "data");
            }

            KlvMessage message = new KlvMessage();
            message.ObjectKey = data[16];
            // The command byte is cast without checking that it names a defined
            // KlvMessageCommandId.
            message.Command = (KlvMessageCommandId)data[17];
            message.SequenceNumber = data[position];
            message.ErrorState = MessageTable.ToErrorCode(data, position + 1);
            // The payload length leaves out the value header and the CRC bytes.
            message.DeserializePayload(data, position + cValueHeaderSize, valueLength - cValueHeaderSize - crcSize);
            return message;
        }

        public string ToHeaderString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "ObjectKey {0}, Command {1}, ErrorState {2}, Sequence {3}, Source {4}, Keys {5}",
                ObjectKey, Command, ErrorState, SequenceNumber, m_SourceId, m_Keys.Count);
        }
        #endregion

        #region framing helpers
        /// <summary>
        /// Index of the universal label in data, or -1. A label cut off by the end of the data
        /// counts where its bytes so far match, so a reader can fetch the rest.
        /// </summary>
        public static int FindUL(byte[] data)
        {
            return FindUL(data, 0, data.Length);
        }

        /// <summary>
        /// As FindUL(data), searching data[start..start+count); the index returned is into data.
        /// </summary>
        public static int FindUL(byte[] data, int start, int count)
        {
            int end = start + count;
            for (int i = start; i < end; i++)
            {
                int j = 0;
                // Counts how many label bytes match from i onward, stopping at the end of the
                // window.
                while ((j < s_UniversalLabel.Length) && (i + j < end) && (data[i + j] == s_UniversalLabel[j]))
                {
                    j++;
                }
                // A full match counts, and so does a partial match cut off by the window end: if
                // the window ends with the first 5 label bytes, their index is returned. A
                // mismatch inside the window moves on to i + 1.
                if ((j == s_UniversalLabel.Length) || (i + j == end))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Reads a BER length at data[offset]: short form (below 0x80) or 0x8n followed by n
        /// big-endian bytes, n from 1 to 3. Returns the size of the length field; length is -1
        /// when the form is not one of those or its bytes run past the data.
        /// </summary>
        public static int DecodeLengthFromBer(byte[] data, int offset, out int length)
        {
            // data[offset] must exist, because the first byte is read without a bounds check.
            byte first = data[offset];
            if (first < 0x80)
            {
                length = first;
                return 1;
            }
            // For 82 01 2C, count is 2 and length is 0x012C = 300, and 3 is returned.
            int count = first & 0x7F;
            length = -1;
            // A count of 0 (byte 0x80), counts above 3 and bytes running past the data all leave
            // length at -1. The returned size still counts the announced bytes.
            if ((count >= 1) && (count <= 3) && (offset + count < data.Length))
            {
                length = 0;
                for (int i = 1; i <= count; i++)
                {
                    length = (length << 8) | data[offset + i];
                }
            }
            return 1 + count;
        }

        private static byte[] EncodeLengthToBer(int length)
        {
            // Picks the shortest form: 127 gives 7F, 128 gives 81 80, and 300 gives 82 01 2C.
            if (length < 0x80)
            {
                return new byte[] { (byte)length };
            }
            if (length <= 0xFF)
            {
                return new byte[] { 0x81, (byte)length };
            }
            if (length <= 0xFFFF)
            {
                return new byte[] { 0x82, (byte)(length >> 8), (byte)length };
            }
            if (length <= 0xFFFFFF)
            {
                return new byte[] { 0x83, (byte)(length >> 16), (byte)(length >> 8), (byte)length };
            }
            throw new ArgumentException("KLV value too long: " + length, "length");
        }

        /// <summary>
        /// CRC-16/CCITT (polynomial 0x1021, initial value 0xFFFF).
        /// </summary>
        private static ushort Crc16(byte[] data, int offset, int count)
        {
            // Bits are processed most significant first, with no final XOR; Encode stores the
            // result little-endian.
            ushort crc = 0xFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = ((crc & 0x8000) != 0) ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }
        #endregion
    }
}
