/*
 * Converts a bool to a font style for WPF bindings, true to Italic and false to Normal, and back
 * again; ProvideValue returns the converter object itself.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;

namespace Teldetix.Wpf
{
    public class FontStyleConverter_Italic : MarkupExtension, IValueConverter
    {
        public static FontStyleConverter_Italic Instance = new FontStyleConverter_Italic();
        private FontStyleConverter_Italic() { }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a bool, because the unboxing cast throws on null or on another type.
            return (bool)value ? FontStyles.Italic : FontStyles.Normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any style other than Italic, such as Oblique, converts back to false.
            return (FontStyle)value == FontStyles.Italic;
        }
    }
}
