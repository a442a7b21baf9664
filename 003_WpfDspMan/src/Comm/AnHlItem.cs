/*
 * Pairs a fixed EHiLowType and value with an index and order that stay writable after
 * construction.
 */
using WpfDspMan.Types;

namespace WpfDspMan.Comm
{
    public class AnHlItem
    {
        public readonly EHiLowType Type;
        public readonly int Val;
        public int Index;
        public int Order;

        public AnHlItem(EHiLowType t, int val, int index, int ord) { Type = t; Val = val; Index = index; Order = ord; }
    }
}
