using System.Reflection;
using System.Windows;

namespace WpfDspMan.Dialogs
{
    /// <summary>
    /// The program's name and version, as the title bar shows them.
    /// </summary>
    public partial class DlgAbout : Window
    {
        public DlgAbout()
        {
            InitializeComponent();

            var name = Assembly.GetEntryAssembly()?.GetName();
            Title = name?.Name;
            LabelName.Content = name?.Name;
            LabelVersion.Content = FindResource("Version") + " : " + name?.Version;
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
