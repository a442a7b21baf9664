/*
 * Reads unsigned integers of 1, 2, 4 or 8 bytes from a byte array in little-endian order, least
 * significant byte first. Each reader returns 0 instead of throwing when the array is null or too
 * few bytes remain at pos, so a zero result can also mean out of range.
 */
namespace CommLib.bytes
{
    public static class ByteHelper
    {
        //Array#获取u8
        public static ushort ArrayGetU8(byte[] array, int pos)
        {
            ushort res = 0;
            if (array == null)
            {
                return 0;
            }

            if (pos >= array.Length)
            {
                return res;
            }

            res |= (array[pos]);

            return res;
        }

        //Array#获取u16 
        public static ushort ArrayGetU16(byte[] array, int pos)
        {
            ushort res = 0;
            if (array == null)
            {
                return 0;
            }

            // Needs two bytes from pos; with only one byte left this returns 0 rather than half a
            // value.
            if (pos + 1 >= array.Length)
            {
                return res;
            }

            res |= (array[pos]);

            // E.g. bytes 0x34, 0x12 give 0x1234.
            res |= (ushort)(array[pos + 1] << 8);

            return res;
        }

        //Array#获取u32 
        public static uint ArrayGetU32(byte[] array, int pos)
        {
            uint res = 0;
            if (array == null)
            {
                return 0;
            }

            if (pos + 3 >= array.Length)
            {
                return res;
            }

            res |= (array[pos]);

            // Each byte is cast to uint before shifting so it lands in its own eight bits; e.g.
            // bytes 01 00 00 00 give 1.
            res |= ((uint)array[pos + 1] << 8);

            res |= ((uint)array[pos + 2] << 16);

            res |= ((uint)array[pos + 3] << 24);

            return res;
        }

        //Array#获取u64
        public static ulong ArrayGetU64(byte[] array, int pos)
        {
            ulong res = 0;
            if (array == null)
            {
                return 0;
            }

            if (pos + 7 >= array.Length)
            {
                return res;
            }

            // The cast to ulong before each shift is required: C# masks an int shift count to five
            // bits, so an int shifted by 32 would not move and byte 4 would land in bits 0 to 7.
            res |= (ulong)(array[pos]);
            res |= ((ulong)array[pos + 1] << 8);
            res |= ((ulong)array[pos + 2] << 16);
            res |= ((ulong)array[pos + 3] << 24);
            res |= ((ulong)array[pos + 4] << 32);
            res |= ((ulong)array[pos + 5] << 40);
            res |= ((ulong)array[pos + 6] << 48);
            res |= ((ulong)array[pos + 7] << 56);

            return res;
        }
    }
}
