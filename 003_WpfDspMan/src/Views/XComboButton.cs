/*
 * A WPF button that paints its own rounded, gradient-filled background, icon and label in OnRender
 * rather than through a template's visual tree. Every dependency property shares the
 * OnValuesChanged callback, so any property change invalidates the visual and causes a full
 * redraw. A private pressed flag, set on mouse down and cleared on mouse up, combines with
 * IsEnabled, HasBackground, IsCheckable and IsChecked to pick the fill and border. The icon comes
 * from ImageCheckedIcon or ImageIcon when set, otherwise from a bitmap loaded lazily from ImageSrc
 * and cached until CleanCache clears it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using CommLib;

namespace WpfDspMan.Views
{
    /// <summary>
    /// The static constructor points DefaultStyleKey at this type, but the visible look comes from
    /// the drawing in OnRender.
    /// </summary>
    public class XComboButton : Button
    {
        /// <summary>
        /// Backs both the Text and Content accessors. The metadata default is replaced by the
        /// constructor's local value.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(XComboButton),
            new PropertyMetadata("Text", OnValuesChanged));

        /// <summary>
        /// Holds a URI string, relative or absolute, for a bitmap icon. The empty default makes
        /// OnRender skip loading a bitmap.
        /// </summary>
        public static readonly DependencyProperty ImageSrcProperty = DependencyProperty.Register("ImageSrc", typeof(string), typeof(XButton),
            new PropertyMetadata("", OnValuesChanged));

        /// <summary>
        /// Requested icon edge length in device-independent units. OnRender uses it only when
        /// IsAutoSize is false, and clamps it to the control's size minus Radius.
        /// </summary>
        public static readonly DependencyProperty ImageSizeProperty = DependencyProperty.Register("ImageSize", typeof(double), typeof(XButton),
            new PropertyMetadata(20d, OnValuesChanged));

        /// <summary>
        /// Chooses whether the icon is drawn above, below, left of or right of the label.
        /// </summary>
        public static readonly DependencyProperty ImageDirProperty = DependencyProperty.Register("ImageDir", typeof(EImageDir), typeof(XButton),
            new PropertyMetadata(EImageDir.LEFT, OnValuesChanged));

        /// <summary>
        /// Corner radius for both the clip and the fill. The accessor is public although the
        /// registration field is private. While IsAutoSize is true, OnRender overwrites it on every
        /// pass.
        /// </summary>
        private static readonly DependencyProperty RadiusProperty = DependencyProperty.Register("Radius", typeof(double), typeof(XComboButton),
            new PropertyMetadata(3d, OnValuesChanged));

        #region 원 퍼블릭 속성 Colors
        /// <summary>
        /// Border colour. When it is exactly Transparent, OnRender instead picks a border from the
        /// current state's gradient colours.
        /// </summary>
        public Color ColorBoard
        {
            get { return (Color)GetValue(ColorBoardProperty); }
            set { SetValue(ColorBoardProperty, value); }
        }
        private static readonly DependencyProperty ColorBoardProperty = DependencyProperty.Register("ColorBoard", typeof(Color), typeof(XComboButton),
            new PropertyMetadata(Colors.Transparent, OnValuesChanged));


        //일반 바탕
        public Color ColorNormalFrom
        {
            get { return (Color)GetValue(ColorNormalFromProperty); }
            set { SetValue(ColorNormalFromProperty, value); }
        }
        /// <summary>
        /// Each From/To colour pair becomes two vertical (90 degree) gradients, one running From to
        /// To and one reversed. The resting state fills with the From-first gradient and the
        /// pressed state with the To-first one, so pressing visibly flips the shading.
        /// </summary>
        private static readonly DependencyProperty ColorNormalFromProperty = DependencyProperty.Register("ColorNormalFrom", typeof(Color), typeof(XComboButton),
            new PropertyMetadata(Color.FromRgb(110, 110, 110), OnValuesChanged));

        public Color ColorNormalTo
        {
            get { return (Color)GetValue(ColorNormalToProperty); }
            set { SetValue(ColorNormalToProperty, value); }
        }
        private static readonly DependencyProperty ColorNormalToProperty = DependencyProperty.Register("ColorNormalTo", typeof(Color), typeof(XComboButton),
            new PropertyMetadata(Color.FromRgb(120, 120, 120), OnValuesChanged));


        //누른 상태 바탕
        public Color ColorPressedFrom
        {
            get { return (Color)GetValue(ColorPressedFromProperty); }
            set { SetValue(ColorPressedFromProperty, value); }
        }
        private static readonly DependencyProperty ColorPressedFromProperty = DependencyProperty.Register("ColorPressedFrom", typeof(Color), typeof(XComboButton),
            new PropertyMetadata(Color.FromRgb(80, 80, 80), OnValuesChanged));

        public Color ColorPressedTo
        {
            get { return (Color)GetValue(ColorPressedToProperty); }
            set { SetValue(ColorPressedToProperty, value); }
        }
        private static readonly DependencyProperty ColorPressedToProperty = DependencyProperty.Register("ColorPressedTo", typeof(Color), typeof(XComboButton),
            new PropertyMetadata(Color.FromRgb(120, 120, 120), OnValuesChanged));


        //사용불가 바탕
        public Color ColorDisableFrom
        {
            get { return (Color)GetValue(ColorDisableFromProperty); }
            set { SetValue(ColorDisableFromProperty, value); }
        }
        private static readonly DependencyProperty ColorDisableFromProperty = DependencyProperty.Register("ColorDisableFrom", typeof(Color), typeof(XComboButton),
            new PropertyMetadata(Color.FromRgb(32, 32, 32), OnValuesChanged));

        public Color ColorDisableTo
        {
            get { return (Color)GetValue(ColorDisableToProperty); }
            set { SetValue(ColorDisableToProperty, value); }
        }
        private static readonly DependencyProperty ColorDisableToProperty = DependencyProperty.Register("ColorDisableTo", typeof(Color), typeof(XComboButton),
            new PropertyMetadata(Color.FromRgb(64, 64, 64), OnValuesChanged));


        //사용불가 글자
        public Brush ColorDisableText
        {
            get { return (Brush)GetValue(ColorDisableTextProperty); }
            set { SetValue(ColorDisableTextProperty, value); }
        }
        /// <summary>
        /// This brush replaces Foreground for the label while IsEnabled is false.
        /// </summary>
        private static readonly DependencyProperty ColorDisableTextProperty = DependencyProperty.Register("ColorDisableText", typeof(Brush), typeof(XComboButton),
            new PropertyMetadata(Brushes.Gray, OnValuesChanged));


        // 선택됨 바탕
        public Color ColorCheckedFrom
        {
            get { return (Color)GetValue(ColorCheckedFromProperty); }
            set { SetValue(ColorCheckedFromProperty, value); }
        }
        /// <summary>
        /// Checked colours are used only when both IsCheckable and IsChecked are true.
        /// </summary>
        private static readonly DependencyProperty ColorCheckedFromProperty = DependencyProperty.Register("ColorCheckedFrom", typeof(Color), typeof(XComboButton),
            new PropertyMetadata(Color.FromRgb(32, 32, 32), OnValuesChanged));

        public Color ColorCheckedTo
        {
            get { return (Color)GetValue(ColorCheckedToProperty); }
            set { SetValue(ColorCheckedToProperty, value); }
        }
        private static readonly DependencyProperty ColorCheckedToProperty = DependencyProperty.Register("ColorCheckedTo", typeof(Color), typeof(XComboButton),
            new PropertyMetadata(Color.FromRgb(64, 64, 64), OnValuesChanged));
        #endregion

        #region 원 퍼블릭 속성 Options

        public bool IsMarked
        {
            get { return (bool)GetValue(IsMarkedProperty); }
            set { SetValue(IsMarkedProperty, value); }
        }
        private static readonly DependencyProperty IsMarkedProperty = DependencyProperty.Register("IsMarked", typeof(bool), typeof(XComboButton),
            new PropertyMetadata(false, OnValuesChanged));

        /// <summary>
        /// Enables the checked colours and ImageCheckedIcon. Nothing in this class toggles
        /// IsChecked on click, so the owner must set it.
        /// </summary>
        public bool IsCheckable
        {
            get { return (bool)GetValue(IsCheckableProperty); }
            set { SetValue(IsCheckableProperty, value); }
        }
        private static readonly DependencyProperty IsCheckableProperty = DependencyProperty.Register("IsCheckable", typeof(bool), typeof(XComboButton),
            new PropertyMetadata(false, OnValuesChanged));

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        private static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(XComboButton),
            new PropertyMetadata(false, OnValuesChanged));

        /// <summary>
        /// When true, OnRender derives the corner radius, text size and icon size from ActualWidth
        /// and ActualHeight. Radius, FontSize and ImageSize are then ignored for layout.
        /// </summary>
        public bool IsAutoSize
        {
            get { return (bool)GetValue(IsAutoSizeProperty); }
            set { SetValue(IsAutoSizeProperty, value); }
        }
        private static readonly DependencyProperty IsAutoSizeProperty = DependencyProperty.Register("IsAutoSize", typeof(bool), typeof(XComboButton),
            new PropertyMetadata(true, OnValuesChanged));

        /// <summary>
        /// When true, a black copy of the label is drawn one unit right and down, underneath the
        /// real text.
        /// </summary>
        public bool HasShadow
        {
            get { return (bool)GetValue(HasShadowProperty); }
            set { SetValue(HasShadowProperty, value); }
        }
        private static readonly DependencyProperty HasShadowProperty = DependencyProperty.Register("HasShadow", typeof(bool), typeof(XComboButton),
            new PropertyMetadata(false, OnValuesChanged));

        /// <summary>
        /// When false, a fill is painted only while the button is enabled and pressed. At rest, and
        /// while disabled, only the icon and text appear.
        /// </summary>
        public bool HasBackground
        {
            get { return (bool)GetValue(HasBackgroundProperty); }
            set { SetValue(HasBackgroundProperty, value); }
        }
        private static readonly DependencyProperty HasBackgroundProperty = DependencyProperty.Register("HasBackground", typeof(bool), typeof(XComboButton),
            new PropertyMetadata(true, OnValuesChanged));

        #endregion

        #region 원 퍼블릭 속성 Image
        /// <summary>
        /// Takes precedence over the ImageSrc bitmap.
        /// </summary>
        public DrawingImage ImageIcon
        {
            get { return (DrawingImage)GetValue(ImageIconProperty); }
            set { SetValue(ImageIconProperty, value); }
        }
        static readonly DependencyProperty ImageIconProperty = DependencyProperty.Register("ImageIcon", typeof(DrawingImage), typeof(XComboButton),
            new PropertyMetadata(null, OnValuesChanged));

        /// <summary>
        /// Takes precedence over both ImageIcon and the bitmap, but only while IsCheckable and
        /// IsChecked are both true.
        /// </summary>
        public DrawingImage ImageCheckedIcon
        {
            get { return (DrawingImage)GetValue(ImageCheckedIconProperty); }
            set { SetValue(ImageCheckedIconProperty, value); }
        }
        static readonly DependencyProperty ImageCheckedIconProperty = DependencyProperty.Register("ImageCheckedIcon", typeof(DrawingImage), typeof(XComboButton),
            new PropertyMetadata(null, OnValuesChanged));
        #endregion

        /// <summary>
        /// Built once from ImageSrc on first render. Changing ImageSrc later does not reload it
        /// until CleanCache resets this field to null.
        /// </summary>
        private BitmapImage _bitmapImage = null;
        /// <summary>
        /// True between OnMouseDown and OnMouseUp. It drives the pressed fill and the one-unit
        /// downward shift of the content.
        /// </summary>
        private bool _isPressed = false;

        static XComboButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XComboButton), new FrameworkPropertyMetadata(typeof(XComboButton)));

        }
        /// <summary>
        /// These local values override the registered metadata defaults ("Text" and 20) for every
        /// instance.
        /// </summary>
        public XComboButton()
        {
            Text = "XButton";
            ImageSize = 24;
            ImageDir = EImageDir.LEFT;
        }

        #region 원 퍼블릭 메서드 프로퍼티
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Reads and writes the same TextProperty as Text. Through an XComboButton reference,
        /// Content is therefore a string alias for the label, hiding the inherited Button.Content.
        /// </summary>
        public string Content
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string ImageSrc
        {
            get { return (string)GetValue(ImageSrcProperty); }
            set { SetValue(ImageSrcProperty, value); }
        }

        public double ImageSize
        {
            get { return (double)GetValue(ImageSizeProperty); }
            set { SetValue(ImageSizeProperty, value); }
        }

        public EImageDir ImageDir
        {
            get { return (EImageDir)GetValue(ImageDirProperty); }
            set { SetValue(ImageDirProperty, value); }
        }

        public double Radius
        {
            get { return (double)GetValue(RadiusProperty); }
            set { SetValue(RadiusProperty, value); }
        }
        #endregion

        #region 원 퍼블릭 메서드 Methods
        /// <summary>
        /// Dropping the cached bitmap makes the next OnRender reload it from the current ImageSrc.
        /// </summary>
        public void CleanCache()
        {
            _bitmapImage = null;
        }
        #endregion

        #region 원 프라이빗 이벤트
        /// <summary>
        /// Shared change callback for every property here. It only schedules a redraw, and the new
        /// values are read later in OnRender.
        /// </summary>
        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement c = d as UIElement;
            if (c == null) return;
            c.InvalidateVisual();
        }
        /// <summary>
        /// Draws everything in one pass: clip to a rounded rectangle, then the state fill and
        /// border, then the icon and label laid out by ImageDir. The clip pushed here is popped at
        /// the end.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            Brush colorBoard = new SolidColorBrush(ColorBoard);
            Brush colorDisableTo = new LinearGradientBrush(ColorDisableTo, ColorDisableFrom, 90);
            Brush colorDisableFrom = new LinearGradientBrush(ColorDisableFrom, ColorDisableTo, 90);
            Brush colorNormalFrom = new LinearGradientBrush(ColorNormalFrom, ColorNormalTo, 90);
            Brush colorNormalTo = new LinearGradientBrush(ColorNormalTo, ColorNormalFrom, 90);
            Brush colorCheckedFrom = new LinearGradientBrush(ColorCheckedFrom, ColorCheckedTo, 90);
            Brush colorCheckedTo = new LinearGradientBrush(ColorCheckedTo, ColorCheckedFrom, 90);
            Pen pen = null;
            // The full control bounds. Later this rect is shifted down while pressed, after the
            // background has already used it.
            Rect rect = new Rect(0, 0, ActualWidth, ActualHeight);

            double w = ImageSize;
            // Text size starts at FontSize, capped at half the height. For example, height 30 with
            // FontSize 20 gives 15.
            double sz = FontSize;
            if (sz > ActualHeight / 2)
                sz = ActualHeight / 2;

            // Auto-size replaces the cap above with half the smaller dimension. A 120×36 button
            // gets radius 6 and text size 18.
            if (IsAutoSize)
            {
                Radius = ActualHeight / 6;
                if (ActualWidth > ActualHeight)
                    sz = ActualHeight / 2;
                else
                    sz = ActualWidth / 2;
            }
            // Keeps the em size at least 2 when the control is laid out very small or at zero
            // size.
            if (sz < 2)
                sz = 2;

            RectangleGeometry rgeo = new RectangleGeometry(rect, Radius, Radius);

            // The clip keeps the square-cornered border pen and content from spilling past the
            // rounded corners.
            dc.PushClip(rgeo);
            // An explicit ColorBoard wins. Each branch below assigns its own state-based pen only
            // if this left pen null.
            if (ColorBoard != System.Windows.Media.Colors.Transparent)
                pen = new Pen(colorBoard, 1);
            // The disabled look applies regardless of checked or pressed state. Without a
            // background, nothing is filled, yet the text still switches to ColorDisableText.
            if (IsEnabled == false)
            {
                if (pen == null)
                    pen = new Pen(colorDisableTo, 1);
                if (HasBackground == true)
                    dc.DrawRoundedRectangle(colorDisableFrom, pen, rect, Radius, Radius);
            }
            else if (HasBackground == true)
            {
                if (IsCheckable == true)
                {
                    if (IsChecked == true)
                    {
                        // Pressed while checked fills with the To-first checked gradient and
                        // outlines with the From-first one, the reverse of the resting checked
                        // look.
                        if (_isPressed == true)
                        {
                            if (pen == null)
                                pen = new Pen(colorCheckedFrom, 1);
                            dc.DrawRoundedRectangle(colorCheckedTo, pen, rect, Radius, Radius);
                        }
                        else
                        {
                            if (pen == null)
                                pen = new Pen(colorCheckedTo, 1);
                            dc.DrawRoundedRectangle(colorCheckedFrom, pen, rect, Radius, Radius);
                        }
                    }
                    else
                    {
                        if (_isPressed == true)
                        {
                            if (pen == null)
                                pen = new Pen(colorNormalFrom, 1);
                            dc.DrawRoundedRectangle(colorNormalTo, pen, rect, Radius, Radius);
                        }
                        else
                        {
                            if (pen == null)
                                pen = new Pen(colorNormalTo, 1);
                            dc.DrawRoundedRectangle(colorNormalFrom, pen, rect, Radius, Radius);
                        }

                    }
                }
                else
                {
                    if (_isPressed == true)
                    {
                        if (pen == null)
                            pen = new Pen(colorNormalFrom, 1);
                        dc.DrawRoundedRectangle(colorNormalTo, pen, rect, Radius, Radius);
                    }
                    else
                    {
                        if (pen == null)
                            pen = new Pen(colorNormalTo, 1);
                        dc.DrawRoundedRectangle(colorNormalFrom, pen, rect, Radius, Radius);
                    }
                }
            }
            else if (IsCheckable == true)
            {
                if (IsChecked == true)
                {
                    if (_isPressed == true)
                    {
                        if (pen == null)
                            pen = new Pen(colorCheckedFrom, 1);
                        dc.DrawRoundedRectangle(colorCheckedTo, pen, rect, Radius, Radius);
                    }
                }
                else
                {
                    if (_isPressed == true)
                    {
                        if (pen == null)
                            pen = new Pen(colorNormalFrom, 1);
                        dc.DrawRoundedRectangle(colorNormalTo, pen, rect, Radius, Radius);
                    }
                }
            }
            else
            {
                if (_isPressed == true)
                {
                    if (pen == null)
                        pen = new Pen(colorNormalFrom, 1);
                    dc.DrawRoundedRectangle(colorNormalTo, pen, rect, Radius, Radius);
                }
            }

            // Loads lazily only when no bitmap is cached and ImageSrc is non-empty. A failed load
            // is swallowed and leaves the cache null, so the next render tries again.
            if (_bitmapImage == null && ImageSrc.Length > 0)
            {
                try
                {
                    _bitmapImage = new BitmapImage(new Uri(ImageSrc, UriKind.RelativeOrAbsolute));
                }
                catch (Exception)
                {

                }
            }

            // Icon precedence, lowest to highest: ImageSrc bitmap, ImageIcon, then
            // ImageCheckedIcon when checkable and checked.
            ImageSource img = _bitmapImage;
            if (ImageIcon != null)
                img = ImageIcon;
            if (IsCheckable == true && IsChecked == true && ImageCheckedIcon != null)
                img = ImageCheckedIcon;

            Brush fore = Foreground;
            if (IsEnabled == false)
                fore = ColorDisableText;
            Typeface face = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            FormattedText ft = new FormattedText(
                Text,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                face,
                sz,
                fore)
            {
                TextAlignment = TextAlignment.Left,
            };
            // Same text and size as the label but always black, used only when HasShadow is true.
            FormattedText ftShadow = new FormattedText(
                Text,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                face,
                sz,
                Brushes.Black)
            {
                TextAlignment = TextAlignment.Left,
            };
            // Moves only the icon and text down one unit, because the background was already drawn
            // from the unshifted rect.
            if (_isPressed == true)
                rect.Y += 1;
            // Icon size is zero without an image, otherwise ImageSize clamped by Radius. ImageSize
            // 24, height 20 and Radius 3 give 17.
            if (img != null)
                w = ImageSize;
            else
                w = 0;
            if (w > ActualHeight - Radius)
                w = ActualHeight - Radius;
            if (w > ActualWidth - Radius)
                w = ActualWidth - Radius;
            // Auto-size makes the icon three quarters of the height, capped at three quarters of
            // the width. An 80×40 button gives 30, and a 20×40 one gives 15.
            if (IsAutoSize == true)
            {
                if (img != null)
                {
                    w = ActualHeight * 3 / 4;
                    if (w > ActualWidth * 3 / 4)
                        w = ActualWidth * 3 / 4;
                }
                else
                    w = 0;
            }
            // w2 is the total width of icon plus text laid side by side, used to centre X. w3 is
            // the icon plus text stacked, used to centre Y. With width 100, icon 20 and text 40, X
            // = 100 minus 60, halved, giving 20.
            double w2 = w + ft.Width;
            double w3 = w + ft.Height;

            double Y = rect.Top + (rect.Height - w3) / 2;
            double X = rect.Left + (rect.Width - w2) / 2;

            switch (ImageDir)
            {
                // Icon centred horizontally at the top of the stacked block, with the label placed
                // directly below it.
                case EImageDir.UP:
                    if (w > 0)
                    {
                        dc.DrawImage(img, new Rect(rect.Left + (rect.Width - w) / 2, Y, w, w));
                        Y += w;
                    }
                    if (HasShadow == true)
                        dc.DrawText(ftShadow, new Point(rect.Left + (rect.Width - ft.Width) / 2 + 1, Y + 1));
                    dc.DrawText(ft, new Point(rect.Left + (rect.Width - ft.Width) / 2, Y));
                    break;
                // Label first, then the icon placed just below the text's height.
                case EImageDir.DOWN:
                    if (HasShadow == true)
                        dc.DrawText(ftShadow, new Point(rect.Left + (rect.Width - ft.Width) / 2 + 1, Y + 1));
                    dc.DrawText(ft, new Point(rect.Left + (rect.Width - ft.Width) / 2, Y));
                    Y += ft.Height;
                    dc.DrawImage(img, new Rect(rect.Left + (rect.Width - w) / 2, Y, w, w));
                    break;
                // Icon vertically centred at X, then X advances past it so the label follows on
                // the right.
                case EImageDir.LEFT:
                    if (w > 0)
                    {
                        dc.DrawImage(img, new Rect(X, rect.Top + (rect.Height - w) / 2, w, w));
                        X += w;
                    }
                    if (HasShadow == true)
                        dc.DrawText(ftShadow, new Point(X + 1, rect.Top + (rect.Height - ft.Height) / 2 + 1));
                    dc.DrawText(ft, new Point(X, rect.Top + (rect.Height - ft.Height) / 2));
                    break;
                // Label at X, then the icon placed right after the text width.
                case EImageDir.RIGHT:
                    if (HasShadow == true)
                        dc.DrawText(ftShadow, new Point(X + 1, rect.Top + (rect.Height - ft.Height) / 2 + 1));
                    dc.DrawText(ft, new Point(X, rect.Top + (rect.Height - ft.Height) / 2));
                    if (w > 0)
                    {
                        X += ft.Width;
                        dc.DrawImage(img, new Rect(X, rect.Top + (rect.Height - w) / 2, w, w));
                    }
                    break;
            }
            // Removes the rounded clip pushed before drawing the background.
            dc.Pop();
        }

        /// <summary>
        /// Calls base first so Button's own click handling still runs, then repaints in the pressed
        /// state.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            _isPressed = true;
            InvalidateVisual();
        }
        /// <summary>
        /// Clears the pressed flag and repaints, restoring the resting fill and the unshifted
        /// content.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            _isPressed = false;
            InvalidateVisual();
        }
        #endregion
    }
}
