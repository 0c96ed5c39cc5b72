using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LorlaTo.Converters
{
    /// <summary>
    /// <para>Represents a enum to string converter.</para>
    /// </summary>
    public class EnumToStringConverter : IValueConverter
    {
        /// <summary>
        /// <para>Converts source values to a value for the binding target.</para>
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// <para>A converted value. If the method returns null, the valid null value is used.</para>
        /// </returns>
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (targetType == typeof(Object) || targetType == typeof(String))
            {
                // A null value throws here, and a value with no matching name, such as a combined
                // flags value, yields null rather than a string.
                return Enum.GetName(value.GetType(), value);
            }
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// <para>Converts a binding target value to the binding source value.</para>
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// <para>A converted value. If the method returns null, the valid null value is used.</para>
        /// </returns>
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Parsing is case-sensitive and uses the target type as given, so text that names no
            // member throws instead of returning UnsetValue.
            if (value is String stringValue)
            {
                return Enum.Parse(targetType, stringValue);
            }
            return DependencyProperty.UnsetValue;
        }
    }
}
