/*
 * A WPF control that shows and edits one equalizer band: its frequency, Q, gain and bypass flag,
 * held in dependency properties. LoadConfig or LoadKaraokeConfig copies a band out of an InfoTab,
 * from the per-channel PEQ table or the karaoke EQ table. While loading, the NotChange flag is
 * raised so the writes do not report back. After that, edits in the text boxes, slider changes and
 * bypass toggles each raise OnEqChange with the band's current values. NotChange lives on
 * SliderValue, so every handler here shares that one flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WpfDspMan.Datas;

namespace WpfDspMan.Views
{
    /// <summary>
    /// DspVSlider.xaml 的交互逻辑
    /// </summary>
    public partial class DspVSlider
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(DspVSlider));
        public static readonly DependencyProperty FreqProperty = DependencyProperty.Register("Freq", typeof(double), typeof(DspVSlider));
        public static readonly DependencyProperty QProperty = DependencyProperty.Register("Q", typeof(double), typeof(DspVSlider));
        public static readonly DependencyProperty GainProperty = DependencyProperty.Register("Gain", typeof(double), typeof(DspVSlider));
        public static readonly DependencyProperty BypassProperty = DependencyProperty.Register("Bypass", typeof(bool), typeof(DspVSlider));
        public static readonly DependencyProperty KaraokeProperty = DependencyProperty.Register("Karaoke", typeof(bool), typeof(DspVSlider));
        public static readonly DependencyProperty IndexProperty = DependencyProperty.Register("Index", typeof(int), typeof(DspVSlider));
        public static readonly DependencyProperty ChannelProperty = DependencyProperty.Register("Channel", typeof(int), typeof(DspVSlider));
        /// <summary>
        /// Filter type byte copied from the loaded band. It is not shown in the UI and is passed on
        /// unchanged in OnEqChange.
        /// </summary>
        private byte _type;

        /// <summary>
        /// ch and eq carry Channel and Index. fc is Freq truncated to int, so 1000.7 becomes 1000.
        /// </summary>
        public delegate void EqChangeEvent(DspVSlider thiz, int ch, int eq, int fc, float gain, float q, byte type, bool bypass);

        /// <summary>
        /// Karaoke is not part of the arguments; listeners can read it from the control passed as
        /// thiz.
        /// </summary>
        public event EqChangeEvent OnEqChange;

        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public double Freq
        {
            get => (double) GetValue(FreqProperty);
            set => SetValue(FreqProperty, value);
        }

        public double Q
        {
            get => (double) GetValue(QProperty);
            set => SetValue(QProperty, value);
        }

        public double Gain
        {
            get => (double) GetValue(GainProperty);
            set => SetValue(GainProperty, value);
        }

        public bool Bypass
        {
            get => (bool) GetValue(BypassProperty);
            set => SetValue(BypassProperty, value);
        }

        public bool Karaoke
        {
            get => (bool) GetValue(KaraokeProperty);
            set => SetValue(KaraokeProperty, value);
        }

        public int Index
        {
            get => (int) GetValue(IndexProperty);
            set => SetValue(IndexProperty, value);
        }

        public int Channel
        {
            get => (int)GetValue(ChannelProperty);
            set => SetValue(ChannelProperty, value);
        }

        /// <summary>
        /// Passes through to the slider's own flag; while it is true, every handler below returns
        /// without raising OnEqChange.
        /// </summary>
        public bool NotChange
        {
            get => SliderValue.NotChange;
            set => SliderValue.NotChange = value;
        }
        
        
        public DspVSlider()
        {
            InitializeComponent();
            // All three edit boxes report through identical handlers; the edited value argument is
            // ignored and the whole band is sent.
            TextQ.OnEditUpdate += Main_Q_OnEditUpdate;
            TextFreq.OnEditUpdate += Main_Fc_OnEditUpdate;
            TextValue.OnEditUpdate += Main_Value_OnEditUpdate;
            // Both Checked and Unchecked go to one handler, so a toggle in either direction is
            // reported.
            CheckBypass.Checked += CheckBypass_Checked;
            CheckBypass.Unchecked += CheckBypass_Checked;
            SliderValue.ValueChanged += SliderEqValue_ValueChanged;
        }

        /// <summary>
        /// Raises OnEqChange on each mouse move while the left button is held, so a drag reports
        /// continuously.
        /// </summary>
        private void SliderEqValue_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
                return;
            var thiz = sender as XSlider;
            if (thiz == null)
                return;
            if (NotChange)
                return;
            // Reads the control's properties rather than the slider's value, so the reported gain
            // is whatever Gain holds at this moment.
            OnEqChange?.Invoke(this, Channel, Index, (int) Freq, (float) Gain, (float) Q, _type, Bypass);
        }

        private void SliderEqValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var thiz = sender as XSlider;
            if (thiz == null)
                return;
            if (NotChange)
                return;
            // Also checks the sender's own NotChange flag before reporting.
            if (thiz.NotChange)
                return;
            OnEqChange?.Invoke(this, Channel, Index, (int)Freq, (float)Gain, (float)Q, _type, Bypass);
        }

        private void CheckBypass_Checked(object sender, RoutedEventArgs e)
        {
            var thiz = sender as CheckBox;
            if (thiz == null)
                return;
            if (NotChange)
                return;
            OnEqChange?.Invoke(this, Channel, Index, (int)Freq, (float)Gain, (float)Q, _type, Bypass);
        }

        private void Main_Value_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            if (NotChange)
                return;
            OnEqChange?.Invoke(this, Channel, Index, (int)Freq, (float)Gain, (float)Q, _type, Bypass);
        }

        private void Main_Q_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            if (NotChange)
                return;
            OnEqChange?.Invoke(this, Channel, Index, (int)Freq, (float)Gain, (float)Q, _type, Bypass);
        }

        private void Main_Fc_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            if (NotChange)
                return;
            OnEqChange?.Invoke(this, Channel, Index, (int)Freq, (float)Gain, (float)Q, _type, Bypass);
        }

        /// <summary>
        /// InvalidateVisual makes the slider redraw so its enabled or disabled look updates at
        /// once.
        /// </summary>
        private void SetEnable(bool on)
        {
            LabelTitle.IsEnabled = on;
            TextFreq.IsEnabled = on;
            TextQ.IsEnabled = on;
            TextValue.IsEnabled = on;
            SliderValue.IsEnabled = on;
            SliderValue.InvalidateVisual();
        }

        public void LoadConfig(int index, InfoTab tab, int ch, int mask)
        {
            // A channel outside 0..MAX_CHANNEL-1 or an index outside 0..31 leaves the control
            // untouched, enable state included.
            if (ch < 0 || ch >= InfoTab.MAX_CHANNEL)
                return;
            if (index < 0 || index > 31)
                return;
            // Bands past the table's count are still loaded but disabled; if GetEqsMax returns 10,
            // index 12 shows greyed out.
            SetEnable(index < tab.GetEqsMax());
            // The table is indexed by the tab's Io value, then channel, then band.
            var eq = tab.l2_peq[tab.Io, ch, index];
            Karaoke = false;
            // Raised before any property write so events set off by these writes return early; it
            // is lowered only after all fields are set.
            NotChange = true;
            Channel = ch;
            Index = index;
            Freq = eq.Fc;
            Q = eq.Q;
            // The stored bypass value is numeric; any nonzero value means bypassed.
            Bypass = eq.Bypass != 0;
            Gain = eq.Gain;
            _type = eq.Type;
            NotChange = false;
        }

        public void LoadKaraokeConfig(int index, InfoTab tab)
        {
            // Unlike LoadConfig, this does no bounds check on index. Enabling depends only on
            // whether the tab has karaoke.
            SetEnable(tab.HasKaraoke);
            var eq = tab.lk10_eq[index];
            Karaoke = true;
            NotChange = true;
            // Karaoke bands always report channel 0.
            Channel = 0;
            Index = index;
            Freq = eq.Fc;
            Q = eq.Q;
            Bypass = eq.Bypass != 0;
            Gain = eq.Gain;
            _type = eq.Type;
            NotChange = false;
        }
    }
}
