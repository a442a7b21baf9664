/*
 * Keeps a local parameter table for a USB DSP device in step with the device. Each setter writes
 * the new value into Tab, builds a command frame with DspCmd and FunIndex, and appends it to a
 * queue through PortWrite. A background thread takes frames off that queue one at a time and sends
 * them. It resends the last frame after 300 ms of silence, up to three times. It also feeds
 * received bytes, buffered by OnReceive, to DspAck. Paged transfers such as the full save and the
 * firmware upgrade send one page at a time, and DspAck's page-request callback asks for each next
 * page. A timer checks the connection every two seconds, and Release stops the timer and the
 * thread before freeing the port and the queues.
 */
using System;
using System.Threading;
using System.Windows;
using CommLib.bytes;
using CommLib.comm;
using CommLib.xml;
using PortLib.Port;
using WpfDspMan.Types;
using Application = System.Windows.Application;
using Thread = System.Threading.Thread;

namespace WpfDspMan.Datas
{
    /// <summary>
    /// Implements IPortStream so that the port layer hands received bytes to OnReceive; the
    /// constructor registers this object with both the port manager and the current port.
    /// </summary>
    public class DspManager : IPortStream
    {
        private const bool DEBUG = false;
        private const bool DEBUG_DATA = false;
        /// <summary>
        /// Number of 1 ms sleeps per loop cycle while waiting for a reply, so an unanswered cycle
        /// lasts at least about 20 ms before the next queued frame can go out.
        /// </summary>
        private const int COMMAND_WAIT_TM = 20;
        /// <summary>
        /// Static, so the count is shared by every instance; it counts resends of the pending frame
        /// and returns to zero when any reply is parsed or when the retries run out.
        /// </summary>
        private static int _retryTimes;
        /// <summary>
        /// Milliseconds without a reply after the last send before the pending frame is sent again;
        /// each resend restarts this wait.
        /// </summary>
        private const int RETRY_DELAY = 300;
        /// <summary>
        /// Maximum number of resends, so an unanswered frame goes out at most 4 times in all: the
        /// first send plus 3 retries.
        /// </summary>
        private const int RETRY_TIME = 3;
        /// <summary>
        /// Receive buffer with room for 32 KiB; OnReceive appends to it from the port's side and
        /// the command thread drains it through CheckData.
        /// </summary>
        private DataPipe _pipeDat = new DataPipe(32 * 1024);
        /// <summary>
        /// Outgoing frame queue; PortWrite appends and the command thread removes one frame per
        /// loop cycle.
        /// </summary>
        private CmdPipe _pipeCmd = new CmdPipe();
        private readonly DspCmd _cmd;
        private readonly DspAck _ack;
        private PortManager _portMan;
        private PortBase _port;
        /// <summary>
        /// Time in milliseconds of the last OnReceive call.
        /// </summary>
        private long _timeout;
        /// <summary>
        /// Connection-poll timer created in the constructor and disposed and nulled in Release.
        /// </summary>
        private Timer _tDelay;
        private bool NotChange;

        /// <summary>
        /// The shared parameter model: setters write here before sending, file loads fill it, and
        /// the paged save serialises all of it through DspCmd.CmdSetInfo.
        /// </summary>
        public readonly InfoTab Tab = new InfoTab();
        public int SenceIndex;

        /// <summary>
        /// 32 default PEQ centre frequencies indexed by band number; the default loops read
        /// ArrayFreq[eq] for every eq below MAX_EQ_FREQ, so that constant must not exceed 32.
        /// </summary>
        private static readonly int[] ArrayFreq =
        {
            20, 25, 31, 40, 50, 63, 80, 100, 125, 160, 200, 250, 315, 400, 500, 630, 800, 1000, 1250,
            1600, 2000, 2500, 3150, 4000, 5000, 6300, 8000, 10000, 12500, 16000, 20000, 22000
        };

        /// <summary>
        /// 15 default karaoke EQ frequencies, read by index up to MAX_KARA_EQ together with
        /// ArrayKaraokeGain, so both arrays must hold at least MAX_KARA_EQ entries.
        /// </summary>
        private static readonly int[] ArrayKaraokeFreq =
        {
            20, 35, 63, 100, 160, 250, 400, 630, 1000, 1600, 2500, 4000, 6300, 10000, 16000
        };

        /// <summary>
        /// Default karaoke EQ gains, used only by LoadDefault; LoadDefaultKaraokeEq sets every band
        /// to 0 instead.
        /// </summary>
        private static readonly float[] ArrayKaraokeGain =
        {
            -3.4f, 3.7f, 2.1f, -1.7f, -1.2f, 1.5f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f,
            0.0f
        };

        /// <summary>
        /// Default output role per channel, indexed by channel (16 entries, so MAX_CHANNEL must not
        /// exceed 16). SITE_F and then SITE_R each have L/R pairs for SPEAKER_L, SPEAKER_M and
        /// SPEAKER_H, followed by two SITE_C full-range entries and two SITE_SW entries. The
        /// Speaker value chosen here also picks the default HPF and LPF corners through
        /// AmOutputModeBase.FreqScope.
        /// </summary>
        private static readonly OutMode[] ArrayOutDefault =
        {
            new OutMode(ESite.SITE_F, ESide.SIDE_L, ESpeaker.SPEAKER_L),
            new OutMode(ESite.SITE_F, ESide.SIDE_R, ESpeaker.SPEAKER_L),
            new OutMode(ESite.SITE_F, ESide.SIDE_L, ESpeaker.SPEAKER_M),
            new OutMode(ESite.SITE_F, ESide.SIDE_R, ESpeaker.SPEAKER_M),
            new OutMode(ESite.SITE_F, ESide.SIDE_L, ESpeaker.SPEAKER_H),
            new OutMode(ESite.SITE_F, ESide.SIDE_R, ESpeaker.SPEAKER_H),

            new OutMode(ESite.SITE_R, ESide.SIDE_L, ESpeaker.SPEAKER_L),
            new OutMode(ESite.SITE_R, ESide.SIDE_R, ESpeaker.SPEAKER_L),
            new OutMode(ESite.SITE_R, ESide.SIDE_L, ESpeaker.SPEAKER_M),
            new OutMode(ESite.SITE_R, ESide.SIDE_R, ESpeaker.SPEAKER_M),
            new OutMode(ESite.SITE_R, ESide.SIDE_L, ESpeaker.SPEAKER_H),
            new OutMode(ESite.SITE_R, ESide.SIDE_R, ESpeaker.SPEAKER_H),
            new OutMode(ESite.SITE_C, ESide.SIDE_S, ESpeaker.SPEAKER_ALL),
            new OutMode(ESite.SITE_C, ESide.SIDE_S, ESpeaker.SPEAKER_ALL),
            new OutMode(ESite.SITE_SW, ESide.SIDE_L, ESpeaker.SPEAKER_SW),
            new OutMode(ESite.SITE_SW, ESide.SIDE_R, ESpeaker.SPEAKER_SW)
        };

        /// <summary>
        /// Per-direction value: Tab.Io picks one of the two slots of _curChannel, so changing
        /// Tab.Io changes what CurCh returns, and Tab.Io must be 0 or 1. The link logic in the
        /// setters compares CurCh with the channel being set.
        /// </summary>
        public int CurCh
        {
            get => _curChannel[Tab.Io];
            set => _curChannel[Tab.Io] = value;
        }

        /// <summary>
        /// Per-direction like CurCh, stored in _selChannel[Tab.Io]; nothing in this class resets
        /// it.
        /// </summary>
        public int SelCh
        {
            get => _selChannel[Tab.Io];
            set => _selChannel[Tab.Io] = value;
        }

        /// <summary>
        /// Per-direction like CurCh; the defaults and every file read set both slots to -1.
        /// </summary>
        public int MskCh
        {
            get => _mskChannel[Tab.Io];
            set => _mskChannel[Tab.Io] = value;
        }

        /// <summary>
        /// Bit mask of linked channels for the current Tab.Io, bit n standing for channel n; as a
        /// uint it can describe channels 0 to 31.
        /// </summary>
        private uint LinkBits
        {
            get => _linksMask[Tab.Io];
            set => _linksMask[Tab.Io] = value;
        }

        /// <summary>
        /// Page being transferred in the current paged save or upgrade; it is set when a page is
        /// queued and again when the device asks for the next one.
        /// </summary>
        public ushort CurPage { get; set; }

        /// <summary>
        /// Total page count of the current paged transfer, ceil(buffer length / FRAME_SIZE).
        /// </summary>
        public ushort MaxPage { get; set; }

        /// <summary>
        /// The timer clears this when the connection drops, and while it is false the timer raises
        /// OnLineState on every tick even if the connection state has not changed.
        /// </summary>
        public bool IsInit { get; set; }

        public bool IsBusy { get; set; }

        public bool IsLoaded { get; set; }

        /// <summary>
        /// The four arrays below hold one slot per Tab.Io value and back CurCh, SelCh, MskCh and
        /// LinkBits.
        /// </summary>
        private readonly int[] _selChannel = new int[2];
        private readonly int[] _curChannel = new int[2];
        private readonly int[] _mskChannel = new int[2];
        private readonly UInt32[] _linksMask = new UInt32[2];

        /// <summary>
        /// Firmware image read by FileBinFirmwareUpdate; DoRunUpgrade and the upgrade page requests
        /// read it, so it must be loaded before any upgrade page is built.
        /// </summary>
        private Byte[] _firmwareData;

        //显示部分
        public readonly String[] SenceName = new String[8];
        public String CurrFilePath = "";

        /// <summary>
        /// Created at field initialisation with the static loop; the constructor starts it with
        /// this object as the loop's argument.
        /// </summary>
        private Thread _thread = new Thread(OnThreadRunLoop);
        /// <summary>
        /// Loop flag for the command thread; Release clears it, and the loop checks it at the top
        /// of each cycle and between the 1 ms polls.
        /// </summary>
        private bool _threadRunning = true;

        // 事件委托
        public event DoUpdateEvent OnUpdateHandle;
        /// <summary>
        /// Raised from DataIn_OnAckProgress with a percentage between 10 and 90, a title and a
        /// "cur/tot" text.
        /// </summary>
        public event DoProgressEvent OnProgressHandle;
        public event DoPresentEvent OnPresentHandle;

