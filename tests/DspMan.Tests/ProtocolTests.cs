/*
 * Tests the framing and acknowledgement path: frames are built with DataPackage, fed into a
 * DataPipe, and DspAck.CheckData parses them and hands decoded replies to an AckRecorder. Page
 * requests raised through OnAckRequestPack are kept as (function id, page, total) tuples. xUnit
 * creates a new instance for each test, and the constructor resets DataPackage's shared pack
 * state, so no test sees frames left by another. SampleTab and AssertSample are shared with
 * InfoTabTests.
 */
using System.Collections.Generic;
using CommLib.bytes;
using WpfDspMan.Datas;
using Xunit;

namespace DspMan.Tests
{
    public class ProtocolTests
    {
        private readonly AckRecorder _rec = new AckRecorder();
        private readonly DspAck _ack = new DspAck();
        private readonly List<(int Fid, int Cur, int Tot)> _requests = new List<(int, int, int)>();
        /// <summary>
        /// Passed by ref to CheckData, which takes parsed frames out of it; 32 KiB is room enough
        /// for a whole-table frame.
        /// </summary>
        private DataPipe _pipe = new DataPipe(32 * 1024);

        public ProtocolTests()
        {
            DataPackage.ResetPacks();
            _ack.SetEvent(_rec);
            _ack.OnAckRequestPack += (fid, cur, tot) => _requests.Add((fid, cur, tot));
        }

        /// <summary>
        /// Builds a complete frame; cur and tot default to 0, which marks a reply with no paging.
        /// </summary>
        private static byte[] Frame(ushort fid, byte[] data, ushort cur = 0, ushort tot = 0)
        {
            var pak = new DataPackage();
            pak.Create(fid, cur, tot, data);
            return pak.ToArray();
        }

        /// <summary>
        /// Each DspCmd setter writes into the table it was built with, so the returned table holds
        /// exactly the values that AssertSample checks.
        /// </summary>
        internal static InfoTab SampleTab()
        {
            var tab = new InfoTab();
            var cmd = new DspCmd(tab);
            cmd.CmdSetGain(0, 3, -6.5f, true, false);
            cmd.CmdSetEq(0, 1, 4, 1250, 3.5f, 2.0f, 1, 0);
            cmd.CmdSetDelay(2, 120, 0);
            cmd.CmdSetHpf(0, 1, 150, 5, 0);
            cmd.CmdSetInSel(2);
            cmd.CmdSetHlMode(1);
            cmd.CmdSetOutMode(4, 0, 1, 2, 3);
            cmd.CmdSetMainGainOut(-7f, 1, 0);
            cmd.CmdSetNoiseGate(0, -70f);
            cmd.CmdSetKaraokeEcho(42);
            return tab;
        }

        internal static void AssertSample(InfoTab tab)
        {
            Assert.Equal(-6.5f, tab.l1_gain[0, 3].Gain);
            Assert.Equal(1, tab.l1_gain[0, 3].Mute);
            Assert.Equal(1250, tab.l2_peq[0, 1, 4].Fc);
            Assert.Equal(3.5f, tab.l2_peq[0, 1, 4].Gain);
            Assert.Equal(2.0f, tab.l2_peq[0, 1, 4].Q);
            Assert.Equal(120, tab.l6_delay[2].Time);
            Assert.Equal((150u, (byte)5), (tab.l3_hpf[0, 1].Fc, tab.l3_hpf[0, 1].Type));
            // Per these checks, CmdSetInSel fills lx1_inp_src.Mode and CmdSetHlMode fills
            // lx2_inp_mix.Mode.
            Assert.Equal((2u, 1u), (tab.lx1_inp_src.Mode, tab.lx2_inp_mix.Mode));
            Assert.Equal((1u, 2u, 3u), (tab.lx3_out_mode[4].Site, tab.lx3_out_mode[4].Side, tab.lx3_out_mode[4].Speaker));
            Assert.Equal((-7f, -70f), (tab.lx5_main_out_gain.Gain, tab.lx6_noise_gate.NoiseGate));
            Assert.Equal(42, tab.lk4_echo.Echo);
        }

        [Fact]
        public void ReadAllFrameCarriesTheTableBuiltByDspCmd()
        {
            var tab = SampleTab();
            // CmdSetInfo turns the whole table into bytes, and the test sends them back as one
            // unpaged load reply.
            var frame = Frame(FunIndex.PL_FUN_LOAD_PACKAGE, new DspCmd(tab).CmdSetInfo(tab));
            _pipe.PipeIn(frame);

            Assert.True(_ack.CheckData(ref _pipe));

            AssertSample(Assert.IsType<InfoTab>(_rec.WaitFor(FunIndex.PL_FUN_LOAD_PACKAGE)));
            // A pipe size of 0 shows the whole frame was used up.
            Assert.Equal(0, _pipe.Size());
        }

