/*
 * Shows an element only when the bound value equals the parameter; in two-way bindings it writes
 * the parameter back when the element becomes visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BaseFramework.Converters
{
    /// <summary>
    /// Visible when the bound value equals the converter parameter, else collapsed.
    /// </summary>
    public class EqualityToVisibilityConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // object.Equals also compares types, so an int 1 against a string parameter "1" gives
            // Collapsed.
            return Equals(value, parameter) ? Visibility.Visible : Visibility.Collapsed;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return value is Visibility v && v == Visibility.Visible ? parameter : Binding.DoNothing;
        }
    }
}
