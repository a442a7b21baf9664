/*
 * Edits one output channel's peak limiter. LoadConfig copies the threshold, ratio, hold, release,
 * knee and bypass for channel ch from the table and pushes them to the sliders. Each slider change
 * and the OK button raise OnPeakEvent with the channel index and all six values. Cancel only
 * closes, but any slider moves before it have already raised the event.
 */
using System.Windows;
using WpfDspMan.Datas;

namespace WpfDspMan.Dialogs
{
    /// <summary>
    /// DlgPeak.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DlgPeak : Window
    {
        public delegate void PeakEvent(int ch, float thrd, float ratio, uint hold, uint release, uint knee, bool bypass);
        public event PeakEvent OnPeakEvent;
        /// <summary>
        /// These defaults apply until LoadConfig replaces them: ratio 50, hold 100, release 100 and
        /// knee 15.
        /// </summary>
        public float Ratio { get; set; } = 50.0f;
        public uint Hold   { get; set; } = 100;
        public uint Release { get; set; } = 100;
        public uint Knee   { get; set; } = 15;

        public DlgPeak()
        {
            InitializeComponent();

            SliderThrd.ValueChanged += SliderThrd_OnValueChanged;
            SliderRatio.ValueChanged += SliderRatio_OnValueChanged;
            SliderHold.ValueChanged += SliderHold_OnValueChanged;
            SliderRelease.ValueChanged += SliderRelease_OnValueChanged;
            SliderKnee.ValueChanged += SliderKnee_OnValueChanged;
        }

        public int Index { get; set; }
        /// <summary>
        /// Each of the five slider handlers sends the full set of current property values, not the
        /// single new slider value carried in e.
        /// </summary>
        private void SliderKnee_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            OnPeakEvent?.Invoke(Index, Thrd, Ratio, Hold, Release, Knee, Bypass);
        }

        private void SliderRelease_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            OnPeakEvent?.Invoke(Index, Thrd, Ratio, Hold, Release, Knee, Bypass);
        }

        private void SliderHold_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            OnPeakEvent?.Invoke(Index, Thrd, Ratio, Hold, Release, Knee, Bypass);
        }

        private void SliderRatio_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            OnPeakEvent?.Invoke(Index, Thrd, Ratio, Hold, Release, Knee,Bypass);

        }

        private void SliderThrd_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            OnPeakEvent?.Invoke(Index, Thrd, Ratio, Hold, Release, Knee, Bypass);
        }

        private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            // OK raises the event once more with the current values before closing.
            OnPeakEvent?.Invoke(Index, Thrd, Ratio, Hold, Release, Knee, Bypass);

            Close();
        }
        public float Thrd { get; set; }
        public bool Bypass { get; set; }
        private void DataToView()
        {
            // The properties raise no change notification, so the sliders are given the loaded
            // values here in case their bindings were read before LoadConfig.
            SliderThrd.Value = Thrd;
            SliderRatio.Value = Ratio;
            SliderHold.Value = Hold;
            SliderRelease.Value = Release;
            SliderKnee.Value = Knee;
        }
        public void LoadConfig(InfoTab tab, int ch)
        {
            // ch indexes lx10_peak directly and is kept in Index, so later events report the same
            // channel. The label shows it one-based, so ch 0 displays as OUT1.
            var peak = tab.lx10_peak[ch];
            Index = ch;
            LabelChannel.Content = "OUT" + (ch + 1);
            // Any nonzero stored bypass value reads as true.
            Bypass = peak.Bypass != 0;
            Thrd = peak.Thrd;
            Ratio = peak.Ratio;
            Hold = peak.Hold;
            Release = peak.Release;
            Knee = peak.Knee;
            // Setting the slider values here can fire their ValueChanged handlers, which then
            // raise OnPeakEvent with the values just loaded.
            DataToView();
        }
    }
}
