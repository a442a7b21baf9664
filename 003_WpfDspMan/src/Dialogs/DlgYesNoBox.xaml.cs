/*
 * A modal message box with a title, a subtitle and a message, offering OK alone or OK with Cancel.
 * Callers read which button was pressed from ShowDialog's result.
 */
using System.Windows;

namespace WpfDspMan.Dialogs
{
    public partial class DlgYesNoBox
    {
        /// <summary>
        /// Registered as a dependency property so XAML can bind to it. Each change re-runs layout
        /// and redraws through OnValuesChanged; the default is an empty string.
        /// </summary>
        public static readonly DependencyProperty SubTitleProperty = DependencyProperty.Register("SubTitle",
                                                                                            typeof (string),
                                                                                            typeof (DlgYesNoBox),
                                                                                            new PropertyMetadata("",
                                                                                                                 OnValuesChanged));
        public string SubTitle
        {
            get { return (string) GetValue(SubTitleProperty); }

            set { SetValue(SubTitleProperty, value); }
        }

        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message",
                                                                                        typeof(string),
                                                                                        typeof(DlgYesNoBox),
                                                                                        new PropertyMetadata("",
                                                                                                             OnValuesChanged));
        public string Message
        {
            get { return (string)GetValue(MessageProperty); }

            set { SetValue(MessageProperty, value); }
        }

        /// <summary>
        /// Shared change callback for both properties; it does nothing for objects of any other
        /// type.
        /// </summary>
        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = d as DlgYesNoBox;
            if (view != null)
            {
                view.InvalidateMeasure();
                view.InvalidateVisual();
            }
        }

        public DlgYesNoBox(EDlgMode m, string title, string subtitle, string message)
        {
            // Title is the window's own title property; the other two are the dependency
            // properties above.
            Title = title;
            SubTitle = subtitle;
            Message = message;

            InitializeComponent();

            // Yes/no and OK/cancel look the same here, with both buttons visible; OK mode and any
            // other value show OK alone.
            if (m == EDlgMode.MODE_YES_NO)
            {
                ButtonOk.Visibility = Visibility.Visible;
                ButtonCancel.Visibility = Visibility.Visible;
            }
            else if (m == EDlgMode.MODE_OK_CANCEL)
            {
                ButtonOk.Visibility = Visibility.Visible;
                ButtonCancel.Visibility = Visibility.Visible;
            }
            else if (m == EDlgMode.MODE_OK)
            {
                ButtonOk.Visibility = Visibility.Visible;
                ButtonCancel.Visibility = Visibility.Collapsed;
            }
            else
            {
                ButtonOk.Visibility = Visibility.Visible;
                ButtonCancel.Visibility = Visibility.Collapsed;
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog then returns false.
            DialogResult = false;
            Close();
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog then returns true.
            DialogResult = true;
            Close();
        }
    }
}
