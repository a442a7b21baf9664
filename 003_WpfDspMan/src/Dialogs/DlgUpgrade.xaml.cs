/*
 * Lets the user pick a firmware file and runs the upgrade over USB HID. The chosen path is kept in
 * the "Update" setup section. Running the upgrade checks the file, sends the upgrade command, then
 * drops and rescans the HID connection with timed waits. It then hands the file to the HID
 * manager, whose progress callback updates the bar and the label on the UI thread.
 */
using System.Windows;

using CommLib.comm;
using Microsoft.Win32;
using PortLib.Port.Usb;
using WpfDspMan.Datas;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace WpfDspMan.Dialogs
{
    public partial class DlgUpgrade
    {
        private string _sPath;
        public DlgUpgrade()
        {
            InitializeComponent();

            // Loaded before the text box is filled, so the last chosen file shows when the dialog
            // opens.
            _sPath = DataPathLoad();
            EditPath.Text = _sPath;
        }

        private string DataPathLoad()
        {
            string s = "";

            SetupReadWrite csrw = new SetupReadWrite(false, "Update");
            s = csrw.ReadWrite<string>("Path", _sPath);
            return s;
        }

        private void DataPathSave(string s)
        {
            SetupReadWrite csrw = new SetupReadWrite(true, "Update");
            csrw.ReadWrite<string>("Path", s);
        }

        // 选择文件
        private void ButtonPath_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog
                {
                    FileName = "upgrade.bin",
                    Filter = "BIN Upgrade File|*.bin",
                    DefaultExt = "bin",
                    InitialDirectory = "Upgrade"
                };
            // The path is saved only when the user confirms the file dialog.
            if (openFileDialog1.ShowDialog() == true)
            {
                EditPath.Text = openFileDialog1.FileName;
                DataPathSave(EditPath.Text);
            }
        }


        // 更新
        private async void ButtonRun_Click(object sender, RoutedEventArgs e)
        {
            DspManager manager = App.GetManager();
            var pm = manager.GetPortManager();
            var hid = pm.GetUsbManager() as ManagerUsbHid;

            // The file must exist, be between 10 KiB and 1 MiB inclusive, and have 0x20 as its
            // fourth byte. Any failure shows the same invalid-file message and stops before
            // anything is sent to the device.
            string file = EditPath.Text;
            string tip = (string)FindResource("Tip");
            string exit = (string)FindResource("Will Exit");
            string reset = (string)FindResource("Please Reset The Device And Software");

            // 未选文件
            if (string.IsNullOrEmpty(file))
            {
                ShowUpdateMessage();
                return;
            }
            // 文件不存在
            if (File.Exists(file) == false)
            {
                ShowUpdateMessage();
                return;
            }
            // 文件过小
            FileInfo fi = new FileInfo(file);
            if (fi.Length < 10 * 1024)
            {
                ShowUpdateMessage();
                return;
            }
            // 文件过大
            if (fi.Length > 1024 * 1024)
            {
                ShowUpdateMessage();
                return;
            }
            // 检查文件头
            FileStream fs = File.OpenRead(file);
            byte[] header = new byte[4];
            fs.Read(header, 0, 4);
            fs.Close();
            if (header[3] != 0x20)
            {
                ShowUpdateMessage();
                return;
            }

            // 无设备
            if (hid == null)
                return;
            // With no device listed, one rescan is tried, and if there is still none the upgrade
            // stops without a message. A null device list skips this check.
            if (hid.GetDevices() != null)
            {
                if (hid.GetDevices().Length == 0)
                {
                    hid.Scan(true);
                }
                if (hid.GetDevices().Length == 0)
                {
                    return;
                }
            }

            // Attach mode is set to 0 before the command and to 1 after the reconnect;
            // OnUpdateEvent sets it back to 0 when the upgrade reports completion.
            ManagerUsbHid.SetAttach(0);

            // 先发个命令
            manager.CmdDoUpgrade();

            // 显示
            string state = (string)FindResource("Start Upgrade");
            LabelState.Content = state;
            ButtonPath.IsEnabled = false;
            ButtonRun.IsEnabled = false;
            // This wait lets the upgrade command go out before the port is dropped, while the
            // window still draws the start state.
            await Task.Delay(1000); // 给指令发一下

            // 下升级
            pm.IsBusy = true;
            // Steps run in order: busy flag, disconnect, wait, attach mode 1, rescan, wait. The
            // progress callback is registered before Update_Begin is called.
            hid.Disconnect();
            await Task.Delay(500);
            ManagerUsbHid.SetAttach(1);
            hid.Scan(true);
            await Task.Delay(2000);
            hid.SetUpdateEvent(OnUpdateEvent);
            hid.Update_Begin(EditPath.Text);

        }

        private void ShowUpdateMessage()
        {
            string title = (string)FindResource("Tip");
            string sub = (string)FindResource("Upgrade Failed");
            string msg = (string)FindResource("The Upgrade File Is Invalid");

            DlgYesNoBox dlg = new DlgYesNoBox(EDlgMode.MODE_OK, title, sub, msg);

            dlg.ShowDialog();
        }
        // 升级进度
        private int OnUpdateEvent(uint state, uint pageNow, uint pageMax, uint frameNow, uint frameMax)
        {
            // The UI work is queued with BeginInvoke, so it runs on the UI thread whichever thread
            // calls back, and 0 is returned before it runs.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    string state1 = (string) FindResource("Exit");
                    string state2 = (string) FindResource("Done");
                    string tip = (string) FindResource("Tip");
                    string exit = (string) FindResource("Will Exit");
                    string reset = (string) FindResource("Please Reset The Device And Software");

                    ProgressRun.Minimum = 0;
                    ProgressRun.Maximum = pageMax *1.0;
                    ProgressRun.Value = pageNow * 1.0;
                    // State 5 shows a message and then shuts the application down. State 4 shows
                    // completion and sets attach mode back to 0.
                    if(state == 5)
                    {
                        LabelState.Content = state1;
                        // 对话框
                        DlgYesNoBox dlg = new DlgYesNoBox(EDlgMode.MODE_OK, tip, exit, reset);
                        dlg.ShowDialog();
                        Application.Current.Shutdown();
                    }
                    else if(state == 4)
                    {
                        LabelState.Content = state2;
                        // 通知本机不进度命令有效了
                        ManagerUsbHid.SetAttach(0);
                    }
                    else
                    {
                        // Example: pageNow 3, frameNow 10 and pageMax 40 show (6704/81920).
                        LabelState.Content = "(" + ((uint) (pageNow*2048 + frameNow*56)).ToString() +
                                             "/" + (pageMax*2048).ToString() + ")";
                    }
                }));
            return 0;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