        /// <summary>
        /// Construction order matters: defaults fill Tab before DspCmd is built on it, ack
        /// callbacks are attached before any data can arrive, the port is bound, and only then do
        /// the thread and the timer start.
        /// </summary>
        public DspManager()
        {
            LoadDefault();

            _cmd = new DspCmd(Tab);
            _ack = new DspAck();
            _ack.OnAckProgress += DataIn_OnAckProgress;
            _ack.OnAckRequestPack += DataIn_OnAckRequestPack;

            // SetPortStream routes incoming bytes to OnReceive; Scan(true) then looks for a
            // device, and GetPort may return null, which SetPort tolerates.
            _portMan = new PortManager(null, EPortType.PORT_TYPE_USB);
            _portMan.SetPortStream(this);
            _portMan.Scan(true);
            SetPort(_portMan.GetPort());

            // _thread is null only after Release, so a released object starts nothing here.
            if (_thread == null)
                return;
            // Thread.Start throws on a thread that has already been started, so it is only called
            // while the thread is not alive.
            if (!_thread.IsAlive)
            {
                _thread.Name = "命令线程";
                _thread.Start(this);
            }

            // The first tick comes after 1 s and later ticks every 2 s; the callbacks run on
            // thread-pool threads.
            _tDelay = new Timer(OnTimerCall, this, 1000, 2000);
        }

        /// <summary>
        /// The finalizer falls back on Release; because Release null-checks each resource, calling
        /// it both explicitly and from here does no double work.
        /// </summary>
        ~DspManager()
        {
            Release();
        }

        /// <summary>
        /// Clears the links only for the current Tab.Io; the other direction keeps its mask.
        /// </summary>
        public void LinkClean()
        {
            LinkBits = 0x00;
        }

        /// <summary>
        /// Example: with LinkBits 0x01, LinkSet(3, true) gives 0x09 and LinkSet(0, false) then
        /// gives 0x08. C# masks an int shift count to 5 bits, so ch 32 would act like ch 0.
        /// </summary>
        public void LinkSet(int ch, bool en)
        {
            if (en)
                LinkBits |= (UInt32)(0x01 << ch);
            else
                LinkBits &= ~(UInt32)(0x01 << ch);
        }

        /// <summary>
        /// Example: with LinkBits 0x05, channels 0 and 2 report true and channel 1 reports false.
        /// </summary>
        public bool LinkGet(int ch)
        {
            return (LinkBits & (0x01 << ch)) != 0;
        }

        /// <summary>
        /// cur is the page the device has just confirmed and tot the page count. A next page is
        /// queued only while cur + 1 &lt; tot, so confirming the last page ends the chain.
        /// </summary>
        private void DataIn_OnAckRequestPack(int funId, int cur, int tot)
        {
            // The ack side asks for the next step of a paged transfer: a load package is returned,
            // the parameter save or the firmware upgrade goes on. Other ids are ignored.
            switch (funId)
            {
                // A load package is answered at once with the data FunIndex builds for (cur, tot);
                // no paging state is kept here.
                case FunIndex.PL_FUN_LOAD_PACKAGE:
                {
                    byte[] data = FunIndex.FuncGetLoadPackage(cur, tot);
                    PortWrite(data);
                    break;
                }

                // Example: with tot 5, confirming page 3 queues page 4, and confirming page 4
                // queues nothing and leaves CurPage 4 and MaxPage 5. DoRunSavePage rebuilds the
                // whole buffer and CRC from Tab for each page.
                case FunIndex.PL_FUN_AM_SYNC:
                {
                    if (cur + 1 < tot)
                        DoRunSavePage((ushort)(cur + 1));
                    // Progress records the confirmed page, set after the next page has been
                    // queued.
                    CurPage = (ushort)cur;
                    MaxPage = (ushort)tot;
                    break;
                }

                case FunIndex.PL_FUN_UPGRADE_PACKAGE:
                {
                    // This works the same way as the save chain, but walks the firmware image
                    // loaded by `FileBinFirmwareUpdate`.
                    if (cur + 1 < tot)
                        DoRunUpgrade((ushort)(cur + 1));
                    CurPage = (ushort)cur;
                    MaxPage = (ushort)tot;
                    break;
                }
            }
        }

        /// <summary>
        /// Maps device progress to a 10 to 90 percent range with integer maths. Example: tot 4, cur
        /// 0 becomes 1, giving 10 + 80 / 4 = 30; cur 3 becomes 4, giving 90. The first check
        /// returns when tot is 0 or less, which avoids a division by zero, and when cur has already
        /// reached tot.
        /// </summary>
        private void DataIn_OnAckProgress(int cur, int tot)
        {
            if (tot <= 0 || tot <= cur)
                return;
            cur += 1;
            if (cur > tot)
                cur = tot;
            // ReSharper disable twice PossibleNullReferenceException
            string msg = Application.Current.FindResource("Connecting") + "...";
            OnProgressHandle?.Invoke(10 + (cur * 80) / tot, msg, cur + "/" + tot);
        }

        /// <summary>
        /// Connection state seen on the previous timer tick, used to raise OnLineState only on a
        /// change.
        /// </summary>
        private bool _isInline;

        // 定时到
        private void OnTimerCall(object obj)
        {
            // While the port manager is busy the tick is skipped, and the state is checked again 2
            // s later.
            if (_portMan.IsBusy)
                return;

            // Nothing happens when the state is unchanged and IsInit is true; with IsInit false
            // the event is raised again on each tick.
            if (_isInline == _portMan.IsConnected() && IsInit)
                return;

            _isInline = _portMan.IsConnected();
            if (!_isInline)
            {
                // Clearing IsInit on disconnect keeps the timer reporting until something sets it
                // again after reconnection.
                IsInit = false;
            }
            else
            {
                // On reconnection the stream is registered again so that received bytes reach
                // OnReceive through the new port.
                _portMan.SetPortStream(this);
            }
            // Runs on the timer's thread-pool thread, so OnLineState handlers are not on the UI
            // thread.
            SetOnLine(_isInline);
        }

        private void SetOnLine(bool on)
        {
            OnLineState?.Invoke(on);
        }

        /// <summary>
        /// Copies up to min(8, names.Length) names; extra names are ignored and slots past
        /// names.Length keep their old text.
        /// </summary>
        public void SetPresent(string[] names)
        {
            for (int i = 0; i < SenceName.Length && i < names.Length; i++)
            {
                SenceName[i] = names[i];
            }
        }

        /// <summary>
        /// The device's product id sets the table's layout, decoded and range-checked by
        /// `InfoTab.SetProductId`.
        /// </summary>
        public void SetProductId(uint pid)
        {
            Tab.SetProductId(pid);
        }

        /// <summary>
        /// Copies inf into Tab only; nothing is sent to the device.
        /// </summary>
        public void SetInfo(InfoTab inf)
        {
            Tab.Copy(inf);
        }

        public void SetAckEvent(IAckEvent e)
        {
            _ack.SetEvent(e);
        }

        #region IPortStream 成员

        /// <summary>
        /// Called by the port with each received chunk; the bytes are only buffered here, and the
        /// command thread parses them on its next poll.
        /// </summary>
        public void OnReceive(byte[] data)
        {
            _pipeDat.PipeIn(data);
            _timeout = DateTimeHelper.CurrentNowTimeMillis();
        }

        public void OnSended(byte[] data)
        {
        }


        #endregion

        /// <summary>
        /// Tells listeners to refresh from Tab; it reads nothing from the device.
        /// </summary>
        public void UpdateAll()
        {
            OnUpdateHandle?.Invoke();
        }

