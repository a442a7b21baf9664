/*
 * Holds library-wide constants and hex dump helpers for logging arrays. DumpArray builds a
 * one-line string, DumpPrint writes a listing with 16 values per row to the console, and
 * ArrayToText applies DumpArray to byte arrays.
 */
using System.Text;

namespace PortLib
{
    public static class SDK
    {
        public const bool DEBUG = false;
        private const string VERSION = "1.6.0";
        private const string COPYRIGHT = "selrilor";

        public static string RfidFileProvider = "com.garlevio.rfid.fileprovider";
        public static string TagCharset = "UTF-8";

        public static string GetVersion()
        {
            return VERSION;
        }

        public static string GetCopyright()
        {
            return COPYRIGHT;
        }

        /// <summary>
        /// Each element is written in hex with a minimum width set by its type, followed by a
        /// comma, so the last value also ends in a comma. For example, the bytes {0x1A, 0x05} give
        /// "{1A,05,}". A null array yields only a placeholder marker, with no braces.
        /// </summary>
        public static string DumpArray<T>(T[] array)
        {
            StringBuilder sb = new StringBuilder();

            if (array == null)
            {
                sb.Append(@"(空)");
                return sb.ToString();
            }

            sb.Append("{");
            foreach (T d in array)
            {
                switch (d)
                {
                    // Negative signed values print as their two's-complement bits, so (sbyte)-1
                    // gives FF; 64-bit values can run past the 8-digit minimum.
                    case byte _: case sbyte _:
                        sb.Append($"{d:X2},");
                        break;
                    case short _: case ushort _:
                        sb.Append($"{d:X4},");
                        break;
                    case int _: case uint _:
                    case long _: case ulong _:
                        sb.Append($"{d:X8},");
                        break;
                    default:
                        sb.Append($"{d:X},");
                        break;
                }
            }

            sb.Append("}");

            return sb.ToString();
        }

        /// <summary>
        /// Builds a multi-line dump with 16 values per row, each row prefixed by its start index in
        /// 4-digit hex (0000:, 0010:, ...), and writes it to the console.
        /// </summary>
        public static void DumpPrint<T>(T[] array)
        {
            // i counts elements and drives the layout: the offset prefix goes before elements 0,
            // 16, 32 and so on, and a newline after elements 15, 31 and so on. With 20 bytes the
            // second row starts with 0010:, holds 4 values, and the closing brace follows the last
            // value on that same row.
            int i = 0;
            StringBuilder sb = new StringBuilder();

            if (array == null)
            {
                sb.Append("(空)\n");
            }
            else
            {
                sb.Append(@"array["+array.Length+@"]=");
                sb.Append("{\n");
                foreach (T d in array)
                {
                    if (i % 16 == 0)
                    {
                        sb.Append($"{i:X4}:");
                    }

                    switch (d)
                    {
                        case byte _:
                        case sbyte _:
                            sb.Append($"{d:X2},");
                            break;
                        case short _:
                        case ushort _:
                            sb.Append($"{d:X4},");
                            break;
                        case int _:
                        case uint _:
                        case long _:
                        case ulong _:
                            sb.Append($"{d:X8},");
                            break;
                        default:
                            sb.Append($"{d:X},");
                            break;
                    }

                    if (i++ % 16 == 15)
                        sb.Append("\n");
                }

                sb.Append("}\n");
            }
            System.Console.Write(sb.ToString());
        }

        internal static string ArrayToText(byte[] array)
        {
            return DumpArray<byte>(array);
        }
    }
}
