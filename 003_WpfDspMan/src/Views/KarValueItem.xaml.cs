// 不允许任何非空值增加警告
#nullable disable warnings

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using WpfDspMan.Datas;
using WpfDspMan.Types;


namespace WpfDspMan.Views
{
    /// <summary>
    /// KarValueItem.xaml 的交互逻辑
    /// </summary>

    public partial class KarValueItem : UserControl
    {
        const bool DEBUG = false;

        // 依赖属性
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(KarValueItem), new PropertyMetadata("", OnValuesChanged));
        /// <summary>
        /// Every property registered here shares OnValuesChanged, so a change to any one repaints
        /// the slider. Min and Max both default to 0.0 until SetKarValue(title, min, max) supplies
        /// the real range.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(KarValueItem), new PropertyMetadata(0.0, OnValuesChanged));
        public static readonly DependencyProperty IndexProperty = DependencyProperty.Register("Index", typeof(int), typeof(KarValueItem), new PropertyMetadata(0, OnValuesChanged));
        public static readonly DependencyProperty MinProperty = DependencyProperty.Register("Min", typeof(double), typeof(KarValueItem), new PropertyMetadata(0.0, OnValuesChanged));
        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register("Max", typeof(double), typeof(KarValueItem), new PropertyMetadata(0.0, OnValuesChanged));
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(KarValueItem), new PropertyMetadata(false, OnValuesChanged));
        public static readonly DependencyProperty IsEnableProperty = DependencyProperty.Register("IsEnable", typeof(bool), typeof(KarValueItem), new PropertyMetadata(true, OnValuesChanged));

        /// <summary>
        /// Raised only while LoadConfig writes IsSelected, Value and IsEnable, and lowered after
        /// its UpdateAll.
        /// </summary>
        private bool _notChange;

        /// <summary>
        /// gain is the current Value as a float. down is true only when the slider's ValueChanged
        /// fires while its mouse is held. Mouse-up, the edit box and both buttons pass false, so a
        /// listener can tell a drag in progress from a settled value.
        /// </summary>
        public delegate void KaraokeGainEvent(KarValueItem thiz, float gain, bool down);
        public event KaraokeGainEvent? OnKaraokeGain;

        // 属性更改时更新界面

        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared by all properties, so the changed instance must be
            // recovered by cast; other types are ignored.
            if (d is not KarValueItem kar) return;
            // The null-conditional skips the repaint when SliderGain has not been assigned.
            kar.SliderGain?.InvalidateVisual();

            kar.UpdateAll();
        }

        // 属性
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }

        public double Min
        {
            get { return (double)GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public bool IsEnable
        {
            get { return (bool)GetValue(IsEnableProperty); }
            set { SetValue(IsEnableProperty, value); }
        }

        public KarValueItem()
        {
            InitializeComponent();

            // 获取通知
            SliderGain.MouseUp += SliderGain_OnMouseUp;

            // Passing false for work keeps construction from raising OnKaraokeGain.
            UpdateButtons(Index, (float) Value, false);
        }
        
        // 设置值
        public void SetKarValue(int val)
        {
            // Copies the stored Value into the slider and repaints it; SetKarValue(5) leaves both
            // Value and SliderGain.Value at 5.0.
            Value = val;
            SliderGain.Value = Value;
            SliderGain.InvalidateVisual();
        }
        
        // 特殊初始化
        public void SetKarValue(string title, int min, int max)
        {
            Title = title;
            Min = min;
            Max = max;

            LabelTitle.Content = Title;

            // 增益
            SliderGain.Minimum = Min;
            SliderGain.Maximum = Max;
            SliderGain.InvalidateVisual();

            // The edit box takes the same limits, and UpdateTooltips runs only after both are set.
            EditGain.Min = Min;
            EditGain.Max = Max;
            EditGain.UpdateTooltips();
        }

        public void LoadConfig(int index, InfoTab tab, int ch, int msk, bool enable)
        {
            // Indices outside 0..15 return before _notChange is raised, so the flag is never left
            // set by this guard.
            if ((index < 0) || (index >= 16)) return;
            _notChange = true;

            // 是否选择
            IsSelected = (index == ch);

            // The gain comes from row tab.Io, column index; casting to int drops any fraction
            // toward zero, so -2.5 would become -2.0.
            AmGainBase pGa = tab.l1_gain[tab.Io, index];
            Value = (int)pGa.Gain;
            IsEnable = enable;
            UpdateAll();
            _notChange = false;
        }

        // 更新显示
        private void UpdateAll()
        {
            // work is false here, so property changes alone never raise OnKaraokeGain; only the
            // handlers below do.
            UpdateButtons(Index, (float)Value, false);
        }

        private void UpdateButtons(int index, float gain, bool work)
        {
            if (!work) return;
            OnKaraokeGain?.Invoke(this, gain, false);
        }

        private void SliderGain_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Only XSlider senders are handled, and the slider's own NotChange flag suppresses the
            // notification.
            if (sender is not XSlider slider) return;
            if (slider.NotChange) return;

            // Sends the settled value with down false once the slider no longer reports the button
            // held.
            if (!slider.IsMouseDown())
            {
                OnKaraokeGain?.Invoke(this, (float)Value, false);
            }
        }

        private void SliderGain_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (sender is not XSlider slider) return;
            if (slider.NotChange) return;

            // Passes the slider's mouse state as down, so values reported during a drag arrive
            // with down true.
            OnKaraokeGain?.Invoke(this, (float)Value, slider.IsMouseDown());
        }

        private void EditGain_OnEditUpdate(XEdit thiz, double val, double min, double max, object msg)
        {
            // Only val is used, truncated to an int, so 7.9 is stored as 7.
            Value = (int)val;
            OnKaraokeGain?.Invoke(this, (float)Value, false);
        }

        private void ButtonSub_Click(object sender, RoutedEventArgs e)
        {
            // Above Min the value drops by exactly 1; otherwise it snaps to Min only if it differs
            // by more than 0.001, so with Min -12 and Value -12 a click raises nothing.
            if (Value > Min)
            {
                Value -= 1;
                OnKaraokeGain?.Invoke(this, (float)Value, false);
            }
            else if (Math.Abs(Value - Min) > 0.001)
            {
                Value = Min;
                OnKaraokeGain?.Invoke(this, (float)Value, false);
            }
        }

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the subtract button: below Max it rises by 1, else it snaps to Max only when
            // off by more than 0.001, so at Value 20 with Max 20 nothing is sent.
            if (Value < Max)
            {
                Value += 1;
                OnKaraokeGain?.Invoke(this, (float)Value, false);
            }
            else if (Math.Abs(Value - Max) > 0.001)
            {
                Value = Max;
                OnKaraokeGain?.Invoke(this, (float)Value, false);
            }
        }
    }
}
