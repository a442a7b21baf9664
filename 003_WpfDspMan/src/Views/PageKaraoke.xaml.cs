/*
 * Hosts the karaoke settings page: it loads the current tab's karaoke configuration into its child
 * controls, then routes their change events to the DSP manager. The _notChange flag is held true
 * while views are being filled, so handlers ignore the events that loading raises instead of
 * echoing loaded values back to the manager. After sending a change, several handlers reload the
 * sibling views that show the same settings so they stay in step. Bypass-all and reset go through
 * a yes/no dialog first.
 */
using System;
using System.Windows.Controls;

namespace WpfDspMan.Views
{
    using Datas;
    using Dialogs;
    using WpfDspMan.Views.Equalizer;

    public partial class PageKaraoke : UserControl
    {
        /// <summary>
        /// When true, every handler returns at once; set around construction and LoadConfig.
        /// </summary>
        private bool _notChange;

        public PageKaraoke()
        {
            InitializeComponent();
            _notChange = true;
            // Config is loaded before the handlers below are attached, so the initial fill raises
            // nothing into them.
            LoadConfig(App.GetManager().Tab);

            KarModeBar.OnKarEffectMode += new KarEffectMode.KarEffectModeEvent(Main_OnKarEffectMode); 
            KarTopGainBar.OnKarGainChange += new KarTopGain.KarGainChangeEven(Main_OnKarGainChange); 

            KarEqBar.OnFreqEvent += new EqUser.EqFreqEvent(Main_OnEqFreqChange);
            KarEqBar.OnHiloEvent += new EqUser.EqHiLowEvent(Main_OnEqHiLoChange);
            KarEqBar.OnClickEvent += new EqUser.EqClickEvent(Main_OnEqClickEvent);
            KarEqBar.OnBypassEvent += new EqUser.EqBypassEvent(Main_OnEqBypassEvent);

            KarEqSliders.OnSlidersEvent += new DspVSlider.EqChangeEvent(Main_OnEqSlider);
            KarHiLoBar.OnHiLoHandle += new KarHiLo.HiLoEvent(Main_OnHiLoEvent);
            KarValues.OnChannelGain += new DspDradetiaChItem.ChannelGainEvent(Main_OnChannelGain);
            _notChange = false;
        }

        void LoadConfig(InfoTab tab)
        {
            // Order matters only in that all six views read the same tab while the flag blocks
            // their events.
            _notChange = true;
            KarModeBar.LoadKaraokeConfig(tab);
            KarTopGainBar.LoadKaraokeConfig(tab);
            KarEqSliders.LoadKaraokeConfig(tab);
            KarHiLoBar.LoadKaraokeConfig(tab);
            KarValues.LoadKaraokeConfig(tab);
            KarEqBar.LoadKaraokeConfig(tab);
            _notChange = false;
        }

        void Main_OnKarGainChange(UserControl ctrl, double pos, bool mute)
        {
            if (_notChange)
                return;
            App.GetManager().SetKaraokeInpGain((float)pos, mute);
        }

        void Main_OnKarEffectMode(UserControl ctrl, int mode, object obj)
        {
            if (_notChange)
                return;
            App.GetManager().SetKaraokeMode(mode);
        }

        void Main_OnChannelGain(DspDradetiaChItem thiz, int ch, float gain, bool mute, bool phase, bool down)
        {
            if (_notChange) return;
        }

        void Main_OnHiLoEvent(KarHiLo thiz, int ch, bool hilo, int fc, int type, bool bypass)
        {
            if (_notChange) return;
            DspManager dsp = App.GetManager();
            if (null == dsp) return;

            // hilo false selects the low-pass filter and true the high-pass; fc keeps its low 16
            // bits, so 70000 becomes 4464.
            if (!hilo)
                dsp.SetKaraokeLpf((ushort)(fc & 0xffff), (byte)type, bypass);
            else
                dsp.SetKaraokeHpf((ushort)(fc & 0xffff), (byte)type, bypass);
            // The filter change is also drawn on the EQ bar, so it is reloaded from the manager's
            // tab.
            KarEqBar.LoadKaraokeConfig(dsp.Tab);
        }

        void Main_OnEqSlider(DspVSlider thiz, int ch, int eq, int fc, float gain, float q, byte type, bool bypass)
        {
            if (_notChange) return;
            DspManager dsp = App.GetManager();            
            // fc is cast straight to ushort, so values above 65535 wrap as in the filter handlers.
            dsp.SetKaraokeEq(eq, (ushort)fc, gain, q, type, bypass);
            KarEqBar.LoadKaraokeConfig(dsp.Tab);
        }