        // 读取默认参数
        public void LoadDefault()
        {
            // Resets the whole table for both directions. The order below matters: output modes
            // must be set before the filter loops that read their Speaker value.
            for (int io = 0; io < InfoTab.MAX_IN_OUT; io++)
            {
                for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
                {
                    Tab.l1_gain[io, ch].Gain = 0.0f;
                    Tab.l1_gain[io, ch].Mute = 0;
                    Tab.l1_gain[io, ch].Phase = 1;
                }
            }

            // Every PEQ band gets ArrayFreq by band index, gain 0, Q 1, type 0 and Bypass 0.
            for (int io = 0; io < InfoTab.MAX_IN_OUT; io++)
            {
                for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
                {
                    for (int eq = 0; eq < InfoTab.MAX_EQ_FREQ; eq++)
                    {
                        Tab.l2_peq[io, ch, eq].Fc = (ushort)ArrayFreq[eq];
                        Tab.l2_peq[io, ch, eq].Gain = 0.0f;
                        Tab.l2_peq[io, ch, eq].Bypass = 0;
                        Tab.l2_peq[io, ch, eq].Q = 1.0f;
                        Tab.l2_peq[io, ch, eq].Type = 0;
                    }
                }
            }

            // The Fc written here and in the LPF loop below is replaced by the FreqScope loops
            // further down; only Type and Bypass survive.
            for (int io = 0; io < InfoTab.MAX_IN_OUT; io++)
            {
                for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
                {
                    Tab.l3_hpf[io, ch].Fc = 20;
                    Tab.l3_hpf[io, ch].Bypass = 0;
                    Tab.l3_hpf[io, ch].Type = 0;
                }
            }

            for (int io = 0; io < InfoTab.MAX_IN_OUT; io++)
            {
                for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
                {
                    Tab.l4_lpf[io, ch].Fc = 20000;
                    Tab.l4_lpf[io, ch].Bypass = 0;
                    Tab.l4_lpf[io, ch].Type = 0;
                }
            }

            // Output roles come from ArrayOutDefault by channel index; the next two loops read
            // Speaker to pick each channel's filter corners.
            for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
            {
                Tab.lx3_out_mode[ch].Site = (byte)ArrayOutDefault[ch].Site;
                Tab.lx3_out_mode[ch].Side = (byte)ArrayOutDefault[ch].Side;
                Tab.lx3_out_mode[ch].Speaker = (byte)ArrayOutDefault[ch].Speak;
            }

            // 输入常规滤波器
            for (int io = 0; io < InfoTab.MAX_IN_OUT; io++)
            {
                for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
                {
                    // Column 0 of FreqScope for the channel's speaker becomes the HPF corner, and
                    // column 1 becomes the LPF corner in the next loop; both directions share the
                    // output mode of the same channel number.
                    Tab.l3_hpf[io, ch].Fc = AmOutputModeBase.FreqScope[Tab.lx3_out_mode[ch].Speaker, 0];
                    Tab.l3_hpf[io, ch].Type = 0;
                    Tab.l3_hpf[io, ch].Bypass = 0;
                }
            }

            for (int io = 0; io < InfoTab.MAX_IN_OUT; io++)
            {
                for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
                {
                    Tab.l4_lpf[io, ch].Fc = AmOutputModeBase.FreqScope[Tab.lx3_out_mode[ch].Speaker, 1];
                    Tab.l4_lpf[io, ch].Type = 0;
                    Tab.l4_lpf[io, ch].Bypass = 0;
                }
            }

            // Mixer, delay, peak and the master blocks below are indexed by channel alone or are
            // single entries, so they have no per-direction copy.
            for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
            {
                Tab.l5_mixer[ch].Gain = 0.0f;
                Tab.l5_mixer[ch].Pass = 0;
                Tab.l5_mixer[ch].Phase = 1;
            }

            for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
            {
                Tab.l6_delay[ch].Time = 0;
                Tab.l6_delay[ch].Bypass = 0;
            }

            //输入输出模式
            Tab.lx1_inp_src.Mode = 0;
            // Source and mix mode both go back to 0; their gains are left unchanged.
            Tab.lx2_inp_mix.Mode = 0;

            Tab.lx4_main_in_gain.Gain = 0f;
            Tab.lx4_main_in_gain.Mute = 0;
            Tab.lx4_main_in_gain.Phase = 1;

            Tab.lx5_main_out_gain.Gain = 0f;
            Tab.lx5_main_out_gain.Mute = 0;
            Tab.lx5_main_out_gain.Phase = 1;

            // Noise gate threshold defaults to -110.
            Tab.lx6_noise_gate.NoiseGate = -110f;

            Tab.lx7_high_enhance.Fc = 8000;
            Tab.lx7_high_enhance.Gain = 0f;
            // Q written as 707f / 1000, i.e. 0.707; the mid band below uses 0.4.
            Tab.lx7_high_enhance.Q = 707f / 1000;

            Tab.lx8_mid_enhance.Fc = 500;
            Tab.lx8_mid_enhance.Gain = 0f;
            Tab.lx8_mid_enhance.Q = 400f / 1000;

            Tab.lx9_low_enhance.Fc = 100;
            Tab.lx9_low_enhance.Gain = 0f;
            Tab.lx9_low_enhance.Q = 707f / 1000;

            for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
            {
                // The same peak defaults go to every channel; the single RMS block below uses a
                // threshold of 0 instead of -45.
                Tab.lx10_peak[ch].Thrd = -45f;
                Tab.lx10_peak[ch].Ratio = 15f;
                Tab.lx10_peak[ch].Hold = 75;
                Tab.lx10_peak[ch].Knee = 15;
                Tab.lx10_peak[ch].Release = 100;
            }

            Tab.lx11_rms.Thrd = 0f;
            Tab.lx11_rms.Ratio = 15f;
            Tab.lx11_rms.Hold = 75;
            Tab.lx11_rms.Knee = 15;
            Tab.lx11_rms.Attack = 100;
            Tab.lx11_rms.Release = 100;

            //通道同步掩码
            for (int i = 0; i < 2; i++)
            {
                // Both directions get mask -1, current channel 0 and no links; SelCh is left as it
                // was.
                _mskChannel[i] = -1;
                _curChannel[i] = 0;
                _linksMask[i] = 0;
            }

            // KaraokeIoGain
            Tab.lk1_inp_gain.Gain = 0;
            // The karaoke input block also clears CmdType and EqByPass; Phase is 0 here while the
            // channel gain defaults use 1.
            Tab.lk1_inp_gain.Mute = 0;
            Tab.lk1_inp_gain.Phase = 0;
            Tab.lk1_inp_gain.CmdType = 0;
            Tab.lk1_inp_gain.EqByPass = 0;

            // KaraokeMode
            Tab.lk2_mode.Mode = 3;

            // KaraokeMainGain
            Tab.lk3_gain.Gain = 0;

            // KaraokeEcho
            Tab.lk4_echo.Echo = 0;

            // KaraokeRev
            Tab.lk5_rev.Rev = 0;

            // KaraokeTreble
            Tab.lk6_treble.Treble = 0;

            // KaraokeBass
            Tab.lk7_bass.Bass = 0;

            // KaraokeHpf
            Tab.lk8_hpf.Fc = 20;
            Tab.lk8_hpf.Type = 0;
            Tab.lk8_hpf.Bypass = 0;

            // KaraokeLpf
            Tab.lk9_lpf.Fc = 20000;
            Tab.lk9_lpf.Type = 0;
            Tab.lk9_lpf.Bypass = 0;

            // Karaoke EQ uses ArrayKaraokeFreq and the preset ArrayKaraokeGain values rather than
            // flat gains.
            for (ushort ch = 0; ch < InfoTab.MAX_KARA_EQ; ch++)
            {
                Tab.lk10_eq[ch].Fc = (ushort)ArrayKaraokeFreq[ch];
                Tab.lk10_eq[ch].Gain = ArrayKaraokeGain[ch];
                Tab.lk10_eq[ch].Bypass = 0;
                Tab.lk10_eq[ch].Q = 1.0f;
                Tab.lk10_eq[ch].Type = 0;
            }

            // The scene index returns to 0 and all 8 scene names become empty strings.
            SenceIndex = 0;
            for (int i = 0; i < SenceName.Length; i++)
                SenceName[i] = "";
        }

        // 读取默认参数 - 通道参数
        public void LoadDefaultChannels()
        {
            // 初始化通道信息
            for (int io = 0; io < InfoTab.MAX_IN_OUT; io++)
            {
                // Table-only reset of the per-channel blocks for both directions: gain, PEQ,
                // filters, output mode and delay. Mixer, master, karaoke and scene data are kept
                // and nothing is sent.
                for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
                {
                    Tab.l1_gain[io, ch].Gain = 0.0f;
                    Tab.l1_gain[io, ch].Mute = 0;
                    Tab.l1_gain[io, ch].Phase = 1;
                }
            }

            for (int io = 0; io < InfoTab.MAX_IN_OUT; io++)
            {
                for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
                {
                    for (int eq = 0; eq < InfoTab.MAX_EQ_FREQ; eq++)
                    {
                        Tab.l2_peq[io, ch, eq].Fc = (ushort)ArrayFreq[eq];
                        Tab.l2_peq[io, ch, eq].Gain = 0.0f;
                        Tab.l2_peq[io, ch, eq].Bypass = 0;
                        Tab.l2_peq[io, ch, eq].Q = 1.0f;
                        Tab.l2_peq[io, ch, eq].Type = 0;
                    }
                }
            }

            // These Bypass 1 and Type 5 values are temporary: the FreqScope loops below overwrite
            // Fc, Type and Bypass for every entry.
            for (int io = 0; io < InfoTab.MAX_IN_OUT; io++)
            {
                for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
                {
                    Tab.l3_hpf[io, ch].Fc = 20;
                    Tab.l3_hpf[io, ch].Bypass = 1;
                    Tab.l3_hpf[io, ch].Type = 5;
                }
            }

            for (int io = 0; io < InfoTab.MAX_IN_OUT; io++)
            {
                for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
                {
                    Tab.l4_lpf[io, ch].Fc = 20000;
                    Tab.l4_lpf[io, ch].Bypass = 1;
                    Tab.l4_lpf[io, ch].Type = 5;
                }
            }

            for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
            {
                Tab.lx3_out_mode[ch].Site = (byte)ArrayOutDefault[ch].Site;
                Tab.lx3_out_mode[ch].Side = (byte)ArrayOutDefault[ch].Side;
                Tab.lx3_out_mode[ch].Speaker = (byte)ArrayOutDefault[ch].Speak;
            }

            // 输入常规滤波器
            for (int io = 0; io < InfoTab.MAX_IN_OUT; io++)
            {
                for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
                {
                    Tab.l3_hpf[io, ch].Fc = AmOutputModeBase.FreqScope[Tab.lx3_out_mode[ch].Speaker, 0];
                    // Filter type 11 here differs from the type 0 that LoadDefault writes for the
                    // same step.
                    Tab.l3_hpf[io, ch].Type = 11;
                    Tab.l3_hpf[io, ch].Bypass = 0;
                }
            }

            for (int io = 0; io < InfoTab.MAX_IN_OUT; io++)
            {
                for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
                {
                    Tab.l4_lpf[io, ch].Fc = AmOutputModeBase.FreqScope[Tab.lx3_out_mode[ch].Speaker, 1];
                    Tab.l4_lpf[io, ch].Type = 11;
                    Tab.l4_lpf[io, ch].Bypass = 0;
                }
            }

            for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
            {
                Tab.l6_delay[ch].Time = 0;
                Tab.l6_delay[ch].Bypass = 0;
            }

            //通道同步掩码
            for (int i = 0; i < 2; i++)
            {
                _mskChannel[i] = -1;
                _curChannel[i] = 0;
                _linksMask[i] = 0;
            }
        }

        /// <summary>
        /// Table-only reset of the karaoke filters and EQ. The LPF type is 1 here while LoadDefault
        /// writes 0, and every EQ gain is 0 instead of the ArrayKaraokeGain presets.
        /// </summary>
        public void LoadDefaultKaraokeEq()
        {
            Tab.lk8_hpf.Fc = 20;
            Tab.lk8_hpf.Type = 0;
            Tab.lk8_hpf.Bypass = 0;

            // KaraokeLpf
            Tab.lk9_lpf.Fc = 20000;
            Tab.lk9_lpf.Type = 1;
            Tab.lk9_lpf.Bypass = 0;

            for (ushort ch = 0; ch < InfoTab.MAX_KARA_EQ; ch++)
            {
                Tab.lk10_eq[ch].Fc = (ushort)ArrayKaraokeFreq[ch];
                Tab.lk10_eq[ch].Gain = 0.0f;
                Tab.lk10_eq[ch].Bypass = 0;
                Tab.lk10_eq[ch].Q = 1.0f;
                Tab.lk10_eq[ch].Type = 0;
            }
        }

