/*
 * Shows the main output volume and mute state and pushes user edits to the device manager.
 * LoadConfig copies the table's main-out gain entry into the Gain and Mute properties. The slider,
 * text edit and mute button each write back into manager.Tab.lx5_main_out_gain and call
 * SetMainOutGain with the current gain, mute and phase.
 */
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Datas;
using WpfDspMan.Types;

namespace WpfDspMan.Views
{
    public partial class DspTopMainVol : UserControl
    {
        #region DependencyProperty
        public static readonly DependencyProperty GainProperty = DependencyProperty.Register(
            "Gain",
            typeof(double),
            typeof(DspTopMainVol),
            new PropertyMetadata(0.0,
                OnValuesChanged));
        public double Gain
        {
            get { return (double)GetValue(GainProperty); }
            set { SetValue(GainProperty, value); }
        }
        public static readonly DependencyProperty MuteProperty = DependencyProperty.Register(
            "Mute",
            typeof(bool),
            typeof(DspTopMainVol),
            new PropertyMetadata(false,
                OnValuesChanged));
        public bool Mute
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }
        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        public DspTopMainVol()
        {
            InitializeComponent();
        }

        internal void LoadConfig(InfoTab info, int ch)
        {
            // Raising NotChange around the assignments makes the slider's ValueChanged handler
            // return early if loading moves the slider, so values just read from the table are not
            // sent back.
            SliderMainVolume.NotChange = true;

            Gain = info.lx5_main_out_gain.Gain;
            // The table stores mute as a byte, and any nonzero value counts as muted.
            Mute = info.lx5_main_out_gain.Mute != 0;

            SliderMainVolume.NotChange = false;
        }

        private void SliderMainVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var thiz = sender as XSlider;
            if (thiz == null) { return; }

            var manager = App.GetManager();
            if (manager == null) { return; }
            if (thiz.NotChange) { return; }

            // ref binds cfg to the table's field itself, so the gain written below updates
            // manager.Tab rather than a local copy and matches what is sent.
            ref AmGainBase cfg = ref manager.Tab.lx5_main_out_gain;

            cfg.Gain = (float)Gain;
            manager.SetMainOutGain(cfg.Gain, cfg.Mute != 0, cfg.Phase != 0);
        }

        private void ButtonMute_Click(object sender, RoutedEventArgs e)
        {
            var thiz = sender as XButton;
            if (thiz == null) { return; }

            var manager = App.GetManager();
            if (manager == null) { return; }

            ref AmGainBase cfg = ref manager.Tab.lx5_main_out_gain;

            // The toggle goes to the property first, is then stored as 1 or 0, and the full gain,
            // mute and phase set is sent.
            Mute = !Mute;
            cfg.Mute = (byte)(Mute ? 1 : 0);

            manager.SetMainOutGain(cfg.Gain, cfg.Mute != 0, cfg.Phase != 0);
        }


        private void TextMainVolume_OnOnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            var manager = App.GetManager();
            if (manager == null) { return; }

            ref AmGainBase cfg = ref manager.Tab.lx5_main_out_gain;
            // The value comes from the Gain property, not from the val argument.
            cfg.Gain = (float)Gain;

            manager.SetMainOutGain(cfg.Gain, cfg.Mute != 0, cfg.Phase != 0);
        }
    }
}
