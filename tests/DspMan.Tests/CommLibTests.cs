/*
 * Checks CommLib's building blocks without a device. It covers byte order and bounds in ByteStream
 * and ByteHelper, ByteObject with no payload, a Preferences value surviving a flush and reload
 * from file, and XML save and load with escaped text, case-insensitive lookup and a culture
 * change.
 */
using System.Globalization;
using System.IO;
using CommLib.bytes;
using CommLib.comm;
using CommLib.xml;
using Xunit;

namespace DspMan.Tests
{
    public class CommLibTests
    {
        [Fact]
        public void ByteStreamRoundTripsLittleEndianValues()
        {
            // Put writes low byte first. For example, 0x1234 becomes 34 12 and 0x89ABCDEF becomes
            // EF CD AB 89, which are the first six bytes checked below.
            var bs = new ByteStream();
            bs.Put((ushort)0x1234);
            bs.Put(0x89ABCDEFu);
            bs.Put(-1.25f);
            bs.Put((byte)7);
            var data = bs.GetData();

            Assert.Equal(new byte[] { 0x34, 0x12, 0xEF, 0xCD, 0xAB, 0x89 }, data[..6]);
            Assert.Equal(0x1234, ByteHelper.ArrayGetU16(data, 0));
            Assert.Equal(0x89ABCDEFu, ByteHelper.ArrayGetU32(data, 2));
            // At offset length-2 only two bytes remain, and asking for four of them gives 0.
            Assert.Equal(0u, ByteHelper.ArrayGetU32(data, data.Length - 2));

            var rd = new ByteStream(data);
            Assert.Equal((ushort)0x1234, rd.Get((ushort)0));
            Assert.Equal(0x89ABCDEFu, rd.Get(0u));
            Assert.Equal(-1.25f, rd.Get(0f));
            Assert.Equal((byte)7, rd.Get((byte)0));
            // The reader consumed all 11 bytes that were written: 2 + 4 + 4 + 1.
            Assert.Equal(0, rd.GetRemainSize());
            // The 11 bytes written come back padded to 12, a multiple of four.
            Assert.Equal(12, bs.Get4ByteData().Length);
        }

