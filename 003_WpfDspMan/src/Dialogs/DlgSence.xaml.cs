/*
 * Lets the user pick one of eight presets, rename a preset, or reset the selection, using the
 * preset names kept by the application manager. SelIndex is 1-based: 1–8 mark a preset and 0 marks
 * none. A click either closes with DialogResult true or, in edit mode, opens a rename prompt.
 * UpdateGui redraws the button texts and check states whenever the selection or a name changes.
 */
using System.Windows;
using WpfDspMan.Datas;
using WpfDspMan.Views;

// ReSharper disable InconsistentNaming
// ReSharper disable UnusedMember.Global
#pragma warning disable 1591

namespace WpfDspMan.Dialogs
{
    public partial class DlgSence : Window
    {
        /// <summary>
        /// IsEdit is a dependency property so XAML can bind to it. Its change callback forces a
        /// redraw when edit mode toggles.
        /// </summary>
        public static readonly DependencyProperty IsEditProperty = DependencyProperty.Register(
            nameof(IsEdit), typeof(bool), typeof(DlgSence), new PropertyMetadata(false, OnValuesChanged)
        );

        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var elem = d as DlgSence;
            elem?.InvalidateVisual();
        }

        public bool IsEdit
        {
            get => (bool) GetValue(IsEditProperty);
            set => SetValue(IsEditProperty, value);
        }

        /// <summary>
        /// A caller reads SelIndex after ShowDialog: 1–8 is the chosen preset, and 0 comes from
        /// Reset.
        /// </summary>
        public int SelIndex;

        private readonly XButton[] _buttons;
        private readonly XLabel[] _labels;

        public DlgSence()
        {
            InitializeComponent();
            SelIndex = App.GetManager().SenceIndex;
            IsEdit = false;
            // Array order fixes the mapping from array position nValue to preset number nValue +
            // 1.
            _buttons = new[]
            {
                BtnSence1, BtnSence2, BtnSence3, BtnSence4, BtnSence5, BtnSence6, BtnSence7, BtnSence8
            };
            _labels = new[]
            {
                LabSence1, LabSence2, LabSence3, LabSence4, LabSence5, LabSence6, LabSence7, LabSence8
            };
            UpdateGui();
        }

        private void UpdateGui()
        {
            var m = App.GetManager();
            var empty = (string) FindResource("Empty");
            var default1 = (string) FindResource("Default");
            for (var nValue = 0; nValue < _buttons.Length; nValue++)
            {
                _buttons[nValue].IsCheckable = true;
                // Only the button whose 1-based number equals SelIndex is checked, so SelIndex 0
                // leaves all eight unchecked.
                _buttons[nValue].IsChecked = nValue + 1 == SelIndex;

                if (m.SenceName[nValue] != null)
                {
                    // An empty or null name falls back to the number: if SenceName[2] is "",
                    // button three shows "3".
                    _buttons[nValue].Text = m.SenceName[nValue].Length > 0
                        ? m.SenceName[nValue]
                        : (nValue + 1).ToString();
                }
                else
                {
                    _buttons[nValue].Text = (nValue + 1).ToString();
                }

                _buttons[nValue].InvalidateVisual();
            }

            // The loop starts at 1, so the first label keeps whatever content the XAML gives it.
            for (var i = 1; i < _labels.Length; i++) _labels[i].Content = (i + 1).ToString();
        }

        private void ButtonSenses_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is XButton button)
            {
                // If the sender is not one of the eight buttons, SelIndex keeps its earlier value.
                for (var nValue = 0; nValue < _buttons.Length; nValue++)
                    if (_buttons[nValue] == button)
                    {
                        SelIndex = nValue + 1;
                        break;
                    }
            }

            UpdateGui();
            if (IsEdit)
            {
                // The guard prevents SenceName[-1] when nothing is selected.
                if (SelIndex >= 1)
                {
                    var m = App.GetManager();
                    var caption = (string) FindResource("Rename");
                    var message = (string) FindResource("Rename Message");
                    // The prompt starts with the preset's current name.
                    var dlge = new DlgInput(caption, message, m.SenceName[SelIndex - 1]);
                    if (dlge.ShowDialog() == true)
                    {
                        App.GetManager().DoSetPresentName(SelIndex - 1, dlge.InputText);
                        UpdateGui();
                        // After a rename the window closes without setting DialogResult, so
                        // ShowDialog returns false and the caller can tell a rename from a pick.
                        Close();
                    }
                }
            }
            else
            {
                DialogResult = true;
                Close();
            }
        }

        private void BtnEdit_OnClick(object sender, RoutedEventArgs e)
        {
            IsEdit = !IsEdit;
        }

        private void BtnReset_OnClick(object sender, RoutedEventArgs e)
        {
            // Reset is reported as a successful result with SelIndex 0, which is distinct from
            // every preset number.
            SelIndex = 0;
            DialogResult = true;
            Close();
        }
    }
}
