/*
 * A group box that paints its own rounded frame and fill and can act as a toggle. Every appearance
 * and state property shares OnValuesChanged, which only invalidates the visual, so any change
 * leads to a new OnRender pass; this includes IsSelected flipped by a click. A mouse press toggles
 * IsSelected when AutoSelect is on, then raises OnDoClickEvent with the resulting state. OnRender
 * checks selected, then marked, then plain, so selection wins when both flags are set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WpfDspMan.Views
{
	public class XGroupBox : GroupBox
	{
		/// <summary>
		/// Handler for a press. The state passed is IsSelected after any AutoSelect toggle, so with
		/// AutoSelect off it is just the current value.
		/// </summary>
		public delegate void Click(XGroupBox box, bool state);

		public event Click OnDoClickEvent;

		/// <summary>
		/// The three brush pairs below are the fill and outline for the plain, selected and marked
		/// looks. The plain fill defaults to an opaque gray, and the selected and marked fills to
		/// colors with alpha 64 of 255, so what lies behind shows through.
		/// </summary>
		public static readonly DependencyProperty BrushBackgroundProperty = DependencyProperty.Register("BrushBackground", typeof(Brush), typeof(XGroupBox), new PropertyMetadata(new SolidColorBrush(Color.FromRgb(60, 60, 60)), OnValuesChanged));

		public static readonly DependencyProperty BrushBoardProperty = DependencyProperty.Register("BrushBoard", typeof(Brush), typeof(XGroupBox), new PropertyMetadata(Brushes.Gray, OnValuesChanged));

		public static readonly DependencyProperty BrushSelectedBackgroundProperty = DependencyProperty.Register("BrushSelectedBackground", typeof(Brush), typeof(XGroupBox), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(64, 200, 200, 0)), OnValuesChanged));

		public static readonly DependencyProperty BrushSelectedBoardProperty = DependencyProperty.Register("BrushSelectedBoard", typeof(Brush), typeof(XGroupBox), new PropertyMetadata(Brushes.Yellow, OnValuesChanged));

		public static readonly DependencyProperty BrushMarkedBackgroundProperty = DependencyProperty.Register("BrushMarkedBackground", typeof(Brush), typeof(XGroupBox), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(64, 0, 200, 200)), OnValuesChanged));

		public static readonly DependencyProperty BrushMarkedBoardProperty = DependencyProperty.Register("BrushMarkedBoard", typeof(Brush), typeof(XGroupBox), new PropertyMetadata(Brushes.LightGreen, OnValuesChanged));

		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(XGroupBox), new PropertyMetadata(false, OnValuesChanged));

		public static readonly DependencyProperty IsMarkedProperty = DependencyProperty.Register("IsMarked", typeof(bool), typeof(XGroupBox), new PropertyMetadata(false, OnValuesChanged));

		public static readonly DependencyProperty AutoSelectProperty = DependencyProperty.Register("AutoSelect", typeof(bool), typeof(XGroupBox), new PropertyMetadata(false, OnValuesChanged));

		/// <summary>
		/// Corner radius used for both axes of the rounded frame.
		/// </summary>
		public static readonly DependencyProperty RadiusProperty = DependencyProperty.Register("Radius", typeof(double), typeof(XGroupBox), new PropertyMetadata(5.0, OnValuesChanged));

		/// <summary>
		/// Inset of the frame from each edge. The frame is drawn only while both actual dimensions
		/// exceed twice this value.
		/// </summary>
		public static readonly DependencyProperty SideProperty = DependencyProperty.Register("Side", typeof(double), typeof(XGroupBox), new PropertyMetadata(3.0, OnValuesChanged));

		public static readonly DependencyProperty LineWidthProperty = DependencyProperty.Register("LineWidth", typeof(double), typeof(XGroupBox), new PropertyMetadata(1.0, OnValuesChanged));

		public Brush BrushBackground
		{
			get { return (Brush)GetValue(BrushBackgroundProperty); }
			set { SetValue(BrushBackgroundProperty, value); }
		}

		public Brush BrushBoard
		{
			get { return (Brush)GetValue(BrushBoardProperty); }
			set { SetValue(BrushBoardProperty, value); }
		}

		public Brush BrushSelectedBackground
		{
			get { return (Brush)GetValue(BrushSelectedBackgroundProperty); }
			set { SetValue(BrushSelectedBackgroundProperty, value); }
		}

		public Brush BrushSelectedBoard
		{
			get { return (Brush)GetValue(BrushSelectedBoardProperty); }
			set { SetValue(BrushSelectedBoardProperty, value); }
		}

		public Brush BrushMarkedBackground
		{
			get { return (Brush)GetValue(BrushMarkedBackgroundProperty); }
			set { SetValue(BrushMarkedBackgroundProperty, value); }
		}

		public Brush BrushMarkedBoard
		{
			get { return (Brush)GetValue(BrushMarkedBoardProperty); }
			set { SetValue(BrushMarkedBoardProperty, value); }
		}

		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		public bool IsMarked
		{
			get { return (bool)GetValue(IsMarkedProperty); }
			set { SetValue(IsMarkedProperty, value); }
		}

		public bool AutoSelect
		{
			get { return (bool)GetValue(AutoSelectProperty); }
			set { SetValue(AutoSelectProperty, value); }
		}

		public double Radius
		{
			get { return (double)GetValue(RadiusProperty); }
			set { SetValue(RadiusProperty, value); }
		}

		public double Side
		{
			get { return (double)GetValue(SideProperty); }
			set { SetValue(SideProperty, value); }
		}

		public double LineWidth
		{
			get { return (double)GetValue(LineWidthProperty); }
			set { SetValue(LineWidthProperty, value); }
		}

		public XGroupBox()
		{
			// Zeroes the inherited border thickness and clips to the control's bounds, leaving the
			// OnRender frame as the visible outline.
			this.BorderThickness = new Thickness(0);
			this.ClipToBounds = true;
		}

		private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XGroupBox ctrl = d as XGroupBox;
			// Guards the cast, since the callback receives the base DependencyObject type.
			if (ctrl == null) return;
			ctrl.InvalidateVisual();
		}

		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			base.OnMouseDown(e);

			// Toggling before raising the event lets handlers see the new state. The IsSelected
			// setter goes through SetValue, so it also triggers a redraw.
			if (AutoSelect)
			{
				IsSelected = !IsSelected;
			}

			if (OnDoClickEvent != null)
			{
				OnDoClickEvent(this, IsSelected);
			}
		}

		/// <summary>
		/// What is drawn here lies beneath the template's visual children, so the header and
		/// content appear on top of the frame.
		/// </summary>
		protected override void OnRender(DrawingContext dc)
		{
			Brush bk = BrushBackground;
			Brush selected = BrushSelectedBackground;
			Brush marked = BrushMarkedBackground;
			// Pens are rebuilt on every render from the current brushes and LineWidth, so property
			// changes appear on the next pass.
			Pen pen = new Pen(BrushBoard, LineWidth);
			Pen selectedPen = new Pen(BrushSelectedBoard, LineWidth);
			Pen markedPen = new Pen(BrushMarkedBoard, LineWidth);
			
			double dRectSide = Side;
			double dRectRadius = Radius;

			// For example, a 100 by 60 box with Side 3 gets a frame at (3, 3) sized 94 by 54. A
			// box 6 units or smaller in either dimension draws nothing.
			if (ActualWidth > dRectSide * 2 && ActualHeight > dRectSide * 2)
			{
				Rect rr = new Rect(dRectSide, dRectSide, ActualWidth - dRectSide - dRectSide, ActualHeight - dRectSide - dRectSide);
				if (IsSelected)
				{
					dc.DrawRoundedRectangle(selected, selectedPen, rr, dRectRadius, dRectRadius);
				}
				else if (IsMarked)
				{
					dc.DrawRoundedRectangle(marked, markedPen, rr, dRectRadius, dRectRadius);
				}
				else
				{
					dc.DrawRoundedRectangle(bk, pen, rr, dRectRadius, dRectRadius);
				}
			}
		}
	}
}
