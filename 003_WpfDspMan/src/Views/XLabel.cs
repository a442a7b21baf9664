/*
 * A label that, while IsAutoSize is on, resizes its font during measure so string content fits the
 * height and width it is offered. Other content is measured as empty text, which never shrinks the
 * font.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace WpfDspMan.Views
{
	public class XLabel : Label
	{
		private static readonly DependencyProperty IsAutoSizeProperty = DependencyProperty.Register("IsAutoSize", typeof(bool), typeof(XLabel), new PropertyMetadata(true, OnValuesChanged));

		public bool IsAutoSize
		{
			get { return (bool)GetValue(IsAutoSizeProperty); }
			set { SetValue(IsAutoSizeProperty, value); }
		}

		private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XLabel ctrl = d as XLabel;
			if (ctrl == null) return;
			ctrl.InvalidateVisual();
		}

		[Obsolete]
		protected override Size MeasureOverride(Size constraint)
		{
			if (constraint.Height <= 0) return constraint;
			// An unbounded height (a stack or scroll panel) gives no size to fit, so the label
			// measures as a plain label.
			if (double.IsInfinity(constraint.Height)) return base.MeasureOverride(constraint);

			if (IsAutoSize)
			{
				// Starts at half the offered height and shrinks in proportion to width. Height 40
				// gives 20, and text 200 wide at size 20 in a 150-wide space gives 15.
				double size = constraint.Height / 2.0;

				Typeface typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
				string str = "";
				if (Content is string) str = Content as string;
				FormattedText fText = new FormattedText(str, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, size, Foreground);

				if (constraint.Width < fText.Width)
				{
					if (size > 0)
					{
						double size2 = size * constraint.Width / fText.Width;
						if (size2 < size) size = size2;
					}
				}

				// FontSize is changed only when it differs by more than 0.01, because each change
				// causes another measure pass.
				if (Math.Abs(FontSize - size) > 0.01)
				{
					if (size > 0)
					{
						FontSize = size;
					}
				}
			}

			return base.MeasureOverride(constraint);
		}
	}
}
