/*
 * Drives a DspManager connected to a device and checks each setting by reading the device's full
 * table back. One manager serves every test in the class, and each test collects its replies in
 * its own AckRecorder. Setters write to the port, ReadAll asks for the load package, and WaitFor
 * picks the reply by function id and order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CommLib.bytes;
using CommLib.comm;
using PortLib.Port.Usb;
using WpfDspMan.Datas;
using WpfDspMan.Types;
using Xunit;

namespace DspMan.Tests
{
    /// <summary>
    /// One DspManager, connected to the stand-in device (stubs/Hid-Port) as MainWindow connects.
    /// </summary>
    public sealed class ConnectedManager : IDisposable
    {
        /// <summary>
        /// Created once for the whole test class and released in Dispose after the last test.
        /// </summary>
        public readonly DspManager Manager = new DspManager();

        public ConnectedManager()
        {
            var pm = Manager.GetPortManager();
            // Connect needs a listed device, so an empty list fails here before any test runs.
            Assert.NotEmpty(pm.GetDevices());
            pm.Connect();
            Assert.True(pm.IsConnected());
        }

        public void Dispose()
        {
            Manager.Release();
        }
    }

    public class DeviceLinkTests : IClassFixture<ConnectedManager>
    {
        private readonly DspManager _mgn;
        private readonly AckRecorder _rec = new AckRecorder();

        /// <summary>
        /// xUnit builds a new instance for each test, so every test registers a fresh recorder with
        /// the shared manager, and WaitFor's skip counts only that test's replies.
        /// </summary>
        public DeviceLinkTests(ConnectedManager fixture)
        {
            _mgn = fixture.Manager;
            _mgn.SetAckEvent(_rec);
        }

        private InfoTab ReadAll(int skip = 0)
        {
            // Resets DataPackage's packs before each read-all request.
            DataPackage.ResetPacks();
            _mgn.PortWrite(FunIndex.FuncGetLoadPackage(0, 0));
            // skip selects which load-package reply of this test to take, so a second ReadAll in
            // one test passes 1.
            return Assert.IsType<InfoTab>(_rec.WaitFor(FunIndex.PL_FUN_LOAD_PACKAGE, skip));
        }

        [Fact]
        public void DeviceInfoCarriesNameAndLayout()
        {
            // The reply must be a DeviceInfo, and its product id then sets the table layout
            // checked below.
            _mgn.DoGetInfo();
            var info = Assert.IsType<FunIndex.DeviceInfo>(_rec.WaitFor(FunIndex.PL_FUN_DEVICE_INFO_GET));
            Assert.Equal("DSP Stand-in", info.DeviceName);

            _mgn.SetProductId(info.ProductId);
            Assert.Equal(8, _mgn.Tab.InCh);
            Assert.Equal(8, _mgn.Tab.OutCh);
            Assert.Equal(31, _mgn.Tab.OutEq);
            Assert.True(_mgn.Tab.OutHl);
            Assert.True(_mgn.Tab.HasKaraoke);
            Assert.Equal(info.ProductId, _mgn.Tab.GetProductId());
        }

        [Fact]
        public void PresetNamesComeBackAndARenameSticks()
        {
            // All eight requests go out before any wait. Reply i is then taken with skip i and
            // must carry preset number i, and the eight names must all differ.
            for (uint i = 0; i < 8; i++)
                _mgn.DoGetPresentName(i);
            var names = new List<string>();
            for (int i = 0; i < 8; i++)
            {
                var got = Assert.IsType<FunIndex.CommPresetNameGet>(_rec.WaitFor(FunIndex.PL_FUN_PRESET_NAME_GET, i));
                Assert.Equal((uint)i, got.PresetNo);
                names.Add(StringHelper.MakeStringNoZero(got.PresetName));
            }
            Assert.Equal(8, new HashSet<string>(names).Count);

            _mgn.DoSetPresentName(6, "Vocal");
            var set = Assert.IsType<FunIndex.CommPresetNameSet>(_rec.WaitFor(FunIndex.PL_FUN_PRESET_NAME_SET));
            Assert.Equal("Vocal", StringHelper.MakeStringNoZero(set.PresetName));
            _mgn.DoGetPresentName(6);
            // This is the ninth name reply of the test, hence skip 8.
            var again = (FunIndex.CommPresetNameGet)_rec.WaitFor(FunIndex.PL_FUN_PRESET_NAME_GET, 8);
            Assert.Equal("Vocal", StringHelper.MakeStringNoZero(again.PresetName));
        }

        [Fact]
        public void ParametersSetThroughTheManagerComeBackInReadAll()
        {
            // Io is set to 0 before the setters, and the reads below check index 0 in the first
            // dimension of l2_peq and l1_gain.
            _mgn.Tab.Io = 0;
            // Channel 1, band 4 lands at l2_peq[0, 1, 4]. In SetGain, mute true comes back as Mute
            // 1.
            _mgn.SetEq(1, 4, 1250, 3.5f, 2.0f, 1, false);
            _mgn.SetGain(3, -6.5f, true, false);
            _mgn.SetDelay(2, 2.4, false);

            var tab = ReadAll();
            Assert.Equal(1250, tab.l2_peq[0, 1, 4].Fc);
            Assert.Equal(3.5f, tab.l2_peq[0, 1, 4].Gain);
            Assert.Equal(-6.5f, tab.l1_gain[0, 3].Gain);
            Assert.Equal(1, tab.l1_gain[0, 3].Mute);
            // The delay is compared with the manager's own stored Time, not with 2.4, and it must
            // be nonzero.
            Assert.Equal(_mgn.Tab.l6_delay[2].Time, tab.l6_delay[2].Time);
            Assert.NotEqual(0, tab.l6_delay[2].Time);
        }

        [Fact]
        public void TopBarAndSetupDialogSettingsReachTheDevice()
        {
            _mgn.Tab.Io = 0;
            _mgn.SetSource(2, -6f);
            _mgn.SetMixer(3u, -3f);
            _mgn.SetMainOutGain(-10f, true, false);
            _mgn.SetNoiseGate(-80f);
            _mgn.SetHighEnhance(9000, 2f);
            _mgn.SetHpf(1, 120, 5, false);
            _mgn.SetPeak(2, -20f, 10f, 50, 200, 3, false);
            // Output 3's role lands in lx3_out_mode[3], and HPF channel 1 lands in l3_hpf[0, 1].
            _mgn.SetOutMode(3, 0, (byte)ESite.SITE_R, (byte)ESide.SIDE_L, (byte)ESpeaker.SPEAKER_H);
            _mgn.SetKaraokeMode(1);
            _mgn.SetKaraokeInpGain(-4f, true);

            var tab = ReadAll();
            Assert.Equal((2u, -6f), (tab.lx1_inp_src.Mode, tab.lx1_inp_src.Gain));
            Assert.Equal((3u, -3f), (tab.lx2_inp_mix.Mode, tab.lx2_inp_mix.Gain));
            Assert.Equal((-10f, (byte)1), (tab.lx5_main_out_gain.Gain, tab.lx5_main_out_gain.Mute));
            Assert.Equal(-80f, tab.lx6_noise_gate.NoiseGate);
            Assert.Equal((9000, 2f), (tab.lx7_high_enhance.Fc, tab.lx7_high_enhance.Gain));
            Assert.Equal((120u, (byte)5), (tab.l3_hpf[0, 1].Fc, tab.l3_hpf[0, 1].Type));
            Assert.Equal((-20f, 200u), (tab.lx10_peak[2].Thrd, tab.lx10_peak[2].Release));
            Assert.Equal(((uint)ESite.SITE_R, (uint)ESpeaker.SPEAKER_H), (tab.lx3_out_mode[3].Site, tab.lx3_out_mode[3].Speaker));
            Assert.Equal(1, tab.lk2_mode.Mode);
            Assert.Equal((-4f, (byte)1), (tab.lk1_inp_gain.Gain, tab.lk1_inp_gain.Mute));
        }

        [Fact]
        public void PresetStoredThenLoadedBringsItsParametersBack()
        {
            _mgn.Tab.Io = 0;
            _mgn.SetGain(5, -12f, false, false);
            _mgn.DoSetSence(4);
            // skip 1 takes the second ACK reply of this test, which must carry ErrType 8.
            var code = Assert.IsType<FunIndex.CommErrRcvStr>(_rec.WaitFor(FunIndex.PL_FUN_ACK, 1));
            Assert.Equal(8u, code.ErrType);

            // The gain is changed to 2 and confirmed, so the load below has a different value to
            // replace.
            _mgn.SetGain(5, 2f, false, false);
            Assert.Equal(2f, ReadAll().l1_gain[0, 5].Gain);

            _mgn.PortWrite(FunIndex.FuncDoPresentLoad(new FunIndex.CommPresetLoadStr { PresetNo = 4 }));
            Assert.NotNull(_rec.WaitFor(FunIndex.PL_FUN_PRESET_LOAD));
            // This is the second read-all reply of the test, so skip is 1; loading preset 4
            // restored -12.
            Assert.Equal(-12f, ReadAll(1).l1_gain[0, 5].Gain);
        }

        [Fact]
        public void SaveConfigFileWritesTheManagersTable()
        {
            _mgn.Tab.Io = 0;
            _mgn.SetEq(0, 2, 630, -4f, 1.5f, 0, false);
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dspcfg");
            // Writes the manager's table to the file, which is read back into a new InfoTab
            // through a ByteFile opened with false, as for reading in these tests.
            _mgn.FileBinUpdate(path, true);

            var back = new InfoTab();
            var bf = new ByteFile(path, false);
            back.OnReadWrite(bf);
            bf.Close();
            Assert.Equal(630, back.l2_peq[0, 0, 2].Fc);
            Assert.Equal(-4f, back.l2_peq[0, 0, 2].Gain);
        }

        [Fact]
        public void FirmwareUpdateReportsProgressUpToDone()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bin");
            // A 5000-byte firmware file of zeros.
            File.WriteAllBytes(path, new byte[5000]);
            var hid = (ManagerUsbHid)_mgn.GetPortManager().GetUsbManager();
            var states = new List<(uint State, uint Now, uint Max)>();
            // Records the state, the current step and the step count of each progress report, and
            // returns 0.
            ManagerUsbHid.OnUpdateEvent ev = (s, pn, pm, fn, fm) => { states.Add((s, pn, pm)); return 0; };
            hid.OnUpdateHandler += ev;
            try
            {
                // SetAttach is static, so it is reset to 0 in finally, and the handler is removed
                // there too, leaving the shared manager as other tests expect.
                ManagerUsbHid.SetAttach(1);
                Assert.Equal(1, hid.Update_GetMode());
                hid.Update_Begin(path);
            }
            finally
            {
                hid.OnUpdateHandler -= ev;
                ManagerUsbHid.SetAttach(0);
            }

            // Three reports with state 2 count steps 1 to 3 of 3, then one report with state 4
            // closes at 3 of 3.
            Assert.Equal(new[] { (2u, 1u, 3u), (2u, 2u, 3u), (2u, 3u, 3u), (4u, 3u, 3u) }, states);
        }
    }
}
