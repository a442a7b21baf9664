/*
 * Checks that an InfoTab keeps its values through the binary and XML save formats, that the
 * shipped default mode file loads the expected layout, and that product ids set the channel
 * layout. Each table is built by ProtocolTests.SampleTab, given a few more values, written out,
 * read into a fresh InfoTab, and then checked with ProtocolTests.AssertSample plus the extra
 * values. The same OnReadWrite and OnXmlReadWrite methods handle both directions, and a flag or
 * the file's mode picks which one runs.
 */
using System;
using System.IO;
using CommLib.bytes;
using CommLib.xml;
using WpfDspMan.Datas;
using WpfDspMan.Types;
using Xunit;

namespace DspMan.Tests
{
    public class InfoTabTests
    {
        /// <summary>
        /// Returns a random name in the temp folder without creating the file, so a read-mode open
        /// of it fails.
        /// </summary>
        private static string TempFile(string ext)
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ext);
        }

        [Fact]
        public void DspcfgFileWrittenAndReadGivesTheSameTable()
        {
            var tab = ProtocolTests.SampleTab();
            // Values that SampleTab leaves untouched, so the round trip is shown to carry more
            // than the sample.
            tab.lx10_peak[1].Knee = 7;
            tab.l5_mixer[0].Pass = 0x0005;
            var path = TempFile(".dspcfg");
            // The file is first filled with 1 MiB of zeros, so the length check below shows that a
            // write-mode ByteFile replaces the old contents rather than writing over them in
            // place.
            File.WriteAllBytes(path, new byte[1 << 20]);
            var bw = new ByteFile(path, true);
            tab.OnReadWrite(bw);
            bw.Close();
            Assert.True(new FileInfo(path).Length < 1 << 20);
            // Opening a file that does not exist for reading throws IOException.
            Assert.Throws<IOException>(() => new ByteFile(TempFile(".dspcfg"), false));

            // A new table has none of the sample values, so every match below must come from the
            // file.
            var back = new InfoTab();
            var br = new ByteFile(path, false);
            back.OnReadWrite(br);
            br.Close();

            ProtocolTests.AssertSample(back);
            Assert.Equal(7u, back.lx10_peak[1].Knee);
            Assert.Equal(0x0005, back.l5_mixer[0].Pass);
        }

        [Fact]
        public void XmlExportThenImportGivesTheSameTable()
        {
            var tab = ProtocolTests.SampleTab();
            // The values include a high-bit Pass, a mute flag and a negative float, so XML text
            // has to keep the sign bit and the fraction.
            tab.l5_mixer[2].Pass = 0x8003;
            tab.l5_mixer[2].Phase = 0x0002;
            tab.lx4_main_in_gain.Mute = 1;
            tab.lx3_out_mode[4].Speaker = 3;
            tab.lk10_eq[14].Gain = -2.5f;
            var path = TempFile(".xml");
            // With null and true, OnXmlReadWrite builds and returns a new document from the table;
            // with a loaded document and false it reads into the table.
            XmlFile.Save(path, tab.OnXmlReadWrite(null, true));

            var back = new InfoTab();
            back.OnXmlReadWrite(XmlFile.Load(path), false);

            ProtocolTests.AssertSample(back);
            Assert.Equal(0x8003, back.l5_mixer[2].Pass);
            Assert.Equal(0x0002, back.l5_mixer[2].Phase);
            Assert.Equal(1, back.lx4_main_in_gain.Mute);
            Assert.Equal(3u, back.lx3_out_mode[4].Speaker);
            Assert.Equal(-2.5f, back.lk10_eq[14].Gain);
        }

        [Fact]
        public void ShippedModeFileLoadsAsTheDefaultTable()
        {
            // DspTopMode loads "Mode/<name>.xml" from the working directory, the output directory
            // the build copies Mode/ to.
            // The mode's table starts from the live one, so the enhance Q, which the file lacks,
            // survives.
            var live = new InfoTab();
            // A value the mode file leaves out, used to check that it is still there after
            // loading.
            live.lx7_high_enhance.Q = 0.707f;
            var tab = DspManager.FileLoadXml(Path.Combine(AppContext.BaseDirectory, "Mode", "Default.xml"), live);

            // The default mode sets 16 inputs and 16 outputs with 31 EQ bands on each side.
            Assert.Equal(16, tab.InCh);
            Assert.Equal(16, tab.OutCh);
            Assert.Equal(31, tab.InEq);
            Assert.Equal(31, tab.OutEq);
            Assert.True(tab.InHl);
            Assert.True(tab.OutHl);
            // LoadDefault's EQ bands and limiter, which a new table does not have.
            Assert.Equal(25, tab.l2_peq[0, 7, 1].Fc);
            Assert.Equal(-45f, tab.lx10_peak[7].Thrd);
            Assert.Equal(0.707f, tab.lx7_high_enhance.Q);
            Assert.Equal("输入通道4", tab.lx3_out_mode[3].GetMakeName(1));

            // A device message for output 3's limiter lands in its own slot.
            tab.Parser(new FunIndex.CommAmRcvStr { Index = (uint)EFuncId.LX10_PEAK + 2, AMData = new[] { BitConverter.SingleToUInt32Bits(-12f), 150u } });
            // The first AMData word is read as a float from its bits, and the second word is kept
            // as the raw release value.
            Assert.Equal((-12f, 150u), (tab.lx10_peak[2].Thrd, tab.lx10_peak[2].Release));
        }

        [Fact]
        public void ProductIdSetsLayoutAndAnOutOfRangeIdIsIgnored()
        {
            var tab = new InfoTab();
            // For this id the test expects 8 inputs and 8 outputs, 31 bands on each side, InHl on,
            // OutHl off, and karaoke.
            tab.SetProductId(0x88089F1F);
            Assert.Equal(8, tab.InCh);
            Assert.Equal(8, tab.OutCh);
            Assert.Equal(31, tab.InEq);
            Assert.Equal(31, tab.OutEq);
            Assert.True(tab.InHl);
            Assert.False(tab.OutHl);
            Assert.True(tab.HasKaraoke);

            // After the next two ids the layout set by the first id stays as it was.
            tab.SetProductId(0x04112020);
            Assert.Equal(8, tab.InCh);
            tab.SetProductId(0x04041F20);
            Assert.Equal(31, tab.OutEq);
            Assert.Equal(8, tab.OutCh);
            Assert.Equal(31, tab.InEq);
        }
    }
}
