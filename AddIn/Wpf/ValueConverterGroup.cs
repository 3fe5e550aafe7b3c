/*
 * Chains value converters: Convert feeds the value through each converter in list order, passing
 * each output to the next, and ConvertBack runs them in reverse order. Each converter gets the
 * same targetType, parameter and culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Teldetix.Wpf
{
    public class ValueConverterGroup : List<IValueConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty group returns the value unchanged.
            return this.Aggregate(value, (current, converter) => converter.Convert(current, targetType, parameter, culture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Enumerable.Reverse is named explicitly because List.Reverse() would reverse the list
            // in place and return nothing.
            return Enumerable.Reverse(this).Aggregate(value, (current, converter) => converter.ConvertBack(current, targetType, parameter, culture));
        }
    }
}
