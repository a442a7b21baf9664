/*
 * Hosts fifteen equalizer sliders in a horizontal scroll area and passes their change events on
 * through one outward event. A control-level _notChange flag, together with each slider's
 * NotChange flag, is held true while values are written in code, so nothing is forwarded during
 * those writes. SetSlider writes one slider's values and animates the scroll so that slider comes
 * into view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using WpfDspMan.Datas;
using WpfDspMan.Views.Equalizer;

namespace WpfDspMan.Views
{
	/// <summary>
	/// Interaction logic for KarEqSliders.xaml
	/// </summary>
	public partial class KarEqSliders : UserControl
	{
		public event DspVSlider.EqChangeEvent OnSlidersEvent;
		private const bool DEBUG = true;

		/// <summary>
		/// While true, slider changes are not forwarded and no scroll animation starts; it starts
		/// true so wiring in the constructor stays silent.
		/// </summary>
		private bool _notChange = true;
		/// <summary>
		/// The array position becomes each slider's Index, so index 0 is Vslider1 and index 14 is
		/// Vslider15.
		/// </summary>
		private readonly DspVSlider[] _arrVSliders;

		public KarEqSliders()
		{
			InitializeComponent();

			_notChange = true;

			_arrVSliders = new[]
			{
				Vslider1, Vslider2, Vslider3, Vslider4, Vslider5, Vslider6, Vslider7, Vslider8,
				Vslider9, Vslider10, Vslider11, Vslider12, Vslider13, Vslider14, Vslider15
			};

			for(var i=0; i<_arrVSliders.Length; ++i)
			{
				ref var vsl = ref _arrVSliders[i];
				vsl.NotChange = true;
				vsl.Index = i;
				vsl.OnEqChange += Thiz_OnEqChange;
				vsl.NotChange = false;
			}

			_notChange = false;
		}

		private void Thiz_OnEqChange(DspVSlider thiz, int ch, int eq, int fc, float gain, float q, byte type, bool bypass)
		{
			if(_notChange)
				return;

			OnSlidersEvent?.Invoke(thiz, ch, eq, fc, gain, q, type, bypass);
		}

		public void LoadKaraokeConfig(InfoTab tab)
		{
			// Held true across the whole loop so that no partial load reaches OnSlidersEvent.
			_notChange = true;

			for (var i = 0; i < _arrVSliders.Length; ++i)
			{
				var vsl = _arrVSliders[i];

				vsl.NotChange = true;
				vsl.LoadKaraokeConfig(i, tab);
				vsl.NotChange = false;
			}

			_notChange = false;
		}

		public void SetSlider(int index, Peq eq)
		{
			// The index wraps around the 15 sliders, so 17 selects index 2, which is Vslider3.
			var slider = _arrVSliders[index % _arrVSliders.Length];

			slider.NotChange = true;
			slider.Freq = eq.Fc;
			slider.Q = eq.Q;
			slider.Gain = eq.Gain;

			ScrollViewToHorizontalRight(slider, ScrollSliders);
			slider.NotChange = false;
		}

		public static void ScrollViewToVerticalTop(FrameworkElement element, ScrollViewer scrollViewer)
		{
			// Get the current vertical offset of the ScrollViewer
			var offset = scrollViewer.VerticalOffset;

			// Use TransformToVisual to get the element's position in the ScrollViewer
			var point = new Point(0, offset);
			// Maps the point (0, current offset) from element space into scroll viewer space, and
			// its Y becomes the new vertical offset.
			var transform = element.TransformToVisual(scrollViewer);
			var newPosition = transform.Transform(point);

			// Scroll the ScrollViewer to the calculated position
			scrollViewer.ScrollToVerticalOffset(newPosition.Y);
		}

		private void ScrollViewToHorizontalRight(FrameworkElement e, ScrollViewer scrollViewer)
		{
			if (_notChange)
				return;

			// Get the current horizontal offset of the ScrollViewer
			var offset = scrollViewer.HorizontalOffset;

			var eleWidth = e.ActualWidth;

			// Calculate the element's position relative to the ScrollViewer
			var point      = new Point(offset, 0);
			var transform  = e.TransformToVisual(scrollViewer);
			var newPosition = transform.Transform(point);

			// The first branch aligns the left edge and the second the right edge, with 500 ms
			// animations. For example, with offset 100, ActualWidth 400, newPosition.X 480 and
			// width 50: 530 >= 500, so the target is 480 - 400 + 50 = 130.
			if (newPosition.X <= offset)
				SmoothScroll(scrollViewer, newPosition.X, 500);
			else if (newPosition.X + eleWidth >= offset + scrollViewer.ActualWidth)
				SmoothScroll(scrollViewer, newPosition.X - scrollViewer.ActualWidth + eleWidth, 500);
		}

		void SmoothScroll(ScrollViewer scrollViewer, double offset, double duration)
		{
			if (_notChange)
				return;

			var verticalAnimation = new DoubleAnimation();
			verticalAnimation.From = scrollViewer.HorizontalOffset;
			verticalAnimation.To = offset;
			verticalAnimation.Duration = new Duration(System.TimeSpan.FromMilliseconds(duration));
			var storyboard = new Storyboard();
			storyboard.Children.Add(verticalAnimation);
			Storyboard.SetTarget(verticalAnimation, scrollViewer);
			// WPF exposes HorizontalOffset as read-only, so the animation targets an attached
			// property from ScrollViewerBehavior instead.
			Storyboard.SetTargetProperty(verticalAnimation, new PropertyPath(ScrollViewerBehavior.HorizontalOffsetProperty));
			storyboard.Begin();
		}
	}
}
