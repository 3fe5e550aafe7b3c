using System.Windows;
using System.Windows.Media;

namespace Teldetix
{
    public static class VisualTreeExtension
    {
        /// <summary>
        /// The first descendant of the type, and of the name where one is given, depth first.
        /// </summary>
        public static T FindVisualChild<T>(this DependencyObject parent, string name = null) where T : FrameworkElement
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                var found = child as T;
                if (found != null && (name == null || found.Name == name))
                    return found;
                found = child.FindVisualChild<T>(name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
