using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Datas;

namespace WpfDspMan.Views
{
    /// <summary>
    /// The karaoke one-key effect: each button carries its mode (see AmKaraokeEffect) in Tag.
    /// </summary>
    public partial class KarEffectMode : UserControl
    {
        public delegate void KarEffectModeEvent(UserControl ctrl, int mode, object obj);
        public event KarEffectModeEvent OnKarEffectMode;

        public KarEffectMode()
        {
            InitializeComponent();
        }

        private void ButtonMode_Click(object sender, RoutedEventArgs e)
        {
            OnKarEffectMode?.Invoke(this, int.Parse((string)((RadioButton)sender).Tag), null);
        }

        /// <summary>
        /// Checks the button of the table's mode; setting IsChecked raises no click.
        /// </summary>
        public void LoadKaraokeConfig(InfoTab tab)
        {
            foreach (RadioButton button in PanelModes.Children)
                button.IsChecked = int.Parse((string)button.Tag) == tab.lk2_mode.Mode;
        }
    }
}
