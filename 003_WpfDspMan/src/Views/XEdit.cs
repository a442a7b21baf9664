using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace WpfDspMan.Views
{
    /// <summary>
    /// A TextBox for numbers. Enter, or leaving the box after an edit, commits the text: the number
    /// is kept within Min and Max, stored in Value and announced with OnEditUpdate. Text that is
    /// not a number, such as a name, is left as it is and announces nothing. So is the text of a box
    /// whose Value nothing binds and whose OnEditUpdate nothing handles. Value starts as NaN, so
    /// the first value a box receives, 0 included, is shown.
    /// </summary>
    public class XEdit : TextBox
    {
        public delegate void EditUpdateEvent(XEdit thiz, double val, double min, double max, object msg);

        public event EditUpdateEvent OnEditUpdate;

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(XEdit),
            new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Min { get; set; } = double.MinValue;

        public double Max { get; set; } = double.MaxValue;

        private string _shownText;

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XEdit ctrl = d as XEdit;
            if (ctrl == null) return;
            ctrl.ShowValue();
        }

        private void ShowValue()
        {
            _shownText = Value.ToString("0.##", CultureInfo.CurrentCulture);
            Text = _shownText;
        }

        public void UpdateTooltips()
        {
            ToolTip = Min + " ~ " + Max;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter)
                Commit();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if (Text != _shownText)
                Commit();
        }

        private void Commit()
        {
            double v;
            if (OnEditUpdate == null && !BindingOperations.IsDataBound(this, ValueProperty))
                return;
            if (!double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out v))
                return;
            v = Math.Max(Min, Math.Min(Max, v));
            // SetCurrentValue keeps a one-way binding and still updates a two-way binding's source.
            SetCurrentValue(ValueProperty, v);
            ShowValue();
            OnEditUpdate?.Invoke(this, v, Min, Max, Tag);
        }
    }
}
