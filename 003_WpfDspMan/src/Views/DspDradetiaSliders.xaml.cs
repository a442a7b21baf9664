/*
 * Builds one vertical slider per EQ band and forwards their changes as a single event. The
 * _notChange flag and each slider's NotChange property stop values that come from the table or
 * from elsewhere from going back out as user edits.
 */
using System.Windows.Controls;
using WpfDspMan.Datas;
using WpfDspMan.Views.Equalizer;

namespace WpfDspMan.Views
{
    /// <summary>
    /// One DspVSlider per EQ band of the current channel; KarEqSliders is its karaoke twin.
    /// </summary>
    public partial class DspDradetiaSliders : UserControl
    {
        public event DspVSlider.EqChangeEvent OnSlidersEvent;

        /// <summary>
        /// True only while LoadConfig runs.
        /// </summary>
        private bool _notChange;
        private readonly DspVSlider[] _arrVSliders = new DspVSlider[InfoTab.MAX_EQ_FREQ];

        public DspDradetiaSliders()
        {
            InitializeComponent();

            for (var i = 0; i < _arrVSliders.Length; ++i)
            {
                var vsl = new DspVSlider { Index = i };
                vsl.OnEqChange += Thiz_OnEqChange;
                _arrVSliders[i] = vsl;
                PanelSliders.Children.Add(vsl);
            }
        }

        private void Thiz_OnEqChange(DspVSlider thiz, int ch, int eq, int fc, float gain, float q, byte type, bool bypass)
        {
            if (_notChange)
                return;

            OnSlidersEvent?.Invoke(thiz, ch, eq, fc, gain, q, type, bypass);
        }

        public void LoadConfig(InfoTab tab, int ch, int msk)
        {
            // Any OnEqChange raised while the sliders load is dropped by the check in
            // Thiz_OnEqChange.
            _notChange = true;
            for (var i = 0; i < _arrVSliders.Length; ++i)
                _arrVSliders[i].LoadConfig(i, tab, ch, msk);
            _notChange = false;
        }

        /// <summary>
        /// Shows a band changed elsewhere (the EQ graph) without announcing it back.
        /// </summary>
        public void SetSlider(int index, Peq eq)
        {
            // The index wraps over the band count, so an index equal to the count lands on the
            // first slider.
            var slider = _arrVSliders[index % _arrVSliders.Length];

            slider.NotChange = true;
            slider.Freq = eq.Fc;
            slider.Q = eq.Q;
            slider.Gain = eq.Gain;
            slider.NotChange = false;
            slider.BringIntoView();
        }
    }
}
