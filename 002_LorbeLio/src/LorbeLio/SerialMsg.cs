/*
 * Wraps a natively allocated message block and exposes its header and parameter slots by reading
 * and writing fixed byte offsets. The header holds the source address at 4, the destination at 6,
 * a flags byte at 8, the code at 0x0C, the subcode at 0x10 and the parameter count at 20.
 * Parameter slots start at 28 and are 12 bytes apart, each with its flags at +0, a modifier byte
 * at +4 and a 16-bit value at +6. Parameter writes go through native SetParam, while most reads
 * take the slot bytes directly. Clone and the reply builders create a fresh block and copy
 * selected header fields into it, and SerialResponse keeps one shared acknowledge message and one
 * shared negative-acknowledge message.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using LorbeLio.Native;


namespace LorbeLio
{
    [Serializable()]
    public partial class SerialMsg : ICloneable, IDisposable
    {
        /// <summary>
        /// Native block owned by this instance; every member below that touches message content
        /// dereferences it.
        /// </summary>
        [NonSerialized]
        private unsafe Native.ZenrolioSerialMsg* m_Message;
        [NonSerialized]
        private ErrSerialCodes m_ParseError;
        /// <summary>
        /// Negative-acknowledge state kept only in managed memory, not in the native flags byte;
        /// Clone and NewReply do not copy it.
        /// </summary>
        [NonSerialized]
        private bool m_Nak;
        /// <summary>
        /// Cached wire text set by SetEncodedMessageBytes; while it is null or empty,
        /// EncodedMessage formats the message anew.
        /// </summary>
        [NonSerialized]
        private string m_EncodedMessage;

        public unsafe SerialMsg()
        {
            m_ParseError = ErrSerialCodes.kErrNone;
            m_EncodedMessage = null;
            // Allocates the 792-byte block and its text pointers natively. If the allocation returns
            // null, m_Message stays null and every member that dereferences it will fail.
            Native.ZenrolioSerialMsg* msg = (Native.ZenrolioSerialMsg*)Native.Functions.@new(Native.Functions.Size);
            // The flag marks a completed construction; if Construct throws, the finally block
            // deletes the raw allocation so it is not leaked.
            bool flag = false;
            try
            {
                if (msg != null)
                {
                    m_Message = Native.Functions.Construct(msg);
                    flag = true;
                }
                else
                {
                    m_Message = null;
                    flag = true;
                }
            }
            finally
            {
                if (!flag)
                {
                    Native.Functions.delete(msg);
                }
            }
        }

        public virtual unsafe Object Clone()
        {
            // Copies the addresses, code and subcode, then mirrors four flag bits one at a time.
            // Each bit is set in the copy when it is set here and cleared otherwise; the copy's
            // other flag bits stay as the new block had them.
            SerialMsg newCopy = new SerialMsg();
            Native.ZenrolioSerialMsg* uMessage = newCopy.m_Message;
            *(ushort*)((byte*)uMessage + 6) = *(ushort*)((byte*)m_Message + 6);
            *(ushort*)((byte*)uMessage + 4) = *(ushort*)((byte*)m_Message + 4);

            // The code and subcode pass through KCode(int), which stores the int unchanged.
            KCode Code = new KCode(*(int*)((byte*)m_Message + 0x0C));
            *(int*)((byte*)uMessage + 0x0C) = Code.Code;
            KCode SubCode = new KCode(*(int*)((byte*)m_Message + 0x10));
            *(int*)((byte*)uMessage + 0x10) = SubCode.Code;

            if ((*(byte*)((byte*)m_Message + 8) & (byte)LorbeLio.SerialMsgFlags.HasChecksum) != 0)
            {
                *((byte*)uMessage + 8) |= (byte)LorbeLio.SerialMsgFlags.HasChecksum;
            }
            else
            {
                *((byte*)uMessage + 8) &= unchecked((byte)~LorbeLio.SerialMsgFlags.HasChecksum);
            }

            if ((*(byte*)((byte*)m_Message + 8) & (byte)LorbeLio.SerialMsgFlags.Acknowledge) != 0)
            {
                *((byte*)uMessage + 8) |= (byte)LorbeLio.SerialMsgFlags.Acknowledge;

            }
            else
            {
                *((byte*)uMessage + 8) &= unchecked((byte)~LorbeLio.SerialMsgFlags.Acknowledge);
            }

            if ((*(byte*)((byte*)m_Message + 8) & (byte)LorbeLio.SerialMsgFlags.FullAcknowledge) != 0)
            {
                *((byte*)uMessage + 8) |= (byte)LorbeLio.SerialMsgFlags.FullAcknowledge;

            }
            else
            {
                *((byte*)uMessage + 8) &= unchecked((byte)~LorbeLio.SerialMsgFlags.FullAcknowledge);
            }

            if ((*(byte*)((byte*)m_Message + 8) & (byte)LorbeLio.SerialMsgFlags.IsReply) != 0)
            {
                *((byte*)uMessage + 8) |= (byte)LorbeLio.SerialMsgFlags.IsReply;

            }
            else
            {
                *((byte*)uMessage + 8) &= unchecked((byte)~LorbeLio.SerialMsgFlags.IsReply);

            }

            // The native clone receives the new block first and this block second, after the
            // header fields above are already written.
            Native.Functions.clone(uMessage, m_Message);
            return newCopy;
        }


        /// <summary>
        /// Builds a reply header: the new destination is this message's source and the new source
        /// is this message's destination, so a message from 5 to 9 yields a reply from 9 to 5. The
        /// code, subcode and three flag bits are copied and IsReply is forced on; this method
        /// copies no parameters.
        /// </summary>
        public unsafe SerialMsg NewReply()
        {
            SerialMsg newCopy = new SerialMsg();
            Native.ZenrolioSerialMsg* uMessage = newCopy.m_Message;
            *(ushort*)((byte*)uMessage + 6) = *(ushort*)((byte*)m_Message + 4);
            *(ushort*)((byte*)uMessage + 4) = *(ushort*)((byte*)m_Message + 6);

            KCode Code = new KCode(*(int*)((byte*)m_Message + 0x0C));
            *(int*)((byte*)uMessage + 0x0C) = Code.Code;
            KCode SubCode = new KCode(*(int*)((byte*)m_Message + 0x10));
            *(int*)((byte*)uMessage + 0x10) = SubCode.Code;

            if ((*(byte*)((byte*)m_Message + 8) & (byte)LorbeLio.SerialMsgFlags.HasChecksum) != 0)
            {
                *((byte*)uMessage + 8) |= (byte)LorbeLio.SerialMsgFlags.HasChecksum;

            }
            else
            {
                *((byte*)uMessage + 8) &= unchecked((byte)~LorbeLio.SerialMsgFlags.HasChecksum);

            }

            if ((*(byte*)((byte*)m_Message + 8) & (byte)LorbeLio.SerialMsgFlags.Acknowledge) != 0)
            {
                *((byte*)uMessage + 8) |= (byte)LorbeLio.SerialMsgFlags.Acknowledge;
            }
            else
            {
                *((byte*)uMessage + 8) &= unchecked((byte)~LorbeLio.SerialMsgFlags.Acknowledge);
            }

            if ((*(byte*)((byte*)m_Message + 8) & (byte)LorbeLio.SerialMsgFlags.FullAcknowledge) != 0)
            {
                *((byte*)uMessage + 8) |= (byte)LorbeLio.SerialMsgFlags.FullAcknowledge;
            }
            else
            {
                *((byte*)uMessage + 8) &= unchecked((byte)~LorbeLio.SerialMsgFlags.FullAcknowledge);
            }

            *((byte*)uMessage + 8) |= (byte)LorbeLio.SerialMsgFlags.IsReply;
            return newCopy;
        }

        public unsafe SerialMsg NewFullAcknowledgeReply()
        {
            SerialMsg newCopy = NewReply();
            // Starts from NewReply's header, then runs the native clone from this message into the
            // new one.
            Native.Functions.@clone(newCopy.m_Message, m_Message);
            return newCopy;
        }

        /// <summary>
        /// Zeroes every bit of the flags byte at once.
        /// </summary>
        public unsafe void ClearFlags()
        {
            *((byte*)m_Message + 8) = 0;
        }

        public unsafe void ClearParameters()
        {
            Native.Functions.ResetParams(m_Message);
        }

        public ErrSerialCodes ParseError
        {
            get { return m_ParseError; }
        }

        public unsafe UInt16 DestAddress
        {
            get { return *(ushort*)((byte*)m_Message + 6); }
            set { *(ushort*)((byte*)m_Message + 6) = value; }
        }

        public unsafe UInt16 SourceAddress
        {
            get { return *(ushort*)((byte*)m_Message + 4); }
            set { *(ushort*)((byte*)m_Message + 4) = value; }
        }

        public static UInt16 BroadcastAddress
        {
            get { return 65535; }
        }

        public static UInt16 InvalidAddress
        {
            get { return 65533; }
        }

        public unsafe int NumberParms
        {
            get { return (int)(*(ushort*)((byte*)m_Message + 20)); }
        }



        public unsafe KCode Code
        {
            // Both code properties store and return the raw packed int at their offset.
            get { KCode kcode = new KCode(*(int*)((byte*)m_Message + 0x0C)); return kcode; }
            set { *(int*)((byte*)m_Message + 0x0C) = value.Code; }
        }

        public unsafe KCode SubCode
        {
            get { KCode kcode = new KCode(*(int*)((byte*)m_Message + 0x10)); return kcode; }
            set { *(int*)((byte*)m_Message + 0x10) = value.Code; }
        }

        public unsafe int GetLongValue(int index)
        {
            // 32-bit values are read through the native accessor, unlike GetValue, which reads the
            // signed 16-bit slot field directly.
            return Native.Functions.GetParamInt(m_Message, (ushort)index);
        }

        public unsafe int GetValue(int index)
        {
            // The index is cast to ushort before scaling, so -1 addresses slot 65535; no range
            // check is made here.
            return (int)(*(short*)((byte*)m_Message + (ushort)index * 12 + 34));
        }

        public unsafe char GetModifier(int index)
        {
            ParmFlags pFlags = (ParmFlags)(*(int*)((byte*)m_Message + (ushort)index * 12 + 28));
            // Long and Null slots carry no modifier, so '\0' is returned. Otherwise the byte at +4
            // is widened through byte, so 0xE9 gives char 233 rather than a negative value.
            if (pFlags == ParmFlags.Long || pFlags == ParmFlags.Null)
            {
                return '\0';
            }
            else
            {
                return (char)((byte)(*(sbyte*)((byte*)m_Message + (ushort)index * 12 + 32)));
            }
        }

        public unsafe string GetString(int index)
        {
            ZenrolioSerialMsg* msg = this.m_Message;
            // Uses the same ushort cast and 12-byte stride as GetValue, but the text pointer comes
            // from the native TextSlot lookup.
            ushort id = (ushort) index;
            // Text pointer from the text table. The 16-bit value field holds its length.
            sbyte* text = *(sbyte**)Native.Functions.TextSlot(msg, id);
            if (text != null)
            {
                return Marshal.PtrToStringAnsi(new IntPtr((void*)text), (int)(*(short*)((byte*)m_Message + id * 12 + 34)));
            }
            // With no text pointer, flag bit 0x40 decides the result: a clear bit gives an empty
            // string and a set bit gives null.
            return (*(int*)((byte*)msg + id * 12 + 28) & 0x40) == 0 ? string.Empty : (string)null;
        }

        public unsafe byte[] GetByteArray(int index)
        {
            ZenrolioSerialMsg* msg = this.m_Message;
            ushort id = (ushort)index;
            sbyte* data = *(sbyte**)Native.Functions.TextSlot(msg, id);
            int length = (int)(*(short*)((byte*)msg + id * 12 + 34));
            // Null data and a non-positive length both give an empty array rather than null; a
            // negative 16-bit length is treated like zero.
            if (data == null || length <= 0)
            {
                return new byte[0];
            }
            // Copies exactly length bytes into a new managed array, so later changes to the native
            // buffer do not reach it.
            byte[] destination = new byte[length];
            IntPtr source = new IntPtr((void*)data);
            Marshal.Copy(source, destination, 0, length);
            return destination;
        }

        public unsafe override string ToString()
        {
            byte[] array = this.FormatMessage();
            // Formats the current content on each call and decodes it as ASCII.
            return Encoding.ASCII.GetString(array, 0, array.Length);
        }

        public unsafe bool IsNumberParm(int index)
        {
            ParmFlags pFlags = (ParmFlags)(*(int*)((byte*)m_Message + (ushort)index * 12 + 28));
            // True only when the Constant bit is set and the flags are neither exactly Constant
            // nor exactly Command, so a bare constant or command slot is not counted as a number.
            if ((pFlags & ParmFlags.Constant) != 0 && pFlags != ParmFlags.Constant && pFlags != ParmFlags.Command)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Nak
        {
            get { return m_Nak; }
            set { m_Nak = value; }
        }

        /// <summary>
        /// Each flag getter tests one bit of the flags byte; each setter sets or clears only that
        /// bit and leaves the rest as they were.
        /// </summary>
        public unsafe bool Acknowledge
        {
            get { bool flag = (((*(byte*)((byte*)m_Message + 8) & (byte)LorbeLio.SerialMsgFlags.Acknowledge) >> 4) != 0 ); return flag;}
            set { if (value) *((byte*)m_Message + 8) |=  (byte)LorbeLio.SerialMsgFlags.Acknowledge; else *((byte*)m_Message + 8) &= unchecked((byte)~LorbeLio.SerialMsgFlags.Acknowledge); }
        }

        public unsafe bool FullAcknowledge
        {
            get { bool flag = (((*(byte*)((byte*)m_Message + 8) & (byte)LorbeLio.SerialMsgFlags.FullAcknowledge) >>7) != 0); return flag; }
            set { if (value) *((byte*)m_Message + 8) |= (byte)LorbeLio.SerialMsgFlags.FullAcknowledge; else *((byte*)m_Message + 8) &= unchecked((byte)~LorbeLio.SerialMsgFlags.FullAcknowledge); }
        }

        public unsafe bool IsReply
        {
            get { bool flag = (*(byte*)((byte*)m_Message + 8) & (byte)LorbeLio.SerialMsgFlags.IsReply) != 0; return flag; }
            set { if (value) *((byte*)m_Message + 8) |= (byte)LorbeLio.SerialMsgFlags.IsReply; else *((byte*)m_Message + 8) &= unchecked((byte)~LorbeLio.SerialMsgFlags.IsReply); }
        }

        public unsafe bool IsRequest
        {
            get { bool flag = (((*(byte*)((byte*)m_Message + 8) & (byte)LorbeLio.SerialMsgFlags.IsRequest) >> 1) != 0); return flag; }
            set { if (value) *((byte*)m_Message + 8) |= (byte)LorbeLio.SerialMsgFlags.IsRequest; else *((byte*)m_Message + 8) &= unchecked((byte)~LorbeLio.SerialMsgFlags.IsRequest); }
        }

        public unsafe bool IsCommand
        {
            get { bool flag = (((*(byte*)((byte*)m_Message + 8) & (byte)LorbeLio.SerialMsgFlags.IsCommand) >> 2) != 0); return flag; }
            set { if (value) *((byte*)m_Message + 8) |= (byte)LorbeLio.SerialMsgFlags.IsCommand; else *((byte*)m_Message + 8) &= unchecked((byte)~LorbeLio.SerialMsgFlags.IsCommand); }
        }

        public unsafe bool HasChecksum
        {
            get { bool flag = (((*(byte*)((byte*)m_Message + 8) & (byte)LorbeLio.SerialMsgFlags.HasChecksum) >> 6) != 0); return flag; }
            set { if (value) *((byte*)m_Message + 8) |= (byte)LorbeLio.SerialMsgFlags.HasChecksum; else *((byte*)m_Message + 8) &= unchecked((byte)~LorbeLio.SerialMsgFlags.HasChecksum); }
        }

        /// <summary>
        /// The value is narrowed to 16 bits, so 70000 is stored as 4464. The overloads without a
        /// modifier pass 0 for it.
        /// </summary>
        public unsafe void SetParm(int i, int value)
        {
            Native.Functions.SetParam(m_Message, (ushort)i, (short)value, ParmFlags.Int, 0);
        }
        public unsafe void SetParm(int i, bool v, sbyte c)
        {
            Native.Functions.SetParam(m_Message, (ushort)i, v ? (short)1 : (short)0, ParmFlags.Bool, c);
        }

        public unsafe void SetParm(int i, byte v, sbyte c)
        {
            Native.Functions.SetParam(m_Message, (ushort)i, (short)v, ParmFlags.UChar, c);
        }

        public unsafe void SetParm(int i, UInt16 v, sbyte c)
        {
            Native.Functions.SetParam(m_Message, (ushort)i, (short)v, ParmFlags.Int, c);
        }

        public unsafe void SetParm(int i, Int16 v, sbyte c)
        {
            Native.Functions.SetParam(m_Message, (ushort)i, v, ParmFlags.Int, c);
        }

        public unsafe void SetParm(int i, bool value)
        {
            Native.Functions.SetParam(m_Message, (ushort)i, value ? (short)1 : (short)0, ParmFlags.Bool, 0);
        }

        public unsafe void SetParm(int i, byte value)
        {
            Native.Functions.SetParam(m_Message, (ushort)i, (short)value, ParmFlags.UChar, 0);
        }

        public unsafe void SetParm(int i, Int16 value)
        {
            Native.Functions.SetParam(m_Message, (ushort)i, value, ParmFlags.Int, 0);
        }

        /// <summary>
        /// Tagged as UShort, but the bits pass through Int16, so 40000 is held as -25536 and
        /// GetValue returns -25536.
        /// </summary>
        public unsafe void SetParm(int i, UInt16 value)
        {
            Native.Functions.SetParam(m_Message, (ushort)i, (Int16)value, ParmFlags.UShort, 0);
        }

        /// <summary>
        /// Uses the native overload that takes no modifier; a long outside int range keeps only its
        /// low 32 bits.
        /// </summary>
        public unsafe void SetParm(UInt16 i, long value)
        {
            Native.Functions.SetParam(m_Message, i, (int)value, ParmFlags.Long);
        }

        /// <summary>
        /// SetParm2 and SetParm4 both pass the low 16 bits of the value and differ only in the slot
        /// type flag.
        /// </summary>
        public unsafe void SetParm2(int i, int value)
        {
            Native.Functions.SetParam(m_Message, (ushort)i, (short)value, ParmFlags.TwoBytes, 0);
        }

        public unsafe void SetParm4(int i, int value)
        {
            Native.Functions.SetParam(m_Message, (ushort)i, (short)value, ParmFlags.FourBytes, 0);
        }

        public unsafe void SetDelimiter(int index, char value)
        {
            UInt16 id = (UInt16)index;
            Native.Functions.SetParam(m_Message, id, (short)value, ParmFlags.Delimiter, 0);
            UInt16 num = id;
            
            // After the native call, bit 32 is added to the slot flags, but only for slots below
            // 64; higher indexes get the SetParam call alone.
            if (num < 64)
            {
                *(int*)((byte*)m_Message + num * 12 + 28) |= 32;
            }
        }

        public unsafe void SetModifier(int index, char mod)
        {
            UInt16 i = (UInt16)index;
            // Indexes of 64 or more are ignored without error; an accepted modifier is stored
            // after passing through native toupper.
            if (i < 64)
            {
                *(sbyte*)((byte*)m_Message + i * 12 + 32) = (sbyte)Native.Functions.toupper((byte)mod);
            }
        }

        public string EncodedMessage
        {
            get
            {
                // Prefers the cached wire text; an empty cache falls back to formatting the
                // current message.
                if (string.IsNullOrEmpty(m_EncodedMessage))
                {
                    return ToString();
                }
                else
                {
                    return m_EncodedMessage;
                }
            }
        }

        internal void SetEncodedMessageBytes(byte[] byteArray, int index, int length)
        {
            // Decodes length bytes starting at index as ASCII, so bytes above 127 become '?'.
            m_EncodedMessage = System.Text.Encoding.ASCII.GetString(byteArray, index, length);
        }

        public void Dispose()
        {
            // SuppressFinalize follows the release, so no finalizer runs for an instance that is
            // already released.
            Dispose(true);
            // Take yourself off the Finalization queue
            GC.SuppressFinalize(this);
        }
    }


    /// <summary>
    /// Holds one Ack message and one Nak message for the whole process; every caller gets the same
    /// instances, so changing either one changes it for all callers.
    /// </summary>
    public sealed class SerialResponse
    {
        private SerialResponse() { }

        public static SerialMsg Ack { get { return AckMessage; } }
        public static SerialMsg Nak { get { return NakMessage; } }

        /// <summary>
        /// Created when SerialResponse is first used; each derived constructor runs the base
        /// allocation before setting its code.
        /// </summary>
        private static SerialMsg AckMessage = new AckSerialMsg();
        private static SerialMsg NakMessage = new NakSerialMsg();


        private class AckSerialMsg : SerialMsg
        {

            internal AckSerialMsg()
                : base()
            {
                // If setting Code throws, the half-built message is disposed before the exception
                // leaves the constructor.
                bool flag = false;
                try
                {
                    {
                        Code = new KCode("ACK_");
                    }
                    flag = true;
                }
                finally
                {
                    if (!flag) Dispose(true);
                }
            }
        }

        private class NakSerialMsg : SerialMsg
        {

            internal NakSerialMsg()
                : base()
            {
                bool flag = false;
                try
                {
                    {
                        // This four-character code fills exactly the four bytes a KCode holds, as
                        // "ACK_" does for the Ack message.
                        Code = new KCode("NACK");
                    }
                    flag = true;
                }
                finally
                {
                    if (!flag) Dispose(true);
                }
            }
        }



    }


}
