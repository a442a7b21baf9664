/*
 * Shows connection progress and prompts on the connect page, and raises OnLoginHandle with itself
 * when the skip button is clicked. ShowProgress queues each update on the application dispatcher,
 * where SetParam fills the progress bar and labels.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfDspMan.Views
{
    public partial class PageConnect : UserControl
    {
        public delegate void LoginEvent(PageConnect thiz);
        public event LoginEvent OnLoginHandle;
        public PageConnect()
        {
            InitializeComponent();
        }

        private void SetParam(int val, string title, string message)
        {
            ProgressValue.Minimum = 0;
            ProgressValue.Maximum = 100;
            ProgressValue.Value = val;

            var sa = this.FindResource("Please Connect");
            var sb = this.FindResource("Check Connect");
            // A zero value resets both labels to the localized connect prompts; any other value
            // shows the given title and message.
            if (val == 0)
            {
                LabelTitle.Content = sa;
                LabelConnect.Content = sb;
                return;
            }

            LabelTitle.Content = title;
            LabelConnect.Content = message;
        }
        public void ShowProgress(int val, string title, string message)
        {
            Application.Current.Dispatcher.BeginInvoke((System.Action)(() =>
            {
                SetParam(val, title, message);
            }));
        }

        private void ButtonSkip_OnClick(object sender, RoutedEventArgs e)
        {
            OnLoginHandle?.Invoke(this);
        }
    }
}
