/*
 * Adds an attached IsHidden property that takes effect only in the designer. When the value
 * changes in design mode, true shrinks the element to nothing with a zero scale transform and
 * false clears the transform. At run time the change handler returns at once.
 */
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;

namespace Teldetix.Wpf
{
    public static class DesignModeTool
    {
        public static readonly DependencyProperty IsHiddenProperty = DependencyProperty.RegisterAttached("IsHidden",
            typeof(bool), typeof(DesignModeTool), new FrameworkPropertyMetadata(false, OnIsHiddenChanged));

        public static void SetIsHidden(FrameworkElement element, bool value)
        {
            element.SetValue(IsHiddenProperty, value);
        }

        public static bool GetIsHidden(FrameworkElement element)
        {
            return (bool)element.GetValue(IsHiddenProperty);
        }

        private static void OnIsHiddenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(d))
            {
                return;
            }

            FrameworkElement element = (FrameworkElement)d;
            // This replaces any RenderTransform the element already had, and false sets it to null
            // rather than restoring the earlier one.
            element.RenderTransform = (bool)e.NewValue ? new ScaleTransform(0, 0) : null;
        }
    }
}
