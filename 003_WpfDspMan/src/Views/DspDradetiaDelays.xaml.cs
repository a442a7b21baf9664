/*
 * Shows the output delays of every channel in the embedded delay editor, MainDelay, and holds the
 * mode, delay unit and three enhance bands (high, mid, low) as dependency properties. LoadConfig
 * copies a table's enhance settings and each channel's output placement and delay time into
 * MainDelay, with _notChange set for the whole load. While _notChange is set, delay edits from
 * MainDelay are not passed on through OnDelayBarHandle. The mode toggle buttons and unit radio
 * buttons write Mode and DelayUnit, and UpdateViews or UpdateDelayUnit pushes each change into
 * MainDelay.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Datas;
using WpfDspMan.Types;

namespace WpfDspMan.Views
{
    public partial class DspDradetiaDelays : UserControl
    {
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(nameof(Mode), typeof(EWorkMode), typeof(DspDradetiaDelays), new PropertyMetadata(EWorkMode.GRAPHIC, OnValuesChanged));
        public static readonly DependencyProperty DelayUnitProperty = DependencyProperty.Register(nameof(DelayUnit), typeof(EDelayUnit), typeof(DspDradetiaDelays), new PropertyMetadata(EDelayUnit.UNIT_MS, OnValuesChanged));
        /// <summary>
        /// ButtonReset_Click writes back these same defaults (8000, 500 and 100, each gain 0), so
        /// the two places must be changed together.
        /// </summary>
        public static readonly DependencyProperty HiFreqProperty = DependencyProperty.Register(nameof(HiFreq), typeof(int), typeof(DspDradetiaDelays), new PropertyMetadata(8000, OnValuesChanged));
        public static readonly DependencyProperty HiEnhanceProperty = DependencyProperty.Register(nameof(HiEnhance), typeof(double), typeof(DspDradetiaDelays), new PropertyMetadata(0.0, OnValuesChanged));
        public static readonly DependencyProperty MidFreqProperty = DependencyProperty.Register(nameof(MidFreq), typeof(int), typeof(DspDradetiaDelays), new PropertyMetadata(500, OnValuesChanged));
        public static readonly DependencyProperty MidEnhanceProperty = DependencyProperty.Register(nameof(MidEnhance), typeof(double), typeof(DspDradetiaDelays), new PropertyMetadata(0.0, OnValuesChanged));
        public static readonly DependencyProperty LowFreqProperty = DependencyProperty.Register(nameof(LowFreq), typeof(int), typeof(DspDradetiaDelays), new PropertyMetadata(100, OnValuesChanged));
        public static readonly DependencyProperty LowEnhanceProperty = DependencyProperty.Register(nameof(LowEnhance), typeof(double), typeof(DspDradetiaDelays), new PropertyMetadata(0.0, OnValuesChanged));

        public EWorkMode Mode { get { return (EWorkMode)GetValue(ModeProperty); } set { SetValue(ModeProperty, value); } }
        public EDelayUnit DelayUnit { get { return (EDelayUnit)GetValue(DelayUnitProperty); } set { SetValue(DelayUnitProperty, value); } }
        public int HiFreq { get { return (int)GetValue(HiFreqProperty); } set { SetValue(HiFreqProperty, value); } }
        public double HiEnhance { get { return (double)GetValue(HiEnhanceProperty); } set { SetValue(HiEnhanceProperty, value); } }
        public int MidFreq { get { return (int)GetValue(MidFreqProperty); } set { SetValue(MidFreqProperty, value); } }
        public double MidEnhance { get { return (double)GetValue(MidEnhanceProperty); } set { SetValue(MidEnhanceProperty, value); } }
        public int LowFreq { get { return (int)GetValue(LowFreqProperty); } set { SetValue(LowFreqProperty, value); } }
        public double LowEnhance { get { return (double)GetValue(LowEnhanceProperty); } set { SetValue(LowEnhanceProperty, value); } }

        /// <summary>
        /// thiz is this control, not MainDelay; item, ch and val are passed on unchanged from
        /// MainDelay's event.
        /// </summary>
        public delegate void DelayBarEvent(DspDradetiaDelays thiz, DspDelayItem item, int ch, double val);

        public event DelayBarEvent OnDelayBarHandle;

        /// <summary>
        /// Bounds that sort a filter type code into three ranges: 0–5, 6–11, and 12 or more.
        /// </summary>
        private const int VAL_LEVEL_0 = 0;
        private const int VAL_LEVEL_1 = 6;
        private const int VAL_LEVEL_2 = 12;
        private const int VAL_LEVEL_3 = 15;

        /// <summary>
        /// True only inside LoadConfig; Main_OnDelayHandle, UpdateEnhance and
        /// TextNoise_OnEditUpdateHandle check it so values written by the program are not reported
        /// as user edits.
        /// </summary>
        private bool _notChange;

        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// The handler is attached before UpdateViews, which pushes the default GRAPHIC mode into
        /// MainDelay.
        /// </summary>
        public DspDradetiaDelays()
        {
            InitializeComponent();

            MainDelay.OnDelayHandle += Main_OnDelayHandle;

            UpdateViews();
        }

        public void LoadConfig(InfoTab tab, int ch, int mask)
        {
            _notChange = true;

            // Enhance values are table-wide, not per channel; only the filter lookups below use
            // ch.
            HiFreq = tab.lx7_high_enhance.Fc;
            HiEnhance = tab.lx7_high_enhance.Gain;

            MidFreq = tab.lx8_mid_enhance.Fc;
            MidEnhance = tab.lx8_mid_enhance.Gain;

            LowFreq = tab.lx9_low_enhance.Fc;
            LowEnhance = tab.lx9_low_enhance.Gain;

            var type_hp = tab.l3_hpf[tab.Io, ch].Type;
            var type_lp = tab.l4_lpf[tab.Io, ch].Type;
            var bypass_hp = tab.l3_hpf[tab.Io, ch].Bypass;
            var bypass_lp = tab.l4_lpf[tab.Io, ch].Bypass;

            LoadHiLoType(type_hp, true, bypass_hp != 0);
            LoadHiLoType(type_lp, false, bypass_lp != 0);
            // MainDelay is cleared and given the unit before any channel value is set, so each
            // delay is entered under the current unit.
            MainDelay.Clear();
            MainDelay.Unit = DelayUnit;
            UpdateUnits();

            // For each channel index i up to tab.GetChsMax(), the raw site, side and speaker codes
            // are cast to their enums and passed with that channel's delay time.
            for (int i = 0; i < tab.GetChsMax(); i++)
            {
                var om = tab.lx3_out_mode[i];
                var dly = tab.l6_delay[i];

                MainDelay.SetValue(i, (ESite)om.Site, (ESide)om.Side, (ESpeaker)om.Speaker, dly.GetTime());
            }

            // DoResize runs once, after every channel is set, and UpdateViews then redraws.
            MainDelay.DoResize();
            UpdateViews();

            _notChange = false;
        }

        /// <summary>
        /// Checks the radio button that matches MainDelay.Unit; an enum value outside the three
        /// cases leaves the radio buttons as they are.
        /// </summary>
        private void UpdateUnits()
        {
            switch (MainDelay.Unit)
            {
                case EDelayUnit.UNIT_MS: RadioMs.IsChecked = true; break;
                case EDelayUnit.UNIT_CM: RadioCm.IsChecked = true; break;
                case EDelayUnit.UNIT_IH: RadioIn.IsChecked = true; break;
            }
        }

        /// <summary>
        /// IsChecked is a nullable bool, so null counts as unchecked; with no button checked the
        /// result is UNIT_MS.
        /// </summary>
        public EDelayUnit GetUnits()
        {
            if (RadioMs.IsChecked == true)
                return EDelayUnit.UNIT_MS;
            else if (RadioCm.IsChecked == true)
                return EDelayUnit.UNIT_CM;
            else if (RadioIn.IsChecked == true)
                return EDelayUnit.UNIT_IH;

            return EDelayUnit.UNIT_MS;
        }

        /// <summary>
        /// Only NUMBER and GRAPHIC change the toggle buttons, and each branch keeps exactly one of
        /// them checked; both buttons and MainDelay are then redrawn.
        /// </summary>
        private void UpdateViews()
        {
            MainDelay.Mode = Mode;

            if (Mode == EWorkMode.NUMBER)
            {
                ButtonDelayParam.IsChecked = true;
                ButtonDelayGraph.IsChecked = false;
            }
            else if (Mode == EWorkMode.GRAPHIC)
            {
                ButtonDelayGraph.IsChecked = true;
                ButtonDelayParam.IsChecked = false;
            }

            MainDelay.InvalidateVisual();
            ButtonDelayParam.InvalidateVisual();
            ButtonDelayGraph.InvalidateVisual();
        }

        /// <summary>
        /// A delay edit is passed on only when something subscribes and no load is in progress.
        /// </summary>
        private void Main_OnDelayHandle(DspDelayMain thiz, DspDelayItem item, int channel, double data)
        {
            if (OnDelayBarHandle != null && _notChange == false)
                OnDelayBarHandle(this, item, channel, data);
        }

        private void ButtonReset_Click(object sender, RoutedEventArgs e)
        {
            HiFreq = 8000;
            HiEnhance = 0;
            MidFreq = 500;
            MidEnhance = 0;
            LowFreq = 100;
            LowEnhance = 0;

            // Band indexes 0, 1 and 2 stand for high, mid and low, as in the edit handlers below.
            UpdateEnhance(0, HiFreq, HiEnhance);
            UpdateEnhance(1, MidFreq, MidEnhance);
            UpdateEnhance(2, LowFreq, LowEnhance);
        }

        void LoadHiLoType(int type, bool hilo, bool bypass)
        {
            // Keeps only the low four bits, so for example 0x1C becomes 12 and falls in the last
            // range.
            type &= VAL_LEVEL_3;
            if (type >= VAL_LEVEL_0 && type < VAL_LEVEL_1)
            {

            }
            else if ((type >= VAL_LEVEL_1) && (type < VAL_LEVEL_2))
            {

            }
            else if ((type >= VAL_LEVEL_2))
            {

            }

        }

        void UpdateHiLoType(int type, bool hilo)
        {
            if (type >= VAL_LEVEL_0 && type < VAL_LEVEL_1)
            {

            }
            else if ((type >= VAL_LEVEL_1) && (type < VAL_LEVEL_2))
            {

            }
            else if ((type >= VAL_LEVEL_2))
            {

            }
        }

        int GetHiLoType(bool hilo)
        {
            var index = 0;


            return index;
        }

        #region Filter Action

        void ActionLoadHp()
        {

        }

        void ActionLoadLp()
        {

        }

        private void cmbHpPhase_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ActionLoadHp();
        }

        /// <summary>
        /// ActionLoadHp runs first; then the high-pass type stored for the manager's current
        /// channel, not for ch, is read back and passed on with hilo true.
        /// </summary>
        private void cmbHpType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ActionLoadHp();

            var _man = App.GetManager();
            var type = _man.Tab.l3_hpf[_man.Tab.Io, _man.CurCh].Type;
            UpdateHiLoType(type, true);
        }

        private void cmbLpPhase_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ActionLoadLp();
        }

        private void cmbLpType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ActionLoadLp();

            var _man = App.GetManager();
            var type = _man.Tab.l4_lpf[_man.Tab.Io, _man.CurCh].Type;
            UpdateHiLoType(type, false);
        }
        #endregion

        #region Mode Action

        /// <summary>
        /// Setting Mode alone refreshes nothing, because OnValuesChanged is empty; UpdateViews
        /// pushes the mode to MainDelay and the buttons.
        /// </summary>
        private void ButtonDelayParam_OnClick(object sender, RoutedEventArgs e)
        {
            Mode = EWorkMode.NUMBER;
            UpdateViews();
        }

        private void ButtonDelayGraph_OnClick(object sender, RoutedEventArgs e)
        {
            Mode = EWorkMode.GRAPHIC;
            UpdateViews();
        }

        #endregion

        #region Enhance
        void UpdateEnhance(int type, int fc, double gain)
        {
            // Returns during LoadConfig so that values being loaded are not treated as edits.
            if (_notChange) return;

            switch (type)
            {
                case 0: break;
                case 1: break;
                case 2: break;
            }
        }

        #endregion

        private void RadioXX_Checked(object sender, RoutedEventArgs e)
        {
            // This runs for whichever radio button becomes checked. GetUnits then reads all three
            // buttons to decide the unit, which LoadConfig applies again after each reload.
            DelayUnit = GetUnits();
            MainDelay.UpdateDelayUnit(DelayUnit);
        }

        private void TextNoise_OnEditUpdateHandle(XEdit thiz, double val, double min, double max, object msg)
        {
            if (_notChange) return;
        }

        /// <summary>
        /// The edited val is not used; the current HiFreq and HiEnhance property values are passed.
        /// </summary>
        private void TextHeqValue_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            UpdateEnhance(0, HiFreq, HiEnhance);
        }

        private void TextMeqValue_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            UpdateEnhance(1, MidFreq, MidEnhance);
        }

        private void TextLeqValue_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            UpdateEnhance(2, LowFreq, LowEnhance);
        }

        private void TextHeqEnhance_OnOnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            UpdateEnhance(0, HiFreq, HiEnhance);
        }

        private void TextMeqEnhance_OnOnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            UpdateEnhance(1, MidFreq, MidEnhance);
        }

        private void TextLeqEnhance_OnOnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            UpdateEnhance(2, LowFreq, LowEnhance);
        }

        /// <summary>
        /// Any edit of the high-pass frequency text goes to ActionLoadHp.
        /// </summary>
        private void TextHpFreq_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            ActionLoadHp();
        }

        private void TextLpFreq_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            ActionLoadLp();
        }
    }
}
