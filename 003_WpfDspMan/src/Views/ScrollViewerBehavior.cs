/*
 * Gives a ScrollViewer a writable, animatable horizontal offset. ScrollViewer's own
 * HorizontalOffset is read-only, so an animation targets this attached property and its change
 * callback scrolls the viewer to each new value.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfDspMan.Views
{
    /// <summary>
    /// An attached HorizontalOffset that scrolls its ScrollViewer, so the offset can be animated.
    /// </summary>
    public static class ScrollViewerBehavior
    {
        public static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.RegisterAttached("HorizontalOffset", typeof(double), typeof(ScrollViewerBehavior), new PropertyMetadata(0.0, OnHorizontalOffsetChanged));

        /// <summary>
        /// Returns the last value set or animated, not where the viewer sits after the user
        /// scrolls.
        /// </summary>
        public static double GetHorizontalOffset(DependencyObject d)
        {
            return (double)d.GetValue(HorizontalOffsetProperty);
        }

        public static void SetHorizontalOffset(DependencyObject d, double value)
        {
            d.SetValue(HorizontalOffsetProperty, value);
        }

        /// <summary>
        /// On anything other than a ScrollViewer the value is stored and nothing scrolls.
        /// </summary>
        private static void OnHorizontalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ScrollViewer)?.ScrollToHorizontalOffset((double)e.NewValue);
        }
    }
}
