using System.Windows;
using System.Windows.Media;

namespace WpfDspMan.Dialogs
{
    /// <summary>
    /// The result of a save on the device: type 0 is success, 1 failure.
    /// </summary>
    public partial class DlgResult : Window
    {
        public DlgResult()
        {
            InitializeComponent();
        }

        public void SetParament(int type, string title, string message)
        {
            Title = title;
            LabelPrompt.Content = message;
            LabelPrompt.Foreground = type == 0 ? Brushes.Green : Brushes.Red;
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
