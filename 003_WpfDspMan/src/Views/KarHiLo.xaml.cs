/*
 * Edits a high-pass and a low-pass filter for one channel. Loading a config table fills the
 * frequency properties and both pairs of combo boxes. Later edits come from a frequency box, a
 * type or phase combo, or the reset button. Each one reads the controls back and raises
 * OnHiLoHandle with channel Index, true for the high-pass side, the frequency, a filter index and
 * a bypass flag. _notChange is shared between loading and the Action methods, and GetHiLoType
 * turns combo indexes into a filter index through HlType while LoadHiLoType works the other way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Comm;
using WpfDspMan.Datas;
using CommLib.comm;
using WpfDspMan.Types;

namespace WpfDspMan.Views
{
	/// <summary>
	/// KarHiLo.xaml 的交互逻辑
	/// </summary>
	public partial class KarHiLo : UserControl
	{
		#region 属性

		public delegate void HiLoEvent(KarHiLo thiz, int ch, bool hilo, int fc, int type, bool bypass);
		public event HiLoEvent OnHiLoHandle;
		public static readonly DependencyProperty HpfFreqProperty =
			DependencyProperty.Register("HpfFreq", typeof(uint), typeof(KarHiLo), new PropertyMetadata((uint)20, new PropertyChangedCallback(OnValuesChanged)));
		public uint HpfFreq
		{
			get { return (uint)GetValue(HpfFreqProperty); }
			set { SetValue(HpfFreqProperty, value); }
		}

		public static readonly DependencyProperty LpfFreqProperty =
			DependencyProperty.Register("LpfFreq", typeof(uint), typeof(KarHiLo), new PropertyMetadata((uint)20000, new PropertyChangedCallback(OnValuesChanged)));
		public uint LpfFreq
		{
			get { return (uint)GetValue(LpfFreqProperty); }
			set { SetValue(LpfFreqProperty, value); }
		}

		public static readonly DependencyProperty IndexProperty =
			DependencyProperty.Register("Index", typeof(int), typeof(KarHiLo), new PropertyMetadata(0, new PropertyChangedCallback(OnValuesChanged)));
		public int Index
		{
			get { return (int)GetValue(IndexProperty); }
			set { SetValue(IndexProperty, value); }
		}

		/// <summary>
		/// Shared change callback for HpfFreq, LpfFreq and Index; it only asks for a redraw and
		/// sends nothing to OnHiLoHandle.
		/// </summary>
		private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			KarHiLo obs = d as KarHiLo;
			if (obs != null)
			{
				obs.InvalidateVisual();
			}
		}
		#endregion

		/// <summary>
		/// True only while LoadKaraokeConfig runs; the Action methods check it so that
		/// selection-changed events fired by loading are not sent back out as user edits.
		/// </summary>
		private bool _notChange;

		public KarHiLo()
		{
			InitializeComponent();
		}

		public void LoadKaraokeConfig(InfoTab tab)
		{   
			_notChange = true;
			AmHpfBase manHp = tab.lk8_hpf;
			AmLpfBase manLp = tab.lk9_lpf;
			HpfFreq = manHp.Fc;
			LpfFreq = manLp.Fc;
			byte hpType = manHp.Type;
			byte lpType = manLp.Type;
			byte hpBypass = manHp.Bypass;
			byte lpBypass = manLp.Bypass;
			// The stored bypass byte counts as bypassed when nonzero, and it overrides the stored
			// type inside LoadHiLoType.
			LoadHiLoType(hpType, true, hpBypass != 0);
			LoadHiLoType(lpType, false, lpBypass != 0);
			_notChange = false;
		}

		/// <summary>
		/// Re-sends the current settings of both filters, high-pass first.
		/// </summary>
		private void ButtonReset_Click(object sender, RoutedEventArgs e)
		{
			ActionLoadHp();
			ActionLoadLp();
		}
 
		private void LoadHiLoType(int type, bool hilo, bool bypass)
		{
			// Keeps only the low four bits, so a stored 0x23 is looked up as 3.
			type &= 15;
			ComboBox cmbType, cmbPhase;
			AnHlItem item = HlType.FindByIndex(type);
			EHiLowType hltype = item.Type;
			int order = item.Order;
			if (hilo)
			{
				cmbType = ComboHpType;
				cmbPhase = ComboHpPhase;
			}
			else
			{
				cmbType = ComboLpType;
				cmbPhase = ComboLpPhase;
			}
			string str_bw = (String)FindResource("Type Bw");
			string str_bl = (String)FindResource("Type Bl");
			string str_lk = (String)FindResource("Type Lk");
			string str_bp = (String)FindResource("Type Bypass");
			// The type combo is rebuilt with four fixed entries, so index 3 always means bypass
			// and indexes 0 to 2 map directly to EHiLowType values.
			cmbType.Items.Clear();
			cmbType.Items.Add(str_bw);
			cmbType.Items.Add(str_bl);
			cmbType.Items.Add(str_lk);
			cmbType.Items.Add(str_bp);

			// Phase choices depend on the type, so this list is rebuilt before the item's Order is
			// selected in it.
			cmbPhase.Items.Clear();
			foreach (string bp in HlType.GetTypeValNames(hltype))
			{
				cmbPhase.Items.Add(bp);
			}

			cmbPhase.SelectedIndex = item.Order;
			if (cmbType.SelectedIndex != (int)hltype)
			{
				cmbType.SelectedIndex = (int)hltype;
			}
			// Bypass wins over the stored type: the type combo shows bypass while the phase combo
			// still lists the stored type's choices.
			if (bypass) cmbType.SelectedIndex = 3;
			if (cmbPhase.SelectedIndex != order)
			{
				cmbPhase.SelectedIndex = order;
			}
		}

		private void UpdateHiLoType(int type, bool hilo)
		{
			ComboBox cmbType, cmbPhase;
			AnHlItem item = HlType.FindByIndex(type);
			EHiLowType hltype = item.Type;
			if (hilo)
			{
				cmbType = ComboHpType;
				cmbPhase = ComboHpPhase;
			}
			else
			{
				cmbType = ComboLpType;
				cmbPhase = ComboLpPhase;
			}

			cmbPhase.Items.Clear();
			foreach (string bp in HlType.GetTypeValNames(hltype))
			{
				cmbPhase.Items.Add(bp);
			}
			cmbPhase.SelectedIndex = item.Order;
		}


		private int GetHiLoType(bool hilo)
		{

			ComboBox cmbType ; 
			ComboBox cmbPhase ;
			if (hilo)
			{
				cmbType = ComboHpType;
				cmbPhase = ComboHpPhase;
			}
			else
			{
				cmbType = ComboLpType;
				cmbPhase = ComboLpPhase;
			}
			if (cmbType == null) return 0;
			if (cmbPhase == null) return 0;
			int type = cmbType.SelectedIndex;
			int order = cmbPhase.SelectedIndex;
			// tvns holds the values valid for the chosen type, and the phase index is clamped into
			// it. For example, index 5 with three values uses tvns[2], and an empty list falls
			// back to value 0.
			int[] tvns = HlType.GetTypeValNum((EHiLowType)type);
			if (order < 0) order = 0;
			if (order >= tvns.Length) order = tvns.Length - 1;
			int ord = 0;
			if (tvns.Length > 0) ord = tvns[order]; 
			AnHlItem item = HlType.FindTypeAndVal((EHiLowType)type, ord);
			return item.Index;
		}

		private void ActionLoadHp()
		{
			if (TextHpFreq == null) return;
			if (TextHpFreq.Text.Length == 0) return;
			try
			{
				// Digits are pulled out of the box text and parsed as UInt16. A parse error or a
				// value above 65535 throws, is caught below, and nothing is sent.
				UInt16 val = UInt16.Parse(CommLib.comm.StringHelper.GetNumber(TextHpFreq.Text));
				int type = GetHiLoType(true); 
				bool bypass = false;
				// A negative filter index is sent as type 0 with bypass set.
				if (type < 0)
				{
					bypass = true;
					type = 0;
				}
				if (!_notChange)
				{
					OnHiLoHandle?.Invoke(this, Index, true, val, type,bypass);
				}
			}
			catch (Exception)
			{
			}
		}

		private void ActionLoadLp()
		{
			if (TextLpFreq == null) return;
			if (TextLpFreq.Text.Length == 0) return;
			try
			{
				UInt16 val = UInt16.Parse(CommLib.comm.StringHelper.GetNumber(TextLpFreq.Text));
				int type = GetHiLoType(false);
				bool bypass = false; 
				if (type < 0)
				{
					bypass = true;
					type = 0;
				}
				if (!_notChange)
				{
					OnHiLoHandle?.Invoke(this, Index, false, val, type, bypass);
				}
			}
			catch (Exception)
			{
			}
		}
		private void cmbHpPhase_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ActionLoadHp();
		}

		private void cmbHpType_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ActionLoadHp();
			// After the edit has been sent, the phase list is rebuilt from the type held in the
			// manager's table rather than from the new selection.
			byte hptyp =App.GetManager().Tab.lk8_hpf.Type ;
			UpdateHiLoType(hptyp, true);
		}

		private void cmbLpPhase_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ActionLoadLp();
		}

		private void cmbLpType_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ActionLoadLp();
			byte lptyp= App.GetManager().Tab.lk9_lpf.Type;
			UpdateHiLoType(lptyp, false);
		}


		private void TextHpFreq_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
		{
			ActionLoadHp();
		}

		private void TextLpFreq_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
		{
			ActionLoadLp();
		}

        public void LoadConfig(InfoTab manTab, int manCurCh, int manMskCh)
        {
            LoadKaraokeConfig(manTab);
        }
    }
}