        [Fact]
        public void ListStreamReadsBackBigEndianAndItsLastBytes()
        {
            // Reads on this same stream follow the writes in order. GetMsb reads high byte first,
            // and GetMsb(0L) takes the eight bytes 1..8 as 0x0102030405060708.
            var bs = new ByteStream();
            bs.PutMsb((short)0x1234);
            bs.PutMsb((ushort)0xABCD);
            bs.PutMsb(0x12345678);
            bs.PutMsb(0x89ABCDEFu);
            bs.Put(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            bs.Put(new byte[] { 9, 8, 7 });
            Assert.Equal((short)0x1234, bs.GetMsb((short)0));
            Assert.Equal((ushort)0xABCD, bs.GetMsb((ushort)0));
            Assert.Equal(0x12345678, bs.GetMsb(0));
            Assert.Equal(0x89ABCDEFu, bs.GetMsb(0u));
            Assert.Equal(0x0102030405060708L, bs.GetMsb(0L));
            // GetArray(2) takes 9,8 and GetArrayMsb(1) takes the last byte, 7. After that nothing
            // is left, so GetUint8 gives 0 and GetLsbX gives 0f.
            Assert.Equal(new byte[] { 9, 8 }, bs.GetArray(2));
            Assert.Equal(new byte[] { 7 }, bs.GetArrayMsb(1));
            Assert.Equal((byte)0, bs.GetUint8());
            Assert.Equal(0f, bs.GetLsbX(0f));

            // This stream has a capacity of four bytes.
            var fixedBuf = new ByteStream(4);
            // This copies two bytes starting at offset 2 (5, 6). The PutMsb below copies its two
            // bytes in reverse (8, 7), which gives 5,6,8,7.
            Assert.True(fixedBuf.Put(new byte[] { 0, 0, 5, 6 }, 2, 2));
            Assert.True(fixedBuf.PutMsb(new byte[] { 0, 0, 7, 8 }, 2, 2));
            Assert.Equal(new byte[] { 5, 6, 8, 7 }, fixedBuf.GetData());
            // A two-byte stream accepts the two-character string.
            var text = new ByteStream(2);
            Assert.True(text.Put("ab"));
        }

        [Fact]
        public void ByteObjectWithoutPayloadEncodesAndPrints()
        {
            // The casts pick the constructor overload. With a null payload the encoding is a
            // single byte, and the printed forms show zero length.
            Assert.Single(new ByteObject((IByteReadWrite)null).toBytes());
            Assert.Equal("bytes[0]:{}", new ByteObject((byte[])null).ToString());
            Assert.Equal("list[0]:{}", new ByteObject((System.Collections.Generic.List<ByteObject>)null).ToString());
        }

        [Fact]
        public void SettingKeepsItsValueAcrossFlushAndReload()
        {
            // A fresh temporary file, so no earlier settings are loaded.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Preferences.Init(path);
            // With true, ReadWrite stores the value under the section and key.
            new SetupReadWrite(true, "System").ReadWrite("style", "WHITE");
            new SetupReadWrite(true, "System").ReadWrite("Language", "EN");
            Preferences.Flush();

            // After Clean, a read returns the given default ("ZH"), which proves the values are
            // gone from memory.
            Preferences.Clean();
            Assert.Equal("ZH", new SetupReadWrite(false, "System").ReadWrite("Language", "ZH"));
            // Reloading from the flushed file brings both values back, and the defaults passed
            // below are ignored.
            using (var file = File.OpenRead(path))
                Preferences.GetInstance().OnReadWrite(new ByteFile(file, false));

            Assert.Equal("WHITE", new SetupReadWrite(false, "System").ReadWrite("style", "BLACK"));
            Assert.Equal("EN", new SetupReadWrite(false, "System").ReadWrite("Language", "ZH"));
        }

        [Fact]
        public void XmlFileSavesAndLoadsItemsWithParams()
        {
            // Ampersands, angle brackets and quotes in names and values must survive the save and
            // load.
            var root = new XmlItem("XML");
            root.Comment = "settings";
            // With true, FindOrCreate adds a CH item with index="2" when none matches.
            var ch = root.FindOrCreate("CH", "index", "2", true);
            ch.AddParam("gain", "-3.5");
            ch.AddParam("label", "L&R \"<1>\"");
            ch.AddChild(new XmlItem("NAME", "Front & <Rear>"));
            var culture = CultureInfo.CurrentCulture;
            // The float array is written while the culture uses a comma as the decimal sign and
            // read back after the culture is restored, and the values still match.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            ch.AddParam(new XmlParam("q", new[] { 0.5f, 1.25f }));
            CultureInfo.CurrentCulture = culture;
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            XmlFile.Save(path, root);

            var back = XmlFile.Load(path);
            // Lookup ignores case in the item name, the parameter name and the comparison against
            // "CH"/"index".
            var got = back.FindItem("ch", "INDEX", "2");
            Assert.NotNull(got);
            Assert.Equal(-3.5f, (float)got.GetSet("gain", 0f));
            Assert.Equal("Front & <Rear>", got.FindItem("NAME").Value);
            Assert.Equal("L&R \"<1>\"", (string)got.GetSet("label", ""));
            Assert.Equal(new[] { 0.5f, 1.25f }, (float[])got.GetSet("q", new float[0]));
            // A value that matches no item gives null rather than creating one.
            Assert.Null(back.FindItem("CH", "index", "3"));
            Assert.Equal("XML", back.Name);

            // Comments before the root and inside it, with no whitespace anywhere, still load; the
            // root is A.
            File.WriteAllText(path, "<!--a--><A><!--b--><B v=\"1\"/></A>");
            var tight = XmlFile.Load(path);
            Assert.Equal("A", tight.Name);
            Assert.Equal("1", (string)tight.FindItem("B").GetSet("v", ""));
            // A file holding one bare word reads as that word, and afterwards the stream is at its
            // end.
            File.WriteAllText(path, "C");
            var xs = new XmlStream(path, false);
            Assert.Equal("C", xs.ReadWord(0).Value);
            Assert.True(xs.IsEnd());
            xs.Close();
        }
    }
}
