/*
 * Shows connection progress: ShowProgress can be called from any thread and queues an update of
 * the bar and two labels onto the UI dispatcher, while the skip button raises OnLoginHandle.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WpfDspMan.Views
{
    public partial class DspPageConnect : UserControl
    {
        public delegate void LoginEvent(DspPageConnect thiz);
        public event LoginEvent OnLoginHandle;

        public DspPageConnect()
        {
            InitializeComponent();
        }

        private void SetParam(int val, string title, string message)
        {
            ProgressValue.Minimum = 0.0;
            ProgressValue.Maximum = 100.0;
            ProgressValue.Value = val;
            var strTitle = FindResource("Please Connect");
            var strConnect = FindResource("Check Connect");
            // At 0 the passed title and message are ignored in favor of the resource prompts;
            // FindResource throws if a key is missing.
            if (val == 0)
            {
                LabelTitle.Content = strTitle;
                LabelConnect.Content = strConnect;
            }
            else
            {
                LabelTitle.Content = title;
                LabelConnect.Content = message;
            }
        }

        public void ShowProgress(int val, string title, string message)
        {
            // Queued rather than run at once, so controls are touched only on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                SetParam(val, title, message);
            }));
        }

        private void ButtonSkip_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Does nothing when no handler is attached.
            OnLoginHandle?.Invoke(this);
        }
    }
}
