/*
 * Lays out and draws one speaker marker: its channel number, a name built from site, side and
 * speaker, and its delay time to three decimals. Resize must run with the layout rectangle before
 * Draw or IsInRect, because it sets the position X, Y and the size R that both use. A center
 * marker is drawn only as a small ellipse, and GetPoint moves it to the ScaleX, ScaleY fraction of
 * a control. GetPlace maps the site and side pair to a placement value.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Globalization;
using WpfDspMan.Types;

namespace WpfDspMan.Views
{
	public class XDelayUnit : Control
	{
		private const double XSPACE = 28;

		public double X;
		public double Y;
		private string _text;
		public bool IsCenter;
		private int _channel;
		private ESite _site;
		private ESide _side;
		private ESpeaker _speaker;
		private int _count;
		private int _index;
		readonly double _delay;
		public bool IsPressed;
		const double MAX = 100.0;
		public double PressedX;
		public double PressedY;
		/// <summary>
		/// Half the marker's size. Resize recomputes it from the rectangle, and Draw, IsInRect and
		/// the Width and Height set in Resize all depend on it.
		/// </summary>
		private double R = 25.0;
        /// <summary>
        /// Fractions of a control's actual size where GetPoint puts a center marker; 0.5 and 0.5 is
        /// the middle.
        /// </summary>
        public double ScaleX = 0.5;
        public double ScaleY = 0.5;

		public XDelayUnit()
		{
			IsCenter = false;
			_delay = 0.0;
			_text = AmOutputModeBase.MakeName(_site, _side, _speaker);
		}

		public XDelayUnit(AmOutputModeBase n)
		{
			SetValue(n);
			_delay = 0.0;
		}

		public XDelayUnit(AmOutputModeBase n, AmDlyBase d)
		{
			SetValue(n);
			_delay = d.Time;
		}

		public XDelayUnit(ESite site, ESide side, ESpeaker speaker, float delay)
		{
			_site = site;
			_side = side;
			_speaker = speaker;
			_delay = delay;
			IsCenter = false;
			_text = AmOutputModeBase.MakeName(site, side, speaker);
		}

		private void SetValue(AmOutputModeBase n)
		{
			_site = (ESite)n.Site;
			_side = (ESide)n.Side;
			_speaker = (ESpeaker)n.Speaker;
			_text = AmOutputModeBase.MakeName(_site, _side, _speaker);
		}

		[Obsolete]
		public void Draw(DrawingContext dc)
		{
			Brush br = new RadialGradientBrush(Colors.Azure, Colors.Blue);
			Brush foreground = Brushes.Gray;
			Brush bk = Brushes.Gray;
			Brush markedBrush = Brushes.YellowGreen;
			Brush brush = new SolidColorBrush(Color.FromArgb(0x7f, 0x80, 0xc0, 0x80)); // semi-transparent
			Pen pen = new Pen(Brushes.Gray, 1.0);
			Pen pen2 = new Pen(Brushes.LightGray, 1.0);
			System.Windows.Point p = new System.Windows.Point(X, Y);
			Rect rr = new Rect(X - R, Y - R, R * 2, R * 2);

			// A center marker draws only an ellipse of radius R/2 at (X, Y), with no texts.
			if (IsCenter)
			{
				dc.DrawEllipse(br, pen, p, R / 2, R / 2);
				return;
			}
			if (IsPressed)
			{
				bk = markedBrush;
				dc.DrawRoundedRectangle(brush, pen2, rr, R / 4, R / 4);
			}
			else
			{
				bk = foreground;
			}

			// Each text is centered on X. The channel number straddles Y, the name sits just above
			// the R/2 ring, and the delay sits just below it.
			Typeface tf = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
			FormattedText ftc = new FormattedText(_channel.ToString(), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tf, 10, bk)
			{
				TextAlignment = TextAlignment.Center
			};
			Point pc = new Point(p.X, p.Y - ftc.Height / 2);
			dc.DrawText(ftc, pc);

			FormattedText fts = new FormattedText(_text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tf, 10, bk)
			{
				TextAlignment = TextAlignment.Center
			};
			Point ps = new Point(p.X, p.Y - R / 2 - fts.Height);
			dc.DrawText(fts, ps);

			FormattedText ftd = new FormattedText(string.Format("{0:F3}", _delay), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, tf, 10, bk)
			{
				TextAlignment = TextAlignment.Center
			};
			Point pd = new Point(p.X, p.Y + R / 2);
			dc.DrawText(ftd, pd);
		}

		/// <summary>
		/// The ActualWidth and ActualHeight are the Width and Height of this object.
		/// </summary>
		/// <param name="r">The rectangle of source are. As window.</param>
		public void Resize(Rect r)
		{
			// This is the zero-based slot of the marker in its row. With _count clamped to at
			// least 1, the half-height rh or half-width rw is split into _count equal slots, and
			// the marker goes to the middle of its slot.
			int count = _index - 1;
			double dh = 0;
			double dw = 0;
			double rh = (r.Height - XSPACE * 2) / 2;
			double rw = (r.Width - XSPACE * 2) / 2;

			if (_count < 1)
			{
				_count = 1;
			}

			// R is a sixteenth of the smaller side: for an 800 by 600 rect, 50 is capped to 37.5.
			R = r.Width / 16;
			if (R > r.Height / 16) R = r.Height / 16;

			if (IsCenter)
			{
				Width = R * 2;
				Height = R * 2;
				return;
			}

			// For that rect with _count 1 and _index 1, rh is 272 and count is 0. A front marker
			// gets Y = r.Y + 28 + 136, and a rear one gets Y = r.Y + 300 + 136.
			dh = rh / _count;
			dw = rw / _count;

			switch (_site)
			{
				case ESite.SITE_F:
					Y = r.Y + XSPACE;
					if (_count > 0)
					{
						dh = rh / _count;
						Y += (dh * count) + dh / 2;
					}
					break;
				case ESite.SITE_R:
					Y = r.Y + r.Height - XSPACE - rh;
					if (_count > 0)
					{
						dh = rh / _count;
						Y += (dh * count) + dh / 2;
					}
					break;
				// Center and subwoofer markers set X and Y here. They return before the side
				// switch and before Width and Height are set. With count 0 and _count 1, X = r.X +
				// 28 + 186 + 186 = r.X + 400, the middle of an 800-wide rect.
				case ESite.SITE_C:
					Y = r.Y + XSPACE;
					X = r.X + XSPACE + rw / 2;
					if (_count > 0)
					{
						dw = rw / _count;
						X += (dw * count) + dw / 2;
					}
					return;
				case ESite.SITE_SW:
					// Measured from the rect's bottom, like the rear row.
					Y = r.Y + r.Height - XSPACE;
					X = r.X + XSPACE + rw / 2;
					if (_count > 0)
					{
						dw = rw / _count;
						X += (dw * count) + dw / 2;
					}
					return;
			}

			// Only front and rear markers reach this switch. Left and right markers sit XSPACE in
			// from the rect's edges, while SIDE_S is spread across the middle half like the center
			// row.
			switch (_side)
			{
				case ESide.SIDE_L:
					X = r.X + XSPACE;
					break;
				case ESide.SIDE_R:
					X = r.X + r.Width - XSPACE;
					break;
				case ESide.SIDE_S:
					X = r.X + XSPACE + rw / 2;
					if (_count > 0)
					{
						dw = rw / _count;
						X += (dw * count) + dw / 2;
					}
					break;
			}

			Width = R * 2;
			Height = R * 2;
		}

		/// <summary>
		/// Returns the straight-line distance from pt to the marker's center (X, Y).
		/// </summary>
		public double Place2Value(Rect rect, Point pt)
		{
			double dw = Math.Abs(rect.Width - XSPACE * 2 - R * 2);
			double dh = Math.Abs(rect.Height - XSPACE * 2 - R * 2);
			double d = Math.Sqrt(dw * dw + dh * dh);

			double dx = Math.Abs(pt.X - X);
			double dy = Math.Abs(pt.Y - Y);
			double r = Math.Sqrt(dx * dx + dy * dy);
			return r;
		}

		public Point GetPoint(Control control)
		{
			// This writes X and Y for a center marker, so after the call they follow the control's
			// current size. Other markers return their Resize position unchanged.
			if (IsCenter)
			{
				X = control.ActualWidth * ScaleX;
				Y = control.ActualHeight * ScaleY;
			}
			return new Point(X, Y);
		}

		public bool IsInRect(Point p)
		{
			// Hit test against the square of side 2R centered on (X, Y), with its edges included.
			if (p.X >= X - R && p.X <= X + R)
			{
				if (p.Y >= Y - R && p.Y <= Y + R)
				{
					return true;
				}
			}
			return false;
		}

		public EPlace GetPlace()
		{
			// Only the six site and side pairs below have a place. Any other pair, such as a front
			// marker with SIDE_S, gives PLACE_UNKNOWN.
			if (_site == ESite.SITE_F && _side == ESide.SIDE_L) return EPlace.PLACE_LF;
			else if (_site == ESite.SITE_F && _side == ESide.SIDE_R) return EPlace.PLACE_RF;
			else if (_site == ESite.SITE_R && _side == ESide.SIDE_L) return EPlace.PLACE_LR;
			else if (_site == ESite.SITE_R && _side == ESide.SIDE_R) return EPlace.PLACE_RR;
			else if (_site == ESite.SITE_C && _side == ESide.SIDE_S) return EPlace.PLACE_C;
			else if (_site == ESite.SITE_SW && _side == ESide.SIDE_S) return EPlace.PLACE_SW;

			return EPlace.PLACE_UNKNOWN;
		}
	}
}
