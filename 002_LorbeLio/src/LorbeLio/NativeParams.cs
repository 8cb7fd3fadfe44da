/*
 * Reads and writes the parameter records of a native message block at fixed byte offsets, and owns
 * the text copies that records point to through TextSlot. Every setter ignores an index of 64 or
 * more and frees any text already in the slot. Each setter raises the count at offset 20 to index
 * + 1 when the index is past it, so writing index 5 into an empty block makes the count 6.
 * ResetParams frees the texts and empties the block, and the hex and checksum helpers serve the
 * ASCII frame.
 */
using System;

namespace LorbeLio.Native
{
internal static partial class Functions
{
	/// <summary>
	/// Each message keeps its parameter count as a ushort at byte offset 20. Parameters sit in
	/// 12-byte records from offset 24: flags at +4, modifier at +8, value at +10 (the text pointer
	/// lives in TextSlot). For index 3 the record starts at 24 + 36 = 60, so the flags are at 64,
	/// the modifier at 68 and the value at 70.
	/// </summary>
	internal unsafe static ushort GetParamCount(ZenrolioSerialMsg* msg)
	{
		return *(ushort*)((nint)msg + 20);
	}

	/// <summary>
	/// The signed 16-bit value field at record offset +10. For a text parameter it holds the text's
	/// length.
	/// </summary>
	internal unsafe static short GetParamValue(ZenrolioSerialMsg* msg, ushort index)
	{
		return *(short*)((nint)msg + index * 12 + 34);
	}

	internal unsafe static byte GetParamChar(ZenrolioSerialMsg* msg, ushort index)
	{
		return (byte)(*(sbyte*)((nint)msg + index * 12 + 32));
	}

	internal unsafe static ParmFlags GetParamFlags(ZenrolioSerialMsg* msg, ushort index)
	{
		return (ParmFlags)(*(int*)((nint)msg + index * 12 + 28));
	}

	internal unsafe static void SetParam(ZenrolioSerialMsg* msg, ushort index, short value, sbyte mod)
	{
		// 69 is ParmFlags.Int, and the modifier is stored in upper case.
		SetParam(msg, index, value, (ParmFlags)69, mod);
	}

	internal unsafe static void SetParam(ZenrolioSerialMsg* msg, ushort index, sbyte mod)
	{
		// A lone letter is stored as ParmFlags.Constant (64) with value 0, and the letter itself
		// is kept as the modifier.
		SetParam(msg, index, 0, (ParmFlags)64, mod);
	}

	internal unsafe static void SetParam(ZenrolioSerialMsg* msg, ushort index, short value, ParmFlags flags, sbyte mod)
	{
		if (index < 64)
		{
			// Any text held in this record's text pointer is freed before the slot is reused for a
			// number.
			void** textSlot = TextSlot(msg, index);
			if (*(void**)textSlot != null)
			{
				void* pTextData = *(void**)textSlot;
				FreeMemory(pTextData);
				*textSlot = null;
			}
			ZenrolioSerialMsg* param = (ZenrolioSerialMsg*)((nint)msg + index * 12);
			*(short*)((nint)param + 34) = value;
			*(ParmFlags*)((nint)param + 28) = flags;
			*(sbyte*)((nint)param + 32) = (sbyte)toupper(mod);
			ushort count = *(ushort*)((nint)msg + 20);
			if (count <= index)
			{
				*(short*)((nint)msg + 20) = (short)(index + 1);
			}
		}
	}

	internal unsafe static void SetParam(ZenrolioSerialMsg* msg, ushort index, sbyte* pTextData)
	{
		if (index < 64)
		{
			void** textSlot = TextSlot(msg, index);
			if (*(void**)textSlot != null)
			{
				void* oldText = *(void**)textSlot;
				FreeMemory(oldText);
				*textSlot = null;
			}
			ZenrolioSerialMsg* param;
			if (pTextData == null)
			{
				*textSlot = null;
				param = (ZenrolioSerialMsg*)((nint)msg + index * 12);
				*(short*)((nint)param + 34) = 0;
			}
			else
			{
				sbyte* start = pTextData;
				sbyte* end = start;
				// Finds the terminating zero, and length counts the bytes before it, so "AB" gives
				// 2 and an empty string gives 0.
				if (*pTextData != 0)
				{
					do
					{
						end++;
					}
					while (*end != 0);
				}
				int length = (int)(end - start);
				// One extra byte holds the terminator, which the copy loop writes last.
				void* copy = AllocateMemory((uint)(length + 1));
				*textSlot = copy;
				sbyte* source = pTextData;
				void* target = copy;
				sbyte current;
				do
				{
					current = *source;
					*(sbyte*)target = current;
					source++;
					target = (void*)((nint)target + 1);
				}
				while (current != 0);
				// Flags and modifier of 0 mark the record as text, and its value field holds the
				// length.
				param = (ZenrolioSerialMsg*)((nint)msg + index * 12);
				*(short*)((nint)param + 34) = (short)length;
			}
			*(int*)((nint)param + 28) = 0;
			*(sbyte*)((nint)param + 32) = 0;
			ushort count = *(ushort*)((nint)msg + 20);
			if (count <= index)
			{
				*(short*)((nint)msg + 20) = (short)(index + 1);
			}
		}
	}

