/*
 * Converts between single byte flags and bools, and between a ushort bit field and a bool array in
 * which item i maps to bit i. For example, Bools2Ushort({true,false,true}) gives 5, and
 * Ushort2Bools(5, 3) gives back {true,false,true}.
 */
namespace CommLib.comm
{
    /// <summary>
    /// Conversions between device flags and bools; bit i is item i, lowest bit first.
    /// </summary>
    public static class DTypes
    {
        public static byte Bool2Byte(bool b)
        {
            return (byte)(b ? 1 : 0);
        }

        /// <summary>
        /// Any nonzero byte reads as true, so both 2 and 255 give true.
        /// </summary>
        public static bool Byte2Bool(byte b)
        {
            return b != 0;
        }

        public static bool[] Ushort2Bools(ushort bits, int count)
        {
            var ret = new bool[count];
            for (int i = 0; i < count; i++)
            {
                ret[i] = (bits & (1 << i)) != 0;
            }
            return ret;
        }

        public static ushort Bools2Ushort(bool[] bs)
        {
            ushort bits = 0;
            for (int i = 0; i < bs.Length; i++)
            {
                if (bs[i])
                    bits = (ushort)(bits | (1 << i));
            }
            return bits;
        }
    }
}
