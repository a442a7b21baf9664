/*
 * A Slider that paints itself in OnRender as a rounded track, a filled selection, a round thumb
 * and optional tick marks, and handles dragging in its own mouse overrides. Every dependency
 * property declared here shares one callback, which only requests a redraw. A press inside the
 * thumb's square hit area starts a drag. Each move updates _posXy and writes Value at most once
 * per Limit interval, and release writes the final position. Only those mouse writes set
 * _isChanged, which OnValueChanged requires before it passes a change of more than 0.1 to the base
 * class; NotChange blocks even those.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CommLib.comm;
namespace WpfDspMan.Views
{
    /// <summary>
    /// 滑线控件
    /// </summary>
    public class XSlider : Slider
    {
        private const bool DEBUG = false;
        /// <summary>
        /// 是否显示标尺
        /// </summary>
        public static readonly DependencyProperty HasUnitProperty =
            DependencyProperty.Register("HasUnit", typeof(bool), typeof(XSlider), new PropertyMetadata(
            false, new PropertyChangedCallback(OnValuesChanged)));

        /// <summary>
        /// 标尺个数
        /// </summary>
        public static readonly DependencyProperty UnitMaxProperty =
            DependencyProperty.Register("UnitMax", typeof(int), typeof(XSlider), new PropertyMetadata(
            9, new PropertyChangedCallback(OnValuesChanged)));

        /// <summary>
        /// 滑线线条粗细
        /// </summary>
        public static readonly DependencyProperty LineWidthProperty =
            DependencyProperty.Register("LineWidth", typeof(double), typeof(XSlider), new PropertyMetadata(
            1d, new PropertyChangedCallback(OnValuesChanged)));

        /// <summary>
        /// 滑线圆角大小
        /// </summary>
        public static readonly DependencyProperty LineRadiusProperty =
            DependencyProperty.Register("LineRadius", typeof(double), typeof(XSlider), new PropertyMetadata(
            2d, new PropertyChangedCallback(OnValuesChanged)));

        /// <summary>
        /// 滑钮圆角大小
        /// </summary>
        public static readonly DependencyProperty ThumbRadiusProperty =
            DependencyProperty.Register("ThumbRadius", typeof(double), typeof(XSlider), new PropertyMetadata(
            7d, new PropertyChangedCallback(OnValuesChanged)));

        /// <summary>
        /// 尺标大小
        /// </summary>
        public static readonly DependencyProperty UnitWidthProperty =
            DependencyProperty.Register("UnitWidth", typeof(double), typeof(XSlider), new PropertyMetadata(
            2d, new PropertyChangedCallback(OnValuesChanged)));
        /// <summary>
        /// 根据大小设置滑钮圆角大小，线条粗细
        /// </summary>
        private static readonly DependencyProperty IsAutoSizeProperty =
            DependencyProperty.Register("IsAutoSize", typeof(bool), typeof(XSlider), new PropertyMetadata(
            true, new PropertyChangedCallback(OnValuesChanged)));

        /// <summary>
        /// 数据变化的间隔时间毫秒
        /// </summary>
        public static readonly DependencyProperty LimitProperty =
            DependencyProperty.Register("Limit", typeof(long), typeof(XSlider), new PropertyMetadata(
            100L, new PropertyChangedCallback(OnValuesChanged)));

        /// <summary>
        /// 滑线背景颜色，起始颜色
        /// </summary>
        public static readonly DependencyProperty CoFromProperty =
            DependencyProperty.Register("CoFrom", typeof(Color), typeof(XSlider), new PropertyMetadata(
                Color.FromRgb(5, 5, 5), new PropertyChangedCallback(OnValuesChanged)));


        /// <summary>
        /// 滑线背景颜色，结束颜色
        /// </summary>
        public static readonly DependencyProperty CoToProperty =
            DependencyProperty.Register("CoTo", typeof(Color), typeof(XSlider), new PropertyMetadata(
                Color.FromRgb(80, 80, 80), new PropertyChangedCallback(OnValuesChanged)));

        /// <summary>
        /// 滑线选中时的背景颜色，起始颜色
        /// </summary>
        public static readonly DependencyProperty CoSelFromProperty =
            DependencyProperty.Register("CoSelFrom", typeof(Color), typeof(XSlider), new PropertyMetadata(
                Color.FromRgb(0, 200, 0), new PropertyChangedCallback(OnValuesChanged)));

        /// <summary>
        /// 滑线选中时的背景颜色，结束颜色
        /// </summary>
        public static readonly DependencyProperty CoSelToProperty =
            DependencyProperty.Register("CoSelTo", typeof(Color), typeof(XSlider), new PropertyMetadata(
                Color.FromRgb(0, 4, 0), new PropertyChangedCallback(OnValuesChanged)));

        /// <summary>
        /// 滑钮颜色
        /// </summary>
        public static readonly DependencyProperty BushThumbProperty =
            DependencyProperty.Register("BushThumb", typeof(Brush), typeof(XSlider), new PropertyMetadata(
                Brushes.White, new PropertyChangedCallback(OnValuesChanged)));


        /// <summary>
        /// 线条未选择时的颜色
        /// </summary>
        public static readonly DependencyProperty LineNorCoProperty =
            DependencyProperty.Register("LineNorCo", typeof(Color), typeof(XSlider), new PropertyMetadata(
                Colors.Gray, new PropertyChangedCallback(OnValuesChanged)));


        /// <summary>
        /// 鼠标移动到线条上时的颜色
        /// </summary>
        public static readonly DependencyProperty LineHotCoProperty =
            DependencyProperty.Register("LineHotCo", typeof(Color), typeof(XSlider), new PropertyMetadata(
                Colors.Yellow, new PropertyChangedCallback(OnValuesChanged)));

        /// <summary>
        /// 表示滑块什么作用，如0本地音量，1是本地播放位置
        /// </summary>
        public static readonly DependencyProperty IndexProperty =
            DependencyProperty.Register("Index", typeof(int), typeof(XSlider), new PropertyMetadata(0,
                new PropertyChangedCallback(OnValuesChanged)));

        /// <summary>
        /// Points the default style key at XSlider, so WPF looks up a style keyed to this type
        /// rather than to Slider.
        /// </summary>
        static XSlider()
        {
            // This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XSlider),
                new FrameworkPropertyMetadata(typeof(XSlider)));
        }

        /// <summary>
        /// Every dependency property declared in this class uses this callback, Index and Limit
        /// included. Changing any of them only schedules a repaint.
        /// </summary>
        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XSlider TheCGauge = d as XSlider;
            if (TheCGauge != null)
            {
                TheCGauge.InvalidateVisual();
            }
        }

        /// <summary>
        /// Redraws on any change larger than 0.01, then decides whether the base class sees it.
        /// NotChange stops all notification. Otherwise only a write made by the mouse handlers,
        /// with _isChanged set, that moves by more than 0.1 reaches base.OnValueChanged, which
        /// raises ValueChanged. A Value set from code or a binding therefore repaints but raises no
        /// event.
        /// </summary>
        protected override void OnValueChanged(double oldValue, double newValue)
        {
            if (Math.Abs(oldValue - newValue) > 0.01)
            {
                InvalidateVisual();
            }
            if (NotChange)
            {
                return;
            }

            if (_isChanged)
            {
                // The flag is used up by one change. The mouse handlers also clear it after their
                // write, so a write that changes nothing leaves nothing pending.
                _isChanged = false;
                // Example: a drag from 50 to 50.05 repaints, since 0.05 is above 0.01, but 0.05 is
                // not above 0.1, so no ValueChanged is raised.
                if (Math.Abs(oldValue - newValue) > 0.1)
                {
                    base.OnValueChanged(oldValue, newValue);
                }
            }
        }

        /// <summary>
        /// Turns the tick marks drawn at the end of OnRender on or off.
        /// </summary>
        public bool HasUnit
        {
            get { return (bool)GetValue(HasUnitProperty); }
            set { SetValue(HasUnitProperty, value); }
        }

        public int UnitMax
        {
            get { return (int)GetValue(UnitMaxProperty); }
            set { SetValue(UnitMaxProperty, value); }
        }

        /// <summary>
        /// Thickness of the single pen that outlines the track, the selection, the thumb and the
        /// ticks.
        /// </summary>
        public double LineWidth
        {
            get { return (double)GetValue(LineWidthProperty); }
            set { SetValue(LineWidthProperty, value); }
        }

        /// <summary>
        /// Half the track thickness, and also its corner radius. OnRender overwrites it on each
        /// pass while IsAutoSize is true.
        /// </summary>
        public double LineRadius
        {
            get { return (double)GetValue(LineRadiusProperty); }
            set { SetValue(LineRadiusProperty, value); }
        }

        /// <summary>
        /// Half the side of the thumb square and of its hit area. OnRender overwrites it on each
        /// pass while IsAutoSize is true.
        /// </summary>
        public double ThumbRadius
        {
            get { return (double)GetValue(ThumbRadiusProperty); }
            set { SetValue(ThumbRadiusProperty, value); }
        }

        public double UnitWidth
        {
            get { return (double)GetValue(UnitWidthProperty); }
            set { SetValue(UnitWidthProperty, value); }
        }

        /// <summary>
        /// When true, OnRender derives ThumbRadius and LineRadius from the control's shorter side,
        /// so values set on them directly get replaced.
        /// </summary>
        public bool IsAutoSize
        {
            get { return (bool)GetValue(IsAutoSizeProperty); }
            set { SetValue(IsAutoSizeProperty, value); }
        }

        /// <summary>
        ///数据变化的间隔时间毫秒
        /// </summary>
        public long Limit
        {
            get { return (long)GetValue(LimitProperty); }
            set { SetValue(LimitProperty, value); }
        }

        public Color CoFrom
        {
            get { return (Color)GetValue(CoFromProperty); }
            set { SetValue(CoFromProperty, value); }

        }

        public Color CoTo
        {
            get { return (Color)GetValue(CoToProperty); }
            set { SetValue(CoToProperty, value); }
        }

        public Color CoSelFrom
        {
            get { return (Color)GetValue(CoSelFromProperty); }
            set { SetValue(CoSelFromProperty, value); }
        }

        public Color CoSelTo
        {
            get { return (Color)GetValue(CoSelToProperty); }
            set { SetValue(CoSelToProperty, value); }
        }

        public Brush BushThumb
        {
            get { return (Brush)GetValue(BushThumbProperty); }
            set { SetValue(BushThumbProperty, value); }
        }

        /// <summary>
        /// Outline colour used while the pointer is outside the control, or while the control is
        /// disabled. LineHotCo takes its place while the pointer is over an enabled control.
        /// </summary>
        public Color LineNorCo
        {
            get { return (Color)GetValue(LineNorCoProperty); }
            set { SetValue(LineNorCoProperty, value); }
        }

        public Color LineHotCo
        {
            get { return (Color)GetValue(LineHotCoProperty); }
            set { SetValue(LineHotCoProperty, value); }
        }

        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsEnable
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            // Writes the inherited IsEnabled property and repaints at once. OnRender hides the
            // selection and thumb, and drops the hover outline colour, when the control is
            // disabled.
            set
            {
                SetValue(IsEnabledProperty, value);
                InvalidateVisual();
            }
        }

        /// <summary>
        /// 数据变化时是否通知外部，true不通知，false发送通知
        /// </summary>
        public bool NotChange
        {
            // When true, OnValueChanged still repaints but never calls the base, so no
            // ValueChanged is raised, not even for mouse drags.
            get;
            set;
        }
        /// <summary>
        /// 鼠标是否松开
        /// </summary>
        public bool IsPressed = false;

        /// <summary>
        /// Set only around the Value writes in OnMouseMove and OnMouseUp. It marks those writes as
        /// user changes for OnValueChanged.
        /// </summary>
        private bool _isChanged = false;
        /// <summary>
        /// True while the pointer is over the enabled control. It selects LineHotCo for the
        /// outline.
        /// </summary>
        private bool _isMouseIn;
        /// <summary>
        /// True from a press on the thumb until release or leave. While it is set, OnRender places
        /// the thumb at _posXy instead of computing it from Value.
        /// </summary>
        private bool _isMouseDown;
        private Point _mouseDownPoint = new Point(0, 0);
        /// <summary>
        /// Thumb centre along the slider axis in control coordinates: Y from the top when vertical,
        /// X from the left otherwise.
        /// </summary>
        private double _posXy;
        /// <summary>
        /// Press point minus thumb centre. Each move subtracts it, so the thumb keeps its offset
        /// under the pointer instead of jumping to it.
        /// </summary>
        private double _downXy;
        /// <summary>
        /// 减慢数据变换时间用
        /// </summary>
        private Int64 _oldTime;
        /// <summary>
        /// Square hit area around the thumb, rebuilt on each press.
        /// </summary>
        private Rect _rHot;
        public XSlider()
        {
            IsSnapToTickEnabled = true;  //该属性是邦定到一个标志，该标志在拖动滑动栏的时候使滑块滑动到最近的刻度。
            AllowDrop = false;
        }

        /// <summary>
        /// 左键离开拖动条时
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
        private void Thiz_MouseUp(object sender, MouseButtonEventArgs e)
        {
            IsPressed = false;
        }

        /// <summary>
        /// 按下左键时
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="MouseButtonEventArgs"/> that contains the event data.</param>
        private void Thiz_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                IsPressed = true;
            }
        }

        /// <summary>
        /// 鼠标移动时
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        private void Thiz_MouseMove(object sender, MouseEventArgs e)
        {
            IsPressed = true;
        }
        /// <summary>
        /// 当RenderSize属性值更改时调用。
        /// </summary>
        /// <param name="sizeInfo"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
        }
        /// <summary>
        /// 将X或Y轴向的坐标值按比例转换成数值
        /// </summary>
        /// <param name="xy">X或Y轴方向的坐标值</param>
        /// <param name="xyMax">X或Y轴方向的最大坐标值</param>
        /// <returns>数值</returns>
        private double ViewToValue(double xy, double xyMax)
        {
            // Linear map from 0..xyMax onto Minimum..Maximum, clamped to the range. Example: with
            // Minimum 0, Maximum 100 and xyMax 200, xy 50 gives 50*100/200+0 = 25, and xy 250
            // gives 125, which is clamped to 100.
            double ret = (xy - 0) * (Maximum - Minimum) / (xyMax - 0) + Minimum;
            if (ret > Maximum)
            {
                ret = Maximum;
            }
            if (ret < Minimum)
            {
                ret = Minimum;
            }
            return ret;
        }
        /// <summary>
        /// 将数值按比例转换成X或Y轴向的坐标值
        /// </summary>
        /// <param name="val">数值</param>
        /// <param name="xyMax">X或Y轴方向的最大坐标值</param>
        /// <returns>X或Y轴方向的坐标值</returns>
        private double ValueToView(double val, double xyMax)
        {
            // Inverse of ViewToValue, without clamping. With Minimum 0, Maximum 100 and xyMax 200,
            // val 25 gives 50. A value outside the range maps to a point outside 0..xyMax.
            return (val - Minimum) * (xyMax - 0) / (Maximum - Minimum) + 0;
        }

        //内部微调
        private static bool IsInRect(Point p, Rect r)
        {
            // Points on the edges count as inside. Each delta shifts the matching side of the
            // rectangle; at zero this is plain inclusive containment.
            const double deltaLeft = 0;
            const double deltaRight = 0;
            const double deltaTop = 0;
            const double deltaBottom = 0;
            if (p.X >= (r.Left + deltaLeft) && p.X <= (r.Right + deltaRight) &&
                p.Y >= (r.Top + deltaTop) && p.Y <= (r.Bottom + deltaBottom))
            {
                return true;
            }
            return false;

        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            if (!IsEnabled)
            {
                return;
            }
            // The position is relative to this control, the same space as the ActualWidth and
            // ActualHeight used below.
            _mouseDownPoint = e.GetPosition(this);

            //计算热区
            _rHot.Width = ThumbRadius * 2;
            _rHot.Height = ThumbRadius * 2;
            if (Orientation == Orientation.Vertical)  //垂直时
            {
                // Maximum - Value + Minimum mirrors the value so that Maximum sits at the top.
                // Example: Minimum 0, Maximum 100, ActualHeight 200 and Value 25 give 75*200/100 =
                // 150, the same as OnRender's ActualHeight - ValueToView(Value).
                _posXy = ValueToView(Maximum - Value + Minimum, ActualHeight);  //当前位置
                _downXy = _mouseDownPoint.Y - _posXy;   //相对于 当前位置的偏移量

                // The hit square is centred across the axis on the track's centre line, and along
                // the axis on the thumb.
                _rHot.X = ActualWidth / 2 - ThumbRadius;
                _rHot.Y = (_posXy - ThumbRadius);

            }
            else
            {
                _posXy = ValueToView(Value, ActualWidth);   //当前位置
                _downXy = _mouseDownPoint.X - _posXy;   //相对于 当前位置的偏移量

                _rHot.Y = ActualHeight / 2 - ThumbRadius;
                _rHot.X = (_posXy - ThumbRadius);
            }

            //在热区内则判断为有效
            if (IsInRect(_mouseDownPoint, _rHot))
            {
                // Capturing the mouse keeps moves and the release routed to this control for as
                // long as the drag lasts.
                _isMouseDown = true;
                CaptureMouse();
            }
            else
            {
                // A press off the thumb starts no drag and changes no value; the repaint below
                // still runs.
                _isMouseDown = false;
                ReleaseMouseCapture();
            }
            InvalidateVisual();
        }
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {

            if (!IsEnabled)
            {
                return;
            }
            ReleaseMouseCapture();

            // Only a drag that started on the thumb writes back; a press elsewhere, or one that
            // began outside the control, leaves the value as it is.
            if (!_isMouseDown)
                return;
            _isMouseDown = false;
            // Clearing the timestamp makes the next drag's first move compare against 0 rather
            // than against this drag's last write.
            _oldTime = 0;

            // Mouse up writes the released position back with _isChanged set. The final position
            // is applied even when the last move was held back by Limit.
            _isChanged = true;
            if (Orientation == Orientation.Vertical)
            {
                // View Y grows downward while values grow upward, so the distance from the bottom
                // is what gets converted.
                Value = ViewToValue((ActualHeight - _posXy), ActualHeight);
            }
            else
            {
                Value = ViewToValue(_posXy, ActualWidth);
            }
            _isChanged = false;

            InvalidateVisual();

        }
        protected override void OnMouseMove(MouseEventArgs e)
        {

            if (!IsEnabled)
            {
                return;
            }
            Point pt = e.GetPosition(this);
            // Moves without a thumb drag stop here; the hover colour is handled by enter and
            // leave.
            if (!_isMouseDown)
            {
                return;
            }

            double val = Value;
            if (Orientation == Orientation.Vertical) //垂直
            {
                // Pointer position minus the grab offset, clamped to the track so that ViewToValue
                // only ever sees 0..ActualHeight.
                _posXy = pt.Y - _downXy;

                if (_posXy < 0)
                {
                    _posXy = 0;
                }

                if (_posXy > ActualHeight)
                {
                    _posXy = ActualHeight;
                }

                val = ViewToValue((ActualHeight - _posXy), ActualHeight);


            }
            else
            {
                _posXy = pt.X - _downXy;
                if (_posXy < 0)
                {
                    _posXy = 0;
                }
                if (_posXy > ActualWidth)
                {
                    _posXy = ActualWidth;
                }
                val = ViewToValue(_posXy, ActualWidth);
            }

            // Throttle: Value is written only when at least Limit has passed, in the units
            // DateTimeHelper.CurrentNowTimeMillis returns, since the last write. Skipped moves
            // still repaint the thumb at _posXy, and OnMouseUp writes the final spot. With Limit
            // 100 and moves 30 apart, about one move in four is written.
            Int64 temp = DateTimeHelper.CurrentNowTimeMillis();
            if (Math.Abs(temp - _oldTime) >= Limit)
            {
                _oldTime = temp;

                // Wrapping the write in _isChanged lets OnValueChanged tell it apart from writes
                // made by code or bindings.
                _isChanged = true;
                Value = val;
                _isChanged = false;

            }
            InvalidateVisual();
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            if (!IsEnabled)
            {
                return;
            }
            _isMouseIn = true;
            // Entering also takes keyboard focus, pulling it away from whichever control held it.
            Focus();
            InvalidateVisual();
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            if (!IsEnabled)
            {
                return;
            }
            // Leaving ends any drag without writing _posXy back. Value keeps what the last
            // unthrottled move wrote, and the thumb is drawn from Value again.
            ReleaseMouseCapture();
            _isMouseDown = false;
            _isMouseIn = false;
            InvalidateVisual();
        }

        /// <summary>
        /// Reports whether a thumb drag is currently in progress.
        /// </summary>
        public bool IsMouseDown()
        {
            return _isMouseDown;
        }
        /// <summary>
        /// 画界面
        /// </summary>
        /// <param name="dc">The drawing instructions for a specific element.</param>
        protected override void OnRender(DrawingContext dc)
        {
            Brush brushBack;
            Brush brushSel;
            Brush brushThumb;
            Brush brushHot;
            double posXy;
            // Auto size: with h the shorter side, ThumbRadius = h/4 and LineRadius = h/16.
            // Example: a 200×40 horizontal slider gives h 40, a thumb 20 across and a track 5
            // thick. These property writes fire the shared callback only when the value actually
            // changes, so a steady size does not keep re-rendering.
            if (IsAutoSize && ActualHeight > 0 && ActualWidth > 0)
            {
                double h = ActualHeight;
                if (h > ActualWidth)
                {
                    h = ActualWidth;
                }
                ThumbRadius = h / 4;
                LineRadius = h / 16;
            }

            //渐变画刷
            if (Orientation == Orientation.Vertical) //垂直
            {
                // A LinearGradientBrush angle of 0 runs left to right and 90 runs top to bottom,
                // so each gradient runs across the track's thickness rather than along it. The
                // selection brush starts at CoSelTo and ends at CoSelFrom.
                brushBack = new LinearGradientBrush(CoFrom, CoTo, 0);
                brushSel = new LinearGradientBrush(CoSelTo, CoSelFrom, 0);
                brushThumb = BushThumb;
            }
            else
            {
                brushBack = new LinearGradientBrush(CoFrom, CoTo, 90);
                brushSel = new LinearGradientBrush(CoSelTo, CoSelFrom, 90);
                brushThumb = BushThumb;
            }

            //画线条
            if (_isMouseIn && IsEnabled)
            {
                brushHot = new SolidColorBrush(LineHotCo);
            }
            else
            {
                brushHot = new SolidColorBrush(LineNorCo);
            }
            // One pen, in the hover or normal colour, outlines every shape drawn below, ticks
            // included.
            Pen pen = new Pen(brushHot, LineWidth);

            // rBack is reused further down as scratch space for the tick marks.
            Rect rThumb = new Rect(0, 0, ActualWidth, ActualHeight);
            Rect rBack = new Rect(0, 0, ActualWidth, ActualHeight);
            Rect rSel = new Rect(0, 0, ActualWidth, ActualHeight);

            if (Orientation == Orientation.Vertical)
            {
                // While dragging, the thumb follows the pointer at _posXy even when Limit has held
                // Value back. Otherwise its place comes from Value.
                if (_isMouseDown)
                {
                    posXy = _posXy;
                }
                else
                {
                    posXy = ActualHeight - ValueToView(Value, ActualHeight);
                }

                // Track: a bar 2*LineRadius wide, centred horizontally and running the full
                // height.
                rBack.Width = LineRadius * 2;
                rBack.X = (ActualWidth - rBack.Width) / 2;
                rBack.Y = 0;
                rBack.Height = ActualHeight;
                dc.DrawRoundedRectangle(brushBack, pen, rBack, LineRadius, LineRadius);

                rThumb.Width = ThumbRadius * 2;
                rThumb.Height = ThumbRadius * 2;
                rThumb.X = (ActualWidth - rThumb.Width) / 2;
                rThumb.Y = (posXy - ThumbRadius);
                // The selection fills from the thumb centre down to the bottom, the Minimum end.
                // At Minimum, posXy equals ActualHeight and nothing is drawn.
                if (ActualHeight > posXy)
                {
                    rSel.Width = rBack.Width;
                    rSel.Y = posXy;
                    rSel.X = rBack.X;
                    rSel.Height = ActualHeight - posXy;
                    if (IsEnabled)
                    {
                        dc.DrawRoundedRectangle(brushSel, pen, rSel, LineRadius, LineRadius);
                    }
                }

                // A disabled slider shows only the track, with no selection and no thumb.
                if (IsEnabled)
                {
                    dc.DrawRoundedRectangle(brushThumb, pen, rThumb, ThumbRadius, ThumbRadius);
                }
            }
            else
            {
                if (_isMouseDown)
                {
                    posXy = _posXy;
                }
                else
                {
                    posXy = ValueToView(Value, ActualWidth);
                }

                rBack.X = 0;
                rBack.Width = ActualWidth;
                rBack.Height = LineRadius * 2;
                rBack.Y = (ActualHeight - rBack.Height) / 2;
                dc.DrawRoundedRectangle(brushBack, pen, rBack, LineRadius, LineRadius);

                rThumb.Width = ThumbRadius * 2;
                rThumb.Height = ThumbRadius * 2;
                rThumb.Y = (ActualHeight - rThumb.Height) / 2;
                rThumb.X = (posXy - ThumbRadius);
                // The horizontal selection runs from the left edge to the thumb centre. At
                // Minimum, posXy is 0 and the selection is skipped.
                if (posXy > 0)
                {
                    rSel.Width = posXy;
                    rSel.Height = rBack.Height;
                    rSel.X = rBack.X;
                    rSel.Y = rBack.Y;
                    if (IsEnabled)
                    {
                        dc.DrawRoundedRectangle(brushSel, pen, rSel, LineRadius, LineRadius);
                    }
                }
                if (IsEnabled)
                {
                    dc.DrawRoundedRectangle(brushThumb, pen, rThumb, ThumbRadius, ThumbRadius);
                }
            }


            //画刻度
            if (HasUnit)
            {
                if (Orientation == Orientation.Vertical) //垂直
                {
                    // UnitMax marks, evenly spaced with both ends included, length/(UnitMax-1)
                    // apart. With the default 9 and ActualHeight 200 they sit every 25 from 0 to
                    // 200. Marks 0, 4 (9/2) and 8 are a full UnitWidth long; the rest are half
                    // that.
                    for (int i = 0; i < UnitMax; i++)
                    {
                        if (i == 0 || i == (UnitMax / 2) || i == (UnitMax - 1))
                        {
                            rBack.Width = UnitWidth;
                        }
                        else
                        {
                            rBack.Width = UnitWidth / 2;
                        }
                        // Each mark is drawn twice, once on each side of the thumb, 2 beyond its
                        // radius so it clears the thumb. 0.5 is the mark's thickness.
                        rBack.X = ActualWidth / 2 - ThumbRadius - 2 - rBack.Width;
                        rBack.Height = 0.5;
                        rBack.Y = 0 + i * (ActualHeight / (UnitMax - 1));
                        dc.DrawRectangle(brushBack, pen, rBack);

                        rBack.X = ActualWidth / 2 + ThumbRadius + 2;
                        dc.DrawRectangle(brushBack, pen, rBack);
                    }
                }
                else
                {
                    // Same layout along X: with ActualWidth 200 and 9 marks, X runs 0, 25, ...,
                    // 200, with one mark above and one below the track's centre line.
                    for (int i = 0; i < UnitMax; i++)
                    {
                        if (i == 0 || i == (UnitMax / 2) || i == (UnitMax - 1))
                        {
                            rBack.Height = UnitWidth;
                        }
                        else
                        {
                            rBack.Height = UnitWidth / 2;
                        }
                        rBack.Y = ActualHeight / 2 - ThumbRadius - 2 - rBack.Height;
                        rBack.Width = 0.5;
                        rBack.X = 0 + i * (ActualWidth / (UnitMax - 1));
                        dc.DrawRectangle(brushBack, pen, rBack);

                        rBack.Y = ActualHeight / 2 + ThumbRadius + 2;
                        dc.DrawRectangle(brushBack, pen, rBack);
                    }
                }
            }
        }

    }
}
