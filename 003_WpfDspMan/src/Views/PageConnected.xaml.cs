/*
 * Greets the user with the connected device's name, waits two seconds, then shows an OK notice
 * dialog. Only if that dialog returns true is the manager marked as initialised and OnSelectHandle
 * raised.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Dialogs;

namespace WpfDspMan.Views
{
    public partial class PageConnected : UserControl
    {
        public delegate void SelectEvent();
        public event SelectEvent OnSelectHandle;
        public PageConnected()
        {
            InitializeComponent();
        }

        private void UpdateTitle(string s)
        {
            LabelTitle.Content = s;
        }

        public async void OnInitPage()
        {
            // Awaiting the dispatcher operation lets the method continue only after the title has
            // been updated on the UI thread.
            await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var sa = (string)this.FindResource("Welcome To");
                var sb = (string)this.FindResource("Dsp System");
                UpdateTitle(sa + " " + App.GetManager().Tab.DeviceName + " " + sb);
            }));

            await Task.Delay(2000);
            await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var sa = (string)this.FindResource("Warning");
                var sb = (string)this.FindResource("Warning Notice");
                var sc = (string)this.FindResource("Login Message");

                var dd = new DlgYesNoBox(EDlgMode.MODE_OK, sa, sb, sc)
                {
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                };
                var n = dd.ShowDialog();
                // ShowDialog returns a nullable bool, so both false and null leave IsInit unset
                // and raise no event.
                if (n != true)
                {
                    return;
                }
                App.GetManager().IsInit = true;
                OnSelectHandle?.Invoke();
            }));
        }
    }
}