        //重置通道参数
        public void ResetChannelsGain()
        {
            // Resets only gain, mute and phase for every channel in both directions; nothing is
            // sent.
            for (int io = 0; io < InfoTab.MAX_IN_OUT; io++)
            {
                for (int ch = 0; ch < InfoTab.MAX_CHANNEL; ch++)
                {
                    Tab.l1_gain[io, ch].Gain = 0.0f;
                    Tab.l1_gain[io, ch].Mute = 0;
                    Tab.l1_gain[io, ch].Phase = 1;
                }
            }
        }

        /// <summary>
        /// 下发一个通道所有数据
        /// </summary>
        /// <param name="ch">通道</param>
        public void SetChannelEq(int ch)
        {
            // Resends one channel from Tab as 1 gain frame, then MAX_EQ_FREQ EQ frames, then HPF,
            // LPF and delay frames. If ch is CurCh and linked, each gain, EQ and filter setter
            // also copies its values to all linked channels and sends a multi-channel frame.
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;

            // 数字增益
            AmGainBase gain = Tab.l1_gain[Tab.Io, ch];
            // Gain, mute and phase are read back from the table and written again by SetGain,
            // which also sets CmdType to 0.
            SetGain(ch, gain.Gain, gain.Mute != 0, gain.Phase != 0);

            // EQ
            for (int eq = 0; eq < InfoTab.MAX_EQ_FREQ; eq++)
            {
                AmEqBase a = Tab.l2_peq[Tab.Io, ch, eq];
                SetEq(ch, eq, a.Fc, a.Gain, a.Q, a.Type, a.Bypass != 0);
            }

            // HPF
            AmHpfBase f = Tab.l3_hpf[Tab.Io, ch];
            SetHpf(ch, (ushort)f.Fc, f.Type, f.Bypass != 0);

            // LPF
            AmLpfBase l = Tab.l4_lpf[Tab.Io, ch];
            SetLpf(ch, (ushort)l.Fc, l.Type, l.Bypass != 0);

            // DLY
            AmDlyBase d = Tab.l6_delay[ch];
            SetDelay(ch, d.Time, d.Bypass != 0);
        }

        /// <summary>
        /// 重置通道参数
        /// </summary>
        /// <param name="ch"></param>
        public void ResetChannel(int ch)
        {
            // Resets the table entries of ch in the current direction, then sends only HPF and LPF
            // frames chosen by the channel's speaker role. The reset EQ and delay values stay
            // local until something sends them.
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            
            // EQ
            for (ushort eq = 0; eq < InfoTab.MAX_EQ_FREQ; eq++)
            {
                Tab.l2_peq[Tab.Io, ch, eq].Fc = (ushort)ArrayFreq[eq];
                Tab.l2_peq[Tab.Io, ch, eq].Gain = 0.0f;
                Tab.l2_peq[Tab.Io, ch, eq].Bypass = 0;
                Tab.l2_peq[Tab.Io, ch, eq].Q = 1.0f;
                Tab.l2_peq[Tab.Io, ch, eq].Type = 0;
            }

            // HPF
            Tab.l3_hpf[Tab.Io, ch].Fc = 20;
            Tab.l3_hpf[Tab.Io, ch].Bypass = 0;
            Tab.l3_hpf[Tab.Io, ch].Type = 0;

            // LPF
            Tab.l4_lpf[Tab.Io, ch].Fc = 20000;
            Tab.l4_lpf[Tab.Io, ch].Bypass = 0;
            Tab.l4_lpf[Tab.Io, ch].Type = 0;

            // DLY
            Tab.l6_delay[ch].Time = 0;
            Tab.l6_delay[ch].Bypass = 0;

            // 根据声道，自动预设频段
            ESpeaker speak = (ESpeaker)Tab.lx3_out_mode[ch].Speaker;
            // SPEAKER_L and SPEAKER_ML share the 20 to 1000 band; the high roles get 5000 to
            // 20000, mid 250 to 5000, full range 20 to 20000.
            if (speak == ESpeaker.SPEAKER_L || speak == ESpeaker.SPEAKER_ML)
            {
                SetHpf(ch, 20, 0, false);
                SetLpf(ch, 1000, 0, false);
            }
            else if (speak == ESpeaker.SPEAKER_H || speak == ESpeaker.SPEAKER_MH)
            {
                SetHpf(ch, 5000, 0, false);
                SetLpf(ch, 20000, 0, false);
            }
            else if (speak == ESpeaker.SPEAKER_M)
            {
                SetHpf(ch, 250, 0, false);
                SetLpf(ch, 5000, 0, false);
            }
            else if (speak == ESpeaker.SPEAKER_ALL)
            {
                SetHpf(ch, 20, 0, false);
                SetLpf(ch, 20000, 0, false);
            }
            else if (speak == ESpeaker.SPEAKER_SW)
            {
                SetHpf(ch, 20, 0, false);
                // 1000 / 4 is integer division, so the subwoofer LPF is set to 250.
                SetLpf(ch, 1000 / 4, 0, false);
            }
        }

        // 加载一个通道
        public void PutChannel(int ch)
        {
            // Sends EQ, filters and delay of ch but not its gain. There is no range check here, so
            // ch must be a valid channel: the table is indexed before the setters' own checks run.
            for (ushort eq = 0; eq < InfoTab.MAX_EQ_FREQ; eq++)
            {
                AmEqBase em = Tab.l2_peq[Tab.Io, ch, eq];
                SetEq(ch, eq, em.Fc, em.Gain, em.Q, em.Type, em.Bypass != 0);
            }

            AmHpfBase fm = Tab.l3_hpf[Tab.Io, ch];
            // The & 0xffff keeps the low 16 bits of Fc before the cast to ushort.
            SetHpf(ch, (ushort)(fm.Fc & 0xffff), fm.Type, fm.Bypass != 0);

            AmLpfBase lm = Tab.l4_lpf[Tab.Io, ch];
            SetLpf(ch, (ushort)(lm.Fc & 0xffff), lm.Type, lm.Bypass != 0);

            AmDlyBase dm = Tab.l6_delay[ch];
            SetDelay(ch, dm.Time, dm.Bypass != 0);
        }

        // 拷贝一个通道参数，返回改变状态
        public bool CopyChannel(int fromCh, int toCh)
        {
            // Table-only copy of gain, every EQ band, HPF and LPF from fromCh to toCh within the
            // current direction; delay is not copied. It returns true if any copied field
            // differed, e.g. a single EQ band's gain. Bad or equal indices return false with no
            // change.
            bool ret = false;
            if (fromCh < 0 || fromCh >= InfoTab.MAX_CHANNEL)
                return false;
            if (toCh < 0 || toCh >= InfoTab.MAX_CHANNEL)
                return false;
            if (fromCh == toCh)
                return false;

            // 增益
            ref AmGainBase ag = ref Tab.l1_gain[Tab.Io, fromCh];
            // The ref locals alias the table entries, so writes through gd, bd, hd and ld change
            // Tab itself.
            ref AmGainBase gd = ref Tab.l1_gain[Tab.Io, toCh];
            if (gd.Gain != ag.Gain) ret = true;
            gd.Gain = ag.Gain;
            if (gd.Mute != ag.Mute) ret = true;
            gd.Mute = ag.Mute;
            if (gd.Phase != ag.Phase) ret = true;
            gd.Phase = ag.Phase;

            for (int eq = 0; eq < InfoTab.MAX_EQ_FREQ; eq++)
            {
                // EQ参数
                ref AmEqBase bm = ref Tab.l2_peq[Tab.Io, fromCh, eq];
                ref AmEqBase bd = ref Tab.l2_peq[Tab.Io, toCh, eq];
                if (bd.Fc != bm.Fc) ret = true;
                if (bd.Gain != bm.Gain) ret = true;
                if (bd.Bypass != bm.Bypass) ret = true;
                if (bd.Q != bm.Q) ret = true;
                if (bd.Type != bm.Type) ret = true;
                bd.Fc = bm.Fc;
                bd.Gain = bm.Gain;
                bd.Bypass = bm.Bypass;
                bd.Q = bm.Q;
                bd.Type = bm.Type;
            }

            //HPF & LPF
            ref AmHpfBase hm = ref Tab.l3_hpf[Tab.Io, fromCh];
            ref AmHpfBase hd = ref Tab.l3_hpf[Tab.Io, toCh];
            if (hd.Fc != hm.Fc) ret = true;
            if (hd.Type != hm.Type) ret = true;
            if (hd.Bypass != hm.Bypass) ret = true;
            hd.Fc = hm.Fc;
            hd.Type = hm.Type;
            hd.Bypass = hm.Bypass;

            ref AmLpfBase lm = ref Tab.l4_lpf[Tab.Io, fromCh];
            ref AmLpfBase ld = ref Tab.l4_lpf[Tab.Io, toCh];
            if (ld.Fc != lm.Fc) ret = true;
            if (ld.Type != lm.Type) ret = true;
            if (ld.Bypass != lm.Bypass) ret = true;
            ld.Fc = lm.Fc;
            ld.Type = lm.Type;
            ld.Bypass = lm.Bypass;
            return ret;
        }

