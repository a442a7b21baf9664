using System;
using System.Diagnostics.Contracts;
using System.Windows;

namespace WpfDspMan.Dialogs
{
    public partial class DlgMsgBox : Window
    {
        /// <summary>
        /// Single shared instance; stays non-null from first ShowBox until the box closes, so
        /// repeated calls only update the text.
        /// </summary>
        private static DlgMsgBox _dlg = null;

        public DlgMsgBox()
        {
            InitializeComponent();
        }

        public void SetParam(string title, string message)
        {
            this.Title = title;
            this.LabelPrompt.Content = message;
        }

        static public void ShowBox(string title, string message)
        {
            // Marshals to the UI thread, so callers on any thread can ask; the box appears
            // asynchronously and this returns at once.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_dlg == null)
                {
                    _dlg = new DlgMsgBox();
                }
                _dlg.SetParam(title, message);
                if (!_dlg.IsVisible)
                {
                    // Modal and blocking inside the dispatcher callback until closed.
                    _dlg.ShowDialog();
                }
            }));
        }


        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Closed by OK or by the title bar alike, so the next call builds a new box.
            _dlg = null;
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
            // Cleared after closing because a closed Window cannot be shown again; the next call
            // builds a new one.
            _dlg = null;
        }
    }
}
