/*
 * Draws a grid of mixer cells, one row per input and one column per output, and paints every cell
 * itself. Each cell shows its gain in dB, and a click toggles its pass state. LoadConfig sizes the
 * grid from an InfoTab and fills _listValue. OnRender reads _listValue on every repaint, and the
 * mouse handlers update it. The mouse handlers also keep the hovered cell and button state in
 * fields for OnRender to highlight. Each toggle is reported through OnChange along with the whole
 * value grid.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WpfDspMan.Datas;

namespace WpfDspMan.Views
{
    /// <summary>
    /// OneMixer.xaml 的交互逻辑
    /// </summary>
    public partial class OneMixer : UserControl {
        public OneMixer() {
            InitializeComponent();
        }

        #region 定义属性

        /// <summary>
        /// Every property below calls OnValuesChanged when it changes, so setting any colour, size
        /// or grid dimension repaints the control. The registered names match the CLR wrappers
        /// further down.
        /// </summary>
        private static readonly DependencyProperty ColorNormalProperty = System.Windows.DependencyProperty.Register(
            "CoNor",
            typeof(Color),
            typeof(OneMixer), new PropertyMetadata(Color.FromArgb(32, 16, 16, 16),
                OnValuesChanged));

        private static readonly DependencyProperty ColorCheckedProperty = System.Windows.DependencyProperty.Register(
            "CoChk",
            typeof(Color),
            typeof(OneMixer), new PropertyMetadata(Colors.LightPink,
                OnValuesChanged));

        private static readonly DependencyProperty ColorDownProperty = System.Windows.DependencyProperty.Register(
            "CoDown",
            typeof(Color),
            typeof(OneMixer), new PropertyMetadata(Colors.PaleGreen, OnValuesChanged));

        private static readonly DependencyProperty ColorHotProperty = System.Windows.DependencyProperty.Register(
            "CoHot",
            typeof(Color),
            typeof(OneMixer), new PropertyMetadata(Color.FromArgb(192, 64, 64, 64), OnValuesChanged));

        private static readonly DependencyProperty ColorDisableProperty =
            System.Windows.DependencyProperty.Register("CoDis", typeof(Color),
                typeof(OneMixer), new PropertyMetadata(Color.FromArgb(16, 16, 16, 16),
                    OnValuesChanged));

        private static readonly DependencyProperty RowsProperty =
            System.Windows.DependencyProperty.Register("Rows", typeof(int),
                typeof(OneMixer), new PropertyMetadata(4,
                    OnValuesChanged));

        private static readonly DependencyProperty ColsProperty = System.Windows.DependencyProperty.Register(
            "Cols",
            typeof(int),
            typeof(OneMixer), new PropertyMetadata(4, OnValuesChanged));

        private static readonly DependencyProperty PadProperty = System.Windows.DependencyProperty.Register(
            "Pad",
            typeof(double),
            typeof(OneMixer), new PropertyMetadata(5.0, OnValuesChanged));

        private static readonly DependencyProperty RadiusProperty = System.Windows.DependencyProperty.Register(
            "Radius",
            typeof(double),
            typeof(OneMixer), new PropertyMetadata(5.0, OnValuesChanged));

        private static readonly DependencyProperty ThinessProperty = System.Windows.DependencyProperty.Register(
            "Thiness",
            typeof(double),
            typeof(OneMixer), new PropertyMetadata(2.0, OnValuesChanged));
        /// <summary>
        /// RowMax and ColMax limit which cells are loaded, drawn and returned by GetValue. Rows and
        /// Cols alone set the cell size and the shape of the storage.
        /// </summary>
        private static readonly DependencyProperty RowMaxProperty =
            System.Windows.DependencyProperty.Register("RowMax", typeof(int),
                typeof(OneMixer), new PropertyMetadata(3,
                    OnValuesChanged));

        private static readonly DependencyProperty ColMaxProperty =
            System.Windows.DependencyProperty.Register("ColMax", typeof(int),
                typeof(OneMixer), new PropertyMetadata(3,
                    OnValuesChanged));

        public int RowMax
        {
            get { return (int)GetValue(RowMaxProperty); }
            set { SetValue(RowMaxProperty, value); }
        }

        public int ColMax {
            get => (int)GetValue(ColMaxProperty);
            set => SetValue(ColMaxProperty, value);
        }

        public Color CoNor
        {
            get => (Color)GetValue(ColorNormalProperty);
            set => SetValue(ColorNormalProperty, value);
        }

        public Color CoChk
        {
            get => (Color)GetValue(ColorCheckedProperty);
            set => SetValue(ColorCheckedProperty, value);
        }

        public Color CoDown
        {
            get => (Color)GetValue(ColorDownProperty);
            set => SetValue(ColorDownProperty, value);
        }

        public Color CoHot
        {
            get => (Color)GetValue(ColorHotProperty);
            set => SetValue(ColorHotProperty, value);
        }

        public Color CoDis
        {
            get => (Color)GetValue(ColorDisableProperty);
            set => SetValue(ColorDisableProperty, value);
        }

        public int Rows
        {
            get => (int)GetValue(RowsProperty);
            set => SetValue(RowsProperty, value);
        }
        public int Cols
        {
            get => (int)GetValue(ColsProperty);
            set => SetValue(ColsProperty, value);
        }

        public double Pad
        {
            get => (double)GetValue(PadProperty);
            set => SetValue(PadProperty, value);
        }

        public double Radius
        {
            get => (double)GetValue(RadiusProperty);
            set => SetValue(RadiusProperty, value);
        }

        public double Thiness
        {
            get => (double)GetValue(ThinessProperty);
            set => SetValue(ThinessProperty, value);
        }

        /// <summary>
        /// Handlers receive _listValue itself, not a copy, so changes they make to its items show
        /// in the next render.
        /// </summary>
        public delegate void SelectChange(OneMixer mix, List<MixItem[]> list, int row, int col, MixItem item);

        public event SelectChange OnChange;

        #endregion

        /// <summary>
        /// Only schedules a new render; OnRender then rebuilds the storage if Rows or Cols changed.
        /// </summary>
        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is OneMixer mix) mix.InvalidateVisual();
        }
        /// <summary>
        /// A value of -1 means the pointer is not over any cell. OnMouseMove sets these fields, and
        /// OnRender and OnMouseUp read them.
        /// </summary>
        private int _mouseRow = -1;
        private int _mouseCol = -1;
        private bool _mouseDown = false;
        /// <summary>
        /// The outer list is indexed by row and each array by column. InitValues rebuilds it
        /// whenever its shape no longer matches Rows by Cols.
        /// </summary>
        private readonly List<MixItem[]> _listValue = new List<MixItem[]>();
        /// <summary>
        /// OnRender clamps every drawn gain into this range.
        /// </summary>
        private const float GAIN_MAX = 12;
        private const float GAIN_MIN = -12;

        /// <summary>
        /// 加载一个输出的配置
        /// </summary>
        /// <param name="tab"></param>
        /// <param name="ch">按目标输出的物理顺序（已经映射过的） </param>
        public void LoadConfig(InfoTab tab, int ch)
        {
            if (tab == null) return;
            // Rows is the input count plus four, and RowMax is capped at 16. With InCh 14, Rows is
            // 18 but only rows 0 to 15 get data and are drawn.
            Rows = tab.InCh + 4;
            Cols = tab.OutCh;
            RowMax = tab.InCh + 4;
            ColMax = tab.OutCh;
            if (RowMax > 16) RowMax = 16;
            // Must run after the sizes are set: if the shape changed, the grid is rebuilt with new
            // MixItem objects before they are filled.
            InitValues();
            {
                for (int i = 0; i < Rows && i < RowMax; i++)
                    for (int j = 0; j < Cols && j < ColMax; j++)
                    {
                        // Each column reads the mixer block for its output. Every row in a column
                        // gets that block's gain, and row i takes bit i of its Pass and Phase
                        // masks. For example, Pass 0b101 turns on rows 0 and 2.
                        var mb = tab.l5_mixer[j];
                        ref MixItem it = ref _listValue[i][j];
                        it.Gain = mb.Gain;
                        it.Pass = (mb.Pass & (1 << i)) != 0;
                        it.Phase = (mb.Phase & (1 << i)) != 0;
                        it.Enable = true;
                    }
            }
        }
        /// <summary>
        /// Returns the stored object itself, so a caller's changes alter the grid directly. Returns
        /// null when the row or column is outside Rows and Cols or beyond RowMax and ColMax, which
        /// includes -1.
        /// </summary>
        private MixItem GetValue(int row, int col)
        {
            InitValues();
            if ((row >= 0 && row < Rows) && (row >= 0 && row < RowMax) && (col >= 0 && col < Cols) && (col >= 0 && col < ColMax))
            {
                return _listValue[row][col];
            }
            else
                return null;
        }

        /// <summary>
        /// Out-of-range rows or columns are ignored without raising OnChange.
        /// </summary>
        private void SetValue(int row, int col, MixItem item)
        {
            InitValues();
            if (row < 0 || row >= Rows) return;
            if (col < 0 || col >= Cols) return;
            _listValue[row][col] = item;
            OnChange?.Invoke(this, _listValue, row, col, item);
        }

        private void InitValues()
        {
            // The grid is rebuilt when the row count differs, when the first row's width differs
            // from Cols, or when the list is empty. Checking only the first row is enough here
            // because every row is created with the same width.
            bool init = _listValue.Count != Rows;
            if (_listValue.Count > 0)
            {
                if (_listValue[0].Length != Cols) init = true;
            }
            else
                init = true;
            if (!init) return;

            // Rebuilding discards all loaded values, so changing Rows or Cols after LoadConfig
            // resets every cell to a fresh MixItem.
            _listValue.Clear();
            for (int i = 0; i < Rows; i++)
            {
                MixItem[] its = new MixItem[Cols];
                for (int j = 0; j < Cols; j++)
                    its[j] = new MixItem();
                _listValue.Add(its);
            }
        }

        /// <summary>
        /// The FormattedText constructor used below takes no pixels-per-dip argument and is marked
        /// obsolete in WPF. Marking this method obsolete as well stops the compiler from warning
        /// about that call.
        /// </summary>
        [Obsolete("Obsolete")]
        protected override void OnRender(DrawingContext dc) {
            base.OnRender(dc);
            InitValues();
            Brush cd = new SolidColorBrush(CoDis);
            Brush cn = new SolidColorBrush(CoNor);
            Brush cc = new SolidColorBrush(CoChk);
            Brush ch = new SolidColorBrush(CoHot);
            Brush cp = new SolidColorBrush(CoDown);
            Brush cf = new SolidColorBrush(Color.FromArgb(16, 200, 200, 200));
            Brush fg = Foreground;
            Pen pd = new Pen(new SolidColorBrush(Color.FromArgb(16, 0, 0, 0)), Thiness);
            Pen pn = new Pen(Brushes.Black, Thiness);
            Pen pc = new Pen(Brushes.Gray, Thiness);
            Pen ph = new Pen(Brushes.Yellow, Thiness);
            Pen pp = new Pen(Brushes.Black, Thiness);
            Pen pa = new Pen(Brushes.Transparent, Thiness);

            // Each cell gets an equal share of the control. For example, a width of 400 with 4
            // columns gives cells 100 wide, and a Pad of 5 leaves an inner width of 90.
            double devHeight = ActualHeight / Rows;
            double devWidth = ActualWidth / Cols;
            double font = FontSize;
            Typeface typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            // A local copy drops the padding for this render only, so cells regain it when the
            // control grows again.
            double pad = Pad;
            if (devWidth < pad*2) pad = 0;
            if (devHeight < pad*2) pad = 0;
            double vw = devWidth - pad * 2;
            double vh = devHeight - pad * 2;
            // The font is capped at a third of the inner cell height, so vh 30 allows at most size
            // 10, and it never goes below 2.
            if (font > vh / 3) font = vh / 3;
            if (font < 2) font = 2;
            for (int r = 0; r < Rows && r < RowMax; r++) {
                if (_listValue[r] == null) continue;
                for (int c = 0; c < Cols && c < ColMax; c++) {
                    ref MixItem itable = ref _listValue[r][c];
                    // itable refers to the stored item, so clamping writes back: a gain of 15
                    // stays 12 after the first render.
                    if (itable.Gain < GAIN_MIN) itable.Gain = GAIN_MIN;
                    if (itable.Gain > GAIN_MAX) itable.Gain = GAIN_MAX;
                    float rate = (itable.Gain - GAIN_MIN) / 24f;
                    double vx = (vw * rate) - Thiness * 2;
                    double vy = vh - Thiness * 2;
                    if (vx < 0) vx = 1;
                    if (vy < 0) vy = 1;
                    Rect box = new Rect(c *devWidth + pad, r * devHeight + pad, vw, vh);
                    Rect tabl= new Rect(c * devWidth, r * devHeight, devWidth, devHeight);
                    Rect inbox = new Rect(c * devWidth + pad + Thiness, r * devHeight + pad + Thiness, vx, vy);
                    
                    Pen fc;
                    Brush tb, fb;
                    //计算填充色
                    if (_listValue[r][c].Enable) {
                        if (_listValue[r][c].Pass) {
                            tb = cc;
                            fc = pc;
                            
                        } else {
                            tb = cn;
                            fc = pn;
                            
                        }
                        fb = fg;
                    } else {
                        tb = cd;
                        fc = pd;
                        fb = cf;
                    }

                    //如果选中，就加强返回色
                    if (r == _mouseRow && c == _mouseCol&&_listValue[r][c].Enable) {
                        if(_mouseDown) {
                            fc = pp;
                            tb = cp;
                        } else {
                            fc = ph;
                        }
                    }
                    // Enabled cells in the hovered row or column get the CoHot background, which
                    // forms a cross through the hovered cell. Every other cell uses Background.
                    if (_listValue[r][c].Enable && (r == _mouseRow || c == _mouseCol))
                        dc.DrawRectangle(ch, pa, tabl); //当前项的格子组
                    else
                        dc.DrawRectangle(Background, pa, tabl); //当前项的格子组

                    if (_listValue[r][c].Enable) {
                        dc.DrawRoundedRectangle(tb, fc, box, Radius, Radius);
                        // The text is centred in the box. A gain of -3.5 shows as "-3.5dB", with
                        // the decimal separator taken from the current culture.
                        var ft = new FormattedText($"{_listValue[r][c].Gain:F1}dB", CultureInfo.CurrentCulture,
                            FlowDirection.LeftToRight, typeface, font, fb) {TextAlignment = TextAlignment.Left};
                        dc.DrawText(ft,
                            new Point(box.X + (box.Width - ft.Width) / 2, box.Y + (box.Height - ft.Height) / 2));
                    }
                }
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e) {
            base.OnMouseDown(e);
            // Capturing the mouse means moves and the release still arrive when the pointer leaves
            // the control. A release outside leaves the row and column at -1, so nothing toggles.
            CaptureMouse();
            _mouseDown = true;
            InvalidateVisual();
        }

        protected override void OnMouseUp(MouseButtonEventArgs e) {
            base.OnMouseUp(e);
            ReleaseMouseCapture();
            {
                // Toggles the cell under the pointer at release, which need not be the one
                // pressed. GetValue returns null for positions outside the grid or beyond RowMax
                // and ColMax, so those clicks change nothing.
                var it = GetValue(_mouseRow, _mouseCol);
                if (it != null) {
                    it.Pass = !it.Pass;
                    SetValue(_mouseRow, _mouseCol, it);
                }

                _mouseDown = false;
                InvalidateVisual();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            bool redraw = false;
            double sizeV = ActualHeight / Rows;
            double sizeH = ActualWidth / Cols;
            Point ps = e.GetPosition(this);
            int ns = -1;
            int cs = -1;
            // While the mouse moves, the pressed state follows the left button only, replacing the
            // flag set by OnMouseDown.
            bool hv = e.MouseDevice.LeftButton == MouseButtonState.Pressed;
            // The hit test covers whole cells, padding included, across all Rows and Cols
            // regardless of RowMax and ColMax. On a shared edge the higher-index cell wins because
            // the loop keeps the last match.
            for (int r = 0; r < Rows; r++)
            for (int c = 0; c < Cols; c++) {
                Rect chk = new Rect(c * sizeH, r * sizeV, sizeH, sizeV);
                if (chk.Contains(ps)) {
                    ns = r;
                    cs = c;
                }
            }

            // Redraws only when the hovered cell or the button state actually changes.
            if (_mouseRow != ns || _mouseCol != cs) {
                _mouseRow = ns;
                _mouseCol = cs;
                redraw = true;
            }

            if (hv != _mouseDown) {
                _mouseDown = hv;
                redraw = true;
            }

            if (redraw) InvalidateVisual();
        }

    }
}
