/*
 * Shows a compressor settings window whose six values (threshold, ratio, hold, attack, release,
 * knee) live in plain properties and are reported to a listener through OnRmsEvent. LoadConfig
 * copies a tab's lx11_rms values into the properties and then pushes them onto the sliders. Every
 * slider change and the OK button raise the event with all six values. Cancel only closes the
 * window.
 */
using System.Windows;
using WpfDspMan.Datas;
using WpfDspMan.Views;

// ReSharper disable InconsistentNaming
// ReSharper disable SpecifyACultureInStringConversionExplicitly
// ReSharper disable UnusedMember.Global
#pragma warning disable 1591

namespace WpfDspMan.Dialogs
{
    public partial class DlgRms : Window
    {
        /// <summary>
        /// Defaults below apply until LoadConfig overwrites them; Thrd starts at 0 because it has
        /// no initializer.
        /// </summary>
        public float Thrd { get; set; }
        public float Ratio { get; set; } = 50;
        public uint Hold { get; set; } = 100;
        public uint Attack { get; set; } = 100;
        public uint Release { get; set; } = 100;
        public uint Knee { get; set; } = 15;

        ///////////////////////////////////////////////////////////////////
        // 自定义事件

        public delegate void RmsEvent(float thrd, float ratio, uint hold, uint attack, uint release, uint knee);
        /// <summary>
        /// Listeners get the full set of six values on each raise, not just the one that changed,
        /// so a handler can apply them all at once.
        /// </summary>
        public event RmsEvent OnRmsEvent;

        ///////////////////////////////////////////////////////////////////
        // 自定义消息映射
        
        public DlgRms()
        {
            // Handlers are attached after InitializeComponent because the named sliders do not
            // exist before it runs.
            InitializeComponent();
            SliderThrd.ValueChanged += SliderThrd_OnValueChanged;
            SliderRatio.ValueChanged += SliderRatio_OnValueChanged;
            SliderHold.ValueChanged += SliderHold_OnValueChanged;
            SliderAttack.ValueChanged += SliderAttack_OnValueChanged;
            SliderRelease.ValueChanged += SliderRelease_OnValueChanged;
            SliderKnee.ValueChanged += SliderKnee_OnValueChanged;
        }

        private void SliderKnee_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The handler ignores e.NewValue and sends the current property values.
            OnRmsEvent?.Invoke(Thrd, Ratio, Hold, Attack, Release, Knee);
        }

        private void SliderRelease_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            OnRmsEvent?.Invoke(Thrd, Ratio, Hold, Attack, Release, Knee);
        }

        private void SliderAttack_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            OnRmsEvent?.Invoke(Thrd, Ratio, Hold, Attack, Release, Knee);
        }

        private void SliderHold_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            OnRmsEvent?.Invoke(Thrd, Ratio, Hold, Attack, Release, Knee);
        }

        private void SliderRatio_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            OnRmsEvent?.Invoke(Thrd, Ratio, Hold, Attack, Release, Knee);
        }

        private void SliderThrd_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Null-conditional invoke means nothing happens when no listener has subscribed.
            OnRmsEvent?.Invoke(Thrd, Ratio, Hold, Attack, Release, Knee);
        }

        private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            // OK raises the event once more before closing, so the listener ends with the last
            // values even if no slider moved.
            OnRmsEvent?.Invoke(Thrd, Ratio, Hold, Attack, Release, Knee);
            Close();
        }

        /// <summary>
        /// The properties raise no change notification, so the sliders are given the loaded values
        /// here in case their bindings were read before LoadConfig.
        /// </summary>
        private void DataToView()
        {
            SliderThrd.Value = Thrd;
            SliderRatio.Value = Ratio;
            SliderAttack.Value = Attack;
            SliderHold.Value = Hold;
            SliderRelease.Value = Release;
            SliderKnee.Value = Knee;
        }

        /// <summary>
        /// Copies the tab's compressor settings into the properties and the sliders; it raises no
        /// event.
        /// </summary>
        public void LoadConfig(InfoTab tab)
        {
            // rms is read once so that all six fields come from the same settings object.
            var rms = tab.lx11_rms;
            Thrd = rms.Thrd;
            Ratio = rms.Ratio;
            Attack = rms.Attack;
            Hold = rms.Hold;
            Release = rms.Release;
            Knee = rms.Knee;
            // The properties are all assigned before the sliders are touched, so any ValueChanged
            // handler that fires while they update sees the complete loaded set.
            DataToView();
        }
    }
}
