/*
 * Hosts the top bar's child panels, passes a loaded InfoTab and channel to each of them, and shows
 * the connection progress that the BarSence panel reports through its OnProgressHandle event.
 * ShowProgress queues the work on the application dispatcher, and SetParam then updates the
 * progress bar and title there.
 */
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Datas;

namespace WpfDspMan.Views
{
    public partial class DspTopBar : UserControl
    {
        public DspTopBar()
        {
            InitializeComponent();
            BarSence.OnProgressHandle += ShowProgress;
        }

        public void ShowState(int state, string message)
        {
            LabelTitle.Content = message;
        }

        public void LoadConfig(InfoTab info, int ch, int mask)
        {
            BarSence.LoadConfig(info, ch);
            BarMode.LoadConfig(info, ch);
            BarMixer.LoadConfig(info, ch);
            BarSource.LoadConfig(info, ch);
            BarMainVol.LoadConfig(info, ch);
        }

        private void SetParam(int val, string title, string message)
        {
            // The range is fixed at 0 to 100, so val reads as a percentage: a value of 45 fills
            // the bar a little under half.
            ProgressValue.Minimum = 0;
            ProgressValue.Maximum = 100;
            ProgressValue.Value = val;

            var sa = this.FindResource("Please Connect");
            if (val == 0)
            {
                LabelTitle.Content = sa;
                return;
            }
            LabelTitle.Content = title;
        }

        public void ShowProgress(int val, string title, string message)
        {
            Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
            {
                SetParam(val, title, message);
            }));
        }
    }
}
