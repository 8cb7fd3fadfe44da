using System;
using System.Runtime.InteropServices;

namespace LorbeLio.Native
{
    /// <summary>
    /// The native message block: source address (u16) at 4, destination at 6, flags at 8, Code at
    /// 12, SubCode at 16, parameter count (u16) at 20, then 64 parameter records of 12 bytes from 24
    /// (792 bytes). The 64 text pointers follow at 792, each a full pointer wide, so they keep the
    /// whole address on 64-bit.
    /// </summary>
    internal struct ZenrolioSerialMsg
    {
    }

    internal static partial class Functions
    {
        private const int TextTable = 792;

        internal unsafe static uint Size
        {
            get { return (uint)(TextTable + 64 * sizeof(void*)); }
        }

        internal unsafe static void** TextSlot(ZenrolioSerialMsg* msg, ushort index)
        {
            return (void**)((nint)msg + TextTable) + index;
        }

        internal unsafe static void* @new(uint size)
        {
            return Marshal.AllocHGlobal((int)size).ToPointer();
        }

        internal unsafe static void delete(void* p)
        {
            Marshal.FreeHGlobal(new IntPtr(p));
        }

        internal unsafe static void* AllocateMemory(uint size)
        {
            return @new(size);
        }

        internal unsafe static void FreeMemory(void* p)
        {
            delete(p);
        }

        internal static int toupper(int c)
        {
            return (c >= 'a' && c <= 'z') ? c - 32 : c;
        }

        /// <summary>
        /// Clears the whole block: no addresses, flags, codes or parameters.
        /// </summary>
        internal unsafe static ZenrolioSerialMsg* Construct(ZenrolioSerialMsg* msg)
        {
            for (uint i = 0; i < Size; i++)
            {
                *((byte*)msg + i) = 0;
            }
            return msg;
        }

        /// <summary>
        /// Copies the parameters (count, records and a fresh copy of each text) from src into
        /// dest. The header is left to the caller.
        /// </summary>
        internal unsafe static void clone(ZenrolioSerialMsg* dest, ZenrolioSerialMsg* src)
        {
            ushort count = GetParamCount(src);
            Buffer.MemoryCopy((byte*)src + 20, (byte*)dest + 20, TextTable - 20, TextTable - 20);
            for (ushort i = 0; i < count; i++)
            {
                sbyte* text = *(sbyte**)TextSlot(src, i);
                if (text != null)
                {
                    int length = (ushort)GetParamValue(src, i) + 1;
                    void* copy = AllocateMemory((uint)length);
                    Buffer.MemoryCopy(text, copy, length, length);
                    *TextSlot(dest, i) = copy;
                }
            }
        }
    }
}
