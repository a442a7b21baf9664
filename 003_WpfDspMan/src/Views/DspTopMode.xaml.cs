/*
 * Fills a mode combo box from the XML files in a Mode folder under the working directory, with a
 * default placeholder as the first item. Picking a file loads it through DspManager.FileLoadXml
 * into the manager's Tab and raises OnUpdateHandle with the result and the file name. The reset
 * button restores the manager's defaults and raises the same event with the manager.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using PortLib;
using WpfDspMan.Datas;

namespace WpfDspMan.Views
{
    /// <summary>
    /// DspTopMode.xaml 的交互逻辑
    /// </summary>
    public partial class DspTopMode : UserControl
    {
        private const string STRING_DEFAULT = "(默认)";

        public delegate void DspUpdateEvent(UserControl ctrl, InfoTab inf, int msg, object obj);
        public event DspUpdateEvent OnUpdateHandle;

        public DspTopMode()
        {
            InitializeComponent();
            LoadFiles();
        }

        public void SetComboText(string text)
        {
            // Invoke runs the assignment synchronously on the UI thread, so callers on other
            // threads can use this method.
            this.Dispatcher.Invoke(new Action(() =>
            {
                CmbModeSelect.Text = text;
            }));
        }

        public void ShowDefault()
        {
            SetComboText(STRING_DEFAULT);
        }

        private void LoadFiles()
        {
            DirectoryInfo dirInfo = new DirectoryInfo("Mode");
            // Without the folder the combo keeps its XAML items and no default text is set.
            if (!dirInfo.Exists)
            {
                return;
            }
            CmbModeSelect.Items.Clear();
            CmbModeSelect.Items.Add(STRING_DEFAULT);

            foreach (var FileName in dirInfo.GetFiles())
            {
                if (FileName.Extension == ".xml")
                {
                    string str = FileName.Name;
                    // Cuts the four characters of ".xml", so "Hall.xml" is listed as "Hall"; the
                    // extension test above is case-sensitive, so ".XML" files are skipped.
                    str = str.Substring(0, str.Length - 4);
                    CmbModeSelect.Items.Add(str);
                }
            }
            ShowDefault();//  默认显示
        }

        private void cmbModeSelect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CmbModeSelect.SelectedItem == null)
                return;
            string str = CmbModeSelect.SelectedItem.ToString();
            if (str.Length <= 0)
                return;
            // The placeholder loads nothing, so showing it through ShowDefault does not reload a
            // file.
            if (str.Equals(STRING_DEFAULT))
                return;

            var inft = DspManager.FileLoadXml("Mode/" + str+ ".xml", App.GetManager().Tab);
            OnUpdateHandle?.Invoke(this, inft, 0, str);
        }

        private void buttonReset_Click(object sender, RoutedEventArgs e)
        {
            var mng = App.GetManager();
            mng.LoadDefault();
            OnUpdateHandle?.Invoke(this, mng.Tab, 0, mng);
        }

        public void LoadConfig(InfoTab info, int ch) { }

    }
}
