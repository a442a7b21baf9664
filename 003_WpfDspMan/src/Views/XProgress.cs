/*
 * A progress bar whose font size follows its height: while IsAutoSize is true, which is the
 * default, each render-size change sets FontSize to half the new height. A height of zero leaves
 * FontSize as it was.
 */
using System.Windows;
using System.Windows.Controls;


namespace WpfDspMan.Views
{
    public class XProgress : ProgressBar
    {
        public bool IsAutoSize
        {
            get { return (bool)GetValue(IsAutoSizeProperty); }
            set { SetValue(IsAutoSizeProperty, value); }
        }

        static readonly DependencyProperty IsAutoSizeProperty =
            DependencyProperty.Register("IsAutoSize", typeof(bool), typeof(XProgress),
                new PropertyMetadata(true, new PropertyChangedCallback(OnValuesChanged)));
        /// <summary>
        /// Change callback for IsAutoSize. It asks for a redraw only when the changed object is an
        /// XLabel, and otherwise returns without doing anything.
        /// </summary>
        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XLabel Label = d as XLabel;

            if (Label == null)
            {
                return;
            }
            Label.InvalidateVisual();
        }
        /// <summary>
        /// 当RenderSize属性值更改时调用。
        /// </summary>
        /// <param name="sizeInfo"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            if (IsAutoSize)
            {
                if (sizeInfo.NewSize.Height > 0)
                {
                    // Example: a bar 30 high gets FontSize 15.
                    FontSize = sizeInfo.NewSize.Height / 2;
                }
            }
        }

    }
}