        // 拷贝+加载一个通道
        public void CopyAndPutChannel(int fromCh, int toCh)
        {
            // Same copy as CopyChannel, but each section is sent only if it changed: gain as one
            // frame, each differing EQ band as its own frame, then HPF and LPF. ret is reset after
            // each section so that an unchanged part sends nothing.
            bool ret = false;
            if (fromCh < 0 || fromCh >= InfoTab.MAX_CHANNEL)
                return;
            if (toCh < 0 || toCh >= InfoTab.MAX_CHANNEL)
                return;
            if (fromCh == toCh)
                return;

            // 增益
            ref AmGainBase ag = ref Tab.l1_gain[Tab.Io, fromCh];
            ref AmGainBase gd = ref Tab.l1_gain[Tab.Io, toCh];
            if (gd.Gain != ag.Gain) ret = true;
            gd.Gain = ag.Gain;
            if (gd.Mute != ag.Mute) ret = true;
            gd.Mute = ag.Mute;
            if (gd.Phase != ag.Phase) ret = true;
            gd.Phase = ag.Phase;
            // 发送
            if (ret)
                SetGain(toCh, gd.Gain, gd.Mute != 0, gd.Phase != 0);

            ret = false;

            // EQ
            for (int eq = 0; eq < InfoTab.MAX_EQ_FREQ; eq++)
            {
                // EQ参数
                ref AmEqBase bm = ref Tab.l2_peq[Tab.Io, fromCh, eq];
                ref AmEqBase bd = ref Tab.l2_peq[Tab.Io, toCh, eq];
                if (bd.Fc != bm.Fc) ret = true;
                if (bd.Gain != bm.Gain) ret = true;
                if (bd.Bypass != bm.Bypass) ret = true;
                if (bd.Q != bm.Q) ret = true;
                if (bd.Type != bm.Type) ret = true;
                bd.Fc = bm.Fc;
                bd.Gain = bm.Gain;
                bd.Bypass = bm.Bypass;
                bd.Q = bm.Q;
                bd.Type = bm.Type;
                // 发送
                if (ret)
                    SetEq(toCh, eq, bd.Fc, bd.Gain, bd.Q, bd.Type, bd.Bypass != 0);
                ret = false;
            }

            //HPF
            ref AmHpfBase hm = ref Tab.l3_hpf[Tab.Io, fromCh];
            ref AmHpfBase hd = ref Tab.l3_hpf[Tab.Io, toCh];
            if (hd.Fc != hm.Fc) ret = true;
            if (hd.Type != hm.Type) ret = true;
            if (hd.Bypass != hm.Bypass) ret = true;
            hd.Fc = hm.Fc;
            hd.Type = hm.Type;
            hd.Bypass = hm.Bypass;
            // 发送
            if (ret)
                SetHpf(toCh, (ushort)hd.Fc, hd.Type, hd.Bypass != 0);
            ret = false;

            //LPF
            ref AmLpfBase lm = ref Tab.l4_lpf[Tab.Io, fromCh];
            ref AmLpfBase ld = ref Tab.l4_lpf[Tab.Io, toCh];
            if (ld.Fc != lm.Fc) ret = true;
            if (ld.Type != lm.Type) ret = true;
            if (ld.Bypass != lm.Bypass) ret = true;
            ld.Fc = lm.Fc;
            ld.Type = lm.Type;
            ld.Bypass = lm.Bypass;
            // 发送
            if (ret)
                SetLpf(toCh, (ushort)ld.Fc, ld.Type, ld.Bypass != 0);
            ret = false;
        }

        // 读取固件
        public void FileBinFirmwareUpdate(string path)
        {
            // 读取文件
            ByteFile bf = new ByteFile(path, false);

            // 拷贝数据
            _firmwareData = bf.ReadAll();

            // 发送
            DoRunUpgrade(0);
        }

        /// <summary>
        /// With write true, Tab is serialised into the file. With write false, the file fills Tab
        /// and DoSaveAll then pushes the whole table to the device as a paged save.
        /// </summary>
        public void FileBinUpdate(string path, bool write)
        {
            ByteFile bf = new ByteFile(path, write);
            // Both channel masks return to -1 before a read so the table starts aligned with the
            // loaded data.
            if (!write)
            {
                // 对齐
                for (int i = 0; i < 2; i++)
                    _mskChannel[i] = -1;
            }
            // ByteFile is opened for reading or writing by the flag, and OnReadWrite reads or
            // writes by the same mode; the file is closed before the save starts.
            Tab.OnReadWrite(bf);
            bf.Close();
            if (!write)
            {
                // 加载
                DoSaveAll();
            }
        }

        /// <summary>
        /// XML counterpart of FileBinUpdate: a read loads the tree, applies it to Tab and pushes a
        /// full save, and a write lets OnXmlReadWrite build a tree from Tab and saves it to path.
        /// </summary>
        public void FileXmlUpdate(string path, bool write)
        {
            XmlItem xRoot = null;
            if (!write)
            {
                // 对齐
                for (int i = 0; i < 2; i++)
                    _mskChannel[i] = -1;
            }
            if (!write)
                xRoot = XmlFile.Load(path);
            // When writing, xRoot is null going in and the returned tree is the one saved.
            xRoot = Tab.OnXmlReadWrite(xRoot, write);
            if (write)
                XmlFile.Save(path, xRoot);
            else
            {
                // 加载
                DoSaveAll();
            }
        }

        /// <summary>
        /// This parses a file into a separate table, started as a copy of `from`, so what the file
        /// lacks keeps that table's value. Neither `from` nor the device is touched.
        /// </summary>
        public static InfoTab FileLoadXml(string path, InfoTab from)
        {
            InfoTab info = new InfoTab();
            info.Copy(from);
            XmlItem xRoot = XmlFile.Load(path);
            info.OnXmlReadWrite(xRoot, false);
            return info;
        }

        public PortManager GetPortManager()
        {
            return _portMan;
        }

        public DspAck GetAck()
        {
            return _ack;
        }

        public DspCmd GetCmd()
        {
            return _cmd;
        }

        private InfoTab GetInfo()
        {
            return Tab;
        }

