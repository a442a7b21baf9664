/*
 * Keeps one static table of filter entries, each carrying a Type, Val, Index and Order, and
 * answers every query by scanning that table in declared order, so the first match wins. Slope
 * labels and numbers come out filtered by EHiLowType, while the other lookups match on Type with
 * Val or Order, or on Index alone. A miss yields a BYPASS item, BYPASS or -1 rather than stopping
 * the search with an exception.
 */
using System;
using System.Linq;
using WpfDspMan.Types;

namespace WpfDspMan.Comm
{
    public class HlType
    {
        /// <summary>
        /// Entry order matters: GetTypeValNames and GetTypeValNum list a family's entries in this
        /// order, and each scan returns the first match, so a repeated key resolves to the earlier
        /// entry.
        /// </summary>
        public static AnHlItem[] ArrayTypes =
        {
            new AnHlItem(EHiLowType.BUTTER_WORTH, 6, 0, 0),
            new AnHlItem(EHiLowType.BUTTER_WORTH, 12, 1, 1),
            new AnHlItem(EHiLowType.BUTTER_WORTH, 18, 2, 2),
            new AnHlItem(EHiLowType.BUTTER_WORTH, 24, 3, 3),
            new AnHlItem(EHiLowType.BUTTER_WORTH, 36, 4, 4),
            new AnHlItem(EHiLowType.BUTTER_WORTH, 48, 5, 5),
            new AnHlItem(EHiLowType.BESSEL, 12, 7, 0),
            new AnHlItem(EHiLowType.BESSEL, 24, 9, 1),
            new AnHlItem(EHiLowType.BESSEL, 36, 10, 2),
            new AnHlItem(EHiLowType.BESSEL, 48, 11, 3),
            new AnHlItem(EHiLowType.LINK_WITZ, 12, 12, 0),
            new AnHlItem(EHiLowType.LINK_WITZ, 24, 13, 1),
            new AnHlItem(EHiLowType.LINK_WITZ, 36, 14, 2),
            new AnHlItem(EHiLowType.LINK_WITZ, 48, 15, 3),
            new AnHlItem(EHiLowType.BYPASS, 0, -1, 0)
        };

        /// <summary>
        /// Builds one label per entry of the family, so Val 12 gives 12dB/Oct; positions line up
        /// with GetTypeValNum, so an index picked in one array reads the matching slot of the
        /// other.
        /// </summary>
        public static string[] GetTypeValNames(EHiLowType t)
        {
            return ArrayTypes.Where(item => item.Type == t)
                             .Select(item => item.Val.ToString() + "dB/Oct")
                             .ToArray<string>();
        }

        public static int[] GetTypeValNum(EHiLowType t)
        {
            return ArrayTypes.Where(item => item.Type == t)
                             .Select(item => item.Val).ToArray<int>();
        }

        /// <summary>
        /// Returns the Index of the first entry matching both type and Val, or -1 when none does.
        /// </summary>
        public static int GetToIndex(EHiLowType t, int v)
        {
            foreach (var item in ArrayTypes)
            {
                if (item.Type == t && item.Val == v)
                {
                    return item.Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// On a miss this returns a new item built with the same arguments as the table's final
        /// BYPASS entry, not that entry itself; FindTypeAndVal and FindByIndex do the same.
        /// </summary>
        public static AnHlItem FindTypeAndOrder(EHiLowType type, int order)
        {
            foreach (var item in ArrayTypes)
            {
                if (item.Type == type && item.Order == order)
                {
                    return item;
                }
            }
            return new AnHlItem(EHiLowType.BYPASS, 0, -1, 0);
        }

        public static AnHlItem FindTypeAndVal(EHiLowType type, int value)
        {
            foreach (var item in ArrayTypes)
            {
                if (item.Type == type && item.Val == value)
                {
                    return item;
                }
            }
            return new AnHlItem(EHiLowType.BYPASS, 0, -1, 0);
        }

        /// <summary>
        /// Maps an Index back to its entry's Type; an index in no entry gives BYPASS.
        /// </summary>
        public static EHiLowType IndexToType(int v)
        {
            foreach (var item in ArrayTypes)
            {
                if (item.Index == v)
                {
                    return item.Type;
                }
            }
            return EHiLowType.BYPASS;
        }

        public static AnHlItem FindByIndex(int v)
        {
            foreach (var item in ArrayTypes)
            {
                if (item.Index == v)
                {
                    return item;
                }
            }
            return new AnHlItem(EHiLowType.BYPASS, 0, -1, 0);
        }
    }
}
