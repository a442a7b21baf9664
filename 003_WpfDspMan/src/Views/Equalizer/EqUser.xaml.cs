/*
 * Draws and edits an audio equalizer response inside a WPF control: a log-frequency grid starting
 * at 10 Hz, a gain axis, the combined response curve of up to 31 parametric bands plus one
 * high-pass and one low-pass filter, and draggable handles for each of them. Band and filter
 * settings live in the _peq and _phl arrays. LoadConfig or LoadKaraokeConfig fill those arrays
 * from an InfoTab, and the mouse and key handlers edit them in place, with the
 * frequency/gain-to-pixel conversions at the end tying handle positions to the stored values.
 * InitParameters and OnResized rebuild the layout and per-pixel buffers whenever size or data
 * change, and OnRender draws from them. Edits are reported through OnFreqEvent and OnHiloEvent and
 * clicks through OnClickEvent, while the public DoCmd methods toggle bypass, reset the bands or
 * switch the vertical lock and report through OnBypassEvent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WpfDspMan.Views.Equalizer
{
    /// <summary>
    /// A Control that paints everything itself in OnRender; the handle and button objects it keeps
    /// in lists are hit-tested and drawn here, while the filter values they stand for are held in
    /// _peq and _phl.
    /// </summary>
    public class EqUser : System.Windows.Controls.Control
    {
        #region Constants
        /// <summary>
        /// Keys that identify toolbar buttons. UpdateButtons builds the RESET, BYPASS and VLOCK
        /// buttons with these keys, FindButtonByKey looks them up by the same strings, and a host
        /// handling OnClickEvent can compare btn.Key against them.
        /// </summary>
        public const string KEY_SYNC    = "SYNC";
        public const string KEY_RESET   = "RESET";
        public const string KEY_BYPASS  = "BYPASS";
        public const string KEY_V_SYNC  = "VLOCK";
        public const string KEY_GRAPHIC = "GRAPHIC";

        /// <summary>
        /// Number of band slots. InitPeq sizes _peq to this, and every call in this class passes it
        /// as the handle count, so ShowEqNum only decides how many of the slots are visible. GetEq
        /// and SetEq wrap their index modulo the array length, so index 31 addresses band 0.
        /// </summary>
        private const int PEQ_COUNT = 31;
        private const int PHL_COUNT =  1;
        private const bool DEBUG    = true;

        /// <summary>
        /// Frequency limits for all handles: FromFreq2X and FromX2Freq pin values at these ends,
        /// the arrow keys clamp Fc to them, and the default high-pass and low-pass sit exactly on
        /// them.
        /// </summary>
        private const uint MIN_FREQ = 20;
        private const uint MAX_FREQ = 20000;
        /// <summary>
        /// Horizontal positions are measured in decades counted from 10 Hz: x = TableLeft +
        /// (log10(f) - 1) * OffsetX, where OffsetX = TableWidth / LOG_WIDTH_MAX is pixels per
        /// decade. LOG_MIN ≈ 0.301 places 20 Hz, LOG_MAX ≈ 3.301 places 20 kHz, and LOG_WIDTH_MAX ≈
        /// 3.342 (22 kHz) spans the whole plot, leaving a little room right of 20 kHz. With
        /// TableWidth 668.5, OffsetX is 200 and 1 kHz lands 400 pixels right of TableLeft.
        /// </summary>
        private readonly static double LOG_MIN = Math.Log10(MIN_FREQ) - 1;
        private readonly static double LOG_MAX = Math.Log10(MAX_FREQ) - 1;
        private readonly static double LOG_WIDTH_MAX = Math.Log10(MAX_FREQ * 1.1) - 1;

        /// <summary>
        /// Default grid row count and default gain span: DecCount starts at 12 and the tick gains
        /// at -12 and +12 dB, which makes each row 2 dB, the step DrawGrid's labels assume through
        /// _stepGain.
        /// </summary>
        private const int DEC_COUNT = 12;
        private const int TICK_STEP = 3;

        /// <summary>
        /// 均衡状态
        /// </summary>
        public delegate void EqBypassEvent(int ch, bool bypass, bool reset);

        /// <summary>
        /// 点击按钮事件
        /// </summary>
        public delegate void EqClickEvent(EqUser eq, EqButton btn);

        /// <summary>
        /// 频率参数改变
        /// </summary>
        public delegate void EqFreqEvent(bool down, int index, Peq eq);

        /// <summary>
        /// 高低通参数改变
        /// </summary>
        public delegate void EqHiLowEvent(bool down, int index, Phl hl);

        /// <summary>
        /// 均衡状态通知
        /// </summary>
        public event EqBypassEvent OnBypassEvent;

        /// <summary>
        /// 点击按钮通知
        /// </summary>
        public event EqClickEvent OnClickEvent;

        /// <summary>
        /// 均衡频响数据改变通知
        /// </summary>
        public event EqFreqEvent OnFreqEvent;

        /// <summary>
        /// 高低通频响数据改变通知
        /// </summary>
        public event EqHiLowEvent OnHiloEvent;
        #endregion

        #region Dependency Property
        /// <summary>
        /// Every property registered in this region uses OnValuesChanged, so any change, including
        /// the layout values AutoResize writes on each pass, simply invalidates rendering.
        /// </summary>
        private static readonly DependencyProperty ItemSizeProperty     = DependencyProperty.Register("ItemSize", typeof(double), typeof(EqUser), new PropertyMetadata(20.0, OnValuesChanged));
        private static readonly DependencyProperty ItemFontSizeProperty = DependencyProperty.Register("ItemFontSize", typeof(double), typeof(EqUser), new PropertyMetadata(10.0, OnValuesChanged));
        private static readonly DependencyProperty ButtonSyncProperty   = DependencyProperty.Register("ButtonSync", typeof(string), typeof(EqUser), new PropertyMetadata("联调拷贝", OnValuesChanged));
        private static readonly DependencyProperty ButtonResetProperty  = DependencyProperty.Register("ButtonReset", typeof(string), typeof(EqUser), new PropertyMetadata("复位", OnValuesChanged));
        private static readonly DependencyProperty ButtonBypassProperty = DependencyProperty.Register("ButtonBypass", typeof(string), typeof(EqUser), new PropertyMetadata("直通", OnValuesChanged));
        private static readonly DependencyProperty ButtonParamProperty  = DependencyProperty.Register("ButtonParam", typeof(string), typeof(EqUser), new PropertyMetadata("参量均衡", OnValuesChanged));
        private static readonly DependencyProperty ButtonGraphicProperty= DependencyProperty.Register("ButtonGraphic", typeof(string), typeof(EqUser), new PropertyMetadata("图示均衡", OnValuesChanged));
        /// <summary>
        /// When true (the default), AutoResize overwrites the margins, ItemSize and the label,
        /// title and subtitle sizes from the control's actual size on every layout pass, so values
        /// set on those properties are replaced; DrawOneItem also sizes handle text from the handle
        /// height.
        /// </summary>
        private static readonly DependencyProperty IsAutoSizeProperty   = DependencyProperty.Register("IsAutoSize", typeof(bool), typeof(EqUser), new PropertyMetadata(true, OnValuesChanged));

        private static readonly DependencyProperty LabelFontSizeProperty   = DependencyProperty.Register("LabelFontSize", typeof(double), typeof(EqUser), new PropertyMetadata(10.0, OnValuesChanged));
        private static readonly DependencyProperty LabelFontBrushProperty  = DependencyProperty.Register("LabelFontBrush", typeof(Brush), typeof(EqUser), new PropertyMetadata(Brushes.Gray, OnValuesChanged));

        private static readonly DependencyProperty TitleFontSizeProperty   = DependencyProperty.Register("TitleFontSize", typeof(double), typeof(EqUser), new PropertyMetadata(80.0, OnValuesChanged));
        private static readonly DependencyProperty TitleFontBrushProperty  = DependencyProperty.Register("TitleFontBrush", typeof(Brush), typeof(EqUser), new PropertyMetadata((new SolidColorBrush(Color.FromArgb(0x40, 127, 127, 127))), OnValuesChanged));
        private static readonly DependencyProperty SubTitleFontSizeProperty= DependencyProperty.Register("SubTitleFontSize", typeof(double), typeof(EqUser), new PropertyMetadata(20.0, OnValuesChanged));
        private static readonly DependencyProperty SubTitleFontBrushProperty=DependencyProperty.Register("SubTitleFontBrush", typeof(Brush), typeof(EqUser), new PropertyMetadata((new SolidColorBrush(Color.FromArgb(0x7f, 255, 200, 0))), OnValuesChanged));
        private static readonly DependencyProperty SubMaskFontBrushProperty=DependencyProperty.Register("SubMaskFontBrush", typeof(Brush), typeof(EqUser), new PropertyMetadata((new SolidColorBrush(Color.FromArgb(0x7f, 0, 200, 255))), OnValuesChanged));

        private static readonly DependencyProperty ItemForeBrushProperty   = DependencyProperty.Register("ItemForeBrush", typeof(Brush), typeof(EqUser), new PropertyMetadata(Brushes.White, OnValuesChanged));
        private static readonly DependencyProperty ItemBackBrushProperty   = DependencyProperty.Register("ItemBackBrush", typeof(Brush), typeof(EqUser), new PropertyMetadata(Brushes.Gray,OnValuesChanged));
        private static readonly DependencyProperty CurveFillBrushProperty  = DependencyProperty.Register("CurveFillBrush", typeof(Brush), typeof(EqUser), new PropertyMetadata((new SolidColorBrush(Color.FromArgb(0x40, 127, 127, 127))), OnValuesChanged));
        private static readonly DependencyProperty CurveLineBrushProperty  = DependencyProperty.Register("CurveLineBrush", typeof(Brush), typeof(EqUser), new PropertyMetadata(Brushes.IndianRed, OnValuesChanged));
        private static readonly DependencyProperty PhaseFillBrushProperty  = DependencyProperty.Register("PhaseFillBrush", typeof(Brush), typeof(EqUser), new PropertyMetadata((new SolidColorBrush(Color.FromArgb(0x40, 127, 127, 127))), OnValuesChanged));
        private static readonly DependencyProperty PhaseLineBrushProperty  = DependencyProperty.Register("PhaseLineBrush", typeof(Brush), typeof(EqUser), new PropertyMetadata(Brushes.YellowGreen, OnValuesChanged));
        private static readonly DependencyProperty GridLineBrushProperty   = DependencyProperty.Register("GridLineBrush", typeof(Brush), typeof(EqUser), new PropertyMetadata(Brushes.DarkGray, OnValuesChanged));
        private static readonly DependencyProperty GridTickBrushProperty   = DependencyProperty.Register("GridTickBrush", typeof(Brush), typeof(EqUser), new PropertyMetadata(Brushes.GreenYellow, OnValuesChanged));
        private static readonly DependencyProperty GridBoardBrushProperty  = DependencyProperty.Register("GridBoardBrush", typeof(Brush), typeof(EqUser), new PropertyMetadata(Brushes.GreenYellow, OnValuesChanged));

        /// <summary>
        /// Margins between the control edge and the plot; TableWidth and TableHeight subtract them
        /// from ActualWidth and ActualHeight. Gain labels go in the left margin, frequency labels
        /// in the bottom margin, and the toolbar in the top margin, whose height also sets the
        /// button height in UpdateButtons.
        /// </summary>
        public static readonly DependencyProperty TableLeftProperty       = DependencyProperty.Register("TableLeft", typeof(double), typeof(EqUser), new PropertyMetadata(30.0, OnValuesChanged));
        public static readonly DependencyProperty TableRightProperty      = DependencyProperty.Register("TableRight", typeof(double), typeof(EqUser), new PropertyMetadata(50.0, OnValuesChanged));
        public static readonly DependencyProperty TableTopProperty        = DependencyProperty.Register("TableTop", typeof(double), typeof(EqUser), new PropertyMetadata(25.0, OnValuesChanged));
        public static readonly DependencyProperty TableBottomProperty     = DependencyProperty.Register("TableBottom", typeof(double), typeof(EqUser), new PropertyMetadata(20.0, OnValuesChanged));

        /// <summary>
        /// DecCount splits the plot into rows (OffsetY = TableHeight / DecCount); MinTickGain and
        /// MaxTickGain are the gains at the bottom and top edges used by FromGain2Y, FromY2Gain and
        /// InitParameters.
        /// </summary>
        public static readonly DependencyProperty DecCountProperty        = DependencyProperty.Register("DecCount", typeof(int), typeof(EqUser), new PropertyMetadata(DEC_COUNT, OnValuesChanged));
        public static readonly DependencyProperty MinTickGainProperty     = DependencyProperty.Register("MinTickGain", typeof(int), typeof(EqUser), new PropertyMetadata(-DEC_COUNT, OnValuesChanged));
        public static readonly DependencyProperty MaxTickGainProperty     = DependencyProperty.Register("MaxTickGain", typeof(int), typeof(EqUser), new PropertyMetadata(DEC_COUNT, OnValuesChanged));
        /// <summary>
        /// Decimal places InitPeq rounds the default band frequencies to before they are converted
        /// to whole hertz.
        /// </summary>
        public static readonly DependencyProperty FcPlacesProperty        = DependencyProperty.Register("FcPlaces", typeof(int), typeof(EqUser), new PropertyMetadata(2, OnValuesChanged));

        /// <summary>
        /// Title is drawn large and faint behind the grid; SubTitle and SubMask are the two lines
        /// in the plot's top-left corner that LoadConfig fills with channel names.
        /// </summary>
        public static readonly DependencyProperty TitleProperty           = DependencyProperty.Register("Title", typeof(string), typeof(EqUser), new PropertyMetadata("", OnValuesChanged));
        public static readonly DependencyProperty SubTitleProperty        = DependencyProperty.Register("SubTitle", typeof(string), typeof(EqUser), new PropertyMetadata("", OnValuesChanged));
        public static readonly DependencyProperty SubMaskProperty         = DependencyProperty.Register("SubMask", typeof(string), typeof(EqUser), new PropertyMetadata("", OnValuesChanged));

        /// <summary>
        /// Defaults to all slots. InitPeq hides bands whose index is at or above it, and the mouse
        /// handlers skip band handles entirely when it is 0.
        /// </summary>
        public static readonly DependencyProperty ShowEqNumProperty       = DependencyProperty.Register("ShowEqNum", typeof(int), typeof(EqUser), new PropertyMetadata(PEQ_COUNT, OnValuesChanged));
        public static readonly DependencyProperty ShowChNumProperty       = DependencyProperty.Register("ShowChNum", typeof(int), typeof(EqUser), new PropertyMetadata(16, OnValuesChanged));
        /// <summary>
        /// ShowPhase adds a second, unfilled phase trace. ShowHiLow controls whether the H and L
        /// handles are built and drawn and, when false, forces both filters to bypass in the drawn
        /// curve.
        /// </summary>
        public static readonly DependencyProperty ShowPhaseProperty       = DependencyProperty.Register("ShowPhase", typeof(bool), typeof(EqUser), new PropertyMetadata(false, OnValuesChanged));
        public static readonly DependencyProperty ShowHiLowProperty       = DependencyProperty.Register("ShowHiLow", typeof(bool), typeof(EqUser), new PropertyMetadata(true, OnValuesChanged));

        /// <summary>
        /// Chooses where UpdateButtons starts the three buttons: TableLeft, one third or two thirds
        /// of the width. Because OnValuesChanged only repaints, a change takes effect at the next
        /// OnResized.
        /// </summary>
        public static readonly DependencyProperty ToolbarAlignProperty    = DependencyProperty.Register("ToolbarAlign", typeof(EToolbarAlign), typeof(EqUser), new PropertyMetadata(EToolbarAlign.Right, OnValuesChanged));

        /// <summary>
        /// Points the default style lookup at this type so a theme style keyed by EqUser applies,
        /// the usual setup for a WPF custom control.
        /// </summary>
        static EqUser()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EqUser), new FrameworkPropertyMetadata(typeof(EqUser)));
        }

        /// <summary>
        /// Diameter in pixels of every band and filter handle; under auto sizing it becomes
        /// ActualWidth / 48, so 20 pixels at 960 wide.
        /// </summary>
        public double ItemSize
        {
            get { return (double)GetValue(ItemSizeProperty); }
            set { SetValue(ItemSizeProperty, value); }
        }

        public double ItemFontSize
        {
            get { return (double)GetValue(ItemFontSizeProperty); }
            set { SetValue(ItemFontSizeProperty, value); }
        }

        public string ButtonSync
        {
            get { return (string)GetValue(ButtonSyncProperty); }
            set { SetValue(ButtonSyncProperty, value); }
        }

        public string ButtonReset
        {
            get { return (string)GetValue(ButtonResetProperty); }
            set { SetValue(ButtonResetProperty, value); }
        }

        public string ButtonBypass
        {
            get { return (string)GetValue(ButtonBypassProperty); }
            set { SetValue(ButtonBypassProperty, value); }
        }

        public string ButtonParam
        {
            get { return (string)GetValue(ButtonParamProperty); }
            set { SetValue(ButtonParamProperty, value); }
        }

        public string ButtonGraphic
        {
            get { return (string)GetValue(ButtonGraphicProperty); }
            set { SetValue(ButtonGraphicProperty, value); }
        }

        public bool IsAutoSize
        {
            get { return (bool)GetValue(IsAutoSizeProperty); }
            set { SetValue(IsAutoSizeProperty, value); }
        }

        public double LabelFontSize
        {
            get { return (double)GetValue(LabelFontSizeProperty); }
            set { SetValue(LabelFontSizeProperty, value); }
        }

        public Brush LabelFontBrush
        {
            get { return (Brush)GetValue(LabelFontBrushProperty); }
            set { SetValue(LabelFontBrushProperty, value); }
        }

        public double TitleFontSize
        {
            get { return (double)GetValue(TitleFontSizeProperty); }
            set { SetValue(TitleFontSizeProperty, value); }
        }

        public Brush TitleFontBrush
        {
            get { return (Brush)GetValue(TitleFontBrushProperty); }
            set { SetValue(TitleFontBrushProperty, value); }
        }

        public double SubTitleFontSize
        {
            get { return (double)GetValue(SubTitleFontSizeProperty); }
            set { SetValue(SubTitleFontSizeProperty, value); }
        }

        public Brush SubTitleFontBrush
        {
            get { return (Brush)GetValue(SubTitleFontBrushProperty); }
            set { SetValue(SubTitleFontBrushProperty, value); }
        }

        public Brush SubMaskFontBrush
        {
            get { return (Brush)GetValue(SubMaskFontBrushProperty); }
            set { SetValue(SubMaskFontBrushProperty, value); }
        }

        public Brush ItemForeBrush
        {
            get { return (Brush)GetValue(ItemForeBrushProperty); }
            set { SetValue(ItemForeBrushProperty, value); }
        }

        public Brush ItemBackBrush
        {
            get { return (Brush)GetValue(ItemBackBrushProperty); }
            set { SetValue(ItemBackBrushProperty, value); }
        }

        public Brush CurveFillBrush
        {
            get { return (Brush)GetValue(CurveFillBrushProperty); }
            set { SetValue(CurveFillBrushProperty, value); }
        }

        public Brush CurveLineBrush
        {
            get { return (Brush)GetValue(CurveLineBrushProperty); }
            set { SetValue(CurveLineBrushProperty, value); }
        }

        public Brush PhaseFillBrush
        {
            get { return (Brush)GetValue(PhaseFillBrushProperty); }
            set { SetValue(PhaseFillBrushProperty, value); }
        }

        public Brush PhaseLineBrush
        {
            get { return (Brush)GetValue(PhaseLineBrushProperty); }
            set { SetValue(PhaseLineBrushProperty, value); }
        }

        public Brush GridLineBrush
        {
            get { return (Brush)GetValue(GridLineBrushProperty); }
            set { SetValue(GridLineBrushProperty, value); }
        }

        public Brush GridTickBrush
        {
            get { return (Brush)GetValue(GridTickBrushProperty); }
            set { SetValue(GridTickBrushProperty, value); }
        }

        public Brush GridBoardBrush
        {
            get { return (Brush)GetValue(GridBoardBrushProperty); }
            set { SetValue(GridBoardBrushProperty, value); }
        }

        /// <summary>
        /// 属性值改变时默认处理
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Shared by every property registration: a value change only invalidates rendering,
            // and the layout is rebuilt later, when OnRender sees a size change or a caller runs
            // OnResized.
            EqUser uc = d as EqUser;
            if (uc == null)
            {
                return;
            }

            uc.InvalidateVisual();
        }
        #endregion

        #region UI Layout
        #region Table
        /// <summary>
        /// 边距
        /// </summary>
        public double TableLeft
        {
            get { return (double)GetValue(TableLeftProperty); }
            set { SetValue(TableLeftProperty, value); }
        }

        /// <summary>
        /// 边距
        /// </summary>
        public double TableRight
        {
            get { return (double)GetValue(TableRightProperty); }
            set { SetValue(TableRightProperty, value); }
        }

        /// <summary>
        /// 边距
        /// </summary>
        public double TableTop
        {
            get { return (double)GetValue(TableTopProperty); }
            set { SetValue(TableTopProperty, value); }
        }

        /// <summary>
        /// 边距
        /// </summary>
        public double TableBottom
        {
            get { return (double)GetValue(TableBottomProperty); }
            set { SetValue(TableBottomProperty, value); }
        }

        /// <summary>
        /// 表格宽度
        /// </summary>
        private double TableWidth { get { return ActualWidth - TableLeft - TableRight; } }

        /// <summary>
        /// 表格高度
        /// </summary>
        private double TableHeight { get { return ActualHeight - TableTop - TableBottom; } }

        /// <summary>
        /// 频响曲线主框
        /// </summary>
        private double OffsetX { get { return TableWidth / LOG_WIDTH_MAX; } }

        /// <summary>
        /// 增益
        /// </summary>
        private double OffsetY { get { return TableHeight / DecCount; } }
        #endregion

        #region TICK
        /// <summary>
        /// 刻度个数
        /// </summary>
        public int DecCount
        {
            get { return (int)GetValue(DecCountProperty); }
            set { SetValue(DecCountProperty, value); }
        }

        /// <summary>
        /// 最小增益
        /// </summary>
        public int MinTickGain
        {
            get { return (int)GetValue(MinTickGainProperty); }
            set { SetValue(MinTickGainProperty, value); }
        }

        /// <summary>
        /// 最大增益
        /// </summary>
        public int MaxTickGain
        {
            get { return (int)GetValue(MaxTickGainProperty); }
            set { SetValue(MaxTickGainProperty, value); }
        }

        /// <summary>
        /// 频率小数位
        /// </summary>
        public int FcPlaces
        {
            get { return (int)GetValue(FcPlacesProperty); }
            set { SetValue(FcPlacesProperty, value); }
        }
        #endregion

        #region TITLE
        #region TITLE
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// 副标题
        /// </summary>
        public string SubTitle
        {
            get { return (string)GetValue(SubTitleProperty); }
            set { SetValue(SubTitleProperty, value); }
        }
        /// <summary>
        /// 副标题
        /// </summary>
        public string SubMask
        {
            get { return (string)GetValue(SubMaskProperty); }
            set { SetValue(SubMaskProperty, value); }
        }
        #endregion
        #endregion

        #region LAYOUT
        /// <summary>
        /// 显示的的EQ数目
        /// </summary>
        public int ShowEqNum
        {
            get { return (int)GetValue(ShowEqNumProperty); }
            set { SetValue(ShowEqNumProperty, value); }
        }

        /// <summary>
        /// 显示的通道数目
        /// </summary>
        public int ShowChNum
        {
            get { return (int)GetValue(ShowChNumProperty); }
            set { SetValue(ShowChNumProperty, value); }
        }

        /// <summary>
        /// 显示相位
        /// </summary>
        public bool ShowPhase
        {
            get { return (bool)GetValue(ShowPhaseProperty); }
            set { SetValue(ShowPhaseProperty, value); }
        }

        /// <summary>
        /// 显示高低通
        /// </summary>
        public bool ShowHiLow
        {
            get { return (bool)GetValue(ShowHiLowProperty); }
            set { SetValue(ShowHiLowProperty, value); }
        }

        /// <summary>
        /// 按钮区位置
        /// </summary>
        public EToolbarAlign ToolbarAlign
        {
            get { return (EToolbarAlign)GetValue(ToolbarAlignProperty); }
            set { SetValue(ToolbarAlignProperty, value); }
        }
        #endregion
        #endregion

        #region Debug View Items
        /// <summary>
        /// EQ控制项
        /// </summary>
        private readonly List<EqItem> _eqItems = new List<EqItem>();

        /// <summary>
        /// 高低通控制项
        /// </summary>
        private readonly List<HlpItem> _hlpItems = new List<HlpItem>();

        /// <summary>
        /// 按钮列表
        /// </summary>
        private readonly List<EqButton> _buttons = new List<EqButton>();
        #endregion

        #region Graph Draw Parameters        
        /// <summary>
        /// EQ参数
        /// </summary>
        private Peq[] _peq;

        /// <summary>
        /// 高低通参数
        /// </summary>
        private Phl[] _phl;

        /// <summary>
        /// 等宽数据列表
        /// </summary>
        private readonly double[] _pStepList = new double[9];

        /// <summary>
        /// Built once in the constructor from the control's font properties and used by every text
        /// draw and measurement; later changes to FontFamily or FontWeight do not reach this
        /// readonly field.
        /// </summary>
        private readonly Typeface _tf;

        #region Init Parameters
        /// <summary>
        /// 曲线
        /// </summary>
        private Point[] _eqPointList;
        /// <summary>
        /// Screen points for the magnitude and phase traces, one per pixel column; InitParameters
        /// reallocates both with _pixel entries and DrawCurve fills entry i with x = TableLeft + i.
        /// </summary>
        private Point[] _phasePointList;

        /// <summary>
        /// 比列增益
        /// </summary>
        private double _ratio;
        /// <summary>
        /// Together with _ratio (pixels per dB, TableHeight / 24 with the default span), this is
        /// pixels per degree of phase, TableHeight / 360 by default, so ±180° reaches the plot
        /// edges from a centred 0 dB line.
        /// </summary>
        private double _phaseRatio;
        /// <summary>
        /// Band shown in DrawMemo's status line; OnMouseDown sets it to the band whose handle or Q
        /// tag was hit and leaves it unchanged when nothing is hit.
        /// </summary>
        private int _currEqIndex;

        /// <summary>
        /// 每像素一个数据
        /// </summary>
        private float[] _yOutList;
        /// <summary>
        /// Per-pixel filter outputs filled by XFilterCurve in DrawCurve; magnitude values are
        /// multiplied by _ratio and phase values by _phaseRatio to get pixel offsets from the 0 dB
        /// line.
        /// </summary>
        private float[] _yPhaseOutList;

        /// <summary>
        /// When true, dragging a band handle changes only its gain: OnMouseMove leaves X alone, so
        /// Fc is recomputed from an unchanged position. DoCmdVLock toggles it and the VLOCK button
        /// mirrors it.
        /// </summary>
        private bool _lockV = true;
        /// <summary>
        /// Whole-EQ bypass. While set, DrawCurve draws every band and both filters as bypassed
        /// without touching _peq or _phl, and OnRender prints the bypass caption. LoadConfig reads
        /// it from the table and the DoCmd methods toggle or clear it.
        /// </summary>
        private bool _allByPass = false;
        private bool _isInit = false;

        /// <summary>
        /// 当前行高
        /// </summary>
        private double _savedH = 0;
        /// <summary>
        /// Size last seen by OnRender, together with _savedH. Zero means nothing has been rendered
        /// yet, which makes OnRender run the full initialisation; LoadConfig sets both to 1 so that
        /// path is skipped and the loaded bands survive, because the next render sees a size change
        /// and only calls OnResized.
        /// </summary>
        private double _savedW = 0;

        /// <summary>
        /// Plot width in whole pixels (|TableWidth| rounded), which is also the number of samples
        /// computed for each trace.
        /// </summary>
        private int _pixel = 0;

        /// <summary>
        /// y方向标度
        /// </summary>
        private double _stdY = 0;
        #endregion
        #endregion

        #region Active Item Colors
        /// <summary>
        /// Base colours DrawOneItem uses for unselected handles: half-transparent black fill, white
        /// outline and white text.
        /// </summary>
        private readonly Color _activeItemColor  = Colors.Black;
        private readonly Color _activeBoardColor = Colors.White;
        #endregion

        #region Step gain
        /// <summary>
        /// step dB
        /// </summary>
        private readonly int _stepGain = 2;
        #endregion

        /// <summary>
        /// At construction ActualWidth and ActualHeight are 0, so the positions computed here come
        /// from negative table sizes and are provisional. The default band frequencies do not
        /// depend on the width, and the first render with a real size reruns all three
        /// initialisers.
        /// </summary>
        public EqUser()
        {
            _tf = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            
            InitParameters();
            InitPeq(PEQ_COUNT, ShowEqNum);
            InitHlp();
        }

        /// <summary>
        /// 读取均衡参数
        /// </summary>
        /// <param name="peq"></param>
        private Peq GetEq(int index)
        {
            // The index wraps by the array length, so any non-negative index maps to a slot; a
            // negative index gives a negative remainder and the array access throws.
            return _peq[(index % _peq.Length)];
        }

        /// <summary>
        /// 给均衡参数赋值
        /// </summary>
        /// <param name="index"></param>
        /// <param name="peq"></param>
        public void SetEq(int index, Peq peq)
        {
            // Replaces the whole band, then runs OnResized so the band's handle and Q tags move to
            // the new Fc, gain and Q. No change event is raised.
            _peq[(index % _peq.Length)] = peq;

            OnResized();
        }

        /// <summary>
        /// 得到高低通参数
        /// </summary>
        /// <param name="peq"></param>
        public Phl GetHlp(int index)
        {
            // Slot 0 is the high-pass and slot 1 the low-pass, as InitHlp and LoadConfig fill
            // them; there is no wrap here, so other indexes throw.
            return _phl[index];
        }

        /// <summary>
        /// 给高低通参数赋值
        /// </summary>
        /// <param name="index"></param>
        /// <param name="hlp"></param>
        public void SetHlp(int index, Phl phl)
        {
            // Stores the filter and re-lays out, which moves the H or L handle to the new Fc.
            _phl[index] = phl;

            OnResized();
        }

        /// <summary>
        /// 加载PEQ参数
        /// </summary>
        /// <param name="tab"></param>
        /// <param name="ch"></param>
        /// <param name="msk"></param>
        public void LoadConfig(WpfDspMan.Datas.InfoTab tab, int ch, int msk)
        {
            // tab.Io selects the side of every table lookup below; Io 0 reads the OutHl flag and
            // any other value reads InHl. ShowEqNum and ShowChNum come from the table's maxima,
            // and setting them only repaints.
            ShowHiLow   = (tab.Io == 0 ? tab.OutHl : tab.InHl);
            ShowEqNum   = tab.GetEqsMax();
            ShowChNum   = tab.GetChsMax();

            // Marks the control as already initialised so the next OnRender does not run InitPeq
            // and wipe the bands copied below; it still sees a size change and calls OnResized
            // instead.
            if (_savedW == 0 || _savedH == 0)
            {
                _savedW = 1;
                _savedH = 1;
            }

            // A non-zero EqByPass in the channel's gain entry means the whole EQ of that channel
            // is bypassed.
            _allByPass  = tab.l1_gain[tab.Io, ch].EqByPass != 0;

            // Resets every slot to defaults and rebuilds the handles with visibility from the new
            // ShowEqNum before copying, so bands past ShowEqNum keep default values.
            InitPeq(PEQ_COUNT, ShowEqNum);

            lock (_peq)
            {
                // Copies only the visible bands; the loop also stops at the slot count, so a table
                // maximum above 31 is cut to 31.
                for (int i = 0; i < ShowEqNum && i < _peq.Length; i++)
                {
                    _peq[i].Fc     = tab.l2_peq[tab.Io, ch, i].Fc;
                    _peq[i].Gain   = tab.l2_peq[tab.Io, ch, i].Gain;
                    _peq[i].Type   = tab.l2_peq[tab.Io, ch, i].Type;
                    _peq[i].Q      = tab.l2_peq[tab.Io, ch, i].Q;
                    _peq[i].Bypass = tab.l2_peq[tab.Io, ch, i].Bypass;
                }
            }

            lock (_phl)
            {
                // Slot 0 takes the table's high-pass entry and slot 1 its low-pass entry. The
                // table's Type field becomes Slope, while Phl.Type is set to 0 or 1 to mark which
                // filter the slot holds. When the filters are hidden, both are stored as bypassed.
                if (_phl.Length > 1)
                {
                    int i = 0;
                    _phl[i].Fc     = tab.l3_hpf[tab.Io, ch].Fc;
                    _phl[i].Type   = 0;
                    _phl[i].Bypass = tab.l3_hpf[tab.Io, ch].Bypass;
                    _phl[i].Slope  = tab.l3_hpf[tab.Io, ch].Type;
                    _phl[i].Bypass = tab.l3_hpf[tab.Io, ch].Bypass;
                    if (!ShowHiLow)
                    {
                        _phl[i].Bypass = 1;
                    }

                    i = 1;
                    _phl[i].Fc     = tab.l4_lpf[tab.Io, ch].Fc;
                    _phl[i].Type   = 1;
                    _phl[i].Bypass = tab.l4_lpf[tab.Io, ch].Bypass;
                    _phl[i].Slope  = tab.l4_lpf[tab.Io, ch].Type;
                    _phl[i].Bypass = tab.l4_lpf[tab.Io, ch].Bypass;
                    if (!ShowHiLow)
                    {
                        _phl[i].Bypass = 1;
                    }
                }
            }

            // The subtitle shows the 1-based channel and its output mode name, so ch 0 gives "CH1
            // - " followed by the name. When msk names a valid channel it adds a second line for
            // that channel; any out-of-range value, such as -1, clears it.
            WpfDspMan.Types.AmOutputModeBase outMk = tab.lx3_out_mode[ch];

            SubTitle = "CH" + (ch + 1).ToString() + " - " + outMk.GetMakeName(tab.Io);
            if (msk >= 0 && msk < tab.lx3_out_mode.Length)
            {
                outMk = tab.lx3_out_mode[msk];

                SubMask = "CH" + (msk + 1).ToString() + " - " + outMk.GetMakeName(tab.Io);
            }
            else
            {
                SubMask = "";
            }

            // Moves the handles to the loaded Fc and gain values and rebuilds the toolbar, so the
            // bypass button picks up the _allByPass value read above.
            OnResized();

            this.InvalidateVisual();
        }

        /// <summary>
        /// Same flow as LoadConfig for the karaoke input: a fixed 15 visible bands, no channel
        /// count, band and filter values from the lk tables, and a fixed subtitle with no mask
        /// line.
        /// </summary>
        public void LoadKaraokeConfig(WpfDspMan.Datas.InfoTab tab)
        {
            ShowHiLow   = tab.HasKaraoke;
            ShowEqNum   = 15;
            ShowChNum   = 0;

            if (_savedW == 0 || _savedH == 0)
            {
                _savedW = 1;
                _savedH = 1;
            }

            _allByPass  = tab.lk1_inp_gain.EqByPass != 0;

            InitPeq(PEQ_COUNT, ShowEqNum);

            lock (_peq)
            {
                for (int i = 0; i < ShowEqNum && i < _peq.Length; i++)
                {
                    _peq[i].Q      = tab.lk10_eq[i].Q;
                    _peq[i].Fc     = tab.lk10_eq[i].Fc;
                    _peq[i].Gain   = tab.lk10_eq[i].Gain;
                    _peq[i].Type   = tab.lk10_eq[i].Type;
                    _peq[i].Bypass = tab.lk10_eq[i].Bypass;
                }
            }

            lock (_phl)
            {
                if (_phl.Length > 1)
                {
                    int i = 0;
                    _phl[i].Fc     = tab.lk8_hpf.Fc;
                    _phl[i].Type   = 0;
                    _phl[i].Bypass = tab.lk8_hpf.Bypass;
                    _phl[i].Slope  = tab.lk8_hpf.Type;
                    _phl[i].Bypass = tab.lk8_hpf.Bypass;
                    if (!ShowHiLow)
                    {
                        _phl[i].Bypass = 1;
                    }

                    i = 1;
                    _phl[i].Fc     = tab.lk9_lpf.Fc;
                    _phl[i].Type   = 1;
                    _phl[i].Bypass = tab.lk9_lpf.Bypass;
                    _phl[i].Slope  = tab.lk9_lpf.Type;
                    _phl[i].Bypass = tab.lk9_lpf.Bypass;
                    if (!ShowHiLow)
                    {
                        _phl[i].Bypass = 1;
                    }
                }
            }

            SubTitle = "Karaoke";
            SubMask  = "";

            OnResized();

            this.InvalidateVisual();
        }

        /// <summary>
        /// 控件大小变化的时候
        /// </summary>
        /// <param name="sizeInfo"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // Re-lays out as soon as the control has a width, so handles and buttons are in place
            // before the next render; OnRender also compares sizes and may run OnResized again.
            base.OnRenderSizeChanged(sizeInfo);

            if (sizeInfo.NewSize.Width > 0)
            {
                OnResized();
            }
        }

        /// <summary>
        /// 自动调整布局
        /// </summary>
        private void AutoResize()
        {
            // Derives all margins and sizes from the current size. TableTop is at least
            // (ActualHeight - 6) / 18, TableLeft is the measured width of "+0dB", TableRight a
            // quarter of that, and ItemSize is ActualWidth / 48. LabelFontSize is then set from
            // TableHeight, which itself came from the previous LabelFontSize, so each call starts
            // from the last call's result. Example: 360 high with label size 10 gives TableTop 20,
            // TableBottom 15, TableHeight 325 and a new label size of about 10.2.
            if (IsAutoSize && ActualHeight > 0)
            {
                // A floor of 1 keeps the margins derived from the label size from collapsing to
                // zero.
                if (LabelFontSize < 1)
                {
                    LabelFontSize = 1;
                }
                TableTop    = LabelFontSize * 2;
                if (ActualHeight > 0 && TableTop < ((ActualHeight - 6) / 18))
                {
                    TableTop = (ActualHeight - 6) / 18;
                }
                TableBottom = LabelFontSize * 1.5;
                TableLeft   = GMeasureString("+0dB", LabelFontSize).Width;
                TableRight  = TableLeft / 4;

                if (ActualWidth > 0)
                {
                    ItemSize    = ActualWidth / 48;
                }

                // Title and subtitle sizes scale with the plot height: a 325-pixel plot gives a
                // title size of about 81 and a subtitle size of about 20.
                LabelFontSize   = TableHeight / 32;
                TitleFontSize   = TableHeight / 4;
                SubTitleFontSize= TableHeight / 16;
            }
        }

        /// <summary>
        /// 如果子元素大小改变后，要重新初始化
        /// </summary>
        private void OnResized()
        {
            // 清空按钮区重建
            lock (_buttons)
            {
                // Buttons are discarded so UpdateButtons recreates them, which rebuilds their
                // selected states from _allByPass and _lockV instead of carrying them over.
                _buttons.Clear();
            }

            // 尺寸发生变化
            InitParameters();

            Peq[] peq = _peq;
            Phl[] phl = _phl;

            double halfW, halfH;

            // 均衡点
            halfW = ItemSize / 2;
            halfH = ItemSize / 2;

            // 维持点位置不变
            foreach (EqItem item in _eqItems)
            {
                // Each handle is re-centred on its band's current Fc and gain, so after a resize
                // the handles sit where their stored values put them; MoveTags places the Q tags
                // for the band's Q.
                Peq eq = peq[item.EqIndex];

                item.H = ItemSize;
                item.W = ItemSize;

                // X and Y are the handle's top-left corner, hence the half-size offsets;
                // FromFreq2X and FromGain2Y pin out-of-range values to the plot edges.
                item.X = FromFreq2X(eq.Fc) - halfW;
                item.Y = FromGain2Y(eq.Gain) - halfH;

                item.MoveTags(eq.Q);
            }

            // 高低通控制点
            halfW = ItemSize / 2;
            halfH = ItemSize / 2;

            foreach (HlpItem item in _hlpItems)
            {
                phl = _phl;

                // The H and L handles take X from the filter frequencies but a fixed height: half
                // of MaxTickGain and half of MinTickGain in integer division, +6 and -6 dB by
                // default (11 would give 5). InitHlp first puts them at +3 and -3 dB; this is
                // where they move afterwards.
                switch (item.HorLabel)
                {
                case "H":
                    item.X = FromFreq2X(phl[0].Fc) - halfW;
                    item.Y = FromGain2Y(MaxTickGain / 2) - halfH;

                    item.W = ItemSize;
                    item.H = ItemSize;
                    break;
                case "L":
                    item.X = FromFreq2X(phl[1].Fc) - halfW;
                    item.Y = FromGain2Y(MinTickGain / 2) - halfH;

                    item.W = ItemSize;
                    item.H = ItemSize;
                    break;
                }
            }

            // 功能按钮
            UpdateButtons();
        }

        /// <summary>
        /// 按key查找按钮
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private EqButton FindButtonByKey(string key)
        {
            // Returns the first button with that key, or null while UpdateButtons has not built
            // the toolbar; the lock matches every other access to _buttons.
            lock (_buttons)
            {
                return _buttons.FirstOrDefault((e) => e.Key == key);
            }
        }

        /// <summary>
        /// 更新按钮组
        /// </summary>
        private void UpdateButtons()
        {
            // Lays out three buttons (reset, bypass, vertical lock) left to right in the top
            // margin, each (w / 3 - TableRight) / 3 - 3 wide with 3-pixel gaps and TableTop - 3
            // high. Example: 960 wide with TableRight 10 gives buttons about 100.3 pixels wide
            // starting at 640 for right alignment. Existing buttons are only moved and resized;
            // missing ones are created with a click handler and a selected state taken from the
            // current fields.
            double btnW;
            double dblH = TableHeight / 16;
            double marg = TableRight;

            // 按钮区域
            double w = ActualWidth > 0 ? ActualWidth : 600;
            double h = ActualHeight > 0 ? ActualHeight : 350;
            // Right alignment is the starting value; the branches below choose TableLeft for Left
            // and one third of the width for Center.
            double x = w * 2 / 3;
            btnW     = (w / 3 - TableRight) / 3 - 3;

            bool b;
            double btnH = TableTop - 3;

            if (ToolbarAlign == EToolbarAlign.Left)
            {
                x = TableLeft;
            }
            else if (ToolbarAlign == EToolbarAlign.Center)
            {
                x = w * 1 / 3;
            }
            else if (ToolbarAlign == EToolbarAlign.Right)
            {
                x = w * 2 / 3;
            }

            // ========== 复位按钮
            string title = ButtonReset;

            EqButton btn = FindButtonByKey(KEY_RESET);
            if (btn == null)
            {
                // Only new buttons subscribe DoClickHandler; reused buttons already have it, so
                // the handler is not attached twice.
                btn = new EqButton() { Title = title, Key = KEY_RESET };
                btn.OnClickHandler += new EqButton.ClickEvent(DoClickHandler);

                b = false;
            }
            else
            {
                b = true;
            }

            btn.X = x;
            btn.Y = 0;
            btn.W = btnW;
            btn.H = btnH;

            lock (_buttons)
            {
                if (!b)
                {
                    _buttons.Add(btn);
                }
            }

            // ========== 直通按钮
            x += btnW + 3;

            title = ButtonBypass;
            btn   = FindButtonByKey(KEY_BYPASS);
            if (btn == null)
            {
                btn = new EqButton() { Title = title };
                btn.Key      = KEY_BYPASS;
                // The bypass button's selected state starts from _allByPass; DoCmdBypass keeps the
                // two in step afterwards.
                btn.IsSelect = _allByPass;
                btn.OnClickHandler += new EqButton.ClickEvent(DoClickHandler);

                b = false;
            }
            else
            {
                b = true;
            }

            btn.X = x;
            btn.Y = 0;
            btn.W = btnW;
            btn.H = btnH;

            lock (_buttons)
            {
                if (!b)
                {
                    _buttons.Add(btn);
                }
            }

            // ========== 图示参量按钮
            x += btnW + 3;

            btn = FindButtonByKey(KEY_V_SYNC);
            if (btn == null)
            {
                // This button carries two captions, ButtonParam as Title and ButtonGraphic as
                // SelTitle, and its selected state mirrors _lockV.
                btn = new EqButton() { Title = ButtonParam, SelTitle = ButtonGraphic };
                btn.Key      = KEY_V_SYNC;
                btn.IsSelect = _lockV;
                btn.OnClickHandler += new EqButton.ClickEvent(DoClickHandler);

                b = false;
            }
            else
            {
                b = true;
            }

            btn.X = x;
            btn.Y = 0;
            btn.W = btnW;
            btn.H = btnH;

            lock (_buttons)
            {
                if (!b)
                {
                    _buttons.Add(btn);
                }
            }
        }

        /// <summary>
        /// 获取绘图画布总宽度
        /// </summary>
        /// <returns></returns>
        private double GetMaxWidth()
        {
            // Same value as TableWidth; negative before the control has a size.
            return TableWidth;
        }

        /// <summary>
        /// Y处理键盘
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Arrow keys nudge the selected band: Up and Down add or subtract 0.1 dB, Left and
            // Right scale Fc by 0.9 or 1.1. Key events arrive only while the control or a child
            // has keyboard focus. Each change re-lays out and repaints, and no OnFreqEvent is
            // raised.
            base.OnKeyUp(e);

            Peq[] peq = _peq;

            if (e.Key == Key.Up)
            {
                foreach (EqItem item in _eqItems)
                {
                    if (item.IsSelect)
                    {
                        // Gain is not limited here; FromGain2Y pins any gain beyond the tick range
                        // to the plot edge when the handle is placed.
                        peq[item.EqIndex].Gain += 0.1f;

                        OnResized();
                        this.InvalidateVisual();
                    }
                }
            }
            else if (e.Key == Key.Down)
            {
                foreach (EqItem item in _eqItems)
                {
                    if (item.IsSelect)
                    {
                        peq[item.EqIndex].Gain -= 0.1f;

                        OnResized();
                        this.InvalidateVisual();
                    }
                }
            }
            else if (e.Key == Key.Left)
            {
                foreach (EqItem item in _eqItems)
                {
                    if (item.IsSelect)
                    {
                        // Each step keeps Fc inside MIN_FREQ..MAX_FREQ, as a drag does.
                        peq[item.EqIndex].Fc = (ushort)Math.Clamp(peq[item.EqIndex].Fc * 0.9f, MIN_FREQ, MAX_FREQ);

                        OnResized();
                        this.InvalidateVisual();
                    }
                }
            }
            else if (e.Key == Key.Right)
            {
                foreach (EqItem item in _eqItems)
                {
                    if (item.IsSelect)
                    {
                        // Example: 1000 Hz becomes 1100, while 19000 Hz becomes 20900 and is
                        // clamped to 20000; the ushort cast then drops any fraction.
                        peq[item.EqIndex].Fc = (ushort)Math.Clamp(peq[item.EqIndex].Fc * 1.1f, MIN_FREQ, MAX_FREQ);

                        OnResized();
                        this.InvalidateVisual();
                    }
                }
            }
        }

        #region INIT Functions
        /// <summary>
        /// 初始化
        /// </summary>
        private void InitParameters()
        {
            // Rebuilds everything derived from the current size: margins through AutoResize, the
            // in-decade grid offsets, the per-pixel buffers and the vertical scale. The buffers
            // are reallocated here, so this must run before anything reads _pixel, _ratio or those
            // arrays for a new size.
            int n = 0;

            AutoResize();

            // 等宽栅格
            for (int i = 20; i <= 100; i += 10)
            {
                // Offsets of 20, 30 ... 100 within one decade, measured from the decade's 10:
                // entry 0 is 20, entry 3 is 50 and entry 8 is a full decade (OffsetX). DrawGrid
                // adds them to each decade start for its vertical lines and frequency labels.
                _pStepList[n++] = OffsetX * (Math.Log10(i) - 1);
            }

            // One sample per horizontal pixel; the absolute value keeps the array size
            // non-negative while TableWidth is still negative before the first layout.
            _pixel      = Convert.ToInt32(GetMaxWidth());
            if (_pixel < 0)
            {
                _pixel  = -_pixel;
            }
            _yOutList   = new float[_pixel];
            _yPhaseOutList = new float[_pixel];
            _eqPointList= new Point[_pixel];
            _phasePointList = new Point[_pixel];

            // 计算标度
            float gain = Math.Abs(MaxTickGain - MinTickGain);
            float absY = Math.Abs(MaxTickGain);
            int   maxY = MaxTickGain;
            int   minY = MinTickGain;
            float difY = Math.Abs(maxY - minY);
            double height = TableHeight * difY / gain;
            double stdY   = TableHeight * absY / gain + TableTop;

            _ratio        = height / Math.Abs(maxY - minY);
            _phaseRatio   = height / (360f * difY / gain);
            _stdY         = (int)stdY;
        }

        /// <summary>
        /// 初始化频响参数
        /// </summary>
        private void InitPeq(int peqCount, int showNum)
        {
            // sw is the 20 Hz to 20 kHz span, three decades (3 * OffsetX), and the bands are
            // spread evenly across it in log frequency with the two ends left out. With 31 slots
            // each step is 3/32 of a decade, so band i sits at 20 * 10^(3(i + 1) / 32) Hz: band 0
            // near 24.8 Hz, band 15 near 632 Hz. OffsetX cancels out, so these frequencies do not
            // depend on the control width.
            double sw   = GetMaxWidth() - (LOG_WIDTH_MAX - LOG_MAX + LOG_MIN) * OffsetX;

            // 均衡
            if (peqCount < 1)
            {
                peqCount = 1;
            }
            double step = sw / (peqCount + 1);

            // A fresh array replaces _peq at the end, so all earlier band values are discarded.
            Peq[] peq  = new Peq[PEQ_COUNT];

            float gain = Math.Abs(MaxTickGain - MinTickGain);
            float absY = Math.Abs(MaxTickGain);
            // height puts every handle on the 0 dB line, the position that gain 0 maps to.
            double height = TableHeight * absY / gain;

            double halfW  = ItemSize / 2;
            double halfH  = ItemSize / 2;

            // Handles are rebuilt from scratch, which drops any selection and Q tags.
            _eqItems.Clear();

            for (int i = 0; i < peqCount; i++)
            {
                double x = TableLeft + LOG_MIN * OffsetX + step * (i + 1);
                double y = TableTop + height;

                // 十进制
                int dec = (int)((x - TableLeft) / OffsetX);
                double dif = x - TableLeft - OffsetX * dec;
                double fc = Math.Pow(10, (dif / OffsetX) + 1);

                switch (dec)
                {
                case 1:
                    fc *= 10;
                    break;
                case 2:
                    fc *= 100;
                    break;
                case 3:
                    fc *= 1000;
                    break;
                case 0:
                default:
                    break;
                }

                // Rounds to FcPlaces decimals through a "0.00"-style format and back, then
                // Convert.ToUInt32 rounds to whole hertz, so 24.82 is stored as 25.
                string info = "0.".PadRight(FcPlaces + 2, '0');
                fc = (float)Convert.ToDecimal(fc.ToString(info));

                peq[i].Type     = 0;
                peq[i].Gain     = 0;
                peq[i].Q        = 1;
                peq[i].Bypass   = 0;
                peq[i].Fc       = (ushort)Convert.ToUInt32(fc);

                EqItem item     = new EqItem()
                {
                    Rect        = new Rect(x - halfW, y - halfH, ItemSize, ItemSize),
                    EqIndex     = i,
                    Title       = i.ToString(),
                    Text        = (i + 1).ToString(),
                };
                // Every slot gets a handle; only those below showNum are visible, and invisible
                // handles are skipped by hit testing and drawing.
                item.Visible    = item.EqIndex < showNum;

                _eqItems.Add(item);
            }

            _peq = peq;
        }
        #endregion

        #region HPF LPF
        /// <summary>
        /// 初始化高低通滤波参数
        /// </summary>
        private void InitHlp()
        {
            // Runs only when ShowHiLow is set; otherwise _hlpItems is left empty and _phl keeps
            // its previous array. The loop runs once and builds one H and one L handle.
            float axis = Math.Abs(MaxTickGain - MinTickGain);
            float absy = Math.Abs(MaxTickGain);
            double height = TableHeight * absy / axis;

            double hw = ItemSize / 2;
            double hh = ItemSize / 2;

            // 高低通滤波
            _hlpItems.Clear();
            if (ShowHiLow)
            {
                for (int i = 0; i < 1; i++)
                {
                    HlpItem hp = new HlpItem() { Title = i.ToString() + "_H", HorLabel = "H", Text = "H", HlpIndex = i };
                    HlpItem lp = new HlpItem() { Title = i.ToString() + "_L", HorLabel = "L", Text = "L", HlpIndex = i };

                    int top = Convert.ToInt32(TableTop + height);
                    int lef = Convert.ToInt32(TableLeft + LOG_MIN * OffsetX);
                    int rig = Convert.ToInt32(TableLeft + GetMaxWidth());

                    Rect r;

                    // The Rect values use the plot's left and right ends, and the X and Y
                    // assignments after them set the positions from MIN_FREQ at +3 dB and MAX_FREQ
                    // at -3 dB.
                    r = new Rect(lef - hw, top - hh, (float)ItemSize, (float)ItemSize);
                    hp.Rect = r;
                    r = new Rect(rig - hw, top - hh, (float)ItemSize, (float)ItemSize);
                    lp.Rect = r;

                    double halfW = ItemSize / 2;
                    double halfH = ItemSize / 2;
                    hp.X = FromFreq2X(MIN_FREQ) - halfW;
                    hp.Y = FromGain2Y(3) - halfH;
                    lp.X = FromFreq2X(MAX_FREQ) - halfW;
                    lp.Y = FromGain2Y(-3) - halfH;

                    // The L handle is added first, so _hlpItems[0] is the low-pass and
                    // _hlpItems[1] the high-pass handle; OnMouseMove relies on that order to keep
                    // H left of L.
                    _hlpItems.Add(lp);
                    _hlpItems.Add(hp);

                    // Default filters are wide open: the high-pass slot 0 at MIN_FREQ and the
                    // low-pass slot 1 at MAX_FREQ, as LoadConfig fills them, both with slope 0.
                    Phl[] phl = new Phl[2];
                    phl[0].Type   = 0;
                    phl[0].Bypass = 0;
                    phl[0].Fc     = MIN_FREQ;
                    phl[0].Slope  = 0;
                    phl[1].Type   = 1;
                    phl[1].Bypass = 0;
                    phl[1].Fc     = MAX_FREQ;
                    phl[1].Slope  = 0;
                    _phl = phl;
                }
            }
        }
        #endregion

        #region Screen Draw Functions
        /// <summary>
        /// 画自然曲线
        /// </summary>
        /// <param name="g"></param>
        /// <param name="points"></param>
        /// <param name="fill"></param>
        private static void GDrawLines(System.Windows.Media.DrawingContext dc, System.Windows.Media.Pen pen, IReadOnlyList<System.Windows.Point> points, System.Windows.Media.Brush brushFill, bool fill)
        {
            // Builds one path through the points: after the start point, each point adds the
            // midpoint with its predecessor twice and then itself, so the path follows straight
            // segments between the input points. With fill set, the figure is closed back to the
            // start and filled with brushFill; otherwise only the pen draws. The list needs at
            // least one point, since points[0] is read first.
            PolyLineSegment PLS = new PolyLineSegment();
            PathGeometry PG = new PathGeometry();
            PathFigure PF = new PathFigure();

            double x, y;

            x = points[0].X;
            y = points[0].Y;
            // 插补点
            System.Windows.Point POld0a = new Point(x, y);

            PLS.Points.Clear();
            PLS.Points.Add(POld0a);

            for (int n = 0; n < points.Count; n++)
            {
                x = points[n].X;
                y = points[n].Y;

                // 两段线
                System.Windows.Point PNew0 = new Point(x, y);
                System.Windows.Point PIns = new Point((PNew0.X + POld0a.X) / 2, (PNew0.Y + POld0a.Y) / 2);
                PLS.Points.Add(PIns);
                PLS.Points.Add(PIns);
                PLS.Points.Add(PNew0);

                POld0a = PNew0;
            }

            // 添加线条到路径中
            PF.Segments.Add(PLS);
            PF.StartPoint = new Point(points[0].X, points[0].Y);
            if (fill)
            {
                PF.IsClosed = true;
                PF.IsFilled = true;
            }
            else
            {
                PF.IsClosed = false;
                PF.IsFilled = false;
            }
            PG.Figures.Add(PF);

            // 绘图
            dc.DrawGeometry(brushFill, pen, PG);
        }

        /// <summary>
        /// 画均衡曲线
        /// </summary>
        /// <param name="g"></param>
        private void DrawCurve(System.Windows.Media.DrawingContext g)
        {
            // Draws the combined response: copies the settings, runs the filter model to get one
            // value per pixel column, turns the values into screen points around the 0 dB line,
            // and fills the area under the magnitude trace inside a rounded clip.
            int n;

            float gain = Math.Abs(MaxTickGain - MinTickGain);
            float absY = Math.Abs(MaxTickGain);
            double height = TableHeight * absY / gain;

            // 背景板
            int y0 = Convert.ToInt32(TableTop);
            int y1 = Convert.ToInt32(TableTop + TableHeight);

            // 计算输出
            var pointsList = new List<System.Windows.Point>();
            // Working copies let bypass be forced for drawing without changing the stored
            // settings; with _allByPass every band is drawn as bypassed.
            Peq[] peq = new Peq[_peq.Length];
            Phl[] phl = new Phl[2];

            // 参数
            for (int i = 0; i < _peq.Length; i++)
            {
                peq[i].Fc       = _peq[i].Fc;
                peq[i].Gain     = _peq[i].Gain;
                peq[i].Type     = _peq[i].Type;
                peq[i].Q        = _peq[i].Q;
                peq[i].Bypass   = (byte)(_allByPass ? 1 : _peq[i].Bypass);
            }
            n = 0;
            phl[n].Fc       = _phl[n].Fc;
            phl[n].Type     = _phl[n].Type;
            phl[n].Bypass   = _phl[n].Bypass;
            phl[n].Slope    = _phl[n].Slope;
            if (!ShowHiLow || _allByPass)
            {
                phl[n].Bypass   = 1; // 直通的话，高低通要强制关闭
            }
            n = 1;
            phl[n].Fc       = _phl[n].Fc;
            phl[n].Type     = _phl[n].Type;
            phl[n].Bypass   = _phl[n].Bypass;
            phl[n].Slope    = _phl[n].Slope;
            if (!ShowHiLow || _allByPass)
            {
                phl[n].Bypass   = 1; // 直通的话，高低通要强制关闭
            }

            // Recomputes the 0 dB line without rounding; each trace point's y is this minus the
            // scaled output value.
            _stdY = TableTop + height;

            // 计算总输出
            WpfDspMan.Comm.XFilterCurve.FilterCurve(peq, phl, ref _yOutList, _pixel);
            if (ShowPhase)
            {
                WpfDspMan.Comm.XFilterCurve.FilterPhaseCurve(peq, phl, ref _yPhaseOutList, _pixel);
            }

            for (int i = 0; i < _pixel; i++)
            {
                _eqPointList[i].X = TableLeft + i;
                // Example: 0 dB line at 187.5, 13.54 pixels per dB and a +6 dB output give 187.5 -
                // 81.25 = 106.25, rounded to 106 and shifted to 107. P keeps the value from before
                // the pinning below, so points under the bottom edge are left out of the fill
                // list, while points above the top stay in and are cut off by the clip.
                _eqPointList[i].Y = Convert.ToInt32(_stdY - _ratio * _yOutList[i]) + 1;

                System.Windows.Point P = _eqPointList[i];
                if (_eqPointList[i].Y > y1)
                {
                    _eqPointList[i].Y = y1 + 1;
                }
                else if (_eqPointList[i].Y < y0)
                {
                    _eqPointList[i].Y = y0 - 1;
                }
                if (P.Y <= y1)
                {
                    pointsList.Add(P);
                }

                if (ShowPhase)
                {
                    _phasePointList[i].X = TableLeft + i;
                    // Phase points are pinned just outside the plot in the same way, and all of
                    // them are drawn, with the clip hiding the pinned ones.
                    _phasePointList[i].Y = Convert.ToInt32(_stdY - _phaseRatio * _yPhaseOutList[i]) + 1;
                    if (_phasePointList[i].Y > y1)
                    {
                        _phasePointList[i].Y = y1 + 1;
                    }
                    else if (_phasePointList[i].Y < y0)
                    {
                        _phasePointList[i].Y = y0 - 1;
                    }
                }
            }

            // 背景用
            if (pointsList.Count == 0)
            {
                // Nothing to fill when every column lies below the plot; the phase trace is
                // skipped too in that case.
                return;
            }
            System.Windows.Point p0 = pointsList[0];
            System.Windows.Point p1 = pointsList[pointsList.Count - 1];
            int l, d;
            // Turns the trace into a shape that can be filled: a vertical run from the bottom edge
            // up to the first point goes in front, a run from the last point down to the bottom
            // goes at the end, then repeated points on the bottom edge near the left end, after
            // which GDrawLines closes the figure.
            d = (int)(y1 - p0.Y);
            for (l = 0; l < d; l++)
            {
                pointsList.Insert(0, new System.Windows.Point(p0.X, p0.Y + l));
            }
            d = (int)(y1 - p1.Y);
            for (l = 0; l < d; l++)
            {
                pointsList.Add(new System.Windows.Point(p1.X, p1.Y + l));
            }
            d = (int)(p1.X - p0.X);
            for (l = 0; l < d; l++)
            {
                pointsList.Add(new System.Windows.Point(p0.X + 1, y1));
            }

            Pen pen1 = new Pen(CurveLineBrush, 2);
            // Clips both traces to the plot's rounded rectangle, matching the border DrawGrid
            // draws, until the Pop below.
            System.Windows.Media.Geometry geo = new RectangleGeometry(new Rect(TableLeft, TableTop, TableWidth, TableHeight), 5, 5);
            g.PushClip(geo);

            if (ShowPhase)
            {
                Pen pen2 = new Pen(PhaseLineBrush, 2);
                // The phase trace is drawn first and unfilled, so the filled magnitude area paints
                // over it.
                GDrawLines(g, pen2, this._phasePointList, CurveFillBrush, false);
            }
            GDrawLines(g, pen1, pointsList, CurveFillBrush, true);

            g.Pop();
        }

        /// <summary>
        /// 画布表头
        /// </summary>
        /// <param name="g"></param>
        private void DrawTitle(System.Windows.Media.DrawingContext g)
        {
            // Centres the title horizontally and inside the upper half of the plot: its top is
            // r.Top + (r.Height / 2 - textHeight) / 2. It is drawn first in OnRender, so
            // everything else paints over it.
            Size s = GMeasureString(Title, TitleFontSize);
            Rect r = new Rect(TableLeft, TableTop, TableWidth, TableHeight);
            GDrawString(g, Title, TitleFontSize, TitleFontBrush, r.Left + (r.Width - s.Width) / 2, r.Top + ((r.Height / 2) - s.Height) / 2);
        }

        /// <summary>
        /// 画布表头
        /// </summary>
        /// <param name="g"></param>
        private void DrawSubTitle(System.Windows.Media.DrawingContext g)
        {
            Rect r = new Rect(TableLeft, TableTop, TableWidth, TableHeight);
            // The subtitle sits 10 pixels inside the plot's top-left corner; the mask line goes
            // one subtitle size plus 10 pixels lower.
            if (SubTitle != null)
            {
                GDrawString(g, SubTitle, SubTitleFontSize, SubTitleFontBrush, r.Left + 10, r.Top + 10);
            }
            if (SubMask != null)
            {
                GDrawString(g, SubMask, SubTitleFontSize, SubMaskFontBrush, r.Left + 10, r.Top + 20 + SubTitleFontSize);
            }
        }

        /// <summary>
        /// 画边框和刻度线
        /// </summary>
        /// <param name="g"></param>
        private void DrawGrid(System.Windows.Media.DrawingContext g)
        {
            // Draws DecCount - 1 inner horizontal lines, the middle one with the tick pen, then
            // per-decade vertical lines at 20 to 100 times each power of ten, skipping any past
            // the plot's right edge; the decade lines at 100 Hz, 1 kHz and 10 kHz use the tick
            // pen.
            Pen pen1 = new Pen(GridLineBrush, 0.5);
            Pen pen2 = new Pen(GridTickBrush, 1);
            Pen pen3 = new Pen(GridBoardBrush, 1.5);  // Grid border

            // 画横线
            for (int i = 1; i < DecCount; i++)
            {
                double y = TableTop + OffsetY * i;
                // The highlighted row is the middle one, DecCount / 2; with the default ±12 dB
                // that row is the 0 dB line.
                g.DrawLine(i == (DecCount / 2) ? pen2 : pen1, new System.Windows.Point(TableLeft, y), new System.Windows.Point(TableLeft + GetMaxWidth(), y));
            }

            // 画竖线 灰色
            for (int j = 0; j < 4; j++)
            {
                for (int i = 0; i < _pStepList.Length; i++)
                {
                    double x = TableLeft + OffsetX * j + _pStepList[i];
                    if (x < TableLeft + GetMaxWidth())
                    {
                        if (i == 8)
                        {
                            g.DrawLine(pen2, new System.Windows.Point(x, TableTop), new System.Windows.Point(x, TableTop + TableHeight));
                        }
                        else
                        {
                            g.DrawLine(pen1, new System.Windows.Point(x, TableTop), new System.Windows.Point(x, TableTop + TableHeight));
                        }
                    }
                }
            }

            // 边框
            g.DrawRoundedRectangle(Brushes.Transparent, pen3, new Rect(TableLeft, TableTop, TableWidth, TableHeight), 5, 5);

            // 画标记文字
            double fontSize;

            fontSize = LabelFontSize;
            // Labels every third row from the top, stepping _stepGain (2 dB) per row, so with
            // MaxTickGain 12 they read +12, +6, 0dB, -6, -12. The text matches the plotted scale
            // while each row spans 2 dB, as with 24 dB over 12 rows. Positive values get a "+",
            // and only zero gets the "dB" suffix.
            for (int i = 0; i <= (DEC_COUNT); i += 3)
            {
                int dB = MaxTickGain - _stepGain * i;
                string s1 = dB.ToString();
                if (dB != 0)
                {
                    s1 = dB > 0 ? "+" + dB.ToString() : s1;
                }
                else
                {
                    s1 = dB.ToString() + "dB";
                }

                double h = GMeasureString(s1, fontSize).Height;

                // Each label is vertically centred on its row line and starts at the control's
                // left edge.
                Rect r = new Rect(0, TableTop + OffsetY * i - h / 2, TableLeft - 6, h);
                GDrawString(g, s1, fontSize, LabelFontBrush, r.Left, r.Top);
            }

            // i / 3 picks the decade and i % 3 the spot in it: 0 at the decade start, 1 at the 20
            // offset (_pStepList[0]), 2 at the 50 offset (_pStepList[3]). So "5kHz" (i = 8) goes
            // at TableLeft + 2 * OffsetX + _pStepList[3]. Each label is centred on its line and
            // drawn 3 pixels below the plot.
            string[] array = new string[] { "10Hz", "20Hz", "50Hz", "100Hz", "200Hz", "500Hz", "1kHz", "2kHz", "5kHz", "10kHz", "20kHz" };
            for (int i = 0; i < array.Length; i++)
            {
                double w = GMeasureString(array[i], fontSize).Width;
                double x = TableLeft + OffsetX * (i / 3);

                switch (i % 3)
                {
                case 1:
                    x += _pStepList[0];
                    break;
                case 2:
                    x += _pStepList[3];
                    break;
                }

                x -= w / 2;
                GDrawString(g, array[i], fontSize, LabelFontBrush, new System.Windows.Point(x, (int)(TableTop + TableHeight + 3)));
            }
        }

        /// <summary>
        /// 画帧解码状态
        /// </summary>
        /// <param name="g"></param>
        private void DrawMemo(System.Windows.Media.DrawingContext g)
        {
            // Writes the status line for _currEqIndex in the top margin: 1-based index, Fc, Q and
            // gain with two decimals. Each piece starts where the previous one ended, using the
            // width GDrawString returns, which includes trailing spaces. The captions come from
            // resources, and FindResource throws when a key is missing.
            double y = 0;
            double fontSize = LabelFontSize;
            Brush brsh = LabelFontBrush;

            if (_peq == null)
            {
                return;
            }

            if (_peq.Length == 0)
            {
                return;
            }

            FormattedText fmt = new FormattedText("ABC", CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, _tf, fontSize, brsh)
            {
                TextAlignment = TextAlignment.Left,
            };
            // Centres the line vertically in the top margin using the height of a sample string at
            // the label size.
            y = (TableTop - fmt.Height) / 2;

            Peq gns = _peq[_currEqIndex];

            double x = TableLeft;
            string index = (string)this.FindResource("Index");
            string freq = (string)this.FindResource("Freq");
            string gain = (string)this.FindResource("Gain");
            string dbt = index + ":[" + (_currEqIndex + 1).ToString() + "], ";
            x += this.GDrawString(g, dbt, fontSize, brsh, x, y);

            dbt = freq + ":" + gns.Fc + "Hz,";
            x += this.GDrawString(g, dbt, fontSize, brsh, x, y);
            dbt = "Q:" + string.Format("{0:F2}, ", gns.Q);
            x += this.GDrawString(g, dbt, fontSize, brsh, x, y);
            dbt = gain + ":" + string.Format("{0:F2}", gns.Gain) + "dB.";
            x += this.GDrawString(g, dbt, fontSize, brsh, x, y);
        }

        /// <summary>
        /// 画控制按钮
        /// </summary>
        /// <param name="g"></param>
        private void DrawButtons(System.Windows.Media.DrawingContext g)
        {
            lock (_buttons)
            {
                foreach (EqButton btn in _buttons)
                {
                    btn.ToDraw(g);
                }
            }
        }

        /// <summary>
        /// 画控制点
        /// </summary>
        /// <param name="g"></param>
        private void DrawOneItem(DrawingContext dc, UiItem item)
        {
            // Draws one handle. Selected handles get a pinkish fill with a 2-pixel yellow outline
            // and yellow text; others get a half-transparent black fill with a 1-pixel white
            // outline and white text. Filter handles are rounded squares with their letter, drawn
            // only while ShowHiLow is set. Band handles get a grey ring sized by their Q, their Q
            // tags when selected, and a circle with the 1-based band number.
            double fontSize = 10;

            if (!item.Visible)
            {
                return;
            }

            /********************           字体颜色定义           ********************/
            System.Windows.Media.Color colorAlpha   = Color_FromArgb(128, _activeItemColor);
            System.Windows.Media.Color colorBrush   = Color_FromArgb(255, _activeBoardColor);
            System.Windows.Media.Color colorPress   = System.Windows.Media.Color.FromArgb(200, 255, 128, 128);
            System.Windows.Media.Color colorSelect  = System.Windows.Media.Color.FromArgb(255, 255, 255, 0);
            System.Windows.Media.Color colorBack    = System.Windows.Media.Color.FromArgb(64, 127, 127, 127);
            System.Windows.Media.Color colorRing    = System.Windows.Media.Color.FromArgb(200, 127, 127, 127);
            System.Windows.Media.Brush fillDefault  = new System.Windows.Media.SolidColorBrush(colorBack);
            System.Windows.Media.Pen   penRing      = new System.Windows.Media.Pen(new System.Windows.Media.SolidColorBrush(colorRing), 0.5);

            System.Windows.Media.Brush fillGeneral;
            System.Windows.Media.Brush fillActive;
            System.Windows.Media.Pen   penActive;
            if (item.IsSelect)
            {
                fillGeneral = new System.Windows.Media.SolidColorBrush(colorPress);
                fillActive  = new System.Windows.Media.SolidColorBrush(colorSelect);
                penActive   = new System.Windows.Media.Pen(fillActive, 2);
            }
            else
            {
                fillGeneral = new System.Windows.Media.SolidColorBrush(colorAlpha);
                fillActive  = new System.Windows.Media.SolidColorBrush(colorBrush);
                penActive   = new System.Windows.Media.Pen(fillActive, 1);
            }

            System.Windows.Point ptemp;
            System.Windows.Size s;

            EqItem eqItem = item as EqItem;
            if (eqItem == null)
            {
                // 高低通滤波
                HlpItem hlItem = item as HlpItem;
                if (hlItem == null)
                {
                    return;
                }

                if (IsAutoSize)
                {
                    // Text is half the handle height under auto sizing, otherwise the fixed size
                    // of 10.
                    fontSize = item.H / 2;
                }
                if (ShowHiLow)
                {
                    dc.DrawRoundedRectangle(fillGeneral, penActive, item.Rect, 3, 3);
                    s = GMeasureString(hlItem.Text, fontSize);
                    ptemp = hlItem.GetCenter();
                    GDrawString(dc, hlItem.Text, fontSize, fillActive, ptemp.X - s.Width / 2, ptemp.Y - s.Height / 2);
                }
            }
            else
            {
                if (IsAutoSize)
                {
                    fontSize = item.H / 2;
                }
                // Ring radius is the length EqQtag.Q2Length gives for the band's Q plus half the
                // handle width; OnMouseMove goes the other way with Length2Q when a Q tag is
                // dragged.
                double outRadX = EqQtag.Q2Length(GetEq(eqItem.EqIndex).Q) + item.W / 2;

                if (eqItem.IsSelect)
                {
                    dc.DrawEllipse(fillDefault, penRing, item.GetCenter(), outRadX, outRadX);
                }
                else
                {
                    dc.DrawEllipse(fillDefault, penRing, item.GetCenter(), outRadX, outRadX);
                }

                if (eqItem.tag != null)
                {
                    if (eqItem.IsSelect)
                    {
                        for (int n = 0; n < eqItem.tag.Length; n++)
                        {
                            EqQtag qTag = eqItem.tag[n];

                            if (qTag != null)
                            {
                                dc.DrawRoundedRectangle(fillGeneral, new System.Windows.Media.Pen(fillActive, 2), qTag.Rect, 2, 2);
                            }
                        }
                    }
                }

                dc.DrawEllipse(fillGeneral, penActive, item.GetCenter(), item.W / 2, item.H / 2);
                s = GMeasureString(eqItem.Text, fontSize);
                ptemp = item.GetCenter();
                GDrawString(dc, eqItem.Text, fontSize, fillActive, ptemp.X - s.Width / 2, ptemp.Y - s.Height / 2);
            }
        }

        /// <summary>
        /// 画频响点
        /// </summary>
        /// <param name="g"></param>
        private void DrawItems(System.Windows.Media.DrawingContext g)
        {
            // Band handles are drawn before filter handles, so H and L appear on top where they
            // overlap.
            foreach (EqItem item in _eqItems)
            {
                DrawOneItem(g, item);
            }

            foreach (HlpItem item in _hlpItems)
            {
                DrawOneItem(g, item);
            }
        }

        protected override void OnRender(System.Windows.Media.DrawingContext g)
        {
            if (!_isInit)
            {
                _isInit = true;
            }

            // Sizes are compared as whole pixels. Before the first render (saved size 0) the full
            // initialisation runs and resets the bands to defaults; after that a size change only
            // re-lays out from the stored values. Saving the size afterwards makes this run once
            // per change.
            if ((int)_savedW != (int)ActualWidth || (int)_savedH != (int)ActualHeight)
            {
                if (_savedW == 0 || _savedH == 0)
                {
                    InitParameters();
                    InitPeq(PEQ_COUNT, ShowEqNum);
                    InitHlp();
                    UpdateButtons();
                }
                else
                {
                    OnResized();
                }

                _savedW = ActualWidth;
                _savedH = ActualHeight;
            }

            // The paint order sets the stacking: title watermark, grid, subtitle, curve, handles,
            // buttons, then the bypass caption on top.
            DrawTitle(g);
            DrawGrid(g);
            DrawSubTitle(g);
            DrawCurve(g);
            DrawItems(g);
            DrawButtons(g);

            // 直通状态
            if (_allByPass)
            {
                double fontSize = TitleFontSize;
                // The bypass caption is right-aligned 10 pixels inside the plot's top-right
                // corner, in the title size and brush; its text is the "All Bypass" resource, and
                // FindResource throws if that key is missing.
                string title = (string)this.FindResource("All Bypass");
                Size s = GMeasureString(title, fontSize);
                GDrawString(g, title, fontSize, TitleFontBrush, TableLeft + (TableWidth - s.Width) - 10, TableTop + 10);
            }
        }

        /// <summary>
        /// 划字符串
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="s"></param>
        /// <param name="fnt"></param>
        /// <param name="br"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private double GDrawString(DrawingContext dc, string s, double fntSize, Brush br, double x, double y)
        {
            // Draws with the current culture and returns the width GMeasureString measures with
            // the invariant culture, so callers can place the next piece of text right after this
            // one.
            FormattedText fmt = new FormattedText(s, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, _tf, fntSize, br)
            {
                TextAlignment = TextAlignment.Left,
            };

            dc.DrawText(fmt, new System.Windows.Point(x, y));

            return GMeasureString(s, fntSize).Width;
        }

        /// <summary>
        /// 画字符串
        /// </summary>
        /// <param name="dc"></param>
        /// <param name="s"></param>
        /// <param name="fnt"></param>
        /// <param name="br"></param>
        /// <param name="p"></param>
        private void GDrawString(DrawingContext dc, string s, double fnt, Brush br, System.Windows.Point p)
        {
            FormattedText fmt = new FormattedText(s, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, _tf, fnt, br)
            {
                TextAlignment = TextAlignment.Left,
            };
            dc.DrawText(fmt, p);
        }

        /// <summary>
        /// 计算文本占用画布大小
        /// </summary>
        /// <param name="s"></param>
        /// <param name="fon"></param>
        /// <returns></returns>
        private Size GMeasureString(string s, double fontSize)
        {
            // Width includes trailing whitespace, so a string ending in ", " moves the next piece
            // along by the space too; height is the formatted line height. The brush is only
            // needed to build the FormattedText.
            System.Windows.Media.Brush br = (System.Windows.Media.Brush)System.Windows.Media.Brushes.Black;

            FormattedText fmt = new FormattedText(s, CultureInfo.InvariantCulture, System.Windows.FlowDirection.LeftToRight, _tf, fontSize, br);

            // 不用行间距
            double ds = fmt.Height;

            return new Size((float)fmt.WidthIncludingTrailingWhitespace, (float)ds);
        }

        /// <summary>
        /// 颜色增加Alpha通道
        /// </summary>
        /// <param name="a"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        private static System.Windows.Media.Color Color_FromArgb(byte a, System.Windows.Media.Color c)
        {
            // Keeps the colour's RGB and replaces its alpha, so alpha 128 on black gives
            // half-transparent black.
            return System.Windows.Media.Color.FromArgb(a, c.R, c.G, c.B);
        }
        #endregion

        #region Mouse Event
        /// <summary>
        /// 鼠标按下
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Hit tests in order: band handles, Q tags, filter handles, buttons. Band selection is
            // cleared first, and the band loop stops at the first handle hit. The pointer offset
            // from the hit item's top-left goes into DownPoint, so OnMouseMove can drag the item
            // without it jumping. The mouse is captured, so moves and the release outside the
            // control still arrive here.
            System.Windows.Point p = e.GetPosition(this);

            // 只有一个选择
            if (ShowEqNum > 0)
            {
                foreach (EqItem item in _eqItems)
                {
                    item.IsSelect = false;
                }

                foreach (EqItem item in _eqItems)
                {
                    if (item.Visible && item.IsInRect(p))
                    {
                        item.IsPressed = true;
                        item.IsSelect = true;

                        item.DownPoint = new System.Windows.Point(p.X - item.X, p.Y - item.Y);

                        _currEqIndex = item.EqIndex;

                        // 探测Q
                        item.tag = item.MakeTags(GetEq(item.EqIndex).Q);
                        break;
                    }
                    else
                    {
                        // 不是item命中，那么是q命中，否则选中q
                        if (item.tag != null)
                        {
                            for (int i = 0; i < item.tag.Length; i++)
                            {
                                EqQtag qt = item.tag[i];
                                if (qt != null)
                                {
                                    if (qt.IsInRect(p))
                                    {
                                        // A tag hit re-selects its band after the clearing above,
                                        // so the Q handles stay usable; tags remain on an item
                                        // from its last MakeTags call.
                                        item.IsSelect = true;

                                        _currEqIndex = item.EqIndex;

                                        qt.IsPressed = true;
                                        qt.IsSelect = true;

                                        qt.DownPoint = new System.Windows.Point(p.X - qt.X, p.Y - qt.Y);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // HLP
            if (ShowHiLow)
            {
                foreach (HlpItem item in _hlpItems)
                {
                    item.IsPressed = false;
                    item.IsSelect = false;
                }

                foreach (HlpItem item in _hlpItems)
                {
                    // Only the first filter handle under the pointer is pressed; _hlpItems holds L
                    // before H, so L wins where the two overlap.
                    if (item.IsInRect(p))
                    {
                        item.IsPressed = true;
                        item.IsSelect = true;

                        item.DownPoint = new System.Windows.Point(p.X - item.X, p.Y - item.Y);
                        break;
                    }
                }
            }

            // 按钮
            lock (_buttons)
            {
                // Every visible button under the pointer becomes hot and receives MouseDown; all
                // others lose their hot state.
                foreach (EqButton btn in _buttons)
                {
                    if (btn.IsInRect(p) && btn.Visible)
                    {
                        btn.DownPoint = new System.Windows.Point(p.X - btn.X, p.Y - btn.Y);
                        btn.IsHot = true;
                        btn.MouseDown(e);
                    }
                    else
                    {
                        btn.IsHot = false;
                    }
                }
            }

            CaptureMouse();
            InvalidateVisual();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Ends any drag when the pointer leaves: press states and Q tag selection are dropped,
            // band selection is kept, and no change events are raised here.
            base.OnMouseLeave(e);

            lock (_eqItems)
            {
                foreach (EqItem item in _eqItems)
                {
                    item.IsPressed = false;
                    if (item.tag != null)
                    {
                        foreach (EqQtag qt in item.tag)
                        {
                            if (qt != null)
                            {
                                qt.IsPressed = false;
                                qt.IsSelect = false;
                            }
                        }
                    }
                }
            }

            lock (_hlpItems)
            {
                foreach (HlpItem item in _hlpItems)
                {
                    item.IsPressed = false;
                }
            }

            lock (_buttons)
            {
                foreach (EqButton btm in _buttons)
                {
                    btm.IsHot = false;
                    btm.IsPressed = false;
                }
            }

            InvalidateVisual();
        }

        /// <summary>
        /// 鼠标释放
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // Reports final values on release. A pressed band raises OnFreqEvent, and a selected
            // band with Q tags clears its tags and raises it again, so a dragged selected band
            // reports from both branches. Pressed filter handles report their Phl slot, H from
            // slot 0 and L from slot 1. Only the first visible button under the pointer receives
            // MouseUp.
            Peq[] peq = _peq;
            System.Windows.Point p = e.GetPosition(this);
            ReleaseMouseCapture();

            lock (_eqItems)
            {
                if (ShowEqNum > 0)
                {
                    foreach (EqItem item in _eqItems)
                    {
                        if (item.IsPressed)
                        {
                            item.IsPressed = false;
                            if (OnFreqEvent != null)
                            {
                                OnFreqEvent.Invoke(true, item.EqIndex, peq[item.EqIndex]);
                            }
                        }

                        if (item.IsSelect && item.tag != null)
                        {
                            foreach (EqQtag qt in item.tag)
                            {
                                if (qt != null)
                                {
                                    qt.IsPressed = false;
                                    qt.IsSelect = false;
                                }
                            }

                            if (OnFreqEvent != null)
                            {
                                OnFreqEvent.Invoke(true, item.EqIndex, peq[item.EqIndex]);
                            }
                        }
                    }
                }
            }

            lock (_hlpItems)
            {
                foreach (HlpItem item in _hlpItems)
                {
                    if (item.IsPressed)
                    {
                        item.IsPressed = false;
                        if (item.HorLabel == "H")
                        {
                            if (OnHiloEvent != null)
                            {
                                OnHiloEvent.Invoke(true, item.HlpIndex, _phl[0]);
                            }
                        }
                        else if (item.HorLabel == "L")
                        {
                            if (OnHiloEvent != null)
                            {
                                OnHiloEvent.Invoke(true, item.HlpIndex, _phl[1]);
                            }
                        }
                    }
                }
            }

            lock (_buttons)
            {
                foreach (EqButton btn in _buttons)
                {
                    btn.IsHot = false;
                    btn.IsPressed = false;

                    if (btn.IsInRect(p) && btn.Visible)
                    {
                        btn.MouseUp(e);
                        break;
                    }
                }
            }

            InvalidateVisual();
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // ch records whether anything changed, so the control repaints only then, including
            // when a button's hot state flips.
            bool ch = false;
            System.Windows.Point p = e.GetPosition(this);
            Peq[] peq = _peq;
            Phl[] phl = _phl;

            if (ShowEqNum > 0)
            {
                foreach (EqItem item in _eqItems)
                {
                    if (item.IsPressed)
                    {
                        // 维持中心
                        double halfW = ItemSize / 2;
                        double halfH = ItemSize / 2;
                        // x and y are the handle centre the drag asks for: pointer position minus
                        // the grab offset plus half the handle size.
                        double x = p.X - item.DownPoint.X + halfW;
                        double y = p.Y - item.DownPoint.Y + halfH;

                        // With _lockV set, X stays where it is and only gain follows the pointer;
                        // otherwise the centre is held between the 20 Hz and 20 kHz positions.
                        if (!_lockV)
                        {
                            if (x < TableLeft + LOG_MIN * OffsetX)
                            {
                                item.X = TableLeft + LOG_MIN * OffsetX - halfW;
                            }
                            else if (x > TableLeft + LOG_MAX * OffsetX)
                            {
                                item.X = TableLeft + LOG_MAX * OffsetX - halfW;
                            }
                            else
                            {
                                item.X = x - halfW;
                            }
                        }

                        // Fc is read back from the handle centre even when X did not move, and the
                        // ushort cast truncates it; gain is read the same way from the centre Y
                        // once Y has been held inside the plot.
                        peq[item.EqIndex].Fc = (ushort)FromX2Freq(item.GetCenter().X);

                        if (y < TableTop)
                        {
                            item.Y = TableTop - halfH;
                        }
                        else if (y > TableTop + TableHeight)
                        {
                            item.Y = TableTop + TableHeight - halfH;
                        }
                        else
                        {
                            item.Y = y - halfH;
                        }

                        peq[item.EqIndex].Gain = (float)FromY2Gain(item.GetCenter().Y);
                        item.MoveTags(GetEq(item.EqIndex).Q);

                        if (OnFreqEvent != null)
                        {
                            // Position drags report with down = true on every move; Q drags below
                            // report with down = false.
                            OnFreqEvent.Invoke(true, item.EqIndex, peq[item.EqIndex]);
                        }

                        ch = true;
                    }

                    if (item.IsSelect && item.tag != null)
                    {
                        for (int i = 0; i < item.tag.Length; i++)
                        {
                            EqQtag qt = item.tag[i];
                            if (qt != null)
                            {
                                double x = p.X - qt.DownPoint.X;

                                if (qt.IsSelect)
                                {
                                    // Q comes from the same geometry that MakeTags places the
                                    // handles with: centre to centre, less half the band item.
                                    double q = EqQtag.Length2Q(Math.Abs(x + EqQtag.Radius - item.GetCenter().X) - item.W / 2);
                                    // Math.Abs makes a tag dragged to either side of the band give
                                    // the same Q, and MoveTags then places both tags for that Q.
                                    peq[item.EqIndex].Q = (float)q;
                                    item.MoveTags(q);

                                    if (OnFreqEvent != null)
                                    {
                                        OnFreqEvent.Invoke(false, item.EqIndex, peq[item.EqIndex]);
                                    }

                                    ch = true;
                                }
                            }
                        }
                    }
                }
            }

            if (ShowHiLow)
            {
                // p0 gives the ref local a target before the switch points it at phl[0] or phl[1];
                // writing ph.Fc then changes the stored filter directly, since phl is the same
                // array as _phl.
                Phl p0 = new Phl();
                foreach (HlpItem item in _hlpItems)
                {
                    ref Phl ph = ref p0;
                    if (item.IsPressed)
                    {
                        // 维持中心
                        double halfW = ItemSize / 2;
                        double halfH = ItemSize / 2;
                        double x = p.X - item.DownPoint.X + halfW;

                        double li = 0;
                        // li is the new left edge, with the centre held between the 20 Hz and 20
                        // kHz positions.
                        if (x <= TableLeft + LOG_MIN * OffsetX)
                        {
                            li = TableLeft + LOG_MIN * OffsetX - halfW;
                        }
                        else if (x >= TableLeft + LOG_MAX * OffsetX)
                        {
                            li = TableLeft + LOG_MAX * OffsetX - halfW;
                        }
                        else
                        {
                            li = x - halfW;
                        }

                        switch (item.HorLabel)
                        {
                        case "H":
                            ph = ref phl[0];
                            // Keeps the filters in order: H cannot pass right of the L handle
                            // (_hlpItems[0]) and L cannot pass left of the H handle
                            // (_hlpItems[1]). Example: with L at X 500, dragging H to 520 leaves H
                            // at 500.
                            item.X = li < _hlpItems[0].X ? li : _hlpItems[0].X;
                            break;
                        case "L":
                            ph = ref phl[1];
                            item.X = li > _hlpItems[1].X ? li : _hlpItems[1].X;
                            break;
                        default:
                            continue;
                        }

                        ph.Fc = FromX2Freq(item.GetCenter().X);

                        if (OnHiloEvent != null)
                        {
                            OnHiloEvent(item.IsPressed, item.Index, ph);
                        }

                        ch = true;
                    }
                }
            }

            // 遍历按钮
            lock (_buttons)
            {
                foreach (EqButton btn in _buttons)
                {
                    // Hovering repaints only when a button's hot state changes; leaving a button
                    // also clears its pressed state.
                    if (btn.IsInRect(p) && btn.Visible)
                    {
                        if (!btn.IsHot)
                        {
                            ch = true;
                        }
                        btn.IsHot = true;
                        btn.MouseMove(e);
                    }
                    else
                    {
                        if (btn.IsHot)
                        {
                            ch = true;
                        }

                        btn.IsHot = false;
                        btn.IsPressed = false;
                    }
                }
            }

            if (ch)
            {
                InvalidateVisual();
            }
        }
        #endregion

        #region Control Events
        /// <summary>
        /// 获得直通状态
        /// </summary>
        /// <returns></returns>
        public bool GetAllBypass()
        {
            return _allByPass;
        }

        /// <summary>
        /// 更新所有事件
        /// </summary>
        private void UpdateAllEvent()
        {
            // Re-sends the current value of every band handle, visible or not, and, with ShowHiLow
            // set, of both filters, each with down = true.
            Peq[] peq = _peq;  // 均衡数据备份
            Phl[] phl = _phl;  // 高低通数据备份

            // EQ表更新通知
            if (ShowEqNum > 0)
            {
                foreach (EqItem item in _eqItems)
                {
                    Peq gns = peq[item.EqIndex];

                    if (OnFreqEvent != null)
                    {
                        OnFreqEvent.Invoke(true, item.EqIndex, gns);
                    }
                }
            }

            // 高低通表更新通知
            if (ShowHiLow)
            {
                foreach (HlpItem item in _hlpItems)
                {
                    Phl p;
                    switch (item.HorLabel)
                    {
                    case "H":
                        p = phl[0];
                        break;
                    case "L":
                        p = phl[1];
                        break;
                    default:
                        continue;
                    }

                    bool b = _allByPass;

                    if (OnHiloEvent != null)
                    {
                        OnHiloEvent(true, item.Index, p);
                    }
                }
            }
        }

        /// <summary>
        /// 失去焦点引发进程处理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(System.Windows.RoutedEventArgs e)
        {
            // Same clean-up as OnMouseLeave, run when keyboard focus moves away.
            base.OnLostFocus(e);

            lock (_eqItems)
            {
                foreach (EqItem item in _eqItems)
                {
                    item.IsPressed = false;
                    if (item.tag != null)
                    {
                        foreach (EqQtag qt in item.tag)
                        {
                            if (qt != null)
                            {
                                qt.IsPressed = false;
                                qt.IsSelect = false;
                            }
                        }
                    }
                }
            }

            lock (_hlpItems)
            {
                foreach (HlpItem item in _hlpItems)
                {
                    item.IsPressed = false;
                }
            }

            lock (_buttons)
            {
                foreach (EqButton btm in _buttons)
                {
                    btm.IsHot = false;
                    btm.IsPressed = false;
                }
            }

            InvalidateVisual();
        }

        private void DoClickHandler(object sender, System.Windows.Input.InputEventArgs e)
        {
            // Only forwards the click as OnClickEvent with the button; the control does not act on
            // the button's key itself, and the state changes are in the public DoCmd methods.
            EqButton btn = sender as EqButton;
            if (btn == null)
            {
                return;
            }

            if (OnClickEvent != null)
            {
                OnClickEvent(this, btn);
            }

            InvalidateVisual();
        }
        #endregion

        #region Commands
        /// <summary>
        /// 复位
        /// </summary>
        /// <param name="ch"></param>
        public void DoCmdResetEqs(int ch)
        {
            // Restores default bands and, when ShowHiLow is set, default filters, clears bypass,
            // then reports to OnBypassEvent for channel ch with reset = true.
            InitParameters();
            InitPeq(PEQ_COUNT, ShowEqNum);
            InitHlp();

            _allByPass = false;

            if (OnBypassEvent != null)
            {
                OnBypassEvent(ch, _allByPass, true);
            }

            this.InvalidateVisual();
        }

        /// <summary>
        /// 卡拉OK复位
        /// </summary>
        public void DoCmdResetKaraoke()
        {
            // Same as DoCmdResetEqs, but with 15 visible bands and channel -1 in the notice.
            InitParameters();
            ShowEqNum = 15;
            InitPeq(PEQ_COUNT, ShowEqNum);
            InitHlp();

            _allByPass = false;

            if (OnBypassEvent != null)
            {
                OnBypassEvent(-1, _allByPass, true);
            }

            this.InvalidateVisual();
        }

        /// <summary>
        /// 直通
        /// </summary>
        /// <param name="ch"></param>
        public void DoCmdBypass(int ch)
        {
            // Toggles bypass and the BYPASS button's selected state together, then reports with
            // reset = false. FindButtonByKey returns null until UpdateButtons has run, so this
            // needs the toolbar built.
            _allByPass = !_allByPass;
            FindButtonByKey(KEY_BYPASS).IsSelect = _allByPass;

            if (OnBypassEvent != null)
            {
                OnBypassEvent(ch, _allByPass, false);
            }
            this.InvalidateVisual();
        }

        /// <summary>
        /// 卡拉OK直通
        /// </summary>
        public void DoCmdBypassKaraoke()
        {
            // Karaoke variant of the toggle; it reports channel -1.
            _allByPass = !_allByPass;
            FindButtonByKey(KEY_BYPASS).IsSelect = _allByPass;

            if (OnBypassEvent != null)
            {
                OnBypassEvent(-1, _allByPass, false);
            }
            this.InvalidateVisual();
        }

        /// <summary>
        /// 锁定垂直方向
        /// </summary>
        public void DoCmdVLock()
        {
            // Switches between dragging in both directions and gain-only dragging (see
            // OnMouseMove), keeping the VLOCK button in step; like DoCmdBypass, it needs the
            // toolbar built.
            _lockV = !_lockV;
            FindButtonByKey(KEY_V_SYNC).IsSelect = _lockV;

            this.InvalidateVisual();
        }
        #endregion

        #region Coordinate
        /// <summary>
        /// X像素坐标换算成频率
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private uint FromX2Freq(double x)
        {
            // Inverse of FromFreq2X: at or left of the 20 Hz position it returns 20, at or past
            // the right edge 20000, and in between 10^(decades + 1) truncated to whole hertz;
            // positions between 20 kHz and the edge give values up to about 22000. Example:
            // OffsetX 200 and x 400 right of TableLeft give dec 2, fraction 0, 10 * 100 = 1000 Hz;
            // x 300 gives dec 1, fraction 0.5, about 316 Hz.
            if (x <= TableLeft + LOG_MIN * OffsetX)
            {
                return MIN_FREQ;
            }
            else if (x >= TableLeft + TableWidth)
            {
                return MAX_FREQ;
            }

            int dec = (int)((x - TableLeft) / OffsetX);
            double dif = x - TableLeft - OffsetX * dec;
            double fc = Math.Pow(10, (dif / OffsetX) + 1);

            switch (dec)
            {
            case 1:
                fc *= 10;
                break;
            case 2:
                fc *= 100;
                break;
            case 3:
                fc *= 1000;
                break;
            case 0:
            default:
                break;
            }

            return (uint)fc;
        }

        /// <summary>
        /// 频率换算成X像素坐标
        /// </summary>
        /// <param name="freq"></param>
        /// <returns></returns>
        private double FromFreq2X(uint freq)
        {
            // Maps f to TableLeft + (log10(f) - 1) * OffsetX, pinned to the 20 Hz and 20 kHz
            // positions. Example: OffsetX 200 and 100 Hz give TableLeft + 200.
            if (freq <= MIN_FREQ)
            {
                return TableLeft + LOG_MIN * OffsetX;
            }
            else if (freq >= MAX_FREQ)
            {
                return TableLeft + LOG_MAX * OffsetX;
            }

            return TableLeft + (Math.Log10(freq) - 1) * OffsetX;
        }

        /// <summary>
        /// Y像素坐标换算成增益
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private float FromY2Gain(double y)
        {
            float gain;

            // Linear map from the plot bottom (MinTickGain) to its top (MaxTickGain), pinned
            // outside the plot. Example: TableHeight 240 and ±12 dB with y 60 below TableTop give
            // dy 180 and gain -12 + 180 * 24 / 240 = 6 dB.
            if (y < TableTop)
            {
                gain = MaxTickGain;
            }
            else if (y > TableTop + TableHeight)
            {
                gain = MinTickGain;
            }
            else
            {
                float dy = (float)((TableTop + TableHeight - y));
                float hm = MaxTickGain;
                float ln = MinTickGain;
                gain = (float)(ln + (dy * (hm - ln) / TableHeight));
            }

            return gain;
        }

        /// <summary>
        /// 增益换算成Y像素坐标
        /// </summary>
        /// <param name="dB"></param>
        /// <returns></returns>
        private double FromGain2Y(double gain)
        {
            double y;
            // Inverse of FromY2Gain, pinned to the bottom edge below MinTickGain and to the top
            // edge above MaxTickGain; with the same numbers, 6 dB gives dy 180 and y = TableTop +
            // 60.
            if (gain < MinTickGain)
            {
                y = TableTop + TableHeight;
            }
            else if (gain > MaxTickGain)
            {
                y = TableTop;
            }
            else
            {
                double dy = (gain - MinTickGain) * TableHeight / (MaxTickGain - MinTickGain);
                y = TableTop + TableHeight - dy;
            }
            return y;
        }
        #endregion
    }
}
