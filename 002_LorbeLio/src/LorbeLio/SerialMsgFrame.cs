/*
 * Turns a SerialMsg's native block into the ASCII frame described on SerialMsg and reads such a
 * frame back into it. FormatMessage writes each parameter record by its ParmFlags kind, then
 * appends a checksum over what it has written. ParseMessage clears the message and reads the
 * header, code, subcode and parameters from left to right, numbering parameters in the order found
 * and storing them through the native setters. Dispose frees the texts and then the block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace LorbeLio
{
    /// <summary>
    /// These are the bits of the flags byte at offset 8. HasChecksum is left out of the '#' header
    /// and is shown only by the trailing *HH.
    /// </summary>
    [Flags]
    public enum SerialMsgFlags : byte
    {
        IsReply = 0x01,
        IsRequest = 0x02,
        IsCommand = 0x04,
        Acknowledge = 0x10,
        HasChecksum = 0x40,
        FullAcknowledge = 0x80
    }

    /// <summary>
    /// Text parameters have no flags (0). Every other kind has the Constant bit; a delimiter also
    /// has bit 32 (0x20).
    /// </summary>
    public enum ParmFlags
    {
        Constant = 0x40,
        Command = 0x41,
        Bool = 0x42,
        UChar = 0x43,
        UShort = 0x44,
        Int = 0x45,
        TwoBytes = 0x46,
        Long = 0x47,
        FourBytes = 0x48,
        Delimiter = 0x49,
        Null = 0x4A
    }

    /// <summary>
    /// The wire frame, in ASCII:
    /// ( [#SSSSDDDDFF ] CODE[.SUBC] { param } [*HH] )
    /// #: source, destination and flags (without HasChecksum) in hex, written only when one is set.
    /// CODE and SUBC: up to four letters, digits or '_'.
    /// param, each after a space: "text" with a backslash before " \ ( ) CR LF; a decimal number
    /// with its modifier letter straight after; $HH (TwoBytes) or $HHHH (FourBytes); a lone
    /// letter (Constant or Command); any other character is a delimiter. Null writes nothing.
    /// *HH: the ComputeChecksum of every byte from '(' up to the '*', when HasChecksum is set.
    /// A CR, LF or ')' inside text ends the frame, as SerialMsgFormatter finds it.
    /// </summary>
    public partial class SerialMsg
    {
        public unsafe byte[] FormatMessage()
        {
            MemoryStream frame = new MemoryStream();
            Action<string> put = text => { byte[] b = Encoding.ASCII.GetBytes(text); frame.Write(b, 0, b.Length); };
            // HasChecksum is masked out, so a message whose only flag is HasChecksum gets no
            // header.
            int flags = *((byte*)m_Message + 8) & ~(int)SerialMsgFlags.HasChecksum;
            frame.WriteByte((byte)'(');
            if (SourceAddress != 0 || DestAddress != 0 || flags != 0)
            {
                // Source 1, destination 2 and IsRequest give "#0001000202 ".
                put(string.Format("#{0:X4}{1:X4}{2:X2} ", SourceAddress, DestAddress, flags));
            }
            put(Code.ToString());
            if (SubCode.Code != 0)
            {
                put("." + SubCode.ToString());
            }
            for (ushort i = 0; i < Native.Functions.GetParamCount(m_Message); i++)
            {
                ParmFlags pFlags = Native.Functions.GetParamFlags(m_Message, i);
                short value = Native.Functions.GetParamValue(m_Message, i);
                byte mod = Native.Functions.GetParamChar(m_Message, i);
                if (pFlags == ParmFlags.Null)
                {
                    // A Null parameter still takes an index but writes nothing, not even the
                    // space.
                    continue;
                }
                frame.WriteByte((byte)' ');
                if (pFlags == 0)
                {
                    frame.WriteByte((byte)'"');
                    // Each escaped byte gets one backslash, and ParseMessage drops the backslash
                    // and keeps the byte after it.
                    foreach (byte b in GetByteArray(i))
                    {
                        if (b == '"' || b == '\\' || b == '(' || b == ')' || b == '\r' || b == '\n')
                        {
                            frame.WriteByte((byte)'\\');
                        }
                        frame.WriteByte(b);
                    }
                    frame.WriteByte((byte)'"');
                }
                else if (((int)pFlags & 32) != 0)
                {
                    // A delimiter writes its character, the low byte of the value field, with
                    // nothing around it.
                    frame.WriteByte((byte)value);
                }
                else if (pFlags == ParmFlags.Constant || pFlags == ParmFlags.Command)
                {
                    // Constants and commands write their modifier byte, the letter, on its own.
                    frame.WriteByte(mod);
                }
                else if (pFlags == ParmFlags.TwoBytes)
                {
                    // Only the low byte is kept, so 0x1A gives "$1A".
                    put("$" + ((byte)value).ToString("X2"));
                }
                else if (pFlags == ParmFlags.FourBytes)
                {
                    put("$" + ((ushort)value).ToString("X4"));
                }
                else if (pFlags == ParmFlags.Long)
                {
                    put(GetLongValue(i).ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    // UShort prints the field unsigned, so 0xFFFF gives 65535 instead of -1. A
                    // modifier such as 'K' follows with no space, as in "12K".
                    put(pFlags == ParmFlags.UShort ? ((ushort)value).ToString(CultureInfo.InvariantCulture) : value.ToString(CultureInfo.InvariantCulture));
                    if (mod != 0)
                    {
                        frame.WriteByte(mod);
                    }
                }
            }
            if (HasChecksum)
            {
                // GetBuffer can be longer than the data written, so only frame.Length bytes are
                // summed: from '(' through the last parameter, before the '*' is written.
                fixed (byte* data = frame.GetBuffer())
                {
                    byte sum = Native.Functions.ComputeChecksum(m_Message, (sbyte*)data, (int)frame.Length);
                    put("*" + sum.ToString("X2"));
                }
            }
            frame.WriteByte((byte)')');
            return frame.ToArray();
        }

        /// <summary>
        /// Reads the frame whose '(' is at index. A bad or missing checksum is kept in ParseError
        /// and the values are still read; a missing code or subcode stops the parse.
        /// </summary>
        public unsafe void ParseMessage(byte[] data, int index)
        {
            // Clearing first means a parse that stops early leaves only what was read before the
            // stop.
            m_ParseError = ErrSerialCodes.kErrNone;
            ClearParameters();
            ClearFlags();
            int i = index + 1;
            fixed (byte* frame = data)
            {
                // The header needs '#' plus ten hex digits at indices i to i + 10. A shorter '#'
                // part is not read here and then fails as kErrParseNoCommand, because '#' is not a
                // code character.
                if (i + 10 < data.Length && data[i] == '#')
                {
                    sbyte* hex = (sbyte*)frame + i + 1;
                    SourceAddress = ParseHexWord(hex);
                    DestAddress = ParseHexWord(hex + 4);
                    *((byte*)m_Message + 8) = (byte)Native.Functions.ParseHexByte(hex + 8);
                    // Skips the '#' and its ten digits, for example past "#0001000202".
                    i += 11;
                }
                while (i < data.Length && data[i] == ' ') i++;
                int start = i;
                while (i < data.Length && i - start < 4 && IsCodeChar(data[i])) i++;
                if (i == start)
                {
                    m_ParseError = ErrSerialCodes.kErrParseNoCommand;
                    return;
                }
                Code = new KCode(Part(data, start, i - start));
                if (i < data.Length && data[i] == '.')
                {
                    // Skips the '.', and a '.' with no code character after it fails the parse.
                    start = ++i;
                    while (i < data.Length && i - start < 4 && IsCodeChar(data[i])) i++;
                    if (i == start)
                    {
                        m_ParseError = ErrSerialCodes.kErrParseNoSubCommand;
                        return;
                    }
                    SubCode = new KCode(Part(data, start, i - start));
                }
                int n = 0;
                while (i < data.Length && data[i] != ')')
                {
                    byte c = data[i];
                    if (c == ' ' || c == '\t' || c == '\r' || c == '\n')
                    {
                        i++;
                    }
                    else if (c == '"')
                    {
                        List<byte> text = new List<byte>();
                        // Text ends at a closing quote, ')', CR, LF or the end of data. A
                        // backslash makes the next byte literal, so \" adds a quote.
                        for (i++; i < data.Length && data[i] != '"' && data[i] != ')' && data[i] != '\r' && data[i] != '\n'; i++)
                        {
                            if (data[i] == '\\' && i + 1 < data.Length) i++;
                            text.Add(data[i]);
                        }
                        // SetParam copies the text up to this terminator, so the pinned array is
                        // needed only for the call.
                        text.Add(0);
                        fixed (byte* p = text.ToArray())
                        {
                            Native.Functions.SetParam(m_Message, (ushort)n++, (sbyte*)p);
                        }
                        if (i >= data.Length || data[i] != '"')
                        {
                            break;  // a CR, LF or ')' inside the text ended the frame
                        }
                        i++;
                    }
                    else if (IsDigit(c) || ((c == '-' || c == '+') && i + 1 < data.Length && IsDigit(data[i + 1])))
                    {
                        // A sign counts only when a digit follows it; otherwise '-' or '+' goes to
                        // the delimiter branch.
                        start = i++;
                        while (i < data.Length && IsDigit(data[i])) i++;
                        // long.Parse throws OverflowException for a run of digits beyond the range
                        // of long.
                        long value = long.Parse(Encoding.ASCII.GetString(data, start, i - start), CultureInfo.InvariantCulture);
                        // Values outside -32768 to 32767 go to the long-taking SetParm. A letter
                        // after such a value is left for the next pass as a constant, so "40000K"
                        // gives 40000 and then 'K'.
                        if (value < short.MinValue || value > short.MaxValue)
                        {
                            SetParm((ushort)n++, value);
                        }
                        else if (i < data.Length && IsLetter(data[i]))
                        {
                            // A value in range with a letter straight after it takes that letter
                            // along in one parameter, as in "12K".
                            SetParm(n++, (short)value, (sbyte)data[i++]);
                        }
                        else
                        {
                            SetParm(n++, (short)value);
                        }
                    }
                    else if (c == '$' && HexDigits(data, i + 1) >= 2)
                    {
                        sbyte* hex = (sbyte*)frame + i + 1;
                        // Four or more hex digits give a word from the first four ("$1A2B" is
                        // 0x1A2B) passed to SetParm4, while two or three give a byte from the
                        // first two passed to SetParm2. Any digits left over are read by the next
                        // pass.
                        if (HexDigits(data, i + 1) >= 4)
                        {
                            SetParm4(n++, ParseHexWord(hex));
                            i += 5;
                        }
                        else
                        {
                            SetParm2(n++, (byte)Native.Functions.ParseHexByte(hex));
                            i += 3;
                        }
                    }
                    else if (c == '*')
                    {
                        // Both checksum digits must come before ')' and before the end of data;
                        // otherwise the parse stops with kErrParseNoCheckSum.
                        if (i + 2 >= data.Length || data[i + 1] == ')' || data[i + 2] == ')')
                        {
                            m_ParseError = ErrSerialCodes.kErrParseNoCheckSum;
                            break;
                        }
                        HasChecksum = true;
                        // Sums the bytes from the '(' at index up to, but not including, the '*',
                        // the same span FormatMessage sums. A mismatch is recorded and the loop
                        // goes on.
                        if ((byte)Native.Functions.ParseHexByte((sbyte*)frame + i + 1) != Native.Functions.ComputeChecksum(m_Message, (sbyte*)frame + index, i - index))
                        {
                            m_ParseError = ErrSerialCodes.kErrBadCheckSum;
                        }
                        i += 3;
                    }
                    else if (IsLetter(c))
                    {
                        // Each letter becomes its own Constant parameter, stored in upper case by
                        // SetParam, so "ab" gives 'A' and then 'B'.
                        Native.Functions.SetParam(m_Message, (ushort)n++, (sbyte)c);
                        i++;
                    }
                    else
                    {
                        // Any other byte, such as ',' or '/', becomes a delimiter parameter.
                        SetDelimiter(n++, (char)c);
                        i++;
                    }
                }
            }
        }

        public unsafe void SetParm(int i, string value)
        {
            // The string is copied into a NUL-terminated ANSI buffer. SetParam makes its own copy,
            // so that buffer is freed right away.
            IntPtr text = Marshal.StringToHGlobalAnsi(value);
            Native.Functions.SetParam(m_Message, (ushort)i, (sbyte*)text.ToPointer());
            Marshal.FreeHGlobal(text);
        }

        /// <summary>
        /// Frees the parameters' texts and the native block.
        /// </summary>
        protected virtual unsafe void Dispose(bool disposing)
        {
            if (m_Message != null)
            {
                // The texts are reached through the block, so they are freed before it. Setting
                // m_Message to null makes a second call do nothing.
                Native.Functions.ResetParams(m_Message);
                Native.Functions.delete(m_Message);
                m_Message = null;
            }
        }

        private static bool IsDigit(byte c)
        {
            return c >= '0' && c <= '9';
        }

        private static bool IsLetter(byte c)
        {
            // OR-ing 0x20 folds upper case onto lower case, so 'K' (0x4B) becomes 'k' (0x6B).
            return (c | 0x20) >= 'a' && (c | 0x20) <= 'z';
        }

        private static bool IsCodeChar(byte c)
        {
            return IsLetter(c) || IsDigit(c) || c == '_';
        }

        private static unsafe ushort ParseHexWord(sbyte* hex)
        {
            // The high byte comes first, so "1A2B" gives 0x1A << 8 | 0x2B = 0x1A2B.
            return (ushort)((byte)Native.Functions.ParseHexByte(hex) << 8 | (byte)Native.Functions.ParseHexByte(hex + 2));
        }

        private static int HexDigits(byte[] data, int at)
        {
            int n = 0;
            while (at + n < data.Length && (IsDigit(data[at + n]) || ((data[at + n] | 0x20) >= 'a' && (data[at + n] | 0x20) <= 'f'))) n++;
            return n;
        }

        private static byte[] Part(byte[] data, int start, int count)
        {
            byte[] part = new byte[count];
            Array.Copy(data, start, part, 0, count);
            return part;
        }
    }
}
