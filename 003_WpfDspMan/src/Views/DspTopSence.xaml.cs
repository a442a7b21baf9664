/*
 * Lets the user pick a preset slot in DlgSence and then either load that slot or save to it
 * through the manager. Loading records the slot in SenceIndex, writes a preset-load command to the
 * port and raises OnProgressHandle with step 1 and a localized text. Saving records the slot and
 * passes it to DoSetSence.
 */
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Dialogs;
using WpfDspMan.Datas;

namespace WpfDspMan.Views
{
    /// <summary>
    /// DspTopSence.xaml 的交互逻辑
    /// </summary>
    public partial class DspTopSence : UserControl
    {
        public event DspManager.DoProgressEvent OnProgressHandle;

        public DspTopSence()
        {
            InitializeComponent();
        }

        private void buttonLoad_Click(object sender, RoutedEventArgs e)
        {
            var mng = App.GetManager();
            mng.GetPortManager().IsConnected();

            DlgSence dlgSence = new DlgSence();
            if (dlgSence.ShowDialog() == true)
            {
                var obj = new FunIndex.CommPresetLoadStr
                {
                    PresetNo = (uint)dlgSence.SelIndex
                };
                mng.SenceIndex = dlgSence.SelIndex;
                var cmd = FunIndex.FuncDoPresentLoad(obj);
                mng.PortWrite(cmd);
                // FindResource throws if the "Present Load" key is found neither in this control's
                // resources nor in the application's resources.
                var str = (string)this.FindResource("Present Load");
                OnProgressHandle?.Invoke(1, str, "");
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            var mng = App.GetManager();
            mng.GetPortManager().IsConnected();

            DlgSence dlgSence = new DlgSence();
            if (dlgSence.ShowDialog() == true)
            {
                mng.SenceIndex = dlgSence.SelIndex;
                mng.DoSetSence((uint)dlgSence.SelIndex);
            }
        }

        public void LoadConfig(InfoTab info, int ch) { }
    }
}
