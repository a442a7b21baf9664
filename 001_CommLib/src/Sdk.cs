/*
 * Formats arrays as hexadecimal text for logs and the console, and holds the library's debug
 * switch and version constants. DumpArray builds one line of text, DumpPrint writes a block with
 * row offsets to the console, and ArrayToText passes byte arrays on to DumpArray.
 */
using System;
using System.Text;

namespace CommLib
{
    internal static class Sdk
    {
        public const Boolean DEBUG = false;                     //系统调试信息开关
        private const string VERSION = "1.1.0";                 //Sdk小插件程序版本
        private const string COPYRIGHT = "Example Devices Co.";  //公司

        /// <summary>
        /// 数组的16进制表示
        /// 格式:{xx,yy,zz,ww,...}
        /// </summary>
        public static string DumpArray<T>(T[] array)
        {
            StringBuilder p = new StringBuilder();
            // A null array gives the marker "(空)" instead of throwing, and an empty array gives
            // "{}".
            if (array == null)
            {
                p.Append("(空)");
                return p.ToString();
            }
            p.Append("{");
            foreach (T x in array)
            {
                // The width follows the element size: two digits for 8-bit, four for 16-bit and
                // eight for 32- and 64-bit values. So new byte[] {1, 0xAB} gives "{01,AB,}", and
                // the trailing comma is kept.
                if (x is Byte || x is sbyte)
                    p.Append($"{x:X2},");
                else if (x is short || x is ushort)
                    p.Append($"{x:X4},");
                else if (x is int || x is uint || x is long || x is ulong)
                    p.Append($"{x:X8},");
                else
                    p.Append($"{x:X},");
            }
            p.Append("}");
            return p.ToString();
        }

        /// <summary>
        /// 数组的16进制排列显示
        /// 格式: xx,yy,zz,ww,...
        /// </summary>
        public static void DumpPrint<T>(T[] array)
        {
            Int32 i = 0;
            StringBuilder p = new StringBuilder();
            if (array == null)
            {
                p.Append("(空)\n");
                Console.Write(p.ToString());
                return;
            }
            p.Append("array[" + array.Length + "]=");

            p.Append("{\n");
            foreach (var x in array)
            {
                // Each row of 16 elements starts with the element's index as four hex digits, so a
                // 20-byte array prints rows "0000:" and "0010:".
                if (i % 16 == 0)
                    p.Append($"{i:X4}:");

                if (x is Byte || x is sbyte)
                    p.Append($"{x:X2},");
                else if (x is short || x is ushort)
                    p.Append($"{x:X4},");
                else if (x is int || x is uint || x is long || x is ulong)
                    p.Append($"{x:X8},");
                else
                    p.Append($"{x:X},");

                // The test uses i before the increment, so a line break follows the 16th, 32nd and
                // later elements, and a last partial row runs straight into the closing brace.
                if (i++ % 16 == 15)
                    p.Append("\n");
            }
            p.Append("}\n");
            Console.Write(p.ToString());
        }

        internal static string ArrayToText(byte[] array)
        {
            return DumpArray(array);
        }
    }
}
