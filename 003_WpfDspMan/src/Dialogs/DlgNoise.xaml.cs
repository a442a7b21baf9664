/*
 * Edits one noise-gate level held in the Noise dependency property, which defaults to -110.
 * LoadConfig fills the value from the table. Slider moves, text edits and Reset raise
 * OnNoiseHandle with the current Noise. _notChange is true during construction, so changes fired
 * while loading are not passed on.
 */
using System.Windows;
using WpfDspMan.Datas;
using WpfDspMan.Types;
using WpfDspMan.Views;

namespace WpfDspMan.Dialogs
{
    /// <summary>
    /// DlgNoise.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DlgNoise : Window
    {
        public delegate void NoiseEvent(DlgNoise thiz, double gain);
        public event NoiseEvent OnNoiseHandle;

        bool _notChange;

        #region Noise
        /// <summary>
        /// The default of -110.0 is the same value ButtonReset_Click restores.
        /// </summary>
        public static readonly DependencyProperty NoiseProperty 
            = DependencyProperty.Register("Noise", typeof(double), typeof(DlgNoise), 
                                          new PropertyMetadata(-110.0, OnValuesChanged));
        public double Noise
        {
            get => (double)GetValue(NoiseProperty);
            set => SetValue(NoiseProperty, value);
        }
        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        public DlgNoise()
        {
            InitializeComponent();
            _notChange = true;
            DspManager man = App.GetManager();
            LoadConfig(man.Tab, man.CurCh, man.MskCh);

            TextNoise.OnEditUpdate   += TextNoise_OnEditUpdate;
            SliderNoise.ValueChanged += SliderNoise_OnValueChanged;
            _notChange = false;
        }

        private void Thiz_OnNoiseHandle(DlgNoise thiz, double gain)
        {
            DspManager man = App.GetManager();
            // The value is narrowed to float, and the null-conditional call skips SetNoiseGate
            // when GetManager returns null.
            man?.SetNoiseGate((float)gain);

        }

        private void TextNoise_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            if(_notChange)
                return;
            OnNoiseHandle?.Invoke(this, Noise);
        }

        public void LoadConfig(InfoTab tab, int ch, int mask)
        {
            // The slider's own NotChange flag is held true while the stored gate value is
            // assigned, the same guard used around the raise in SliderNoise_OnValueChanged.
            SliderNoise.NotChange = true;

            Noise = tab.lx6_noise_gate.NoiseGate;

            SliderNoise.NotChange = false;
        }

        private void ButtonReset_Click(object sender, RoutedEventArgs e)
        {
            // Reset is ignored while the constructor is still loading.
            if(_notChange) return;
            Noise = -110.0;
            OnNoiseHandle?.Invoke(this, Noise);
        }

        private void SliderNoise_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if(_notChange)
                return;
            SliderNoise.NotChange = true;

            // The event sends the Noise property, not e.NewValue, so the value sent is whatever
            // Noise holds when the slider changes.
            OnNoiseHandle?.Invoke(this, Noise);

            SliderNoise.NotChange = false;
        }
    }
}
