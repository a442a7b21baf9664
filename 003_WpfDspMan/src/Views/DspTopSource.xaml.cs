/*
 * Edits one input source setting, a mode picked in a combo box and a gain set by slider or text
 * edit, and sends each change to the device through the manager. Every user change writes into
 * mng.Tab.lx1_inp_src and then calls SetSource with both the stored mode and gain, so the two
 * values always travel together. LoadConfig goes the other way, pushing a loaded InfoTab into the
 * Mode and Gain properties while _notChange is set, so the handlers ignore the echoes and nothing
 * is sent back.
 */
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Datas;

namespace WpfDspMan.Views
{
    /// <summary>
    /// DspTopSource.xaml 的交互逻辑
    /// </summary>
    public partial class DspTopSource : UserControl
    {
        public new static readonly DependencyProperty GainProperty = DependencyProperty.Register(nameof(Gain), typeof(double), typeof(DspTopSource), new PropertyMetadata(0.0, OnValuesChanged));
        public new static readonly DependencyProperty MuteProperty = DependencyProperty.Register(nameof(Mute), typeof(bool), typeof(DspTopSource), new PropertyMetadata(false, OnValuesChanged));
        public new static readonly DependencyProperty ModeProperty = DependencyProperty.Register(nameof(Mode), typeof(int), typeof(DspTopSource), new PropertyMetadata(0, OnValuesChanged));

        public double Gain
        {
            get { return (double)GetValue(GainProperty); }
            set { SetValue(GainProperty, value); }
        }

        public bool Mute
        {
            get { return (bool)GetValue(MuteProperty); }
            set { SetValue(MuteProperty, value); }
        }

        public int Mode
        {
            get { return (int)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// The callback is empty, so changes to Gain, Mute or Mode cause no extra work here.
        /// </summary>
        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// True while LoadConfig is copying values in; each change handler returns early while it
        /// is set.
        /// </summary>
        private bool _notChange = false;

        public DspTopSource()
        {
            InitializeComponent();
        }
        private void comboSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cbox = sender as ComboBox;
            if (cbox == null) { return; }

            var mng = App.GetManager();
            if (mng == null) { return; }
            if (_notChange) { return; }
            if (cbox.SelectedIndex < 0) { return; }

            // The combo's position is used as the mode number, so the third item sends mode 2.
            mng.Tab.lx1_inp_src.Mode = (uint)cbox.SelectedIndex;
            mng.SetSource(mng.Tab.lx1_inp_src.Mode, mng.Tab.lx1_inp_src.Gain);
        }

        private void sliderSourceValue_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var sld = sender as XSlider;
            if (sld == null) { return; }

            var mng = App.GetManager();
            // Set by LoadConfig around its Gain assignment, so a slider change caused by loading
            // is not sent back.
            if (sld.NotChange) { return; }
            if (mng == null) { return; }
            if (_notChange) { return; }

            mng.Tab.lx1_inp_src.Gain = (float)sld.Value;

            mng.SetSource(mng.Tab.lx1_inp_src.Mode, mng.Tab.lx1_inp_src.Gain);
        }

        public void LoadConfig(InfoTab info, int ch)
        {
            _notChange = true;

            // With no input channels the controls are disabled and the stored values are not
            // loaded.
            if (info.InCh > 0)
            {
                SliderSourceValue.IsEnabled = true;
                ComboSource.IsEnabled = true;
                TextMixValue.IsEnabled = true;
                SliderSourceValue.InvalidateVisual();
                ComboSource.InvalidateVisual();
                TextMixValue.InvalidateVisual();
            }
            else
            {
                SliderSourceValue.IsEnabled = false;
                ComboSource.IsEnabled = false;
                TextMixValue.IsEnabled = false;
                SliderSourceValue.InvalidateVisual();
                ComboSource.InvalidateVisual();
                TextMixValue.InvalidateVisual();
                // Cleared before the early return so that later user edits are not ignored.
                _notChange = false;
                return;
            }

            uint val = info.lx1_inp_src.Mode;
            // An out-of-range mode leaves Mode unchanged, for example 5 when the combo has three
            // items.
            if (val < ComboSource.Items.Count)
            {
                Mode = (int)val;
            }
            SliderSourceValue.NotChange = true;
            Gain = info.lx1_inp_src.Gain;
            SliderSourceValue.NotChange = false;

            _notChange = false;
        }

        private void TextMixValue_OnOnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            var mng = App.GetManager();
            if (mng == null) { return; }
            if (_notChange) { return; }

            // The gain is taken from the Gain property, not from the val argument.
            mng.Tab.lx1_inp_src.Gain = (float)Gain;

            mng.SetSource(mng.Tab.lx1_inp_src.Mode, mng.Tab.lx1_inp_src.Gain);
        }
    }
}