        /// <summary>
        /// 命令线程任务
        /// </summary>
        /// <param name="obj"></param>
        private static void OnThreadRunLoop(object obj)
        {
            // Time of the last send or reply, the base for the RETRY_DELAY check.
            long waitDamTime = 0;
            // Starts as an empty array, which the resend check treats as nothing pending, just
            // like null.
            var lastSendData = new byte[] { };
            var dspMan = (DspManager)obj;
            // Each cycle sends at most one queued frame, may resend the pending frame, and then
            // polls for replies for up to COMMAND_WAIT_TM milliseconds.
            while (dspMan._threadRunning)
            {
#region 发送命令
                // _pipeCmd becomes null in Release, which skips the send stage.
                if (dspMan._pipeCmd != null)
                {
                    // 查下命令缓存
                    if (!dspMan._pipeCmd.IsEmpty() &&
                        !dspMan.GetPortManager().IsBusy)
                    {
                        // The port is looked up on every send so that a port replaced after
                        // reconnection is picked up.
                        dspMan._port = dspMan.GetPortManager().GetPort();

                        // The frame is taken off the queue before the connection check, so with no
                        // connected port it is dropped and never retried.
                        byte[] cmd = dspMan._pipeCmd.PipeOut();
                        if (dspMan._port != null &&
                            dspMan._port.IsConnected())
                        {
                            dspMan._port.SendData(cmd);
                            waitDamTime = DateTimeHelper.CurrentNowTimeMillis();
                            // A copy is kept as the pending frame. Only the most recently sent
                            // frame is tracked: a new send replaces it, even if the previous one
                            // was never answered.
                            lastSendData = (byte[])cmd.Clone();
                        }
                    }
                    // 超时，再次发送
                    if (lastSendData != null &&
                        lastSendData.Length != 0 && DateTimeHelper.CurrentNowTimeMillis() >
                        waitDamTime + RETRY_DELAY &&
                        dspMan._port != null &&
                        !dspMan.GetPortManager().IsBusy &&
                        dspMan._port.IsConnected())
                    {
                        // Example: a frame sent at 0 ms with no reply is resent after more than
                        // 300, 600 and 900 ms, then dropped at the next timeout, giving 4
                        // transmissions in all.
                        if (_retryTimes < RETRY_TIME)
                        {
                            waitDamTime = DateTimeHelper.CurrentNowTimeMillis();
                            dspMan._port.SendData(lastSendData);
                            _retryTimes += 1;
                        }
                        else
                        {
                            // Out of retries: the command is given up, not resent again.
                            _retryTimes = 0;
                            lastSendData = null;
                        }
                    }
                }
#endregion

#region 数据处理
                // A reply ends the wait early; otherwise the loop sleeps about 1 ms up to
                // COMMAND_WAIT_TM times.
                for (int i = 0; i < COMMAND_WAIT_TM; i++)
                {
                    if (!dspMan._threadRunning)
                        return;

                    // Any parsed packet counts as the answer to the pending frame, so the retry
                    // state is cleared without matching the reply to the command.
                    if (dspMan.CheckData())
                    {
                        _retryTimes = 0;
                        waitDamTime = DateTimeHelper.CurrentNowTimeMillis();
                        lastSendData = null;
                        break;
                    }

                    // Release interrupts the thread; the ThreadInterruptedException thrown from
                    // Sleep ends the loop through this return.
                    try
                    {
                        Thread.Sleep(1);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Stores the port and registers this object as its stream; a null port is stored without
        /// error.
        /// </summary>
        public void SetPort(PortBase p)
        {
            _port = p;
            _port?.SetStream(this);
        }

        /// <summary>
        /// Only queues the frame; the command thread sends it later, with the retry handling.
        /// </summary>
        public void PortWrite(byte[] array)
        {
            lock (_pipeCmd)
            {
                _pipeCmd.PipeIn(array);
            }
        }

        /// <summary>
        /// Sends immediately on the port manager's current port, bypassing the queue and retry
        /// tracking.
        /// </summary>
        private void PortRealWrite(byte[] array)
        {
            GetPortManager().GetPort().SendData(array);
        }

        /// <summary>
        /// Drops queued frames that have not been sent; a frame already sent and awaiting a reply
        /// can still be resent.
        /// </summary>
        public void CleanCmd()
        {
            lock (this)
            {
                _pipeCmd.Clear();
            }
        }

        //处理数据完整包
        private bool CheckData()
        {
            // An empty buffer short-circuits without calling DspAck; otherwise DspAck receives the
            // pipe by ref and reports whether a complete packet was handled.
            return _pipeDat.Size() > 0 && _ack.CheckData(ref _pipeDat);
        }

        /// <summary>
        /// Shuts down in dependency order: timer first so no callback starts, then the thread is
        /// stopped and joined, then the port manager and both pipes are freed. Each step
        /// null-checks and nulls its field, so a second call is harmless.
        /// </summary>
        public void Release()
        {
            // 释放定时器
            if (_tDelay != null)
            {
                _tDelay.Dispose();
                _tDelay = null;
            }

            // 释放线程
            if (_thread != null)
            {
                lock (this)
                {
                    // Clearing the flag stops the loop at its next check; Interrupt below also
                    // wakes it from Sleep.
                    _threadRunning = false;
                }

                // Joined, so the loop no longer runs when the port and pipes are released below.
                if (_thread.IsAlive)
                {
                    _thread.Interrupt();
                    _thread.Join();
                }
                _thread = null;
            }

            if (_portMan != null)
            {
                _portMan.Release();
                _portMan = null;
            }

            // 释放命令缓存
            if (_pipeCmd != null)
            {
                lock (this)
                {
                    // Nulling the pipe also makes the loop's null check skip sending if it were
                    // still running.
                    _pipeCmd.Clear();
                    _pipeCmd = null;
                }
            }

            // 释放数据缓存
            if (_pipeDat == null)
                return;
            _pipeDat.Clear();
            _pipeDat = null;
        }

        #region dsp_strct
        /// <summary>
        /// Queues one page of the firmware image and records the progress. The page count is
        /// ceil(length / FRAME_SIZE); e.g. with frame size F, a length of 2F + 1 gives 3 pages. A
        /// page index at or past the count queues nothing, which ends the chain.
        /// </summary>
        private void DoRunUpgrade(ushort cur)
        {
            // _firmwareData must have been loaded by FileBinFirmwareUpdate; buff.Length is read
            // right away.
            byte[] buff = _firmwareData;

            // 分包传输
            ushort packageSum =
                (ushort)((buff.Length + AmFramePack.FRAME_SIZE - 1) / AmFramePack.FRAME_SIZE);

            if (cur >= packageSum)
                return;

            MaxPage = packageSum;
            CurPage = cur;

            byte[] cmd = FunIndex.FuncDoUpgradeRun(buff, cur, packageSum);
            // The upgrade is not queued all at once. Only page `cur` is sent here, and the next
            // page is requested from the ack handler (PL_FUN_UPGRADE_PACKAGE) after the device
            // confirms this one.
            PortWrite(cmd);
        }

        #region 命令昵称

        /// <summary>
        /// Queues a device-info request; the answer arrives through the receive path and DspAck.
        /// </summary>
        public void DoGetInfo()
        {
            byte[] cmd = FunIndex.FuncGetDevInfo();
            PortWrite(cmd);
        }

        public void DoDeviceReset()
        {
            byte[] cmd = FunIndex.FuncDeviceReset();
            PortWrite(cmd);
        }

        public void DoSetSence(uint index)
        {
            // The index goes through ByteStream.Put as a uint and the resulting bytes become the
            // preset-save payload.
            ByteStream bs = new ByteStream();
            bs.Put(index);
            byte[] cmd = FunIndex.FuncDoPresentSave(bs.GetData());
            PortWrite(cmd);
        }

        public void DoSetPresentName(int index, string name)
        {
            // The payload is the int index followed by the name's UTF-8 bytes, passed to
            // ByteStream.Put with a size of 32.
            ByteStream bs = new ByteStream();
            bs.Put(index);
            var bf = System.Text.Encoding.UTF8.GetBytes(name);
            bs.Put(bf, 32);

            byte[] cmd = FunIndex.MakeCmdByByteStream(FunIndex.PL_FUN_PRESET_NAME_SET, bs);
            PortWrite(cmd);
        }

        public void DoGetPresentName(uint index)
        {
            // The uint index is the whole payload of the preset-name request.
            ByteStream bs = new ByteStream();
            bs.Put(index);

            byte[] cmd = FunIndex.MakeCmdByByteStream(FunIndex.PL_FUN_PRESET_NAME_GET, bs);
            PortWrite(cmd);
        }

        /// <summary>
        /// Unlike the save and upgrade chains, this queues every page at once without waiting for
        /// confirmations. Empty data gives 0 pages and sends nothing.
        /// </summary>
        public void SendByPackage(ushort fid, byte[] data)
        {
            // 分包传输
            ushort packageSum =
                (ushort)((data.Length + AmFramePack.FRAME_SIZE - 1) / AmFramePack.FRAME_SIZE);
            for (ushort i = 0; i < packageSum; i++)
            {
                byte[] cmd =
                    FunIndex.FuncDoPackage(fid, data, i, packageSum, AmFramePack.FRAME_SIZE);
                PortWrite(cmd);
            }
        }

        // 分包传输，自动处理（READ，保存）
        private void DoRunSavePage(ushort n)
        {
            // Rebuilds the whole buffer from Tab and its CRC-32 for every page, so page n and the
            // total CRC reflect the table as it is when this page is built. MaxPage and CurPage
            // are not touched here.
            byte[] buff = _cmd.CmdSetInfo(Tab);
            uint totalCrc = DataPackage.MakeArrayCrc32(buff);

            // 分包传输
            ushort packageSum =
                (ushort)((buff.Length + AmFramePack.FRAME_SIZE - 1) / AmFramePack.FRAME_SIZE);

            byte[] cmd = FunIndex.FuncDoSaveAllPage(buff, n, packageSum, totalCrc);
            PortWrite(cmd);
        }

        // 保存全部参数
        public void DoSaveAll()
        {
            // This starts a paged save at page 0. Later pages follow one at a time from the ack
            // handler (PL_FUN_AM_SYNC) through `DoRunSavePage`.
            byte[] buff = _cmd.CmdSetInfo(Tab);
            // The CRC covers the complete serialised table, not one page, and goes out with each
            // page.
            uint totalCrc = DataPackage.MakeArrayCrc32(buff);

            // 分包传输
            ushort packageSum =
                (ushort)((buff.Length + AmFramePack.FRAME_SIZE - 1) / AmFramePack.FRAME_SIZE);
            // Progress is reset to page 0 of packageSum before the first page is queued.
            MaxPage = packageSum;
            CurPage = 0;
            byte[] cmd = FunIndex.FuncDoSaveAllPage(buff, 0, packageSum, totalCrc);
            PortWrite(cmd);
        }
        #endregion

        #region info

        /// <summary>
        /// Source and mix types must both be 0 to 4; any other value returns before the table is
        /// touched or a frame is sent.
        /// </summary>
        public void SetSourceMixer(int src, float srcGain, int mix, float mixGain)
        {
            if (src < 0 || src >= 5) return;
            if (mix < 0 || mix >= 5) return;
            Tab.l0_source.MainType = (ushort)src;
            Tab.l0_source.MixType = (ushort)mix;
            Tab.l0_source.MainGain = srcGain;
            Tab.l0_source.MixGain = mixGain;

            var cmd = _cmd.CmdSetSourceMixer((ushort)src, srcGain, (ushort)mix, mixGain);
            byte[] buff = FunIndex.FuncSetAudio(cmd);
            PortWrite(buff);
        }
        
        /// <summary>
        /// src is unsigned, so only the upper bound of 5 needs a check.
        /// </summary>
        public void SetSource(uint src, float gain)
        {
            if (src >= 5) return;

            Tab.lx1_inp_src.Mode = src;
            Tab.lx1_inp_src.Gain = gain;
            
            var cmd = _cmd.CmdSetSource(src, gain);
            byte[] buff = FunIndex.FuncSetAudio(cmd);
            PortWrite(buff);
        }

        /// <summary>
        /// Sets the input mix mode (0 to 4), not a channel mixer; the channel mixer is the
        /// SetMixer(int, float, ushort, ushort) overload.
        /// </summary>
        public void SetMixer(uint mode, float gain)
        {
            if (mode >= 5) return;
            Tab.lx2_inp_mix.Mode = (ushort)mode;
            Tab.lx2_inp_mix.Gain = gain;

            var cmd = _cmd.CmdSetMixer((ushort)mode, gain);
            byte[] buff = FunIndex.FuncSetAudio(cmd);
            PortWrite(buff);
        }

        /// <summary>
        /// Queues a read of the source setting; the reply updates the table through the receive
        /// path.
        /// </summary>
        public void GetSource()
        {
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetSource());
            PortWrite(cmd);
        }

        /// <summary>
        /// Writes gain, mute and phase for ch and sends them. If any link is set and ch is both
        /// CurCh and linked, every linked channel's table entry gets the same values, and one frame
        /// wraps the command with LinkBits. Example: LinkBits 0x06, CurCh 1, ch 1 updates channels
        /// 1 and 2 with one multi frame; ch 0 would update only channel 0.
        /// </summary>
        public void SetGain(int ch, float gain, bool mute, bool phase)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            byte mu = mute == false ? (byte)0 : (byte)1;
            byte ph = phase == false ? (byte)0 : (byte)1;

            Tab.l1_gain[Tab.Io, ch].Gain = gain;
            Tab.l1_gain[Tab.Io, ch].Mute = mu;
            Tab.l1_gain[Tab.Io, ch].Phase = ph;
            // CmdType records which gain-entry command last touched the channel: 0 for gain, 1 for
            // EQ bypass, 2 for EQ reset.
            Tab.l1_gain[Tab.Io, ch].CmdType = 0;

            byte[] cmd = _cmd.CmdSetGain(Tab.Io, (ushort)(ch & 0xff), gain, mute, phase);
            byte[] cmdAll = FunIndex.FuncSetAudio(cmd);

            // 批量发送
            if (LinkBits != 0 && CurCh == ch && LinkGet(ch))
            {
                for (int i = 0; i < InfoTab.MAX_CHANNEL; i++)
                {
                    if (LinkGet(i))
                    {
                        Tab.l1_gain[Tab.Io, i].Gain = gain;
                        Tab.l1_gain[Tab.Io, i].Mute = mu;
                        Tab.l1_gain[Tab.Io, i].Phase = ph;
                        Tab.l1_gain[Tab.Io, i].CmdType = 0;
                    }
                }

                cmdAll = FunIndex.FuncMultiSetAudio(cmd, LinkBits);
            }

            PortWrite(cmdAll);
        }

        /// <summary>
        /// Same link expansion as SetGain, applied to the EQ bypass flag with CmdType 1.
        /// </summary>
        public void SetEqBypass(int ch, bool bypass)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;

            Tab.l1_gain[Tab.Io, ch].CmdType = 1;
            Tab.l1_gain[Tab.Io, ch].EqByPass = bypass == false ? (byte)0 : (byte)1;
            byte[] cmd = _cmd.CmdSetEqBypass(Tab.Io, (ushort)(ch & 0xff), bypass);
            byte[] cmdAll = FunIndex.FuncSetAudio(cmd);

            // 批量发送
            if (LinkBits != 0 && CurCh == ch && LinkGet(ch))
            {
                for (int i = 0; i < InfoTab.MAX_CHANNEL; i++)
                {
                    if (LinkGet(i))
                    {
                        Tab.l1_gain[Tab.Io, i].CmdType = 1;
                        Tab.l1_gain[Tab.Io, i].EqByPass = bypass == false ? (byte)0 : (byte)1;
                    }
                }

                cmdAll = FunIndex.FuncMultiSetAudio(cmd, LinkBits);
            }
            PortWrite(cmdAll);
        }

        /// <summary>
        /// Only CmdType 2 is recorded locally; the EQ, HPF and LPF values in Tab are not reset by
        /// this call, only the command sent to the device asks for the reset.
        /// </summary>
        public void SetEqReset(int ch)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;

            // EQ,HPF,LPF重置
            Tab.l1_gain[Tab.Io, ch].CmdType = 2;
            byte[] cmd = _cmd.CmdSetEqReset(Tab.Io, (ushort)(ch & 0xff));
            byte[] cmdAll = FunIndex.FuncSetAudio(cmd);

            // 批量发送
            if (LinkBits != 0 && CurCh == ch && LinkGet(ch))
            {
                for (int i = 0; i < InfoTab.MAX_CHANNEL; i++)
                {
                    if (LinkGet(i))
                    {
                        Tab.l1_gain[Tab.Io, i].CmdType = 2;
                    }
                }

                cmdAll = FunIndex.FuncMultiSetAudio(cmd, LinkBits);
            }

            PortWrite(cmdAll);
        }

