/*
 * Mirrors the input mixer's mode and gain from the device table and sends user changes to the
 * manager. LoadConfig fills the Mode and Gain properties from info.lx2_inp_mix, or disables the
 * slider, source list and text edit when the table reports no input channels. The source list,
 * slider and text edit each store their value in manager.Tab.lx2_inp_mix and call SetMixer with
 * both mode and gain, so each send repeats the other stored value. The _notChange flag keeps these
 * handlers from sending while LoadConfig writes values into the controls.
 */
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Datas;
using DependencyProperty = System.Windows.DependencyProperty;
using PropertyMetadata = System.Windows.PropertyMetadata;

namespace WpfDspMan.Views
{
    public partial class DspTopMixer : UserControl
    {
        #region  DependencyProperty
        public static readonly DependencyProperty GainProperty = DependencyProperty.Register(
            "Gain",
            typeof(double), typeof(DspTopMixer),
            new PropertyMetadata(0.0, OnValuesChanged));
        public double Gain
        {
            get { return (double)GetValue(GainProperty); }
            set { SetValue(GainProperty, value); }
        }
        public static readonly DependencyProperty MuteProperty = DependencyProperty.Register(
            "Mute",
            typeof(bool), typeof(DspTopMixer),
            new PropertyMetadata(false, OnValuesChanged));
        public bool Mute
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
            "Mode",
            typeof(int), typeof(DspTopMixer),
            new PropertyMetadata(0, OnValuesChanged));
        public int Mode
        {
            get { return (int)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }
        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }
        #endregion
        /// <summary>
        /// True only while LoadConfig runs; each of its return paths sets it back to false so that
        /// later user edits are sent again.
        /// </summary>
        private bool _notChange;

        public DspTopMixer()
        {
            InitializeComponent();
            _notChange = false;
        }

        private void CmbMixerSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var thiz = sender as ComboBox;
            if (thiz == null) {  return; }

            var manager = App.GetManager();
            if (manager == null) { return; }

            if (_notChange) { return; }

            // SelectedIndex is -1 when nothing is selected; cast to uint, that would store
            // 4294967295 as the mode, so the event is skipped.
            if (thiz.SelectedIndex < 0)
            { 
                return; 
            }

            manager.Tab.lx2_inp_mix.Mode = (uint)thiz.SelectedIndex;
            manager.SetMixer(manager.Tab.lx2_inp_mix.Mode, manager.Tab.lx2_inp_mix.Gain);
        }

        private void sliderMixerVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var thiz = sender as XSlider;
            if (thiz == null) { return; }

            var manager = App.GetManager();
            if (manager == null) { return; }

            // Two guards apply here: the slider's own NotChange, raised around the Gain assignment
            // in LoadConfig, and the panel-wide _notChange.
            if (thiz.NotChange) { return; }

            if (_notChange) { return; }

            // This handler takes the slider's own Value, while the text edit handler below reads
            // the Gain property.
            manager.Tab.lx2_inp_mix.Gain = (float)thiz.Value;
            manager.SetMixer(manager.Tab.lx2_inp_mix.Mode, manager.Tab.lx2_inp_mix.Gain);
        }

        public void LoadConfig(InfoTab info, int ch)
        {
            _notChange = true;

            if (info != null)
            {
                // With zero input channels the mixer controls are disabled, and the stored mode
                // and gain are not loaded.
                if (info.InCh > 0)
                {
                    SliderMixerVolume.IsEnabled = true;
                    CmbMixerSource.IsEnabled = true;
                    TextMixerVolume.IsEnabled = true;

                    SliderMixerVolume.InvalidateVisual();
                    CmbMixerSource.InvalidateVisual();
                    TextMixerVolume.InvalidateVisual();
                }
                else
                {
                    SliderMixerVolume.IsEnabled = false;
                    CmbMixerSource.IsEnabled = false;
                    TextMixerVolume.IsEnabled = false;

                    SliderMixerVolume.InvalidateVisual();
                    CmbMixerSource.InvalidateVisual();
                    TextMixerVolume.InvalidateVisual();

                    _notChange = false;
                    return;
                }

                var mode = info.lx2_inp_mix.Mode;
                // A mode past the end of the list is ignored and leaves Mode as it was: for
                // example, with three items in the list, a stored mode of 5 changes nothing.
                if (mode < CmbMixerSource.Items.Count)
                {
                    Mode = (int)mode;
                }

                SliderMixerVolume.NotChange = true;
                Gain = info.lx2_inp_mix.Gain;
                SliderMixerVolume.NotChange = false;
                _notChange = false;


            }
            // With no table nothing was loaded, and later edits still send.
            _notChange = false;
        }

        private void TextMixerVolume_OnOnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            var manager = App.GetManager();
            if (manager == null) { return; }
            if (_notChange) { return; }
            manager.Tab.lx2_inp_mix.Gain = (float)Gain;
            manager.SetMixer(manager.Tab.lx2_inp_mix.Mode, manager.Tab.lx2_inp_mix.Gain);
        }
    }
}
