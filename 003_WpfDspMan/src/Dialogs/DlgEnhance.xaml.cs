/*
 * Holds the high, mid and low enhance settings (frequency and gain) and one channel's HPF/LPF
 * cutoffs as WPF dependency properties. LoadConfig copies them from an InfoTab, keeping _notChange
 * set for the duration. Edits of the band fields and the Reset button go through UpdateEnhance,
 * which raises OnEnhanceHandle with a band index and that band's current frequency and gain.
 * _notChange is the shared state that decides whether UpdateEnhance reports anything.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Datas;
using WpfDspMan.Views;

namespace WpfDspMan.Dialogs {
  /// <summary>
  /// DlgEnhance.xaml の相互作用ロジック
  /// </summary>
  public partial class DlgEnhance : Window {
    /// <summary>
    /// After a type value is masked with VAL_LEVEL_3, these split it into three ranges: 0 to 5, 6
    /// to 11, and 12 to 15.
    /// </summary>
    const int VAL_LEVEL_0 = 0;
    const int VAL_LEVEL_1 = 6;
    const int VAL_LEVEL_2 = 12;
    const int VAL_LEVEL_3 = 15;

    //====================================================================================
    // 高域/低域のタイプ
    public enum EHiLowType
    {
      BUTTER_WORTH,
      BESSEL      ,
      LINK_WITZ   ,
      BYPASS      ,
    }

    /// <summary>
    /// True only while LoadConfig runs; UpdateEnhance checks it so values copied from the
    /// configuration are not reported back as edits.
    /// </summary>
    bool          _notChange;
    //====================================================================================
    public static readonly DependencyProperty HiFreqProperty =
       DependencyProperty.Register("HiFreq", typeof(int), typeof(DlgEnhance), new PropertyMetadata(8000, OnValuesChanged));

    /// <summary>
    /// The registered default of 8000 matches the value ButtonReset_Click restores; mid and low use
    /// 500 and 100 the same way.
    /// </summary>
    public int HiFreq
    {
      get { return (int)GetValue(HiFreqProperty); }
      set { SetValue(HiFreqProperty, value); }
    }

    public static readonly DependencyProperty HiEnhanceProperty =
       DependencyProperty.Register("HiEnhance", typeof(double), typeof(DlgEnhance), new PropertyMetadata(0.0, OnValuesChanged));
    public double HiEnhance
    {
      get { return (double)GetValue(HiEnhanceProperty); }
      set { SetValue(HiEnhanceProperty, value); }
    }


    public static readonly DependencyProperty MidFreqProperty =
       DependencyProperty.Register("MidFreq", typeof(int), typeof(DlgEnhance), new PropertyMetadata(500, OnValuesChanged));
    public int MidFreq
    {
      get { return (int)GetValue(MidFreqProperty); }
      set { SetValue(MidFreqProperty, value); }
    }

    public static readonly DependencyProperty MidEnhanceProperty =
       DependencyProperty.Register("MidEnhance", typeof(double), typeof(DlgEnhance), new PropertyMetadata(0.0, OnValuesChanged));
    public double MidEnhance
    {
      get { return (double)GetValue(MidEnhanceProperty); }
      set { SetValue(MidEnhanceProperty, value); }
    }


    public static readonly DependencyProperty LowFreqProperty =
       DependencyProperty.Register("LowFreq", typeof(int), typeof(DlgEnhance), new PropertyMetadata(100, OnValuesChanged));
    public int LowFreq
    {
      get { return (int)GetValue(LowFreqProperty); }
      set { SetValue(LowFreqProperty, value); }
    }
    public static readonly DependencyProperty LowEnhanceProperty =
       DependencyProperty.Register("LowEnhance", typeof(double), typeof(DlgEnhance), new PropertyMetadata(0.0, OnValuesChanged));
    public double LowEnhance
    {
      get { return (double)GetValue(LowEnhanceProperty); }
      set { SetValue(LowEnhanceProperty, value); }
    }

    public static readonly DependencyProperty HpfFreqProperty =
       DependencyProperty.Register("HpfFreq", typeof(uint), typeof(DlgEnhance), new PropertyMetadata((uint)20, OnValuesChanged));

    /// <summary>
    /// Unlike the three enhance bands, which come from single fields of the tab, the HPF and LPF
    /// values are read per channel in LoadConfig.
    /// </summary>
    public uint HpfFreq
    {
      get { return (uint)GetValue(HpfFreqProperty); }
      set { SetValue(HpfFreqProperty, value); }
    }

    public static readonly DependencyProperty LpfFreqProperty =
       DependencyProperty.Register("LpfFreq", typeof(uint), typeof(DlgEnhance), new PropertyMetadata((uint)20000, OnValuesChanged));
    public uint LpfFreq
    {
      get { return (uint)GetValue(LpfFreqProperty); }
      set { SetValue(LpfFreqProperty, value); }
    }


    //====================================================================================
    // EnhanceCtrl
    public delegate void         EnhanceEvent      (DlgEnhance thiz, int type, int freq, double gain);
    /// <summary>
    /// Subscribers receive the dialog, the band index (0 high, 1 mid, 2 low), the cutoff frequency
    /// and the gain in that order.
    /// </summary>
    public event EnhanceEvent    OnEnhanceHandle;

    //====================================================================================
    //
    static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }
    //------------------------------------------------------------------------------------
    public DlgEnhance()
    {
      InitializeComponent();
    }

    //------------------------------------------------------------------------------------
    public void LoadConfig(InfoTab tab, int ch, int mask)
    {
      // Set before any property is assigned and cleared after the last step, so any UpdateEnhance
      // call reached in between raises no event.
      _notChange = true;

      HiFreq    = tab.lx7_high_enhance.Fc;
      HiEnhance = tab.lx7_high_enhance.Gain;

      MidFreq    = tab.lx8_mid_enhance.Fc;
      MidEnhance = tab.lx8_mid_enhance.Gain;

      LowFreq    = tab.lx9_low_enhance.Fc;
      LowEnhance = tab.lx9_low_enhance.Gain;

      // The filter tables are indexed by the tab's current Io and the given channel, so the same
      // ch reads a different entry when Io differs.
      HpfFreq = tab.l3_hpf[tab.Io,ch].Fc;
      LpfFreq = tab.l4_lpf[tab.Io,ch].Fc;

      int hpf_type   = tab.l3_hpf [tab.Io,ch].Type;
      int lpf_type   = tab.l4_lpf [tab.Io,ch].Type;
      int hpf_bypass = tab.l3_hpf [tab.Io,ch].Bypass;
      int lpf_bypass = tab.l4_lpf [tab.Io,ch].Bypass;

      // A nonzero Bypass field is passed as true; the bool picks HPF (true) or LPF (false).
      LoadHiLoType (hpf_type, true,  (hpf_bypass != 0));
      LoadHiLoType (lpf_type, false, (lpf_bypass != 0));

      _notChange = false;
    }
    //------------------------------------------------------------------------------------
    void ButtonReset_Click(object sender , RoutedEventArgs e)
    {
      HiFreq    =8000;
      HiEnhance = 0.0;

      MidFreq    =500;
      MidEnhance =0.0;

      LowFreq    =100;
      LowEnhance =0.0;

      // Reset reports all three bands, high, mid, then low, even if their values were already at
      // the defaults, because _notChange is false outside LoadConfig.
      UpdateEnhance (0, HiFreq, HiEnhance);
      UpdateEnhance (1, MidFreq, MidEnhance);
      UpdateEnhance (2, LowFreq, LowEnhance);
    }

    //------------------------------------------------------------------------------------
    void LoadHiLoType (int type, bool hilo,bool bypass)
    {
      // Only the low four bits are kept, so a stored type of 0x23 becomes 3 and falls in the first
      // range, while 0x1C becomes 12 and falls in the last.
      type = type & VAL_LEVEL_3;

      if( type>=VAL_LEVEL_0 && type<VAL_LEVEL_1) {
      }else
      if( type>=VAL_LEVEL_1 && type<VAL_LEVEL_2) {
      }else
      if( type>=VAL_LEVEL_2) {
      }

    }
    //------------------------------------------------------------------------------------
    void UpdateHiLoType (int type, bool hilo)
    {
      if( type>=VAL_LEVEL_0 && type<VAL_LEVEL_1) {
      }else
      if( type>=VAL_LEVEL_1 && type<VAL_LEVEL_2) {
      }else
      if( type>=VAL_LEVEL_2) {
      }
    }
    //------------------------------------------------------------------------------------
    void UpdateEnhance (int type, int fc, double gain)
    {
        // Without this guard, subscribers would see configuration loads as user edits and could
        // write the same values back.
        if( !_notChange) {
          OnEnhanceHandle?.Invoke(this, type, fc, gain);
        }
    }

    /// <summary>
    /// Each band's frequency and gain handlers send the same event. The values come from the
    /// dependency properties, not from val, so editing the mid gain to 3.0 sends (1, MidFreq,
    /// MidEnhance) with whatever MidEnhance holds at that moment.
    /// </summary>
    private void TextHeqValue_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
    {
      UpdateEnhance (0, HiFreq, HiEnhance);
    }
    private void TextMeqValue_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
    {
      UpdateEnhance (1, MidFreq, MidEnhance);
    }
    private void TextLeqValue_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
    {
      UpdateEnhance (2, LowFreq, LowEnhance);
    }
    private void TextHeqEnhance_OnOnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
    {
      UpdateEnhance (0, HiFreq, HiEnhance);
    }
        private void TextMeqEnhance_OnOnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
    {
      UpdateEnhance (1, MidFreq, MidEnhance);
    }
        private void TextLeqEnhance_OnOnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
    {
      UpdateEnhance (2, LowFreq, LowEnhance);
    }

  } //CLASS
} //NAMESPACE