	/// <summary>
	/// Splits value: the low 16 bits go into the value field and bits 16 to 23 into the modifier
	/// byte, and higher bits are dropped. 100000 (0x186A0) stores 0x86A0 and 1.
	/// </summary>
	internal unsafe static void SetParam(ZenrolioSerialMsg* msg, ushort index, int value, ParmFlags flags)
	{
		if (index < 64)
		{
			void** textSlot = TextSlot(msg, index);
			if (*(void**)textSlot != null)
			{
				void* pTextData = *(void**)textSlot;
				FreeMemory(pTextData);
				*textSlot = null;
			}
			ZenrolioSerialMsg* param = (ZenrolioSerialMsg*)((nint)msg + index * 12);
			*(ParmFlags*)((nint)param + 28) = flags;
			*(short*)((nint)param + 34) = (short)value;
			*(sbyte*)((nint)param + 32) = (sbyte)(value >> 16);
			ushort count = *(ushort*)((nint)msg + 20);
			if (count <= index)
			{
				*(short*)((nint)msg + 20) = (short)(index + 1);
			}
		}
	}

	internal unsafe static void MarkParamFlag(ZenrolioSerialMsg* msg, ushort index)
	{
		if (index < 64)
		{
			// Sets bit 32, the delimiter bit described on ParmFlags.
			int* flags = (int*)((nint)msg + index * 12 + 28);
			*flags |= 32;
		}
	}

	internal unsafe static void SetParamModifier(ZenrolioSerialMsg* msg, ushort index, byte mod)
	{
		if (index < 64)
		{
			*(sbyte*)((nint)msg + index * 12 + 32) = (sbyte)toupper(mod);
		}
	}

	/// <summary>
	/// Long (71) and FourBytes (72) rebuild the value that the int setter split, as in 0x86A0 + (1
	/// &lt;&lt; 16) = 100000. Long treats the high byte as signed and FourBytes as unsigned. Any
	/// other kind returns the signed 16-bit value.
	/// </summary>
	internal unsafe static int GetParamInt(ZenrolioSerialMsg* msg, ushort index)
	{
		ZenrolioSerialMsg* param = (ZenrolioSerialMsg*)((nint)msg + index * 12);
		int flags = *(int*)((nint)param + 28);
		if (flags == 71)
		{
			return *(ushort*)((nint)param + 34) + ((*(sbyte*)((nint)param + 32)) << 16);
		}
		if (flags == 72)
		{
			return (int)(((byte)(*(sbyte*)((nint)param + 32))) << 16) + *(ushort*)((nint)param + 34);
		}
		return *(short*)((nint)param + 34);
	}

	internal unsafe static void ResetParams(ZenrolioSerialMsg* msg)
	{
		ushort index = 0;
		if (*(ushort*)((nint)msg + 20) > 0)
		{
			do
			{
				// Only records without the Constant bit (0x40), that is text records, own a text
				// to free.
				if ((*(int*)((nint)msg + index * 12 + 28) & 0x40) == 0)
				{
					void** textSlot = TextSlot(msg, index);
					if (*(void**)textSlot != null)
					{
						void* pTextData = *(void**)textSlot;
						FreeMemory(pTextData);
						*textSlot = null;
					}
				}
				ZenrolioSerialMsg* param = (ZenrolioSerialMsg*)((nint)msg + index * 12);
				*(int*)((nint)param + 28) = 0;
				*(sbyte*)((nint)param + 32) = 0;
				*(short*)((nint)param + 34) = 0;
				index++;
			}
			while (index < *(ushort*)((nint)msg + 20));
		}
		*(short*)((nint)msg + 20) = 0;
	}

	/// <summary>
	/// Reads two hex digits, subtracting 55 from letters and 48 from digits, so "3F" gives 3 * 16 +
	/// 15 = 63. Results above 127 come back negative, which is why callers cast to byte.
	/// </summary>
	internal unsafe static sbyte ParseHexByte(sbyte* text)
	{
		sbyte high = (sbyte)toupper(*text);
		text++;
		int highBase = ((high >= 65) ? 55 : 48);
		sbyte low = (sbyte)toupper(*text);
		int lowBase = ((low >= 65) ? 55 : 48);
		return (sbyte)(((sbyte)(high - highBase)) * 16 - lowBase + low);
	}

	/// <summary>
	/// Adds each of the msglen bytes as a signed value into a 16-bit sum and keeps the low byte, so
	/// "(A" gives 40 + 65 = 105, or 0x69.
	/// </summary>
	internal unsafe static byte ComputeChecksum(ZenrolioSerialMsg* msg, sbyte* data, int msglen)
	{
		ushort sum = 0;
		int position = 0;
		if (0 < msglen)
		{
			do
			{
				sum = (ushort)(*(sbyte*)(position + data) + sum);
				position++;
			}
			while (position < msglen);
		}
		return (byte)sum;
	}
}
}
