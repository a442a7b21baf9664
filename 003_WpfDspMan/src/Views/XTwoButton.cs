/*
 * Draws a button with a rounded, vertically graded background, a bold title centred in the upper
 * half and a subtitle centred in the lower half. Any change to one of its dependency properties
 * invalidates the visual, so OnRender runs again with the new values. Mouse down and up set a
 * pressed flag that reverses the fill gradient and moves both texts down by one unit. Mouse moves
 * record in Area which half of the button the pointer is over.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfDspMan.Views
{
	public class XTwoButton : Button
	{
		const double PEN_WIDTH = 0.5;

		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(XTwoButton), new PropertyMetadata("title", new PropertyChangedCallback(OnValuesChanged)));
		public static readonly DependencyProperty SubTitleProperty = DependencyProperty.Register("SubTitle", typeof(string), typeof(XTwoButton), new PropertyMetadata("subtitle", new PropertyChangedCallback(OnValuesChanged)));
		public static readonly DependencyProperty RadiusProperty = DependencyProperty.Register("Radius", typeof(double), typeof(XTwoButton), new PropertyMetadata(5.0, new PropertyChangedCallback(OnValuesChanged)));
		public static readonly DependencyProperty ColorNormalFromProperty = DependencyProperty.Register("ColorNormalFrom", typeof(Color), typeof(XTwoButton), new PropertyMetadata(Colors.Red, new PropertyChangedCallback(OnValuesChanged)));
		public static readonly DependencyProperty ColorNormalToProperty = DependencyProperty.Register("ColorNormalTo", typeof(Color), typeof(XTwoButton), new PropertyMetadata(Colors.Gray, new PropertyChangedCallback(OnValuesChanged)));
		public static readonly DependencyProperty ColorDisableFromProperty = DependencyProperty.Register("ColorDisableFrom", typeof(Color), typeof(XTwoButton), new PropertyMetadata(Colors.DarkGray, new PropertyChangedCallback(OnValuesChanged)));
		public static readonly DependencyProperty ColorDisableToProperty = DependencyProperty.Register("ColorDisableTo", typeof(Color), typeof(XTwoButton), new PropertyMetadata(Colors.Gray, new PropertyChangedCallback(OnValuesChanged)));

		private static readonly DependencyProperty IsAutoSizeProperty = DependencyProperty.Register("IsAutoSize", typeof(bool), typeof(XTwoButton), new PropertyMetadata(true, new PropertyChangedCallback(OnValuesChanged)));

		public bool IsAutoSize
		{
			get { return (bool)GetValue(IsAutoSizeProperty); }
			set { SetValue(IsAutoSizeProperty, value); }
		}

		/// <summary>
		/// Points the default style key at this type, so the theme style looked up is the one keyed
		/// by XTwoButton, not the one for Button.
		/// </summary>
		static XTwoButton()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(XTwoButton), new FrameworkPropertyMetadata(typeof(XTwoButton)));
		}

		private bool _isPressed = false;

		Color coFrom = Color.FromRgb(80, 80, 80);
		Color coTo = Color.FromRgb(120, 120, 120);

		/// <summary>
		/// Replaces the registered defaults: the titles become Title and SubTitle, and the normal
		/// gradient runs between the two greys in coFrom and coTo instead of red to grey.
		/// </summary>
		public XTwoButton()
			:base()
		{
			this.Title = "Title";
			this.SubTitle = "SubTitle";
			this.ColorNormalFrom = coFrom;
			this.ColorNormalTo = coTo;
		}

		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public string SubTitle
		{
			get { return (string)GetValue(SubTitleProperty); }
			set { SetValue(SubTitleProperty, value); }
		}

		public double Radius
		{
			get { return (double)GetValue(RadiusProperty); }
			set { SetValue(RadiusProperty, value); }
		}

		public Color ColorNormalFrom
		{
			get { return (Color)GetValue(ColorNormalFromProperty); }
			set { SetValue(ColorNormalFromProperty, value); }
		}

		public Color ColorNormalTo
		{
			get { return (Color)GetValue(ColorNormalToProperty); }
			set { SetValue(ColorNormalToProperty, value); }
		}

		public Color ColorDisableFrom
		{
			get { return (Color)GetValue(ColorDisableFromProperty); }
			set { SetValue(ColorDisableFromProperty, value); }
		}

		public Color ColorDisableTo
		{
			get { return (Color)GetValue(ColorDisableToProperty); }
			set { SetValue(ColorDisableToProperty, value); }
		}

		private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XTwoButton thiz = d as XTwoButton;
			if (thiz != null)
			{
				thiz.InvalidateVisual();
			}
		}

		protected override void OnRender(DrawingContext dc)
		{
			// Each brush is a 90-degree gradient from its first colour to its second. Each To
			// brush is its From brush reversed, so swapping fill and pen between states flips the
			// shading.
			Brush brDisableFrom = new LinearGradientBrush(ColorDisableTo, ColorDisableFrom, 90);
			Brush brDisableTo = new LinearGradientBrush(ColorDisableFrom, ColorDisableTo, 90);
			Brush brNormalFrom = new LinearGradientBrush(ColorNormalFrom, ColorNormalTo, 90);
			Brush brNormalTo = new LinearGradientBrush(ColorNormalTo, ColorNormalFrom, 90);
			Pen pen;
			Rect rcClient = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
			// Without auto size, the subtitle font is FontSize capped at half the height and
			// raised to at least 3, and the title font is 3 larger. At height 20 with FontSize 12
			// that gives 10 and 13.
			double fontsize1 = this.FontSize;
			if (fontsize1 > this.ActualHeight * 1.0 / 2.0)
			{
				fontsize1 = this.ActualHeight * 1.0 / 2.0;
			}

			if (fontsize1 < 3)
			{
				fontsize1 = 3;
			}

			double fontsize2 = fontsize1 + 3;

			if (IsAutoSize == true)
			{
				// Auto size ties everything to the height: at height 60 the radius becomes 10, the
				// title font 25 and the subtitle font about 16.7.
				Radius = this.ActualHeight / 6;
				fontsize2 = (this.ActualHeight - Radius) / 2;
				fontsize1 = fontsize2 * 2 / 3;
			}

			RectangleGeometry rg = new RectangleGeometry(rcClient, Radius, Radius);

			// Clipping to the rounded rectangle keeps the border and text inside the corners; the
			// matching Pop comes at the end of OnRender.
			dc.PushClip(rg);

			// The disabled state takes precedence over pressed. When pressed, the fill runs from
			// NormalTo at the top to NormalFrom at the bottom, the reverse of the idle look.
			if (!this.IsEnabled)
			{
				pen = new Pen(brDisableFrom, PEN_WIDTH);
				dc.DrawRoundedRectangle(brDisableTo, pen, rcClient, Radius, Radius);
			}
			else if (_isPressed)
			{
				pen = new Pen(brNormalFrom, PEN_WIDTH);
				dc.DrawRoundedRectangle(brNormalTo, pen, rcClient, Radius, Radius);
			}
			else
			{
				pen = new Pen(brNormalTo, PEN_WIDTH);
				dc.DrawRoundedRectangle(brNormalFrom, pen, rcClient, Radius, Radius);
			}

			Typeface tfFont1 = new Typeface(this.FontFamily, FontStyles.Normal, FontWeights.ExtraBold, FontStretches.Condensed);
			FormattedText ftxtTitle = new FormattedText(Title == null ? "(null)" : Title, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tfFont1, fontsize2, this.Foreground) { TextAlignment = TextAlignment.Left };

			Point ptorgTitle;
			// The title is centred horizontally, and vertically it sits centred in the top half
			// shifted down by a quarter of the radius. With height 60, radius 10 and a title 30
			// high, it starts at y 2.5.
			ptorgTitle = new Point(rcClient.Left + (rcClient.Width - ftxtTitle.Width) / 2, rcClient.Top + ((rcClient.Height / 2) - ftxtTitle.Height + Radius / 2) / 2);
			if (_isPressed)
			{
				ptorgTitle.Y += 1;
			}

			dc.DrawText(ftxtTitle, ptorgTitle);

			Typeface tfFont2 = new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch);
			FormattedText ftxtSubTitle = new FormattedText(SubTitle == null ? "(null)" : SubTitle, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tfFont2, fontsize1, this.Foreground) { TextAlignment = TextAlignment.Left };

			Point ptorgSubTitle;
			ptorgSubTitle = new Point(rcClient.Left + (rcClient.Width - ftxtSubTitle.Width) / 2, rcClient.Top + rcClient.Height / 2 + ((rcClient.Height / 2) - ftxtSubTitle.Height - Radius / 2) / 2);
			if (_isPressed)
			{
				ptorgSubTitle.Y += 1;
			}

			dc.DrawText(ftxtSubTitle, ptorgSubTitle);

			dc.Pop();
		}

		/// <summary>
		/// Updated only on mouse moves, so it keeps the last half seen until the pointer moves
		/// again.
		/// </summary>
		public ETwoButtonArea Area;

		protected override void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);

			_isPressed = true;
			this.InvalidateVisual();
		}

		protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
		{
			base.OnMouseMove(e);

			Point pos = e.GetPosition(this);

			// A point above the top edge or below the bottom edge counts as no area. The midpoint
			// belongs to the top half, so at height 40, y 20 is TOP and y 20.5 is BOTTOM.
			if (pos.Y < 0.0)
			{
				Area = ETwoButtonArea.IN_AREA_NULL;
				return;
			}

			if (pos.Y <= this.ActualHeight / 2.0)
			{
				Area = ETwoButtonArea.IN_AREA_TOP;
				return;
			}

			if (pos.Y <= this.ActualHeight)
			{
				Area = ETwoButtonArea.IN_AREA_BOTTOM;
				return;
			}

			Area = ETwoButtonArea.IN_AREA_NULL;
		}

		protected override void OnMouseUp(System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnMouseUp(e);

			_isPressed = false;
			this.InvalidateVisual();
		}

	}
}
