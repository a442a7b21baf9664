/*
 * Shows and edits the clipper settings of one output channel. The dependency properties hold
 * threshold, release and bypass, and LoadConfig fills them from an InfoTab. Changes from the
 * threshold slider or either edit box are passed on through OnClipperChange. Each time, the event
 * sends a ratio of 1.0 and an attack of 0 along with the current property values, so listeners get
 * the whole clipper state on every change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Datas;
using WpfDspMan.Types;

namespace WpfDspMan.Views
{
	/// <summary>
	/// DspClipper.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class DspClipper : UserControl
	{
		/// <summary>
		/// Changing any of these properties runs OnValuesChanged, which does nothing, so setting
		/// them from code, as LoadConfig does, raises no OnClipperChange.
		/// </summary>
		public static readonly DependencyProperty IndexProperty = DependencyProperty.Register("Index", typeof(int), typeof(DspClipper), new PropertyMetadata(0, new PropertyChangedCallback(OnValuesChanged)));
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(DspClipper), new PropertyMetadata("", new PropertyChangedCallback(OnValuesChanged)));
		public static readonly DependencyProperty ClipThresholdProperty = DependencyProperty.Register("ClipThreshold", typeof(float), typeof(DspClipper), new PropertyMetadata(-45f, new PropertyChangedCallback(OnValuesChanged)));
		public static readonly DependencyProperty ClipReleaseProperty = DependencyProperty.Register("ClipRelease", typeof(int), typeof(DspClipper), new PropertyMetadata(100, new PropertyChangedCallback(OnValuesChanged)));
		public static readonly DependencyProperty ClipBypassProperty = DependencyProperty.Register("ClipBypass", typeof(bool), typeof(DspClipper), new PropertyMetadata(false, new PropertyChangedCallback(OnValuesChanged)));

		private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		private int Index
		{
			get { return (int)GetValue(IndexProperty); }
			set { SetValue(IndexProperty, value); }
		}
		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}
		public float ClipThreshold
		{
			get { return (float)GetValue(ClipThresholdProperty); }
			set { SetValue(ClipThresholdProperty, value); }
		}
		public int ClipRelease
		{
			get { return (int)GetValue(ClipReleaseProperty); }
			set { SetValue(ClipReleaseProperty, value); }
		}
		public bool ClipBypass
		{
			get { return (bool)GetValue(ClipBypassProperty); }
			set { SetValue(ClipBypassProperty, value); }
		}

		public delegate void ClipperChangeEvent(DspClipper thiz, float threshold, float ratio, int attach, int release, bool bypass);
		public event ClipperChangeEvent OnClipperChange;

		public DspClipper()
		{
			InitializeComponent();

			EditClipThreshold.OnEditUpdate += EditClip_OnEditUpdate;
			EditClipRelease.OnEditUpdate += EditClip_OnEditUpdate;
			SliderThrd.ValueChanged += SliderThrd_ValueChanged;
		}

		/// <summary>
		/// The slider value is cast to int before it is stored, so a slider at -12.7 stores and
		/// reports a threshold of -12.
		/// </summary>
		private void SliderThrd_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			ClipThreshold = (int)e.NewValue;
			if (OnClipperChange != null)
			{
				OnClipperChange(this, ClipThreshold, 1.0f, 0, ClipRelease, ClipBypass);
			}
		}

		/// <summary>
		/// Ignores val, min and max and reports the properties as they stand at the moment the edit
		/// box raises its update.
		/// </summary>
		private void EditClip_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
		{
			if (OnClipperChange != null)
			{
				OnClipperChange(this, ClipThreshold, 1.0f, 0, ClipRelease, ClipBypass);
			}
		}

		/// <summary>
		/// Channel ch is zero-based, so ch 0 gets the title OUT1. Channels below tab.GetChsMax()
		/// take threshold and release from tab.lx11_rms, whatever ch is, truncated to whole
		/// numbers. Any other channel is zeroed, disabled and drawn at half opacity.
		/// </summary>
		public void LoadConfig(InfoTab tab, int ch)
		{
			Index = ch;
			Title = "OUT" + (ch + 1).ToString();

			if (ch < tab.GetChsMax())
			{
				AmRmsDrcBase recData = tab.lx11_rms;

				ClipThreshold = (int)recData.Thrd;
				ClipRelease = (int)recData.Release;

				this.IsEnabled = true;
				LabelTitle.Opacity = 1.0;
				LabelCompressor.Opacity = 1.0;
				LabelClipper.Opacity = 1.0;
				this.Opacity = 1;
			}
			else
			{
				ClipThreshold = 0.0f;
				ClipRelease = 0;

				this.IsEnabled = false;
				LabelTitle.Opacity = 0.5;
				LabelCompressor.Opacity = 0.5;
				LabelClipper.Opacity = 0.5;
				this.Opacity = 0.5;
			}
		}

	}
}
