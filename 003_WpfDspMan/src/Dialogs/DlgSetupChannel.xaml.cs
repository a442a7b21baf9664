/*
 * Edits the input and output channel counts, EQ band counts and hi/low flags of the manager's
 * current tab. The constructor copies the tab into the text boxes and check boxes. OK parses them
 * back, clamps the counts to the InfoTab limits and closes. Cancel closes without writing.
 */
using System.Windows;
using System.Windows.Controls;
using WpfDspMan.Datas;
using WpfDspMan.Views;

// ReSharper disable InconsistentNaming
// ReSharper disable UnusedMember.Global
#pragma warning disable 1591

namespace WpfDspMan.Dialogs
{
    public partial class DlgSetupChannel : Window
    {
        /// <summary>
        /// IsCancel is set true by Cancel and false by OK. The caller checks it after the window
        /// closes.
        /// </summary>
        public bool IsCancel;

        public DlgSetupChannel()
        {
            InitializeComponent();
            DataToView();
        }

        private void DataToView()
        {
            var m = App.GetManager();
            TextInChs.Text = $"{m.Tab.InCh}";
            TextInEqs.Text = $"{m.Tab.InEq}";
            TextOutChs.Text = $"{m.Tab.OutCh}";
            TextOutEqs.Text = $"{m.Tab.OutEq}";
            CheckInHiLow.IsChecked = m.Tab.InHl;
            CheckOutHiLow.IsChecked = m.Tab.OutHl;
        }

        private void ViewToData()
        {
            var m = App.GetManager();
            // A failed byte.TryParse (empty text, letters, a negative number or anything above
            // 255) leaves the tab's old value, so "300" keeps the previous count.
            if (byte.TryParse(TextInChs.Text, out var inCh)) m.Tab.InCh = inCh;
            if (byte.TryParse(TextInEqs.Text, out var inEq)) m.Tab.InEq = inEq;
            // An unchecked or indeterminate box both become false.
            m.Tab.InHl = CheckInHiLow.IsChecked == true;
            if (byte.TryParse(TextOutChs.Text, out var outCh)) m.Tab.OutCh = outCh;
            if (byte.TryParse(TextOutEqs.Text, out var outEq)) m.Tab.OutEq = outEq;
            m.Tab.OutHl = CheckOutHiLow.IsChecked == true;

            // Clamping runs after parsing, so an entry of 200 that parses as a byte is still
            // reduced to MAX_CHANNEL when it exceeds that limit.
            if (m.Tab.InCh > InfoTab.MAX_CHANNEL) m.Tab.InCh = InfoTab.MAX_CHANNEL;
            if (m.Tab.OutCh > InfoTab.MAX_CHANNEL) m.Tab.OutCh = InfoTab.MAX_CHANNEL;
            if (m.Tab.InEq > InfoTab.MAX_EQ_FREQ) m.Tab.InEq = InfoTab.MAX_EQ_FREQ;
            if (m.Tab.OutEq > InfoTab.MAX_EQ_FREQ) m.Tab.OutEq = InfoTab.MAX_EQ_FREQ;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            IsCancel = true;
            Close();
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            IsCancel = false;
            ViewToData();
            Close();
        }
    }
}
