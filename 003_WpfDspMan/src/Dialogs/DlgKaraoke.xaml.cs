/*
 * Shows a maximized window with its own minimize, maximize and close buttons and a title bar that
 * can be dragged. The constructor sizes the window to the primary screen and then maximizes it.
 * The maximize button and a title bar double-click share one toggle between Normal and Maximized.
 * Closing is confirmed through a yes/no dialog first.
 */
using System.Windows;
using System.Windows.Input;

namespace WpfDspMan.Dialogs
{
    /// <summary>
    /// Class: DlgKaraoke
    /// </summary>
    public partial class DlgKaraoke : Window
    {
        public DlgKaraoke()
        {
            InitializeComponent();
            // The explicit size gives the window a full-screen Normal state to return to when the
            // maximize toggle leaves Maximized.
            this.Height = SystemParameters.FullPrimaryScreenHeight;
            this.Width = SystemParameters.FullPrimaryScreenWidth;
            this.WindowState = WindowState.Maximized;
            UpdateMinMaxState();
        }

        //------------------------------------------------------------------
        //   MinMax
        //------------------------------------------------------------------
        private void UpdateMinMaxState()
        {
            Window win = Window.GetWindow(this);
            if (win != null)
            {
                WindowState CurrentWind = win.WindowState;
            }
        }

        private void ButtonMin_Click(object sender, RoutedEventArgs e)
        {
            // This class is itself a Window, so GetWindow returns this instance and the null check
            // only guards the call.
            Window win = Window.GetWindow(this);
            if (win != null)
            {
                win.WindowState = WindowState.Minimized;
            }
        }
        private void ButtonMax_Click(object sender, RoutedEventArgs e)
        {
            Window win = Window.GetWindow(this);
            if (win != null)
            {
                win.WindowState = (win.WindowState == WindowState.Maximized) ? WindowState.Normal : WindowState.Maximized;
                UpdateMinMaxState();
            }
        }
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            // Both strings come from resources. FindResource throws if a key is missing, and the
            // cast needs string values.
            string tmpTitle = (string)this.FindResource("Tooltip");
            string tmpMessage = (string)this.FindResource("Message Ask Exit");
            DlgYesNoBox dlg = new DlgYesNoBox(EDlgMode.MODE_YES_NO, tmpTitle, "", tmpMessage);
            bool? Response = dlg.ShowDialog();

            // A false or null result from the yes/no dialog leaves the window open.
            if (Response == true)
            {
                Window win = Window.GetWindow(this);
                if (win != null)
                {
                    win.Close();
                }
            }
        }

        private void LabelTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is held down, so other buttons are ignored
            // here.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private void LabelTitleBar_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click on the title bar acts the same as the maximize button.
            ButtonMax_Click(sender, e);
        }
    } // End of Class
} // End of namespace
