/*
 * Edits one channel's high-pass and low-pass filters: the corner frequencies, and for each filter
 * a type combo box and an order ("phase") combo box. LoadConfig reads the channel's filter entries
 * from the table and, with _notChange set, decodes each stored type code through HlType to fill
 * and select both combo boxes. User changes go through ActionLoadHp or ActionLoadLp. Each parses
 * the frequency text, turns the two combo selections back into a type index with GetHiLoType, and
 * raises OnHiLoHandle for the channel held in Index. After a type change, the order list is
 * rebuilt from the type stored in the app manager's table.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommLib.comm;
using WpfDspMan.Comm;
using WpfDspMan.Datas;
using WpfDspMan.Types;
namespace WpfDspMan.Views
{
    public partial class DspDradetiaHiLow : UserControl
    {
        /// <summary>
        /// Default corner frequencies are 20 for high-pass and 20000 for low-pass; a change to
        /// either, or to Index, only causes a redraw.
        /// </summary>
        public static readonly DependencyProperty HpfFreqProperty = DependencyProperty.Register(nameof(HpfFreq),
            typeof(uint),
            typeof(DspDradetiaHiLow),
            new PropertyMetadata((uint)20, OnValuesChanged));
        public static readonly DependencyProperty LpfFreqProperty = DependencyProperty.Register(nameof(LpfFreq),
            typeof(uint),
            typeof(DspDradetiaHiLow),
            new PropertyMetadata((uint)20000, OnValuesChanged));
        /// <summary>
        /// Channel number set by LoadConfig and sent as ch with every OnHiLoHandle event.
        /// </summary>
        public static readonly DependencyProperty IndexProperty = DependencyProperty.Register(nameof(Index),
            typeof(int),
            typeof(DspDradetiaHiLow),
            new PropertyMetadata(0, OnValuesChanged));

        public uint HpfFreq
        {
            get { return (uint)GetValue(HpfFreqProperty); }
            set { SetValue(HpfFreqProperty, value); }
        }

        public uint LpfFreq
        {
            get { return (uint)GetValue(LpfFreqProperty); }
            set { SetValue(LpfFreqProperty, value); }
        }

        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }

        /// <summary>
        /// hilo is true for the high-pass filter and false for low-pass; type is the index built by
        /// GetHiLoType, and bypass is true when that index was negative.
        /// </summary>
        public delegate void HiLoEvent(DspDradetiaHiLow thiz, int ch, bool hilo, int fc, int type, bool bypass);
        public event HiLoEvent OnHiLoHandle;

        /// <summary>
        /// Set while LoadConfig fills the controls, so ActionLoadHp and ActionLoadLp raise no event
        /// for those changes.
        /// </summary>
        private bool _notChange;

        static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is DspDradetiaHiLow _uc)) return;
            _uc.InvalidateVisual();
        }

        public DspDradetiaHiLow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If selection handlers fire while the combo boxes are refilled, ActionLoadHp and
        /// ActionLoadLp send nothing, because _notChange is already set.
        /// </summary>
        public void LoadConfig(InfoTab tab, int ch, int mask)
        {
            _notChange = true;

            Index = ch;
            HpfFreq = tab.l3_hpf[tab.Io, ch].Fc;
            LpfFreq = tab.l4_lpf[tab.Io, ch].Fc;

            var type_hp = tab.l3_hpf[tab.Io, ch].Type;
            var type_lp = tab.l4_lpf[tab.Io, ch].Type;
            var bypass_hp = tab.l3_hpf[tab.Io, ch].Bypass;
            var bypass_lp = tab.l4_lpf[tab.Io, ch].Bypass;

            LoadHiLoType(type_hp, true, bypass_hp != 0);
            LoadHiLoType(type_lp, false, bypass_lp != 0);

            _notChange = false;
        }

        /// <summary>
        /// Sends the values now shown for both filters again; nothing is reset in the controls.
        /// </summary>
        private void ButtonReset_Click(object sender, RoutedEventArgs e)
        {
            ActionLoadHp();
            ActionLoadLp();
        }

        /// <summary>
        /// Keeps the low four bits of the code, then uses HlType.FindByIndex to split it into a
        /// filter type and an order.
        /// </summary>
        void LoadHiLoType(int type, bool hilo, bool bypass)
        {
            type &= 0x0F;

            ComboBox uc_type, uc_freq;
            var hi_lo = HlType.FindByIndex(type);
            var tp = hi_lo.Type;
            var so = hi_lo.Order;

            if (hilo)
            {
                uc_type = ComboHpType;
                uc_freq = ComboHpPhase;
            }
            else
            {
                uc_type = ComboLpType;
                uc_freq = ComboLpPhase;
            }

            // FindResource throws if any of these four resource keys is missing.
            var bw = (string)FindResource("Type Bw");
            var bl = (string)FindResource("Type Bl");
            var lk = (string)FindResource("Type Lk");
            var by = (string)FindResource("Type Bypass");

            // The four names are added in a fixed order, so (int)tp selects the matching type and
            // index 3 is always bypass.
            uc_type.Items.Clear();
            uc_type.Items.Add(bw);
            uc_type.Items.Add(bl);
            uc_type.Items.Add(lk);
            uc_type.Items.Add(by);

            uc_freq.Items.Clear();
            foreach (var s in HlType.GetTypeValNames(tp))
            {
                uc_freq.Items.Add(s);
            }


            uc_freq.SelectedIndex = hi_lo.Order;
            if(uc_type.SelectedIndex != (int)tp)
            {
                uc_type.SelectedIndex = (int)tp;
            }

            if (bypass)
            {
                // Bypass overrides the decoded type in the type box, but the order list still
                // belongs to the decoded type.
                uc_type.SelectedIndex = 3;
            }

            // Set again in case a handler for the type change rebuilt the order list and changed
            // its selection.
            if (uc_freq.SelectedIndex != so)
            {
                uc_freq.SelectedIndex = so;
            }
        }

        /// <summary>
        /// Unlike LoadHiLoType, type is not masked here. Only the order list is rebuilt and
        /// selected; the type box is left alone.
        /// </summary>
        void UpdateHiLoType(int type, bool hilo)
        {
            var hi_lo = HlType.FindByIndex(type);
            var tp = hi_lo.Type;

            var uc_freq = hilo ? ComboHpPhase : ComboLpPhase;

            uc_freq.Items.Clear();
            foreach (var s in HlType.GetTypeValNames(tp))
            {
                uc_freq.Items.Add(s);
            }

            uc_freq.SelectedIndex = hi_lo.Order;
        }

        /// <summary>
        /// The reverse of LoadHiLoType: the type box position is read as EHiLowType, and the order
        /// position is clamped and used to pick a value from that type's list. FindTypeAndVal then
        /// maps the type and value to an index.
        /// </summary>
        int GetHiLoType(bool hilo)
        {
            ComboBox uc_type, uc_freq;
            if (hilo)
            {
                uc_type = ComboHpType;
                uc_freq = ComboHpPhase;
            }
            else
            {
                uc_type = ComboLpType;
                uc_freq = ComboLpPhase;
            }

            // Returns 0 if the named combo boxes have not been assigned yet.
            if (uc_type == null) return 0;
            if (uc_freq == null) return 0;

            var index = uc_type.SelectedIndex;
            var order = uc_freq.SelectedIndex;

            var vv = HlType.GetTypeValNum((EHiLowType)index);
            // Example: with nothing selected, order −1 becomes 0; with an empty list, order ends
            // at −1, but val stays 0 because of the length check.
            if (order < 0) order = 0;
            if (order >= vv.Length) order = vv.Length - 1;

            var val = 0;
            if (vv.Length > 0) val = vv[order];

            var rs = HlType.FindTypeAndVal((EHiLowType)index, val);

            return rs.Index;
        }

        /// <summary>
        /// Sends nothing if the text box is missing or empty.
        /// </summary>
        void ActionLoadHp()
        {
            if (TextHpFreq == null) return;
            if (TextHpFreq.Text.Length == 0) return;

            try
            {
                // ushort.Parse throws on text that is not a number or is above 65535; the catch
                // below ignores it, so no event is raised.
                var fc = ushort.Parse(StringHelper.GetNumber(TextHpFreq.Text));
                var type = GetHiLoType(true);
                var bypass = false;
                // A negative index from GetHiLoType is sent as type 0 with bypass set.
                if (type < 0)
                {
                    bypass = true;
                    type = 0;
                }


                if (_notChange == false && OnHiLoHandle != null)
                    OnHiLoHandle(this, Index, true, fc, type, bypass);
            }
            catch (Exception)
            {
            }
        }

        void ActionLoadLp()
        {
            if (TextLpFreq == null) return;
            if (TextLpFreq.Text.Length == 0) return;

            try
            {
                var fc = ushort.Parse(StringHelper.GetNumber(TextLpFreq.Text));
                var type = GetHiLoType(false);
                var bypass = false;
                if (type < 0)
                {
                    bypass = true;
                    type = 0;
                }

                if (_notChange == false && OnHiLoHandle != null)
                    OnHiLoHandle(this, Index, false, fc, type, bypass);
            }
            catch (Exception)
            {
            }
        }

        private void cmbHpPhase_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ActionLoadHp();
        }

        /// <summary>
        /// The event is raised first; then the high-pass type stored for the manager's CurCh, not
        /// Index, is read back to rebuild the order list.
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

        /// <summary>
        /// val is not used; ActionLoadHp parses the text box again.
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
