using System.Windows;

namespace WpfDspMan.Dialogs
{
    /// <summary>
    /// Lists the devices of the port manager's current port and connects the one chosen.
    /// </summary>
    public partial class DlgConnect : Window
    {
        /// <summary>
        /// True once the user pressed connect in the last dialog shown.
        /// </summary>
        public static bool IsConnectPressed { get; private set; }

        public DlgConnect()
        {
            InitializeComponent();
            IsConnectPressed = false;

            var devices = App.GetPortManager().GetDevices();
            if (devices != null)
            {
                foreach (var device in devices)
                    ListDevices.Items.Add(device);
            }
            ListDevices.SelectedIndex = App.GetPortManager().GetPort().GetManager().GetSelect();
        }

        private void ButtonConnect_Click(object sender, RoutedEventArgs e)
        {
            if (ListDevices.SelectedIndex < 0)
                return;
            var pm = App.GetPortManager();
            var mgn = App.GetManager();
            // The refresh after this connect reads everything: with IsInit cleared the preset-name
            // chain goes on to preset info and read-all, and IsBusy keeps the line-state check from
            // starting a later read that would stop after the names.
            mgn.IsBusy = true;
            mgn.IsInit = false;
            // Connect keeps an open device, so it is closed first and the chosen one is opened.
            pm.Disconnect();
            pm.GetPort().GetManager().SetSelect(ListDevices.SelectedIndex);
            pm.Connect();
            IsConnectPressed = true;
            Close();
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
