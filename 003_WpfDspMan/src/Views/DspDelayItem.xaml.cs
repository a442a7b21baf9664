/*
 * Shows one speaker output as a tile on a Canvas, holding its delay in milliseconds and letting
 * the user read or type it in milliseconds, centimetres or inches. Delay is the stored dependency
 * property; Value converts it to and from the chosen Unit through DelayToUnit and UnitToDelay, and
 * the Unit setter also rescales the editor's range. A SetValue overload sets the speaker's site,
 * side and type, and Resize must then be called with the drawing area. Resize picks the place,
 * rearranges the inner grid, sizes and positions the tile by Index and Count, and records the
 * anchor point that GetPoint returns. A finished edit in EditValue is parsed into Value and
 * reported through OnDelayItemHandle with the channel and the delay in milliseconds.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WpfDspMan.Types;
using WpfDspMan.Datas;

namespace WpfDspMan.Views
{
    /// <summary>
    /// DspDelayItem.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DspDelayItem : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Signature of the edit notification; delay is always passed in milliseconds (the Delay
        /// property), whatever Unit is shown.
        /// </summary>
        public delegate void DelayItemEvent(DspDelayItem item, int ch, double delay);

        /// <summary>
        /// Raised from EditValue_OnEditUpdate only after the typed text has been parsed and stored,
        /// never when Delay is set from code.
        /// </summary>
        public event DelayItemEvent OnDelayItemHandle;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when someone has subscribed; used with the name "Value" so
        /// bindings to the unit-converted value refresh when Delay or Unit changes.
        /// </summary>
        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }


        public Brush BrushLight
        {
            get { return (Brush)GetValue(BrushLightProperty); }
            set { SetValue(BrushLightProperty, value); }
        }

        public Brush BrushMark
        {
            get { return (Brush)GetValue(BrushMarkProperty); }
            set { SetValue(BrushMarkProperty, value); }
        }

        public Brush BrushNormal
        {
            get { return (Brush)GetValue(BrushNormalProperty); }
            set { SetValue(BrushNormalProperty, value); }
        }


        /// <summary>
        /// Upper limit of the delay editor in milliseconds; the Unit setter converts it for the
        /// other units.
        /// </summary>
        public const int MAX_UNIT = 200;
        /// <summary>
        /// Multiplier from milliseconds to centimetres, so 10 ms shows as 340 cm.
        /// </summary>
        public const double UNIT_MS_TO_CM = 34.0;
        const double UNIT_MS_TO_IN = 13.385826771653543;


        /// <summary>
        /// Anchor point of the tile in Canvas coordinates, computed by Resize and returned by
        /// GetPoint; it stays at (0,0) until the first Resize.
        /// </summary>
        Point _local;
        public double RealValue;

        /// <summary>
        /// Scale of the drawing area used by Place2Value: the full rect width maps to 900 units and
        /// the full height to 1250.
        /// </summary>
        private const double TAG_WIDTH = 900.0;
        private const double TAG_HEIGHT = 1250.0;
        #region Dependency Property

        /// <summary>
        /// Every property registered here shares OnValuesChanged, so a change to any of them only
        /// schedules a redraw and does not re-run Resize.
        /// </summary>
        public static readonly DependencyProperty ChannelProperty =
            DependencyProperty.Register("Channel", typeof(int), typeof(DspDelayItem), new PropertyMetadata(0, OnValuesChanged));

        public static readonly DependencyProperty DelayProperty =
            DependencyProperty.Register("Delay", typeof(double), typeof(DspDelayItem), new PropertyMetadata(0.0, OnValuesChanged));

        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register("Unit", typeof(EDelayUnit), typeof(DspDelayItem), new PropertyMetadata(EDelayUnit.UNIT_MS, OnValuesChanged));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(DspDelayItem), new PropertyMetadata("Title", OnValuesChanged));

        /// <summary>
        /// Default brushes use alpha 64 of 255, so tile backgrounds stay partly transparent; as
        /// metadata defaults they are shared by all instances.
        /// </summary>
        public static readonly DependencyProperty BrushLightProperty =
            DependencyProperty.Register("BrushLight", typeof(Brush), typeof(DspDelayItem), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(64, 200, 200, 0)), OnValuesChanged));

        public static readonly DependencyProperty BrushMarkProperty =
            DependencyProperty.Register("BrushMark", typeof(Brush), typeof(DspDelayItem), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(64, 0, 200, 0)), OnValuesChanged));

        public static readonly DependencyProperty BrushNormalProperty =
            DependencyProperty.Register("BrushNormal", typeof(Brush), typeof(DspDelayItem), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(64, 128, 128, 128)), OnValuesChanged));
        #endregion

        /// <summary>
        /// The cast guards against other DependencyObjects; for a DspDelayItem it calls
        /// InvalidateVisual so the next render reflects the new value.
        /// </summary>
        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DspDelayItem item = d as DspDelayItem;
            if (item != null)
            {
                item.InvalidateVisual();
            }
        }


        /// <summary>
        /// Converts a millisecond delay into the given unit; unknown units fall through to
        /// milliseconds unchanged, matching UnitToDelay so a round trip returns the input.
        /// </summary>
        static double DelayToUnit(EDelayUnit u, double d)
        {
            switch (u)
            {
                case EDelayUnit.UNIT_MS:
                    return d;
                case EDelayUnit.UNIT_CM:
                    return d * UNIT_MS_TO_CM;
                case EDelayUnit.UNIT_IH:
                    return d * UNIT_MS_TO_IN;
                default:
                    return d;
            }
        }

        /// <summary>
        /// Inverse of DelayToUnit: with UNIT_CM, 68 becomes 68 / 34 = 2 ms.
        /// </summary>
        static double UnitToDelay(EDelayUnit u, double d)
        {
            switch (u)
            {
                case EDelayUnit.UNIT_MS:
                    return d;
                case EDelayUnit.UNIT_CM:
                    return d / UNIT_MS_TO_CM;
                case EDelayUnit.UNIT_IH:
                    return d / UNIT_MS_TO_IN;
                default:
                    return d;
            }
        }


        #region Point Calculate
        /// <summary>
        /// X and Y are the tile's top-left on the Canvas and R is the size unit from MakeSize; all
        /// three change only inside Resize.
        /// </summary>
        double X { get; set; }
        double Y { get; set; }
        double R { get; set; }
        #endregion

        #region Property

        /// <summary>
        /// Built from the same three fields as the title text set in MakeLayoutByPlace.
        /// </summary>
        public string SpkName { get { return Types.AmOutputModeBase.MakeName(Site, Side, Speaker); } }

        public int Channel
        {
            get { return (int)GetValue(ChannelProperty); }
            set { SetValue(ChannelProperty, value); }
        }

        ESite Site { get; set; }
        ESide Side { get; set; }
        ESpeaker Speaker { get; set; }

        public int Count { get; set; }
        public int Index { get; set; }

        public bool IsPressed { get; set; }

        /// <summary>
        /// Only assignment through this setter raises PropertyChanged("Value"); a change made
        /// directly on DelayProperty goes only through OnValuesChanged.
        /// </summary>
        public Double Delay
        {
            get { return (Double)GetValue(DelayProperty); }
            set
            {
                SetValue(DelayProperty, value);
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Write-only switch between the editable box and the read-only label, which
        /// MakeLayoutByPlace puts in the same grid cell; any other mode leaves both visibilities as
        /// they were.
        /// </summary>
        public EWorkMode Mode
        {
            set
            {
                switch (value)
                {
                    case EWorkMode.NUMBER:
                        EditValue.Visibility = Visibility.Visible;
                        LabValue.Visibility = Visibility.Hidden;
                        break;
                    case EWorkMode.GRAPHIC:
                        EditValue.Visibility = Visibility.Hidden;
                        LabValue.Visibility = Visibility.Visible;
                        break;
                }
            }
        }

        /// <summary>
        /// Besides storing the unit, the setter limits the editor to 0 up to MAX_UNIT milliseconds
        /// expressed in that unit, e.g. 200 × 34 = 6800 for centimetres; another unit value leaves
        /// the limits untouched. It uses EditValue, so it needs InitializeComponent to have run.
        /// </summary>
        public EDelayUnit Unit
        {
            get { return (EDelayUnit)GetValue(UnitProperty); }
            set
            {
                SetValue(UnitProperty, value);
                OnPropertyChanged("Value");

                switch (value)
                {
                    case EDelayUnit.UNIT_MS:
                        EditValue.Max = MAX_UNIT;
                        EditValue.Min = 0;
                        break;
                    case EDelayUnit.UNIT_CM:
                        EditValue.Max = DelayToUnit(EDelayUnit.UNIT_CM, MAX_UNIT);
                        EditValue.Min = 0;
                        break;
                    case EDelayUnit.UNIT_IH:
                        EditValue.Max = DelayToUnit(EDelayUnit.UNIT_IH, MAX_UNIT);
                        EditValue.Min = 0;
                        break;
                }

            }
        }

        /// <summary>
        /// The delay as shown to the user: for UNIT_CM a Delay of 2 ms reads as 68, and writing 68
        /// stores 2 ms back into Delay.
        /// </summary>
        public double Value
        {
            get { return DelayToUnit(Unit, Delay); }
            set { Delay = UnitToDelay(Unit, value); }
        }
        #endregion


        #region Constructor
        public DspDelayItem()
        {
            // InitializeComponent creates EditValue and the other named parts, so it has to come
            // before subscribing to the editor's event.
            InitializeComponent();
            this.Delay = (0.0);
            EditValue.OnEditUpdate += EditValue_OnEditUpdate;
        }
        #endregion

        /// <summary>
        /// Reads the editor's text rather than the val argument, extracts its number, and stores it
        /// through Value so it is converted from the current Unit to milliseconds. Any exception,
        /// from parsing or from a handler of OnDelayItemHandle, is swallowed; on a parse failure
        /// Delay stays as it was and no event is raised.
        /// </summary>
        private void EditValue_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            try
            {
                double v = double.Parse(CommLib.comm.StringHelper.GetNumber(EditValue.Text));
                Value = v;
                if (OnDelayItemHandle != null)
                    OnDelayItemHandle(this, Channel, Delay);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Private variant without the channel; like the public overloads, it changes the tile's
        /// site and side but does not call Resize, so position and grid layout stay stale until the
        /// next Resize.
        /// </summary>
        private void SetValue(ESite site, ESide side, ESpeaker speaker, double delay)
        {
            Site = site;
            Side = side;
            Speaker = speaker;

            Delay = (delay);

            // Hidden rather than Collapsed, so a switched-off speaker keeps its layout space while
            // not being drawn.
            Visibility = Speaker != ESpeaker.SPEAKER_OFF ? Visibility.Visible : Visibility.Hidden;

            OnPropertyChanged("Value");
        }

        /// <summary>
        /// Sets Delay before Channel; both go through dependency properties, so each triggers
        /// OnValuesChanged.
        /// </summary>
        public void SetValue(int io, int ch, ESite site, ESide side, ESpeaker speaker, double delay)
        {
            Site = site;
            Side = side;
            Speaker = speaker;

            Delay = (delay);
            Channel = (ch);

            Visibility = Speaker != ESpeaker.SPEAKER_OFF ? Visibility.Visible : Visibility.Hidden;

            OnPropertyChanged("Value");
        }

        /// <summary>
        /// Copies only site, side and speaker from the mode object; Delay and Channel keep their
        /// current values.
        /// </summary>
        public void SetValue(AmOutputModeBase n)
        {
            Site = (ESite)n.Site;
            Side = (ESide)n.Side;
            Speaker = (ESpeaker)n.Speaker;

            Visibility = Speaker != ESpeaker.SPEAKER_OFF ? Visibility.Visible : Visibility.Hidden;

            OnPropertyChanged("Value");
        }

        /// <summary>
        /// Lays the tile out inside r. The grid layout and size must be computed first, because the
        /// positioning below depends on Width, Height and R. Example with r = 800×480 at the
        /// origin: R = min(50, 30) = 30, a front-left tile is 120×60, hTotal = (480 − 120) / 2 =
        /// 180, and with Count 2 each slot is hh = 90 high.
        /// </summary>
        public void Resize(Rect r)
        {
            // A rect smaller than one pixel in either direction leaves the tile where it was.
            if (r.Width < 1 || r.Height < 1)
                return;

            // Index is treated as 1-based: the first tile of a group uses slot 0.
            int cc = Index - 1;

            // Clamped so the slot divisions below never divide by zero.
            if (Count < 1)
                Count = 1;
            MakeLayoutByPlace(GetPlace());
            MakeSize(r);

            // Margins kept clear of the rect edges: 2R above and below the front and rear bands,
            // 4R to the left and right of the horizontal rows.
            double hIncrease = R * 2;
            double wIncrease = R * 4;
            // Half of the remaining height, so the front band and the rear band each get one half.
            double hTotal = (r.Height - hIncrease * 2) / 2.0;
            double wTotal = (r.Width - wIncrease * 2);
            double hh = hTotal / Count;
            double ww = wTotal / Count;
            // Anchor defaults to the tile centre. The site and side cases below keep it on the
            // centre of the new place, or move it to an edge.
            _local.Y = Y + Height / 2.0;
            // X and Y still hold the previous layout here (zero before the first call); only a
            // site or side case below replaces them.
            _local.X = X + Width / 2.0;

            switch (Site)
            {
                // Front tiles stack downward from the top margin, each centred in its slot: in the
                // example, Index 1 gets Y = 60 + (90 − 60) / 2 = 75, and Index 2 gets 165.
                case ESite.SITE_F:
                    Y = r.Y + hIncrease;
                    Y += hh * cc + (hh - Height) / 2;
                    _local.Y = Y + Height / 2.0;
                    break;
                case ESite.SITE_R:
                    // Rear tiles stack in the lower band, which starts at r.Bottom − hTotal −
                    // hIncrease: 480 − 180 − 60 = 240 in the example.
                    Y = r.Bottom - hTotal - hIncrease;
                    Y += hh * cc + (hh - Height) / 2;
                    _local.Y = Y + Height / 2.0;
                    break;
                // Centre speakers sit 2 pixels below the top edge, spread across the width; the
                // anchor is R/2 above their bottom edge, the centre of the image cell in the last
                // grid row.
                case ESite.SITE_C:
                    Y = r.Y + 2;
                    X = r.X + wIncrease;
                    X += ww * cc + (ww - Width) / 2;
                    _local.X = X + Width / 2.0;
                    _local.Y = Y + Height - R / 2.0;
                    break;
                // Subwoofers sit 2 pixels above the bottom edge; their anchor is R/2 below their
                // top edge, where MakeLayoutByPlace puts the image.
                case ESite.SITE_SW:
                    Y = r.Bottom - 2 - Height;
                    X = r.X + wIncrease;
                    X += ww * cc + (ww - Width) / 2;
                    _local.X = X + Width / 2.0;
                    _local.Y = Y + R / 2.0;
                    break;
            }

            switch (Side)
            {
                // Only front and rear tiles are pushed to the left edge; their anchor lies R/2
                // inside the right edge, which is the centre of the image column (3R to 4R of a
                // 4R-wide tile). Centre and subwoofer tiles keep the X set above.
                case ESide.SIDE_L:
                    if (Site == ESite.SITE_F || Site == ESite.SITE_R)
                    {
                        X = r.X + 2;
                        _local.X = X + Width - R / 2.0;
                    }
                    break;
                case ESide.SIDE_R:
                    if (Site == ESite.SITE_F || Site == ESite.SITE_R)
                    {
                        // Mirror of the left case: at the right edge, with the anchor R/2 inside
                        // the left edge, over the image column 0.
                        X = r.Right - 2 - Width;
                        _local.X = X + R / 2.0;
                    }
                    break;
                case ESide.SIDE_S:
                    // A shared side spreads the tile across the width for any site, including
                    // front and rear.
                    X = r.X + wIncrease;
                    ww = wTotal / Count;
                    X += ww * cc + (ww - Width) / 2;
                    _local.X = X + Width / 2.0;
                    break;
            }

            // Text scales with R, so all tiles laid out in the same rect use the same font size.
            if (LabValue != null)
                LabValue.FontSize = R / 2.0;

            if (LabTitle != null)
                LabTitle.FontSize = R / 2.0;

            if (EditValue != null)
                EditValue.FontSize = R / 2.0;

            // These calls resolve to the inherited DependencyObject.SetValue because of the
            // DependencyProperty argument, and place the tile through the Canvas attached
            // properties.
            SetValue(Canvas.LeftProperty, X);
            SetValue(Canvas.TopProperty, Y);


            DspManager dm = App.GetManager();
            if (dm == null)
                return;

            // The current channel takes priority over the marked channel; with no manager the
            // method returns early and the background keeps its last brush.
            if (dm.CurCh == Channel)
                Background = BrushLight;
            else if (dm.MskCh == Channel)
                Background = BrushMark;
            else
                Background = BrushNormal;
        }

        /// <summary>
        /// Distance from the tile's top-left corner (X, Y), not from the anchor, to pt, after
        /// scaling each axis to the 900×1250 space. Example: r = 800×480 and pt 400 px right and
        /// 240 px below (X, Y) gives a = 450, y = 625 and a result of about 770.2. The sign of the
        /// offset is dropped, so points on either side give the same value.
        /// </summary>
        public double Place2Value(Rect r, Point pt)
        {
            double rww = r.Width;
            double rhh = r.Height;

            double xoffset = Math.Abs(pt.X - X);
            double yoffset = Math.Abs(pt.Y - Y);
            double pixW = TAG_WIDTH / rww;
            double pixH = TAG_HEIGHT / rhh;

            double a = xoffset * pixW;
            yoffset *= pixH;

            double delay = Math.Sqrt(a * a + yoffset * yoffset);

            return delay;

        }

        public Point GetPoint()
        {
            return _local;
        }

        /// <summary>
        /// Tests pt against the tile's box with inclusive edges, using X and Y from the last Resize
        /// and the current Width and Height.
        /// </summary>
        public bool IsInRect(Point p)
        {
            if (p.X >= X && p.X <= X + Width && p.Y >= Y && p.Y <= Y + Height)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Front and rear require a left or right side; centre and subwoofer map to a single place
        /// whatever their side. Any other pairing, such as a front speaker with the shared side,
        /// yields PLACE_UNKNOWN, which MakeSize treats as a square tile.
        /// </summary>
        public EPlace GetPlace()
        {
            if (Site == ESite.SITE_F && Side == ESide.SIDE_L)
                return EPlace.PLACE_LF;
            if (Site == ESite.SITE_F && Side == ESide.SIDE_R)
                return EPlace.PLACE_RF;
            if (Site == ESite.SITE_R && Side == ESide.SIDE_L)
                return EPlace.PLACE_LR;
            if (Site == ESite.SITE_R && Side == ESide.SIDE_R)
                return EPlace.PLACE_RR;
            if (Site == ESite.SITE_C && Side == ESide.SIDE_S)
                return EPlace.PLACE_C;
            if (Site == ESite.SITE_C && Side == ESide.SIDE_L)
                return EPlace.PLACE_C;
            if (Site == ESite.SITE_C && Side == ESide.SIDE_R)
                return EPlace.PLACE_C;
            if (Site == ESite.SITE_SW && Side == ESide.SIDE_S)
                return EPlace.PLACE_SW;
            if (Site == ESite.SITE_SW && Side == ESide.SIDE_L)
                return EPlace.PLACE_SW;
            if (Site == ESite.SITE_SW && Side == ESide.SIDE_R)
                return EPlace.PLACE_SW;

            return EPlace.PLACE_UNKNOWN;
        }

        /// <summary>
        /// R is a sixteenth of the smaller dimension of r, so tiles keep their proportions in a
        /// non-square area; front and rear tiles are 4R wide and 2R high, all others 3R square.
        /// </summary>
        private void MakeSize(Rect r)
        {
            double rw = r.Width / 16;
            double rh = r.Height / 16;

            R = rw;
            if (R > rh)
                R = rh;

            EPlace p = GetPlace();

            if (p == EPlace.PLACE_LF || p == EPlace.PLACE_LR || p == EPlace.PLACE_RF || p == EPlace.PLACE_RR)
            {
                Height = R * 2;
                Width = R * 4;
            }
            else
            {
                Width = R * 3;
                Height = R * 3;
            }
        }

        /// <summary>
        /// Arranges the title, editor and image in the 3×3 GridRoot so the image faces the anchor
        /// Resize computes. For the left places, columns at 1:2:1 put the text in the first 3R of a
        /// 4R tile and the image in the last R; the third row is given zero height because those
        /// tiles are only 2R high.
        /// </summary>
        private void MakeLayoutByPlace(EPlace p)
        {
            switch (p)
            {
                case EPlace.PLACE_LF:
                case EPlace.PLACE_LR:
                    GridRoot.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                    GridRoot.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
                    GridRoot.RowDefinitions[2].Height = new GridLength(0, GridUnitType.Star);

                    GridRoot.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                    GridRoot.ColumnDefinitions[1].Width = new GridLength(2, GridUnitType.Star);
                    GridRoot.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);

                    LabTitle.SetValue(Grid.RowProperty, 0);
                    LabTitle.SetValue(Grid.RowSpanProperty, 1);
                    LabTitle.SetValue(Grid.ColumnProperty, 0);
                    LabTitle.SetValue(Grid.ColumnSpanProperty, 2);

                    EditValue.SetValue(Grid.RowProperty, 1);
                    EditValue.SetValue(Grid.RowSpanProperty, 1);
                    EditValue.SetValue(Grid.ColumnProperty, 0);
                    EditValue.SetValue(Grid.ColumnSpanProperty, 2);

                    ImgCenter.SetValue(Grid.RowProperty, 0);
                    ImgCenter.SetValue(Grid.RowSpanProperty, 2);
                    ImgCenter.SetValue(Grid.ColumnProperty, 2);
                    ImgCenter.SetValue(Grid.ColumnSpanProperty, 1);

                    break;
                // Mirror of the left places: the text moves to columns 1 and 2 and the image to
                // column 0.
                case EPlace.PLACE_RF:
                case EPlace.PLACE_RR:
                    GridRoot.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                    GridRoot.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
                    GridRoot.RowDefinitions[2].Height = new GridLength(0, GridUnitType.Star);

                    GridRoot.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                    GridRoot.ColumnDefinitions[1].Width = new GridLength(2, GridUnitType.Star);
                    GridRoot.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);

                    LabTitle.SetValue(Grid.RowProperty, 0);
                    LabTitle.SetValue(Grid.RowSpanProperty, 1);
                    LabTitle.SetValue(Grid.ColumnProperty, 1);
                    LabTitle.SetValue(Grid.ColumnSpanProperty, 2);

                    EditValue.SetValue(Grid.RowProperty, 1);
                    EditValue.SetValue(Grid.RowSpanProperty, 1);
                    EditValue.SetValue(Grid.ColumnProperty, 1);
                    EditValue.SetValue(Grid.ColumnSpanProperty, 2);

                    ImgCenter.SetValue(Grid.RowProperty, 0);
                    ImgCenter.SetValue(Grid.RowSpanProperty, 2);
                    ImgCenter.SetValue(Grid.ColumnProperty, 0);
                    ImgCenter.SetValue(Grid.ColumnSpanProperty, 1);

                    break;
                // Equal thirds: title on top, value in the middle, image in the bottom centre
                // cell, matching the bottom anchor of centre tiles.
                case EPlace.PLACE_C:
                    GridRoot.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                    GridRoot.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
                    GridRoot.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Star);

                    GridRoot.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                    GridRoot.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    GridRoot.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);

                    LabTitle.SetValue(Grid.RowProperty, 0);
                    LabTitle.SetValue(Grid.RowSpanProperty, 1);
                    LabTitle.SetValue(Grid.ColumnProperty, 0);
                    LabTitle.SetValue(Grid.ColumnSpanProperty, 3);

                    EditValue.SetValue(Grid.RowProperty, 1);
                    EditValue.SetValue(Grid.RowSpanProperty, 1);
                    EditValue.SetValue(Grid.ColumnProperty, 0);
                    EditValue.SetValue(Grid.ColumnSpanProperty, 3);

                    ImgCenter.SetValue(Grid.RowProperty, 2);
                    ImgCenter.SetValue(Grid.RowSpanProperty, 1);
                    ImgCenter.SetValue(Grid.ColumnProperty, 1);
                    ImgCenter.SetValue(Grid.ColumnSpanProperty, 1);

                    break;
                // Upside down from the centre layout: image in the top centre cell, title in the
                // bottom row.
                case EPlace.PLACE_SW:
                    GridRoot.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                    GridRoot.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
                    GridRoot.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Star);

                    GridRoot.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                    GridRoot.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    GridRoot.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);

                    LabTitle.SetValue(Grid.RowProperty, 2);
                    LabTitle.SetValue(Grid.RowSpanProperty, 1);
                    LabTitle.SetValue(Grid.ColumnProperty, 0);
                    LabTitle.SetValue(Grid.ColumnSpanProperty, 3);

                    EditValue.SetValue(Grid.RowProperty, 1);
                    EditValue.SetValue(Grid.RowSpanProperty, 1);
                    EditValue.SetValue(Grid.ColumnProperty, 0);
                    EditValue.SetValue(Grid.ColumnSpanProperty, 3);

                    ImgCenter.SetValue(Grid.RowProperty, 0);
                    ImgCenter.SetValue(Grid.RowSpanProperty, 1);
                    ImgCenter.SetValue(Grid.ColumnProperty, 1);
                    ImgCenter.SetValue(Grid.ColumnSpanProperty, 1);

                    break;
                case EPlace.PLACE_UNKNOWN:
                    GridRoot.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                    GridRoot.RowDefinitions[1].Height = new GridLength(1, GridUnitType.Star);
                    GridRoot.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Star);

                    GridRoot.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                    GridRoot.ColumnDefinitions[1].Width = new GridLength(1, GridUnitType.Star);
                    GridRoot.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);

                    LabTitle.SetValue(Grid.RowProperty, 0);
                    LabTitle.SetValue(Grid.RowSpanProperty, 1);
                    LabTitle.SetValue(Grid.ColumnProperty, 0);
                    LabTitle.SetValue(Grid.ColumnSpanProperty, 3);

                    EditValue.SetValue(Grid.RowProperty, 2);
                    EditValue.SetValue(Grid.RowSpanProperty, 1);
                    EditValue.SetValue(Grid.ColumnProperty, 0);
                    EditValue.SetValue(Grid.ColumnSpanProperty, 3);

                    ImgCenter.SetValue(Grid.RowProperty, 1);
                    ImgCenter.SetValue(Grid.RowSpanProperty, 1);
                    ImgCenter.SetValue(Grid.ColumnProperty, 1);
                    ImgCenter.SetValue(Grid.ColumnSpanProperty, 1);

                    break;
            }

            // The title is refreshed on every layout pass, so a changed site, side or speaker
            // shows after the next Resize.
            LabTitle.Content = Types.AmOutputModeBase.MakeName(Site, Side, Speaker);

            // LabValue copies the editor's cell, row and column spans included, so the two overlap
            // exactly and Mode only has to toggle which one is visible.
            LabValue.SetValue(Grid.RowProperty, EditValue.GetValue(Grid.RowProperty));
            LabValue.SetValue(Grid.ColumnProperty, EditValue.GetValue(Grid.ColumnProperty));
            LabValue.SetValue(Grid.RowSpanProperty, EditValue.GetValue(Grid.RowSpanProperty));
            LabValue.SetValue(Grid.ColumnSpanProperty, EditValue.GetValue(Grid.ColumnSpanProperty));
        }
    }
}
