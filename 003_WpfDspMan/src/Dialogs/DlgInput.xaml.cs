/*
 * Prompts for one line of text in a modal window: the three-argument constructor sets the title,
 * label and text box, and the OK and Cancel handlers record the outcome in Result and InputText,
 * raise OnDialogClick, then set DialogResult so ShowDialog returns true or false. Callers can read
 * the public fields after ShowDialog or subscribe to the event.
 */
using System.Windows;

namespace WpfDspMan.Dialogs
{ /// <summary>
  /// Class: DlgInput (Input Dialog)
  /// </summary>
    public partial class DlgInput : Window
    {
        private const int RESULT_UNKNOWN = -1;
        private const int RESULT_CANCEL = 0;
        private const int RESULT_OK = 1;

        public delegate void DialogEvent(DlgInput dlg, string text, int result);
        public event DialogEvent OnDialogClick = null;

        /// <summary>
        /// Result stays -1 until a button is clicked, so closing the window any other way leaves it
        /// at -1.
        /// </summary>
        public int    Result   = RESULT_UNKNOWN;
        public string InputText="";

    //  CONSTRUCTOR:
        public DlgInput()
        {
            InitializeComponent();
        }
        public DlgInput(string title, string message, string value)
        {
            InitializeComponent();

            this.Title = title;
            Build(message, value);
        }

        public override void EndInit()
        {
            base.EndInit();
            TextInput.SelectAll();
            TextInput.Focus();
            TextInput.Select(0, TextInput.Text.Length);
        }
    //  EVENT:
        private void Build(string prompt, string input)
        {
            LabelPrompt.Content = prompt;
            TextInput.Text      = input;
            // InputText starts as the initial value, so a caller who reads it before any click
            // gets that value back.
            InputText           = input;
            // EndInit selected the box while it was still empty, so the value is selected here.
            TextInput.SelectAll();
        }

        private void button_ok_Click(object sender, RoutedEventArgs e)
        {
            Result      = RESULT_OK;
            InputText   = TextInput.Text;
            OnDialogClick?.Invoke(this, InputText, RESULT_OK);
            // Listeners run before the window closes. Setting DialogResult requires the window to
            // have been opened with ShowDialog.
            this.DialogResult = true;
            this.Close();
        }

        private void button_cancel_Click(object sender, RoutedEventArgs e)
        {
            Result      = RESULT_CANCEL;
            // The typed text is kept even on cancel.
            InputText   = TextInput.Text;
            OnDialogClick?.Invoke(this, InputText, RESULT_CANCEL);
            this.DialogResult = false;
            this.Close();
        }
    } // End of Class
} // End of Namespace
