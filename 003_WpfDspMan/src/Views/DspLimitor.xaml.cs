/*
 * Shows one output channel's peak limiter settings as dependency properties and reports edits to
 * them. LoadConfig copies the channel's lx10_peak record from the table into the properties and
 * remembers the channel. Each edit from the threshold slider, an XEdit or the bypass box then
 * sends the whole current set through OnLimitorHandler together with that channel.
 */
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Datas;
using WpfDspMan.Types;

namespace WpfDspMan.Views
{
	/// <summary>
	/// One output channel's peak limiter (lx10_peak), in the form of DspClipper.
	/// </summary>
	public partial class DspLimitor : UserControl
	{
		/// <summary>
		/// These defaults apply until LoadConfig runs: threshold -45, ratio 15, attack 75, release
		/// 100, knee 15, bypass off.
		/// </summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(DspLimitor), new PropertyMetadata(""));
		public static readonly DependencyProperty ThresholdProperty = DependencyProperty.Register("Threshold", typeof(float), typeof(DspLimitor), new PropertyMetadata(-45f));
		public static readonly DependencyProperty RatioProperty = DependencyProperty.Register("Ratio", typeof(float), typeof(DspLimitor), new PropertyMetadata(15f));
		public static readonly DependencyProperty AttackProperty = DependencyProperty.Register("Attack", typeof(int), typeof(DspLimitor), new PropertyMetadata(75));
		public static readonly DependencyProperty ReleaseProperty = DependencyProperty.Register("Release", typeof(int), typeof(DspLimitor), new PropertyMetadata(100));
		public static readonly DependencyProperty KneeProperty = DependencyProperty.Register("Knee", typeof(int), typeof(DspLimitor), new PropertyMetadata(15));
		public static readonly DependencyProperty BypassProperty = DependencyProperty.Register("Bypass", typeof(bool), typeof(DspLimitor), new PropertyMetadata(false));

		/// <summary>
		/// Set by LoadConfig and reported as the channel in every OnLimitorHandler call; it is 0
		/// until then.
		/// </summary>
		private int Index { get; set; }

		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}
		public float Threshold
		{
			get { return (float)GetValue(ThresholdProperty); }
			set { SetValue(ThresholdProperty, value); }
		}
		public float Ratio
		{
			get { return (float)GetValue(RatioProperty); }
			set { SetValue(RatioProperty, value); }
		}
		public int Attack
		{
			get { return (int)GetValue(AttackProperty); }
			set { SetValue(AttackProperty, value); }
		}
		public int Release
		{
			get { return (int)GetValue(ReleaseProperty); }
			set { SetValue(ReleaseProperty, value); }
		}
		public int Knee
		{
			get { return (int)GetValue(KneeProperty); }
			set { SetValue(KneeProperty, value); }
		}
		public bool Bypass
		{
			get { return (bool)GetValue(BypassProperty); }
			set { SetValue(BypassProperty, value); }
		}

		public delegate void LimitorEvent(DspLimitor thiz, int ch, float threshold, float ratio, int attach, int release, int keen, bool bypass);
		public event LimitorEvent OnLimitorHandler;

		public DspLimitor()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Every handler calls this, so a listener always gets all six settings with the channel,
		/// not only the field that changed.
		/// </summary>
		private void Announce()
		{
			OnLimitorHandler?.Invoke(this, Index, Threshold, Ratio, Attack, Release, Knee, Bypass);
		}

		private void SliderThrd_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			Announce();
		}

		private void Edit_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
		{
			Announce();
		}

		private void CheckBypass_Click(object sender, RoutedEventArgs e)
		{
			Announce();
		}

		/// <summary>
		/// Fills the panel for output channel ch, zero-based: ch 0 is titled "OUT1". Channels past
		/// the table's count are shown zeroed and disabled.
		/// </summary>
		public void LoadConfig(InfoTab tab, int ch)
		{
			// Index is set first, so an announcement raised while the properties below change
			// already reports this channel.
			Index = ch;
			Title = "OUT" + (ch + 1).ToString();

			// For example, if GetChsMax() returns 8, ch 7 ("OUT8") loads from the table and ch 8
			// ("OUT9") takes the disabled branch. The table is only indexed for channels it
			// reports.
			if (ch < tab.GetChsMax())
			{
				AmPeakDrcBase peak = tab.lx10_peak[ch];
				Threshold = peak.Thrd;
				Ratio = peak.Ratio;
				Attack = (int)peak.Hold;
				Release = (int)peak.Release;
				Knee = (int)peak.Knee;
				// The record keeps bypass as a number, and any nonzero value checks the box.
				Bypass = peak.Bypass != 0;
				IsEnabled = true;
				Opacity = 1;
			}
			else
			{
				Threshold = 0f;
				Release = 0;
				IsEnabled = false;
				Opacity = 0.5;
			}
		}
	}
}