        /// <summary>
        /// Queues a gain read for ch in the current direction.
        /// </summary>
        public void GetGain(int ch)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetGain(Tab.Io, (ushort)(ch & 0xffff)));
            PortWrite(cmd);
        }

        /// <summary>
        /// Writes one EQ band and sends it, with the same link expansion as SetGain. eq is not
        /// range-checked here: it must be below MAX_EQ_FREQ or the table access throws.
        /// </summary>
        public void SetEq(int ch, int eq, ushort fc, float gain, float q, byte type, bool bypass)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            byte bp = bypass == false ? (byte)(0) : (byte)1;
            Tab.l2_peq[Tab.Io, ch, eq].Fc = fc;
            Tab.l2_peq[Tab.Io, ch, eq].Gain = gain;
            Tab.l2_peq[Tab.Io, ch, eq].Q = q;
            Tab.l2_peq[Tab.Io, ch, eq].Type = type;
            Tab.l2_peq[Tab.Io, ch, eq].Bypass = bp;

            byte[] cmd = _cmd.CmdSetEq(Tab.Io, (ushort)(ch & 0xff), (ushort)(eq & 0xff),
                            fc, gain, q, type, bp);
            byte[] cmdAll = FunIndex.FuncSetAudio(cmd);

            // 批量发送
            if (LinkBits != 0 && CurCh == ch && LinkGet(ch))
            {
                for (int i = 0; i < InfoTab.MAX_CHANNEL; i++)
                {
                    if (LinkGet(i))
                    {
                        Tab.l2_peq[Tab.Io, i, eq].Fc = fc;
                        Tab.l2_peq[Tab.Io, i, eq].Gain = gain;
                        Tab.l2_peq[Tab.Io, i, eq].Q = q;
                        Tab.l2_peq[Tab.Io, i, eq].Type = type;
                        Tab.l2_peq[Tab.Io, i, eq].Bypass = bp;
                    }
                }

                cmdAll = FunIndex.FuncMultiSetAudio(cmd, LinkBits);
            }

            PortWrite(cmdAll);
        }

        /// <summary>
        /// Pushes the full state of ch to its linked channels, and only when ch is CurCh and itself
        /// linked. PutChannel runs with ch equal to CurCh, so its EQ and filter calls already copy
        /// those values into linked channels and send multi-channel frames. The copy pass that
        /// follows therefore finds those entries equal and mostly sends gain differences. Delay is
        /// sent for ch only and is never copied.
        /// </summary>
        public void UpdateLinks(int ch)
        {
            if (LinkBits != 0 && CurCh == ch && LinkGet(ch))
            {
                PutChannel(ch);

                for (int i = 0; i < InfoTab.MAX_CHANNEL; i++)
                {
                    if (LinkGet(i) && i != ch)
                    {
                        CopyAndPutChannel(ch, i);
                    }
                }
            }
        }

        public void GetEq(int ch, int eq)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetEq(Tab.Io, (ushort)(ch & 0xff),
                                                  (ushort)(eq & 0xff)));
            PortWrite(cmd);
        }

        /// <summary>
        /// HPF counterpart of SetEq, with the same link expansion.
        /// </summary>
        public void SetHpf(int ch, ushort fc, byte type, bool bypass)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            byte bp = bypass == false ? (byte)(0) : (byte)1;
            Tab.l3_hpf[Tab.Io, ch].Fc = fc;
            Tab.l3_hpf[Tab.Io, ch].Type = type;
            Tab.l3_hpf[Tab.Io, ch].Bypass = bp;
            byte[] cmd = _cmd.CmdSetHpf(Tab.Io, (ushort)(ch & 0xff), fc, type, bp);
            byte[] cmdAll = FunIndex.FuncSetAudio(cmd);
            
            // 批量发送
            if (LinkBits != 0 && CurCh == ch && LinkGet(ch))
            {
                for (int i = 0; i < InfoTab.MAX_CHANNEL; i++)
                {
                    if (LinkGet(i))
                    {
                        Tab.l3_hpf[Tab.Io, i].Fc = fc;
                        Tab.l3_hpf[Tab.Io, i].Type = type;
                        Tab.l3_hpf[Tab.Io, i].Bypass = bp;
                    }
                }

                cmdAll = FunIndex.FuncMultiSetAudio(cmd, LinkBits);
            }

            PortWrite(cmdAll);
        }

        /// <summary>
        /// Table-only form of SetHpf: no frame and no link expansion.
        /// </summary>
        public void SetHpfValue(int ch, ushort fc, byte type, bool bypass)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            byte bp = bypass == false ? (byte)(0) : (byte)1;
            Tab.l3_hpf[Tab.Io, ch].Fc = fc;
            Tab.l3_hpf[Tab.Io, ch].Type = type;
            Tab.l3_hpf[Tab.Io, ch].Bypass = bp;
        }

        public void GetHpf(int ch)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetHpf(Tab.Io, (ushort)(ch & 0xff)));
            PortWrite(cmd);
        }

        /// <summary>
        /// LPF counterpart of SetHpf, with the same link expansion.
        /// </summary>
        public void SetLpf(int ch, ushort fc, byte type, bool bypass)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            byte bp = bypass == false ? (byte)(0) : (byte)1;
            Tab.l4_lpf[Tab.Io, ch].Fc = fc;
            Tab.l4_lpf[Tab.Io, ch].Type = type;
            Tab.l4_lpf[Tab.Io, ch].Bypass = bp;

            byte[] cmd = _cmd.CmdSetLpf(Tab.Io, (ushort)(ch & 0xff), fc, type, bp);
            byte[] cmdAll = FunIndex.FuncSetAudio(cmd);

            // 批量发送
            if (LinkBits != 0 && CurCh == ch && LinkGet(ch))
            {
                for (int i = 0; i < InfoTab.MAX_CHANNEL; i++)
                {
                    if (LinkGet(i))
                    {
                        Tab.l4_lpf[Tab.Io, i].Fc = fc;
                        Tab.l4_lpf[Tab.Io, i].Type = type;
                        Tab.l4_lpf[Tab.Io, i].Bypass = bp;
                    }
                }

                cmdAll = FunIndex.FuncMultiSetAudio(cmd, LinkBits);
            }

            PortWrite(cmdAll);
        }

        /// <summary>
        /// Table-only form of SetLpf.
        /// </summary>
        public void SetLpfValue(int ch, ushort fc, byte type, bool bypass)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            byte bp = bypass == false ? (byte)(0) : (byte)1;
            Tab.l4_lpf[Tab.Io, ch].Fc = fc;
            Tab.l4_lpf[Tab.Io, ch].Type = type;
            Tab.l4_lpf[Tab.Io, ch].Bypass = bp;
        }

        public void GetLpf(int ch)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetLpf(Tab.Io, (ushort)(ch & 0xff)));
            PortWrite(cmd);
        }

        /// <summary>
        /// The channel mixer table is indexed by channel alone, so the value is shared by both
        /// directions; there is no link expansion.
        /// </summary>
        public void SetMixer(int ch, float gain, ushort pass, ushort phase)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            Tab.l5_mixer[ch].Gain = gain;
            Tab.l5_mixer[ch].Pass = pass;
            Tab.l5_mixer[ch].Phase = phase;

            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetMixer((ushort)(ch & 0xffff),
                                        gain, pass, phase));
            PortWrite(cmd);
        }

        public void GetMixer(int ch)
        {
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetMixer((ushort)(ch & 0xff)));
            PortWrite(cmd);
        }

        /// <summary>
        /// SetTime converts the requested time into the stored Time, and the frame carries that
        /// stored value, so the device receives the converted figure rather than the raw double.
        /// </summary>
        public void SetDelay(int ch, double time, bool bypass)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            byte bp = bypass == false ? (byte)(0) : (byte)1;
            Tab.l6_delay[ch].SetTime(time);
            Tab.l6_delay[ch].Bypass = bp;

            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetDelay((ushort)(ch & 0xff),
                                        Tab.l6_delay[ch].Time, bp));
            PortWrite(cmd);
        }

        public void GetDelay(int ch)
        {
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetDelay((ushort)(ch & 0xff)));
            PortWrite(cmd);
        }

        /// <summary>
        /// Writes the same table field as SetSource, without its range check or gain.
        /// </summary>
        public void SetInSel(uint mode)
        {
            Tab.lx1_inp_src.Mode = mode;

            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetInSel(mode));
            PortWrite(cmd);
        }

        public void GetInSel()
        {
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetInSel());
            PortWrite(cmd);
        }

        /// <summary>
        /// Writes the same mix-mode field as SetMixer(uint, float), without the range check.
        /// </summary>
        public void SetHlMode(uint mode)
        {
            Tab.lx2_inp_mix.Mode = mode;

            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetHlMode(mode));
            PortWrite(cmd);
        }

        public void GetHlMode()
        {
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetHlMode());
            PortWrite(cmd);
        }

        /// <summary>
        /// chn goes only into the command and is not stored. Changing the speaker role here does
        /// not retune the channel's filters; ResetChannel does that.
        /// </summary>
        public void SetOutMode(int ch, byte chn, byte site, byte side, byte speaker)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            Tab.lx3_out_mode[ch].Side = side;
            Tab.lx3_out_mode[ch].Site = site;
            Tab.lx3_out_mode[ch].Speaker = speaker;

            byte[] cmd = FunIndex.FuncSetAudio(
                _cmd.CmdSetOutMode((ushort)(ch & 0xff), chn, site, side, speaker));
            PortWrite(cmd);
        }

        public void GetOutMode(int ch)
        {
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetOutMode((ushort)(ch & 0xff)));
            PortWrite(cmd);
        }

        /// <summary>
        /// Mute and phase are stored as 0 or 1 bytes, as in the channel setters; the output master
        /// below works the same way.
        /// </summary>
        public void SetMainInGain(float gain, bool mute, bool phase)
        {
            byte mu = mute == false ? (byte)(0) : (byte)1;
            byte ph = phase == false ? (byte)(0) : (byte)1;
            Tab.lx4_main_in_gain.Gain = gain;
            Tab.lx4_main_in_gain.Mute = mu;
            Tab.lx4_main_in_gain.Phase = ph;

            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetMainGainIn(gain, mu, ph));
            PortWrite(cmd);
        }

        public void GetMainInGain()
        {
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetMainGainIn());
            PortWrite(cmd);
        }

        public void SetMainOutGain(float gain, bool mute, bool phase)
        {
            byte mu = mute == false ? (byte)(0) : (byte)1;
            byte ph = phase == false ? (byte)(0) : (byte)1;
            Tab.lx5_main_out_gain.Gain = gain;
            Tab.lx5_main_out_gain.Mute = mu;
            Tab.lx5_main_out_gain.Phase = ph;

            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetMainGainOut(gain, mu, ph));
            PortWrite(cmd);
        }

        public void GetMainOutGain()
        {
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetMainGainOut());
            PortWrite(cmd);
        }

        /// <summary>
        /// Updates the single noise-gate threshold in the table and sends it.
        /// </summary>
        public void SetNoiseGate(float gain)
        {
            Tab.lx6_noise_gate.NoiseGate = gain;

            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetNoiseGate(0, gain));
            PortWrite(cmd);
        }

        public void GetNoiseGate()
        {
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetNoiseGate(Tab.Io));
            PortWrite(cmd);
        }

        /// <summary>
        /// The table keeps Fc as a ushort, while the frame is built from the full uint value.
        /// </summary>
        public void SetHighEnhance(uint fc, float gain)
        {
            Tab.lx7_high_enhance.Fc = (ushort)fc;
            Tab.lx7_high_enhance.Gain = gain;

            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetHighEnhance(fc, gain));
            PortWrite(cmd);
        }

        public void GetHighEnhance()
        {
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetHighEnhance());
            PortWrite(cmd);
        }

        public void SetMidEnhance(uint fc, float gain)
        {
            Tab.lx8_mid_enhance.Fc = (ushort)fc;
            Tab.lx8_mid_enhance.Gain = gain;

            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetMidEnhance(fc, gain));
            PortWrite(cmd);
        }

        public void GetMidEnhance()
        {
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetMidEnhance());
            PortWrite(cmd);
        }

        public void SetLowEnhance(uint fc, float gain)
        {
            Tab.lx9_low_enhance.Fc = (ushort)fc;
            Tab.lx9_low_enhance.Gain = gain;

            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetLowEnhance(fc, gain));
            PortWrite(cmd);
        }

        public void GetLowEnhance()
        {
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetLowEnhance());
            PortWrite(cmd);
        }

        /// <summary>
        /// Stores all peak limiter settings for ch and sends them. The stored release is at least
        /// 1, e.g. a release of 0 is stored as 1.
        /// </summary>
        public void SetPeak(int ch, float thrd, float ratio, uint hold, uint release, uint knee,
            bool bypass)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            Tab.lx10_peak[ch].Thrd = thrd;
            Tab.lx10_peak[ch].Ratio = ratio;
            Tab.lx10_peak[ch].Hold = hold;
            Tab.lx10_peak[ch].Knee = knee;
            Tab.lx10_peak[ch].Release = release < 1 ? 1 : release;
            Tab.lx10_peak[ch].Bypass = bypass == false ? (uint)0 : 1;

            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetPeak((ushort)ch, thrd, ratio, hold,
                                         release, knee, bypass));
            PortWrite(cmd);
        }

        public void GetPeak(int ch)
        {
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL) return;
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetPeak((ushort)ch));
            PortWrite(cmd);
        }

        /// <summary>
        /// Single RMS block with no channel index; all six values are stored and then sent.
        /// </summary>
        public void SetRms(float thrd, float ratio, uint attack, uint hold, uint release, uint knee)
        {
            Tab.lx11_rms.Thrd = thrd;
            Tab.lx11_rms.Ratio = ratio;
            Tab.lx11_rms.Hold = hold;
            Tab.lx11_rms.Attack = attack;
            Tab.lx11_rms.Knee = knee;
            Tab.lx11_rms.Release = release;

            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetRms(thrd, ratio, hold, attack,
                                         release, knee));
            PortWrite(cmd);
        }

        public void GetRms()
        {
            byte[] cmd = FunIndex.FuncGetAudio(_cmd.CmdGetRms());
            PortWrite(cmd);
        }

        /// <summary>
        /// The start frame is queued and also sent at once through PortRealWrite, so the device
        /// gets it twice: immediately, and again when the command thread dequeues it.
        /// </summary>
        public void CmdDoUpgrade()
        {
            //升级启动命令
            byte[] cmd = FunIndex.FuncDoUpgrade();
            PortWrite(cmd);
            PortRealWrite(cmd);
        }
        #endregion

        #region karaoke
        /// <summary>
        /// These karaoke setters only send frames; the lk* table entries stay unchanged, except
        /// CmdType and EqByPass in the bypass and reset calls below. The third argument false is
        /// passed as the phase flag.
        /// </summary>
        public void SetKaraokeInpGain(float gain, bool mute)
        {
            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetKaraokeInpGain(gain, mute, false));
            PortWrite(cmd);
        }

        /// <summary>
        /// Records CmdType 1 and the bypass flag in the karaoke input entry, as SetEqBypass does
        /// for channels.
        /// </summary>
        public void SetKaraokeEqBypass(bool bypass)
        {
            Tab.lk1_inp_gain.CmdType = 1;
            Tab.lk1_inp_gain.EqByPass = bypass == false ? (byte)(0) : (byte)1;
            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetKaraokeEqBypass(bypass));
            PortWrite(cmd);
        }

        public void SetKaraokeEqReset()
        {
            Tab.lk1_inp_gain.CmdType = 2;
            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetKaraokeEqReset());
            PortWrite(cmd);
        }

        public void SetKaraokeMode(int mode)
        {
            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetKaraokeMode(mode));
            PortWrite(cmd);
        }

        public void SetKaraokeMainGain(int gain)
        {
            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetKaraokeMainGain(gain));
            PortWrite(cmd);
        }

        public void SetKaraokeEcho(int echo)
        {
            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetKaraokeEcho(echo));
            PortWrite(cmd);
        }

        public void SetKaraokeRev(int rev)
        {
            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetKaraokeRev(rev));
            PortWrite(cmd);
        }

        public void SetKaraokeTreble(int treble)
        {
            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetKaraokeTreble(treble));
            PortWrite(cmd);
        }

        public void SetKaraokeBass(int bass)
        {
            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetKaraokeBass(bass));
            PortWrite(cmd);
        }

        /// <summary>
        /// Filter and EQ values go straight into the frame; bypass is sent as 0 or 1.
        /// </summary>
        public void SetKaraokeHpf(ushort fc, byte type, bool bypass)
        {
            byte[] cmd = FunIndex.FuncSetAudio(
                _cmd.CmdSetKaraokeHpf((ushort)(fc & 0xffff), type, bypass == false ? (byte)(0) : (byte)1));
            PortWrite(cmd);
        }

        public void SetKaraokeLpf(ushort fc, byte type, bool bypass)
        {
            byte[] cmd = FunIndex.FuncSetAudio(
                _cmd.CmdSetKaraokeLpf((ushort)(fc & 0xffff), type, bypass == false ? (byte)(0) : (byte)1));
            PortWrite(cmd);
        }

        public void SetKaraokeEq(int eq, ushort fc, float gain, float q, byte type, bool bypass)
        {
            byte[] cmd = FunIndex.FuncSetAudio(_cmd.CmdSetKaraokeEq(
                (ushort)(eq & 0xff), (ushort)(fc & 0xffff), gain, q, type,
                bypass == false ? (byte)(0) : (byte)1));
            PortWrite(cmd);
        }
        #endregion

        #endregion

        /// <summary>
        /// Hands a received structure to Tab so that the device's reported values replace the
        /// table's.
        /// </summary>
        public void Parser(FunIndex.CommAmRcvStr am)
        {
            Tab.Parser(am);
        }

        #region 委托

        /// <summary>
        /// 1.更新信号
        /// </summary>
        public delegate void DoUpdateEvent();

        /// <summary>
        /// 2.进度动作
        /// </summary>
        public delegate void DoProgressEvent(int per, string title, string msg);

        /// <summary>
        /// 3.面板昵称部分
        /// </summary>
        public delegate void DoPresentEvent(int index, string name);

        /// <summary>
        /// 4.USB状态
        /// </summary>
        public delegate void LineStateEvent(bool on);
        /// <summary>
        /// Raised from OnTimerCall on a thread-pool thread with the new connection state; UI
        /// handlers must switch to the dispatcher themselves.
        /// </summary>
        public event LineStateEvent OnLineState;

#endregion
    }
}
