/*
 * A WPF control that paints a Rows-by-Cols checkerboard in two colors and writes a centered string
 * in each cell. Per-cell strings live in one flat list indexed row * Cols + col, and each cell
 * starts out holding Text. Every registered property calls OnValuesChanged, which asks WPF to
 * render again, so OnRender redraws the whole grid from the current values.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfDspMan.Views
{
	public class XLabels : Control
	{
		/// <summary>
		/// Every one of these properties shares the same change callback, so any change forces a
		/// repaint.
		/// </summary>
		static readonly DependencyProperty 
			ColorFromProperty,ColorSpaceProperty
			,TextProperty, RowsProperty, RowMaxProperty, ColsProperty, ColMaxProperty;
		static XLabels()
		{
			ColorFromProperty = DependencyProperty.Register("ColorFrom", typeof(Color), typeof(XLabels)
				, new PropertyMetadata(Colors.Red,OnValuesChanged));
			ColorSpaceProperty = DependencyProperty.Register("ColorSpace", typeof(Color), typeof(XLabels)
				, new PropertyMetadata(Color.FromRgb(0x1e,0x1e,0x1e), OnValuesChanged));
			TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(XLabels)
				, new PropertyMetadata("Jonas\nAnd\nMira", OnValuesChanged));
			RowsProperty = DependencyProperty.Register("Rows", typeof(int), typeof(XLabels)
				, new PropertyMetadata(3, OnValuesChanged));
			RowMaxProperty = DependencyProperty.Register("RowMax", typeof(int), typeof(XLabels)
				, new PropertyMetadata(3, OnValuesChanged));
			ColsProperty = DependencyProperty.Register("Cols", typeof(int), typeof(XLabels)
				, new PropertyMetadata(3, OnValuesChanged));
			ColMaxProperty = DependencyProperty.Register("ColMax", typeof(int), typeof(XLabels)
				, new PropertyMetadata(3, OnValuesChanged));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(XLabels),
				new FrameworkPropertyMetadata(typeof(XLabels)));
		}
		/// <summary>
		/// Cell strings in row-major order, e.g. with Cols 3, cell (1, 2) is index 5.
		/// </summary>
		List<string> list = new List<string>();
		public XLabels()
		{
			InitValues();
		}
		public Color ColorFrom
		{
			get { return (Color)GetValue(ColorFromProperty); }
			set { SetValue(ColorFromProperty, value); }
		}
		public Color ColorSpace
		{
			get { return (Color)GetValue(ColorSpaceProperty); }
			set { SetValue(ColorSpaceProperty, value); }
		}
		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}
		public int Rows
		{
			get { return (int)GetValue(RowsProperty); }
			set { SetValue(RowsProperty, value); }
		}
		public int RowMax
		{
			get { return (int)GetValue(RowMaxProperty); }
			set { SetValue(RowMaxProperty, value); }
		}
		public int Cols
		{
			get { return (int)GetValue(ColsProperty); }
			set { SetValue(ColsProperty, value); }
		}
		public int ColMax
		{
			get { return (int)GetValue(ColMaxProperty); }
			set { SetValue(ColMaxProperty, value); }
		}
		/// <summary>
		/// Only invalidates the visual, so the cell list is not resized here; that waits for the
		/// next SetValue or GetValue call.
		/// </summary>
		static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is XLabels)) return;
			var xl = (XLabels)d;
			xl.InvalidateVisual();
		}
		void InitValues()
		{
			// The list is rebuilt only when the cell count changes, and then every cell string is
			// reset to Text.
			if (list.Count == Rows * Cols) return;
			list.Clear();
			for(int f = 0; f < Rows * Cols; f++)
			{
				list.Add(Text);
			}
		}
		public void SetValue(int row, int col, string txt)
		{
			InitValues();
			// An index past the end of the list is silently ignored.
			if (row * Cols + col < list.Count)
			{
				list[row * Cols + col] = txt;
			}
		}
		public string GetValue(int row, int col)
		{
			InitValues();
			// Cells past the end of the list show Text.
			if (row * Cols + col < list.Count)
				return list[row * Cols + col];
			else return Text;
		}

		protected override void OnRender(DrawingContext dc)
		{
			var bf = new SolidColorBrush(ColorFrom);
			var bs = new SolidColorBrush(ColorSpace);
			var pf = new Pen(bf, 1);
			var ps = new Pen(bs, 1);
			var fsize = FontSize;
			// The font size is kept at 3 or above, then capped at a third of a row's height, e.g.
			// 60 pixels over 3 rows gives 20-pixel rows and a 6.67 font.
			if (fsize < 3) fsize = 3;
			var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
			double rw = ActualWidth / Cols;
			double rh = ActualHeight / Rows;
			// A control with no height yet has no cells to draw, and no font size to draw with.
			if (rh <= 0) return;
			var rect = new Rect(0, 0, rw, rh);
			if (fsize > rh/3) fsize = rh / 3;
			for (int row = 0; row < Rows; row++)
			{
				rect.Y = row * rh;
				for (int col = 0; col < Cols; col++)
				{
					rect.X = col * rw;
					var rg = new RectangleGeometry(rect);
					// The clip keeps each cell's text inside its own rectangle, and the Pop below
					// removes it.
					dc.PushClip(rg);
					// A cell gets ColorFrom when its row and column have the same parity, so cell
					// (0, 0) is ColorFrom.
					if ((row & 1) == 0)
					{
						if ((col & 1) == 0) dc.DrawRectangle(bf, pf, rect);
						else dc.DrawRectangle(bs, ps, rect);
					}
					else
					{
						if ((col & 1) == 0) dc.DrawRectangle(bs, ps, rect);
						else dc.DrawRectangle(bf, pf, rect);
					}
					var br = Foreground;
					var ft = new FormattedText(
						GetValue(row,col), CultureInfo.CurrentCulture, FlowDirection.LeftToRight
						, typeface, fsize, br)
					{
						TextAlignment = TextAlignment.Center
					};
					// Every cell is painted, but only cells inside RowMax and ColMax get their
					// text drawn.
					if(row < RowMax && col < ColMax)
					{
						// With centered alignment the x given is the middle of the text, and y
						// puts the text halfway down the cell.
						dc.DrawText(ft, new Point(rect.X + rect.Width / 2, rect.Y + (rect.Height - ft.Height) / 2));
					}
					dc.Pop();
				}
			}
		}
	}
}