        [Fact]
        public void FrameSplitAcrossReadsParsesOnceWhole()
        {
            // The first four bytes hold preset number 5, read as little-endian, and the name
            // starts at byte 4.
            var name = new byte[36];
            name[0] = 5;
            name[4] = (byte)'A';
            var frame = Frame(FunIndex.PL_FUN_PRESET_NAME_GET, name);

            // Two stray bytes come before the frame, and only 20 bytes of the frame come first;
            // CheckData must wait and report false until the rest arrives.
            _pipe.PipeIn(new byte[] { 0x55, 0xAA });
            _pipe.PipeIn(frame, 0, 20);
            Assert.False(_ack.CheckData(ref _pipe));
            _pipe.PipeIn(frame, 20, frame.Length - 20);
            Assert.True(_ack.CheckData(ref _pipe));

            var got = Assert.IsType<FunIndex.CommPresetNameGet>(_rec.WaitFor(FunIndex.PL_FUN_PRESET_NAME_GET));
            Assert.Equal(5u, got.PresetNo);
            Assert.Equal((byte)'A', got.PresetName[0]);
        }

        [Fact]
        public void FrameWithWrongChecksumIsNotDelivered()
        {
            var frame = Frame(FunIndex.PL_FUN_PRESET_INFO_GET, new byte[8] { 8, 0, 2, 0, 0xFF, 0, 0, 0 });
            // Flipping one bit of the last byte must make CheckData reject the frame, with no ack
            // recorded.
            frame[frame.Length - 1] ^= 0x01;
            _pipe.PipeIn(frame);

            Assert.False(_ack.CheckData(ref _pipe));
            Assert.Empty(_rec.Acks);
        }

        [Fact]
        public void PagedLoadReplyAsksForTheMissingPage()
        {
            // Page 0 of 3 is held back rather than delivered, and the next page, 1 of 3, is
            // requested.
            _pipe.PipeIn(Frame(FunIndex.PL_FUN_LOAD_PACKAGE, new byte[] { 1, 2, 3, 4 }, 0, 3));

            _ack.CheckData(ref _pipe);
            Assert.Empty(_rec.Acks);
            Assert.Equal(new[] { (26, 1, 3) }, _requests);

            // Each page that arrives asks for the one after it, so page 1 leads to a request for
            // page 2.
            _pipe.PipeIn(Frame(FunIndex.PL_FUN_LOAD_PACKAGE, new byte[] { 5, 6, 7, 8 }, 1, 3));
            _ack.CheckData(ref _pipe);
            Assert.Equal((26, 2, 3), _requests[1]);
        }

        [Fact]
        public void SavePageAcksDriveTheNextPageAndStopWhenEmpty()
        {
            var cmd = FunIndex.FuncDoSaveAllPage(new byte[100], 0, 3, 0);
            var sent = new DataPackage();
            // Reading from offset 0 and reading the whole array must both give total 3 and page 0.
            sent.FromArray(cmd, 0);
            Assert.Equal(FunIndex.PL_FUN_AM_SYNC, sent.FunIndex);
            Assert.Equal(3, sent.GetTot());
            var whole = new DataPackage();
            whole.FromArray(cmd);
            Assert.Equal((0, 3), (whole.GetCur(), whole.GetTot()));

            // The device echoes total and index with a non-empty payload.
            _pipe.PipeIn(Frame(FunIndex.PL_FUN_AM_SYNC, new byte[] { 1, 0, 0, 0 }, 0, 3));
            _ack.CheckData(ref _pipe);
            _pipe.PipeIn(Frame(FunIndex.PL_FUN_AM_SYNC, new byte[] { 1, 0, 0, 0 }, 1, 3));
            _ack.CheckData(ref _pipe);
            // Each echoed page raises a request that carries the echoed page index and total.
            Assert.Equal(new[] { (21, 0, 3), (21, 1, 3) }, _requests);

            // A reply with neither total nor index asks for nothing.
            _pipe.PipeIn(Frame(FunIndex.PL_FUN_AM_SYNC, new byte[] { 1, 0, 0, 0 }));
            _ack.CheckData(ref _pipe);
            // The count stays at 2, so the unpaged reply added no request.
            Assert.Equal(2, _requests.Count);
        }
    }
}
