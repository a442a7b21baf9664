/*
 * Asks which way to copy settings between two linked channels, l and r. SetChannel labels the two
 * radio buttons and preselects the current direction. OK stores the chosen code in SelCopy and
 * Cancel stores 0.
 */
using System.Windows;
using WpfDspMan.Views;

// ReSharper disable InconsistentNaming
// ReSharper disable UnusedMember.Global
#pragma warning disable 1591

namespace WpfDspMan.Dialogs
{
    public partial class DlgTwoCopy : Window
    {
        /// <summary>
        /// SelCopy stays -1 until a button is pressed, so closing the window by other means is
        /// distinguishable from Cancel (0).
        /// </summary>
        public int SelCopy = -1;

        public DlgTwoCopy()
        {
            InitializeComponent();
        }

        public void SetChannel(int l, int r, int sel)
        {
            Title = "联调 CH" + l + " & CH" + r;
            RadioCopyToR.Content = "CH" + l + " --> CH" + r;
            RadioCopyToL.Content = "CH" + l + " <-- CH" + r;
            // sel 1 checks the l-to-r choice and sel 2 checks the r-to-l choice. Any other value
            // leaves both radios as the XAML sets them.
            switch (sel)
            {
                case 1:
                    RadioCopyToR.IsChecked = true;
                    break;
                case 2:
                    RadioCopyToL.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// The return codes mirror SetChannel's sel: 1 is l to r, 2 is r to l, and 0 means neither
        /// radio is checked.
        /// </summary>
        public int GetChannel()
        {
            if (RadioCopyToR.IsChecked == true) return 1;
            if (RadioCopyToL.IsChecked == true) return 2;
            return 0;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            SelCopy = 0;
            DialogResult = false;
            Close();
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            SelCopy = GetChannel();
            DialogResult = true;
            Close();
        }

    }
}
