/*
 * Shows the input gain and mute state from a config table and reports user changes through
 * OnKarGainChange. Loading only sets Gain and Mute and raises no event. Slider moves, the mute
 * button and the edit box each raise the event with a gain value and the current mute flag.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using WpfDspMan.Comm;
using WpfDspMan.Datas;
using WpfDspMan.Types;

namespace WpfDspMan.Views
{
	/// <summary>
	/// KarTopGain.xaml 的交互逻辑
	/// </summary>
	public partial class KarTopGain : UserControl
	{
		#region 属性

		public delegate void KarGainChangeEven(UserControl ctrl, double pos, bool mute);
		public event KarGainChangeEven OnKarGainChange;

		public static readonly DependencyProperty GainProperty =
			DependencyProperty.Register("Gain", typeof(double), typeof(KarTopGain));
		public double Gain
		{
			get { return (double)GetValue(GainProperty); }
			set { SetValue(GainProperty, value); }
		}

		public static readonly DependencyProperty MuteProperty =
			DependencyProperty.Register("Mute", typeof(bool), typeof(KarTopGain));
		public bool Mute
		{
			get { return (bool)GetValue(MuteProperty); }
			set { SetValue(MuteProperty, value); }
		}
		#endregion


		public KarTopGain()
		{  
			InitializeComponent();
		}

		public void LoadKaraokeConfig(InfoTab tab)
		{
			AmGainBase manTop = tab.lk1_inp_gain;
			Gain = manTop.Gain;
			Mute = manTop.Mute != 0;
		}

		/// <summary>
		/// Nothing is sent while the slider's NotChange flag is set or no manager exists, and the
		/// slider's own value is sent rather than Gain.
		/// </summary>
		private void SliderMainVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			XSlider slider = sender as XSlider;
			if (slider == null)
			{
				return;
			}
			if (App.GetManager() == null)
			{
				return;
			}
			if (slider.NotChange) return;
			OnKarGainChange?.Invoke(this, slider.Value, Mute);
		}

		private void ButtonMute_Click(object sender, RoutedEventArgs e)
		{
			if (!(sender is XButton)) return;
			if (App.GetManager() == null) return;
			// Mute is toggled before raising the event, so the event carries the new state
			// together with the current Gain.
			Mute = !Mute;
			OnKarGainChange?.Invoke(this, Gain, Mute); 
		}

		private void TextMainVolume_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
		{
			OnKarGainChange?.Invoke(this, Gain, Mute); 
		}
	}
}
