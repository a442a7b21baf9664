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
            var bs = new ByteStream();
            bs.Put((ushort)0x1234);
            bs.Put(0x89ABCDEFu);
            bs.Put(-1.25f);
            bs.Put((byte)7);
            var data = bs.GetData();

            Assert.Equal(new byte[] { 0x34, 0x12, 0xEF, 0xCD, 0xAB, 0x89 }, data[..6]);
            Assert.Equal(0x1234, ByteHelper.ArrayGetU16(data, 0));
            Assert.Equal(0x89ABCDEFu, ByteHelper.ArrayGetU32(data, 2));
            Assert.Equal(0u, ByteHelper.ArrayGetU32(data, data.Length - 2));

            var rd = new ByteStream(data);
            Assert.Equal((ushort)0x1234, rd.Get((ushort)0));
            Assert.Equal(0x89ABCDEFu, rd.Get(0u));
            Assert.Equal(-1.25f, rd.Get(0f));
            Assert.Equal((byte)7, rd.Get((byte)0));
            Assert.Equal(0, rd.GetRemainSize());
            Assert.Equal(12, bs.Get4ByteData().Length);
        }

        [Fact]
        public void SettingKeepsItsValueAcrossFlushAndReload()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Preferences.Init(path);
            new SetupReadWrite(true, "System").ReadWrite("style", "WHITE");
            new SetupReadWrite(true, "System").ReadWrite("Language", "EN");
            Preferences.Flush();

            Preferences.Clean();
            Assert.Equal("ZH", new SetupReadWrite(false, "System").ReadWrite("Language", "ZH"));
            using (var file = File.OpenRead(path))
                Preferences.GetInstance().OnReadWrite(new ByteFile(file, false));

            Assert.Equal("WHITE", new SetupReadWrite(false, "System").ReadWrite("style", "BLACK"));
            Assert.Equal("EN", new SetupReadWrite(false, "System").ReadWrite("Language", "ZH"));
        }

        [Fact]
        public void XmlFileSavesAndLoadsItemsWithParams()
        {
            var root = new XmlItem("XML");
            var ch = root.FindOrCreate("CH", "index", "2", true);
            ch.AddParam("gain", "-3.5");
            ch.AddChild(new XmlItem("NAME", "Front"));
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            XmlFile.Save(path, root);

            var back = XmlFile.Load(path);
            var got = back.FindItem("ch", "INDEX", "2");
            Assert.NotNull(got);
            Assert.Equal(-3.5f, (float)got.GetSet("gain", 0f));
            Assert.Equal("Front", got.FindItem("NAME").Value);
            Assert.Null(back.FindItem("CH", "index", "3"));
        }
    }
}