        void Main_OnEqBypassEvent(int ch, bool bypass, bool reset)
        {
            if (_notChange) return;
            DspManager dsp = App.GetManager();
            // reset takes precedence; bypass is ignored whenever reset is true.
            if (reset)
                dsp.SetKaraokeEqReset();
            else
                dsp.SetKaraokeEqBypass(bypass);
        }

        /// <summary>
        /// eq bar
        /// </summary>
        /// <param name="eq"></param>
        /// <param name="btn"></param>
        void Main_OnEqClickEvent(EqUser eq, EqButton btn)
        {
            DspManager dsp = App.GetManager();
            if (_notChange) return;
            // Buttons are told apart by their Key string; VLOCK and GRAPHIC both run DoCmdVLock,
            // and unknown keys do nothing.
            if (btn.Key == "VLOCK")
            {
                eq.DoCmdVLock();
            }
            else if (btn.Key == "BYPASS")
            {
                // If any band is still active, bypassing everything needs confirmation and then
                // reloads sliders, EQ bar and filter bar; once all are bypassed, DoCmdBypass runs
                // for the manager's current channel and only the sliders reload.
                if (!eq.GetAllBypass())
                {
                    string title = (string)FindResource("Tooltip");
                    string msg = (string)FindResource("Message Bypass Eq");
                    DlgYesNoBox yn = new DlgYesNoBox(
                        EDlgMode.MODE_YES_NO, title, "", msg);
                    bool? res = yn.ShowDialog();
                    // ShowDialog returns a nullable bool; only an explicit true counts as yes, so
                    // closing the dialog cancels.
                    if (null != res && res == true)
                    {
                        this.KarEqBar.DoCmdBypassKaraoke();
                        this.KarEqSliders.LoadKaraokeConfig(dsp.Tab);
                        this.KarEqBar.LoadKaraokeConfig(dsp.Tab);
                        this.KarHiLoBar.LoadKaraokeConfig(dsp.Tab);
                    }
                }
                else
                {
                    KarEqBar.DoCmdBypass(dsp.CurCh);
                    this.KarEqSliders.LoadKaraokeConfig(dsp.Tab);
                }
            }
            else if (btn.Key == "GRAPHIC")
            {
                eq.DoCmdVLock();
            }
            else if (btn.Key == "RESET")
            {
                string title = (string)FindResource("Tooltip");
                string msg = (string)FindResource("Message Reset Eq");
                DlgYesNoBox yn = new DlgYesNoBox(
                    EDlgMode.MODE_YES_NO, title, "", msg);
                bool? res = yn.ShowDialog();
                if (null != res && res == true)
                {
                    // The manager's CleanCmd runs before the default karaoke EQ is loaded, then
                    // the three views reload from the updated tab.
                    dsp.CleanCmd();
                    dsp.LoadDefaultKaraokeEq();
                    this.KarEqBar.DoCmdResetKaraoke();
                    this.KarEqBar.LoadKaraokeConfig(dsp.Tab);
                    this.KarEqSliders.LoadKaraokeConfig(dsp.Tab);
                    this.KarHiLoBar.LoadKaraokeConfig(dsp.Tab);
                }
            }
        }

        /// <summary>
        /// high low
        /// </summary>
        /// <param name="down"></param>
        /// <param name="index"></param>
        /// <param name="hl"></param>
        void Main_OnEqHiLoChange(bool down, int index, Phl hl)
        {
            DspManager dsp = App.GetManager();
            if (_notChange) return;
            // Only events with down set are sent; others are ignored.
            if (!down) return;

            // Type 0 is high-pass and 1 is low-pass; any other type returns without sending or
            // refreshing. Slope keeps its low byte, so 300 becomes 44, and any nonzero Bypass
            // means bypassed.
            if (hl.Type == 0)
            {
                //hipass
                dsp.SetKaraokeHpf((ushort)(hl.Fc & 0xffff), (byte)(hl.Slope & 0xff), (hl.Bypass != 0));
            }
            else if (1 == (hl.Type))
            {
                //lopass
                dsp.SetKaraokeLpf((ushort)(hl.Fc & 0xffff), (byte)(hl.Slope & 0xff), (hl.Bypass != 0));
            }
            else
                return;
            // Keeps the filter bar consistent with the change just made on the EQ bar.
            KarHiLoBar.LoadKaraokeConfig(dsp.Tab);
        }


        /// <summary>
        /// eq frequency change
        /// </summary>
        /// <param name="down"></param>
        /// <param name="index"></param>
        /// <param name="eq"></param>
        void Main_OnEqFreqChange(bool down, int index, Peq eq)
        {
            if (_notChange) return;

            // The slider follows the EQ bar on every event, while the manager is updated only when
            // down is set.
            KarEqSliders.SetSlider(index, eq);

            if (!down) return;
            App.GetManager().SetKaraokeEq(index, eq.Fc, eq.Gain, eq.Q, eq.Type, eq.Bypass != 0);
        }
    }

}
