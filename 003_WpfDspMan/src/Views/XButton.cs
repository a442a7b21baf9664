/*
 * A Button subclass that paints its own rounded-rectangle background, icon and caption in OnRender
 * from a set of dependency properties. Every registered property shares one change callback that
 * drops the cached bitmap and requests a redraw, so any property change triggers a fresh OnRender.
 * OnRender picks fill and border brushes from the enabled, checkable, checked and pressed states,
 * then picks an image source and a caption by priority, and lays them out in the direction given
 * by ImageDir. Mouse down/up and enter/leave overrides flip two private flags (_isPressed,
 * _isFocused) that OnRender reads for the pressed gradient, the one-pixel content shift and the
 * hover border.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;

namespace WpfDspMan.Views
{
    /// <summary>
    /// Inherits click and command behaviour from Button; all visible drawing of background, icon
    /// and text is done in OnRender below.
    /// </summary>
    public class XButton : Button
    {
        #region 定义依赖属性
        /// <summary>
        /// Every property registered here passes OnValuesChanged, so changing any of them clears
        /// the cached bitmap and forces a redraw.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(XButton), new PropertyMetadata("", OnValuesChanged)
            );

        public static readonly DependencyProperty ImageSrcProperty = DependencyProperty.Register(
            "ImageSrc", typeof(string), typeof(XButton), new PropertyMetadata("", OnValuesChanged)
            );

        /// <summary>
        /// The registered default is 20, but the constructor sets 24 locally on every instance.
        /// </summary>
        public static readonly DependencyProperty ImageSizeProperty = DependencyProperty.Register(
            "ImageSize", typeof(double), typeof(XButton), new PropertyMetadata(20.0, OnValuesChanged)
            );

        public static readonly DependencyProperty ImageDirProperty = DependencyProperty.Register(
            "ImageDir", typeof(EImageDir), typeof(XButton), new PropertyMetadata(EImageDir.LEFT, OnValuesChanged)
            );

        /// <summary>
        /// When IsAutoSize is true, OnRender overwrites this with one sixth of the actual height,
        /// so a value set from outside only lasts while IsAutoSize is false.
        /// </summary>
        private static readonly DependencyProperty RadiusProperty = DependencyProperty.Register(
            "Radius", typeof(double), typeof(XButton), new PropertyMetadata(3.0, OnValuesChanged)
            );

        /// <summary>
        /// Transparent (the default) means no fixed border colour; OnRender then builds a border
        /// pen from the current state's gradient, reversed against the fill.
        /// </summary>
        private static readonly DependencyProperty ColorBoardProperty = DependencyProperty.Register(
            "ColorBoard", typeof(Color), typeof(XButton), new PropertyMetadata(Colors.Transparent, OnValuesChanged)
            );

        /// <summary>
        /// Each From/To pair becomes a vertical gradient (angle 90, From at the top); a pressed
        /// button uses the pair reversed so the shading flips.
        /// </summary>
        private static readonly DependencyProperty ColorNormalFromProperty = DependencyProperty.Register(
            "ColorNormalFrom", typeof(Color), typeof(XButton), new PropertyMetadata(Color.FromRgb(110, 110, 110), OnValuesChanged)
            );

        private static readonly DependencyProperty ColorNormalToProperty = DependencyProperty.Register(
            "ColorNormalTo", typeof(Color), typeof(XButton), new PropertyMetadata(Color.FromRgb(120, 120, 120), OnValuesChanged)
            );

        private static readonly DependencyProperty ColorPressedFromProperty = DependencyProperty.Register(
            "ColorPressedFrom", typeof(Color), typeof(XButton), new PropertyMetadata(Color.FromRgb(80, 80, 80), OnValuesChanged)
            );

        private static readonly DependencyProperty ColorPressedToProperty = DependencyProperty.Register(
            "ColorPressedTo", typeof(Color), typeof(XButton), new PropertyMetadata(Color.FromRgb(120, 120, 120), OnValuesChanged)
            );

        private static readonly DependencyProperty ColorDisableFromProperty = DependencyProperty.Register(
            "ColorDisableFrom", typeof(Color), typeof(XButton), new PropertyMetadata(Color.FromRgb(100, 100, 100), OnValuesChanged)
            );

        private static readonly DependencyProperty ColorDisableToProperty = DependencyProperty.Register(
            "ColorDisableTo", typeof(Color), typeof(XButton), new PropertyMetadata(Color.FromRgb(128, 128, 128), OnValuesChanged)
            );

        /// <summary>
        /// Replaces Foreground as the caption brush while IsEnabled is false.
        /// </summary>
        private static readonly DependencyProperty BrushDisableTextProperty = DependencyProperty.Register(
            "BrushDisableText", typeof(Brush), typeof(XButton), new PropertyMetadata(Brushes.LightGray, OnValuesChanged)
            );

        /// <summary>
        /// The checked pair is used only when both IsCheckable and IsChecked are true; otherwise
        /// the normal pair applies.
        /// </summary>
        private static readonly DependencyProperty ColorCheckedFromProperty = DependencyProperty.Register(
            "ColorCheckedFrom", typeof(Color), typeof(XButton), new PropertyMetadata(Color.FromRgb(32, 32, 32), OnValuesChanged)
            );
        private static readonly DependencyProperty ColorCheckedToProperty = DependencyProperty.Register(
            "ColorCheckedTo", typeof(Color), typeof(XButton), new PropertyMetadata(Color.FromRgb(64, 64, 64), OnValuesChanged)
            );

        /// <summary>
        /// Colour of the one-pixel hover border, drawn only while the mouse is over the control and
        /// HasBackground is true.
        /// </summary>
        private static readonly DependencyProperty ColorFocusedProperty = DependencyProperty.Register(
            "ColorFocused", typeof(Color), typeof(XButton), new PropertyMetadata(Color.FromRgb(128, 128, 128), OnValuesChanged)
            );

        private static readonly DependencyProperty IsMarkedProperty = DependencyProperty.Register(
            "IsMarked", typeof(bool), typeof(XButton), new PropertyMetadata(false, OnValuesChanged)
            );

        private static readonly DependencyProperty IsCheckableProperty = DependencyProperty.Register(
            "IsCheckable", typeof(bool), typeof(XButton), new PropertyMetadata(false, OnValuesChanged)
            );

        private static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
            "IsChecked", typeof(bool), typeof(XButton), new PropertyMetadata(false, OnValuesChanged)
            );

        /// <summary>
        /// Defaults to true, so out of the box Radius and the font size are derived from the
        /// control's actual size and FontSize only matters when it is already smaller.
        /// </summary>
        private static readonly DependencyProperty IsAutoSizeProperty = DependencyProperty.Register(
            "IsAutoSize", typeof(bool), typeof(XButton), new PropertyMetadata(true, OnValuesChanged)
        );

        /// <summary>
        /// When true, a black copy of the caption is drawn one pixel right and down before the real
        /// caption.
        /// </summary>
        private static readonly DependencyProperty HasShadowProperty = DependencyProperty.Register(
            "HasShadow", typeof(bool), typeof(XButton), new PropertyMetadata(false, OnValuesChanged)
        );

        /// <summary>
        /// When false, the background is painted only while the button is pressed, and no hover
        /// border is drawn.
        /// </summary>
        private static readonly DependencyProperty HasBackgroundProperty = DependencyProperty.Register(
            "HasBackground", typeof(bool), typeof(XButton), new PropertyMetadata(true, OnValuesChanged)
        );

        /// <summary>
        /// A non-null ImageIcon takes priority over the bitmap loaded from ImageSrc.
        /// </summary>
        private static readonly DependencyProperty ImageIconProperty = DependencyProperty.Register(
            "ImageIcon", typeof(DrawingImage), typeof(XButton), new PropertyMetadata(null, OnValuesChanged)
        );

        /// <summary>
        /// Shown instead of ImageIcon only while IsCheckable and IsChecked are both true and this
        /// is non-null.
        /// </summary>
        private static readonly DependencyProperty ImageCheckedIconProperty = DependencyProperty.Register(
            "ImageCheckedIcon", typeof(DrawingImage), typeof(XButton), new PropertyMetadata(null, OnValuesChanged)
        );

        /// <summary>
        /// A non-empty CheckedText replaces the caption whenever IsChecked is true, regardless of
        /// IsCheckable.
        /// </summary>
        private static readonly DependencyProperty CheckedTextProperty = DependencyProperty.Register(
            "CheckedText", typeof(string), typeof(XButton), new PropertyMetadata(null, OnValuesChanged)
        );
        #endregion
        //----------------------------------------------------------------------------
        #region 定义属性
        public Color ColorBoard
        {
            set { SetValue(ColorBoardProperty, value); }
            get { return ((Color)GetValue(ColorBoardProperty)); }
        }

        public Color ColorNormalFrom
        {
            set { SetValue(ColorNormalFromProperty, value); }
            get { return ((Color)GetValue(ColorNormalFromProperty)); }
        }

        public Color ColorNormalTo
        {
            set { SetValue(ColorNormalToProperty, value); }
            get { return ((Color)GetValue(ColorNormalToProperty)); }
        }

        public Color ColorPressedFrom
        {
            set { SetValue(ColorPressedFromProperty, value); }
            get { return ((Color)GetValue(ColorPressedFromProperty)); }
        }

        public Color ColorPressedTo
        {
            set { SetValue(ColorPressedToProperty, value); }
            get { return ((Color)GetValue(ColorPressedToProperty)); }
        }

        public Color ColorDisableFrom
        {
            set { SetValue(ColorDisableFromProperty, value); }
            get { return ((Color)GetValue(ColorDisableFromProperty)); }
        }

        public Color ColorDisableTo
        {
            set { SetValue(ColorDisableToProperty, value); }
            get { return ((Color)GetValue(ColorDisableToProperty)); }
        }

        public Brush BrushDisableText
        {
            set { SetValue(BrushDisableTextProperty, value); }
            get { return ((Brush)GetValue(BrushDisableTextProperty)); }
        }

        public Color ColorCheckedFrom
        {
            set { SetValue(ColorCheckedFromProperty, value); }
            get { return ((Color)GetValue(ColorCheckedFromProperty)); }
        }
        public Color ColorCheckedTo
        {
            set { SetValue(ColorCheckedToProperty, value); }
            get { return ((Color)GetValue(ColorCheckedToProperty)); }
        }
        public Color ColorFocused
        {
            set { SetValue(ColorFocusedProperty, value); }
            get { return ((Color)GetValue(ColorFocusedProperty)); }
        }

        public bool IsMarked
        {
            set { SetValue(IsMarkedProperty, value); }
            get { return ((bool)GetValue(IsMarkedProperty)); }
        }

        public bool IsCheckable
        {
            set { SetValue(IsCheckableProperty, value); }
            get { return ((bool)GetValue(IsCheckableProperty)); }
        }

        public bool IsChecked
        {
            set { SetValue(IsCheckedProperty, value); }
            get { return ((bool)GetValue(IsCheckedProperty)); }
        }

        public bool IsAutoSize
        {
            set { SetValue(IsAutoSizeProperty, value); }
            get { return ((bool)GetValue(IsAutoSizeProperty)); }
        }

        public bool HasShadow
        {
            set { SetValue(HasShadowProperty, value); }
            get { return ((bool)GetValue(HasShadowProperty)); }
        }

        public bool HasBackground
        {
            set { SetValue(HasBackgroundProperty, value); }
            get { return ((bool)GetValue(HasBackgroundProperty)); }
        }

        public DrawingImage ImageIcon
        {
            set { SetValue(ImageIconProperty, value); }
            get { return ((DrawingImage)GetValue(ImageIconProperty)); }
        }

        public DrawingImage ImageCheckedIcon
        {
            set { SetValue(ImageCheckedIconProperty, value); }
            get { return ((DrawingImage)GetValue(ImageCheckedIconProperty)); }
        }

        public string CheckedText
        {
            set { SetValue(CheckedTextProperty, value); }
            get { return ((string)GetValue(CheckedTextProperty)); }
        }
        #endregion
        //----------------------------------------------------------------------------
        static XButton()
        {
            // Makes WPF look up the default style keyed by the XButton type rather than inheriting
            // Button's style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XButton), new FrameworkPropertyMetadata(typeof(XButton)));
        }

        public XButton()
        {
            // These are local values, so by WPF precedence they win over setters in a style
            // applied to the control.
            Text = "";
            ImageSize = 24;
            ImageDir = EImageDir.LEFT;
        }

        public string Text
        {
            set { SetValue(TextProperty, value); }
            get { return (string)GetValue(TextProperty); }
        }

        /// <summary>
        /// Hides Button.Content with a string property backed by TextProperty, so Text and Content
        /// read and write one shared value.
        /// </summary>
        public string Content
        {
            set { SetValue(TextProperty, value); }
            get { return (string)GetValue(TextProperty); }
        }

        public string ImageSrc
        {
            set { SetValue(ImageSrcProperty, value); }
            get { return (string)GetValue(ImageSrcProperty); }
        }

        public Double ImageSize
        {
            set { SetValue(ImageSizeProperty, value); }
            get { return (Double)GetValue(ImageSizeProperty); }
        }

        public EImageDir ImageDir
        {
            set { SetValue(ImageDirProperty, value); }
            get { return (EImageDir)GetValue(ImageDirProperty); }
        }

        public Double Radius
        {
            set { SetValue(RadiusProperty, value); }
            get { return (Double)GetValue(RadiusProperty); }
        }

        //---------------------------------------------------------------------------------------------
        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared by all properties; the cast recovers the instance
            // whose value changed.
            XButton ctrl = d as XButton;
            if (ctrl == null)
            {
                return;
            }
            // Clearing the cache makes the next OnRender reload the image from ImageSrc, so a new
            // path takes effect.
            ctrl._bitmapImage = null;
            ctrl.InvalidateVisual();
        }

        //---------------------------------------------------------------------------------------------
        protected override void OnRender(DrawingContext dc)
        {
            // All brushes are rebuilt on every render from the current colour properties, so
            // colour changes need no extra cache handling.
            Brush boardBrush = new SolidColorBrush(ColorBoard);
            Brush disableToFromBrush = new LinearGradientBrush(ColorDisableTo, ColorDisableFrom, 90);
            Brush disableFromToBrush = new LinearGradientBrush(ColorDisableFrom, ColorDisableTo, 90);
            Brush normalFromToBrush = new LinearGradientBrush(ColorNormalFrom, ColorNormalTo, 90);
            Brush normalToFromBrush = new LinearGradientBrush(ColorNormalTo, ColorNormalFrom, 90);
            Brush checkedFromToBrush = new LinearGradientBrush(ColorCheckedFrom, ColorCheckedTo, 90);
            Brush checkedToFromBrush = new LinearGradientBrush(ColorCheckedTo, ColorCheckedFrom, 90);
            Brush focusedBrush = new SolidColorBrush(ColorFocused);
            // Stays null unless ColorBoard is set; each state branch fills it only if it is still
            // null, so a fixed border colour always wins over the state gradient.
            Pen brushBoardPen = null;

            // Drawn in local coordinates covering the control's full actual size; it is also the
            // clip area and the layout box for the icon and caption.
            Rect drawRect = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
            double itsIconSize = ImageSize;
            double itsFontSize = this.FontSize;

            // Keeps the caption no taller than half the control: at height 30 a FontSize of 20
            // becomes 15.
            if (itsFontSize > this.ActualHeight / 2)
            {
                itsFontSize = this.ActualHeight / 2;
            }

            // Auto-size derives both corner radius and font size from the control's own
            // dimensions.
            if (IsAutoSize)
            {
                // Writing Radius goes through its dependency property, so OnValuesChanged runs
                // only when the height-derived value differs from the stored one. Example: height
                // 30 gives radius 5.
                Radius = this.ActualHeight / 6;

                // Takes half of the smaller dimension: 100 by 30 gives 15, and 20 by 40 gives 10.
                if (this.ActualWidth > this.ActualHeight)
                {
                    itsFontSize = (this.ActualHeight / 2);
                }
                else
                {
                    itsFontSize = this.ActualWidth / 2;
                }
            }

            // Floor of 2 so a zero or very small actual size still yields a usable font size for
            // FormattedText.
            if (itsFontSize < 2)
            {
                itsFontSize = 2;
            }

            // Clips everything drawn afterwards to the rounded shape; the matching Pop at the end
            // of the method must stay paired with this push.
            RectangleGeometry clip = new RectangleGeometry(drawRect, Radius, Radius);
            dc.PushClip(clip);

            // A fixed border pen of width 1 in the border colour, used in every state.
            if (ColorBoard != Colors.Transparent)
            {
                brushBoardPen = new Pen(boardBrush, 1);
            }

            // Disabled takes precedence over checked, pressed and hover; it has a single gradient
            // and no hover border.
            if (IsEnabled == false)
            {
                if (brushBoardPen == null)
                {
                    brushBoardPen = new Pen(disableToFromBrush, 1);
                }

                if (HasBackground)
                {
                    dc.DrawRoundedRectangle(disableFromToBrush, brushBoardPen, drawRect, Radius, Radius);
                }
            }
            else
            {
                // With a background, a fill is always painted; pressed states reverse the gradient
                // direction against the released ones.
                if (HasBackground)
                {
                    // Checkable buttons use the checked gradient pair while IsChecked is true and
                    // the normal pair otherwise.
                    if (IsCheckable)
                    {
                        if (IsChecked)
                        {
                            // Pressed: fill runs To→From while the border pen runs From→To, the
                            // reverse of the released case below.
                            if (_isPressed)
                            {
                                if (brushBoardPen == null)
                                {
                                    brushBoardPen = new Pen(checkedFromToBrush, 1);
                                }

                                dc.DrawRoundedRectangle(checkedToFromBrush, brushBoardPen, drawRect, Radius, Radius);
                            }
                            else
                            {
                                if (brushBoardPen == null)
                                {
                                    brushBoardPen = new Pen(checkedToFromBrush, 1);
                                }

                                dc.DrawRoundedRectangle(checkedFromToBrush, brushBoardPen, drawRect, Radius, Radius);
                            }
                        }
                        else
                        {
                            if (_isPressed)
                            {
                                if (brushBoardPen == null)
                                {
                                    brushBoardPen = new Pen(normalFromToBrush, 1);
                                }

                                dc.DrawRoundedRectangle(normalToFromBrush, brushBoardPen, drawRect, Radius, Radius);
                            }
                            else
                            {
                                if (brushBoardPen == null)
                                {
                                    brushBoardPen = new Pen(normalToFromBrush, 1);
                                }

                                dc.DrawRoundedRectangle(normalFromToBrush, brushBoardPen, drawRect, Radius, Radius);
                            }
                        }
                    }
                    else
                    {
                        // Non-checkable buttons use only the normal pair, reversed while pressed.
                        if (_isPressed)
                        {
                            if (brushBoardPen == null)
                            {
                                brushBoardPen = new Pen(normalFromToBrush, 1);
                            }
                            dc.DrawRoundedRectangle(normalToFromBrush, brushBoardPen, drawRect, Radius, Radius);
                        }
                        else
                        {
                            if (brushBoardPen == null)
                            {
                                brushBoardPen = new Pen(normalToFromBrush, 1);
                            }

                            dc.DrawRoundedRectangle(normalFromToBrush, brushBoardPen, drawRect, Radius, Radius);
                        }
                    }

                    // _isFocused is set by mouse enter/leave, so this transparent-filled outline
                    // marks hover, drawn over the fill.
                    if (_isFocused)
                    {
                        Pen borderPen = new Pen(focusedBrush, 1);
                        dc.DrawRoundedRectangle(Brushes.Transparent, borderPen, drawRect, Radius, Radius);
                    }
                }
                else
                {
                    // Without a background, nothing is painted unless the button is pressed; the
                    // fill then shows as press feedback, in the checked or normal pair by state.
                    if (IsCheckable)
                    {
                        if (IsChecked)
                        {
                            if (_isPressed)
                            {
                                if (brushBoardPen == null)
                                {
                                    brushBoardPen = new Pen(checkedFromToBrush, 1);
                                }

                                dc.DrawRoundedRectangle(checkedToFromBrush, brushBoardPen, drawRect, Radius, Radius);
                            }
                        }
                        else
                        {
                            if (_isPressed)
                            {
                                if (brushBoardPen == null)
                                {
                                    brushBoardPen = new Pen(normalFromToBrush, 1);
                                }

                                dc.DrawRoundedRectangle(normalToFromBrush, brushBoardPen, drawRect, Radius, Radius);
                            }
                        }
                    }
                    else
                    {
                        if (_isPressed)
                        {
                            if (brushBoardPen == null)
                            {
                                brushBoardPen = new Pen(normalFromToBrush, 1);
                            }

                            dc.DrawRoundedRectangle(normalToFromBrush, brushBoardPen, drawRect, Radius, Radius);
                        }
                    }
                }


            }

            // The bitmap is loaded once per property change and reused for later renders until
            // OnValuesChanged clears it.
            if (_bitmapImage == null)
            {
                if (!string.IsNullOrEmpty(ImageSrc))
                {
                    try
                    {
                        // RelativeOrAbsolute accepts both relative paths and full URIs; a failure
                        // leaves _bitmapImage null, so loading is tried again on the next render.
                        _bitmapImage = new BitmapImage(new Uri(ImageSrc, UriKind.RelativeOrAbsolute));
                    }
                    catch (Exception)
                    { }
                }
            }

            // Image priority, lowest first: the bitmap from ImageSrc, then ImageIcon, then
            // ImageCheckedIcon while checked.
            ImageSource itsImageSource = _bitmapImage;

            if (ImageIcon != null)
            {
                itsImageSource = ImageIcon;
            }

            if (IsCheckable & IsChecked)
            {
                if (ImageCheckedIcon != null)
                {
                    itsImageSource = ImageCheckedIcon;
                }
            }

            // The disabled text brush replaces Foreground for the caption only; the shadow stays
            // black.
            Brush itsForeground = this.Foreground;

            if (IsEnabled == false)
            {
                itsForeground = BrushDisableText;
            }

            // Caption priority: CheckedText while checked, else non-empty Content, else Text, with
            // null turned into an empty string.
            string its_text = Text;

            if (Content != null)
            {
                string itsCt = Content;
                if ((itsCt != null) && (itsCt.Length > 0))
                {
                    its_text = itsCt;
                }
            }

            if (its_text == null)
            {
                its_text = "";
            }
            if (IsChecked && (CheckedText != null) && (CheckedText.Length > 0))
            {
                its_text = CheckedText;
            }

            Typeface itsTypeface = new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch);

            FormattedText itsFormatted = new FormattedText(
                        its_text,
                        System.Globalization.CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight,
                        itsTypeface,
                        itsFontSize,
                        itsForeground
                    )
            {
                TextAlignment = TextAlignment.Left
            };
            // Same text, typeface and size as the caption so the shadow lines up exactly,
            // differing only in its black brush.
            FormattedText itsShadow = new FormattedText(
                        its_text,
                        System.Globalization.CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight,
                        itsTypeface,
                        itsFontSize,
                        Brushes.Black
                    )
            {
                TextAlignment = TextAlignment.Left
            };

            // Shifts the icon and text down one pixel while pressed; the background was already
            // drawn with the unshifted rectangle.
            if (_isPressed)
            {
                drawRect.Y += 1;
            }

            if (itsImageSource != null)
            {
                itsIconSize = ImageSize;
            }
            else
            {
                itsIconSize = 0;
            }

            if (itsIconSize > this.ActualHeight - Radius)
            {
                itsIconSize = this.ActualHeight - Radius;
            }
            if (itsIconSize > this.ActualWidth - Radius)
            {
                itsIconSize = this.ActualWidth - Radius;
            }

            // This result is what the layout uses: three quarters of the smaller dimension when an
            // image is present. At 100 by 40 the icon is 30; with no image it is 0, so the layout
            // reserves no space for it.
            if (itsImageSource != null)
            {
                itsIconSize = this.ActualHeight * 3 / 4;
                if (itsIconSize > (this.ActualWidth * 3 / 4))
                {
                    itsIconSize = this.ActualWidth * 3 / 4;
                }
            }
            else
            {
                itsIconSize = 0;
            }

            // Both sums are computed, but horizontal layouts use only the width sum and vertical
            // layouts only the height sum.
            double its_icon_text_width = itsIconSize + itsFormatted.Width;
            double its_icon_text_height = itsIconSize + itsFormatted.Height;

            // Centres the stacked block. Example: height 60, icon 30, text height 20 gives itsY =
            // (60 - 50) / 2 = 5, so the icon sits at 5 and the text at 35 in the UP layout.
            double itsY = drawRect.Top + (drawRect.Height - its_icon_text_height) / 2;
            double itsX = drawRect.Left + (drawRect.Width - its_icon_text_width) / 2;

            // Each case centres the block along its stacking axis and centres each element on the
            // other axis.
            switch (ImageDir)
            {
                // Icon above the caption; itsY moves past the icon so the caption starts directly
                // below it.
                case EImageDir.UP:
                    if (itsIconSize > 0)
                    {
                        dc.DrawImage(itsImageSource, new Rect(drawRect.Left + (drawRect.Width - itsIconSize) / 2, itsY, itsIconSize, itsIconSize));
                        itsY += itsIconSize;
                    }
                    if (HasShadow)
                    {
                        dc.DrawText(itsShadow, new Point(drawRect.Left + (drawRect.Width - itsFormatted.Width) / 2 + 1, itsY + 1));
                    }
                    dc.DrawText(itsFormatted, new Point(drawRect.Left + (drawRect.Width - itsFormatted.Width) / 2, itsY));
                    break;
                // Caption first, then the image below it at the caption's height, each centred
                // horizontally.
                case EImageDir.DOWN:
                    if (HasShadow)
                    {
                        dc.DrawText(itsShadow, new Point(drawRect.Left + (drawRect.Width - itsFormatted.Width) / 2 + 1, itsY + 1));
                    }
                    dc.DrawText(itsFormatted, new Point(drawRect.Left + (drawRect.Width - itsFormatted.Width) / 2, itsY));
                    itsY += itsFormatted.Height;
                    dc.DrawImage(itsImageSource, new Rect(drawRect.Left + (drawRect.Width - itsIconSize) / 2, itsY, itsIconSize, itsIconSize));

                    break;
                // Icon left of the caption. Example: width 100, icon 18, text width 40 gives itsX
                // = (100 - 58) / 2 = 21, icon at 21 and text at 39.
                case EImageDir.LEFT:
                    if (itsIconSize > 0)
                    {
                        dc.DrawImage(itsImageSource, new Rect(itsX, drawRect.Top + (drawRect.Height - itsIconSize) / 2, itsIconSize, itsIconSize));
                        itsX += itsIconSize;
                    }
                    if (HasShadow)
                    {
                        dc.DrawText(itsShadow, new Point(itsX + 1, drawRect.Top + (drawRect.Height - itsFormatted.Height) / 2 + 1));
                    }
                    dc.DrawText(itsFormatted, new Point(itsX, drawRect.Top + (drawRect.Height - itsFormatted.Height) / 2));
                    break;
                // Caption first at the centred itsX, then itsX advances by the text width so the
                // icon sits right after it.
                case EImageDir.RIGHT:
                    if (HasShadow)
                    {
                        dc.DrawText(itsShadow, new Point(itsX + 1, drawRect.Top + (drawRect.Height - itsFormatted.Height) / 2 + 1));
                    }
                    dc.DrawText(itsFormatted, new Point(itsX, drawRect.Top + (drawRect.Height - itsFormatted.Height) / 2));
                    if (itsIconSize > 0)
                    {
                        itsX += itsFormatted.Width;
                        dc.DrawImage(itsImageSource, new Rect(itsX, drawRect.Top + (drawRect.Height - itsIconSize) / 2, itsIconSize, itsIconSize));
                    }
                    break;
            }

            // Removes the clip pushed after the radius was computed, leaving the drawing context
            // balanced.
            dc.Pop();
        }

        /// <summary>
        /// The base handler runs first, then the pressed flag drives the reversed gradient and the
        /// one-pixel shift on the next render.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            _isPressed = true;
            this.InvalidateVisual();
        }

        /// <summary>
        /// Hover tracking: enter and leave toggle the flag behind the ColorFocused border.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            _isFocused = true;
            this.InvalidateVisual();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            _isFocused = false;
            this.InvalidateVisual();
        }

        /// <summary>
        /// Clears the pressed flag and redraws so the released gradient and unshifted content
        /// return.
        /// </summary>
        protected override void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            _isPressed = false;
            this.InvalidateVisual();
        }

        /// <summary>
        /// Cached image decoded from ImageSrc; set to null by any property change and refilled
        /// lazily in OnRender.
        /// </summary>
        BitmapImage _bitmapImage = null;
        /// <summary>
        /// True between OnMouseDown and OnMouseUp; read only by OnRender.
        /// </summary>
        bool _isPressed = false;
        /// <summary>
        /// True between OnMouseEnter and OnMouseLeave, so it tracks hover rather than keyboard
        /// focus.
        /// </summary>
        bool _isFocused = false;
    }
}
