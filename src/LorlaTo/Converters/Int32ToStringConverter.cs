using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LorlaTo.Converters
{
    /// <summary>
    /// <para>Represents a Int32 to string converter.</para>
    /// </summary>
    public class Int32ToStringConverter : IValueConverter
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
            if (targetType == typeof(String) && value is Int32)
            {
                Int32 intValue = (Int32)value;
                // Formatting uses the current culture, matching the culture used when parsing
                // back.
                return intValue.ToString(CultureInfo.CurrentCulture);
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
            if (targetType == typeof(Int32))
            {
                if (value is String text)
                {
                    // NumberStyles.Integer allows surrounding whitespace and a leading sign but no
                    // group separators, so "1,000" fails to parse.
                    if (Int32.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out Int32 integerValue))
                    {
                        return integerValue;
                    }
                    // On unparsable text the parameter, if it is an Int32, is the fallback;
                    // otherwise zero is written to the source.
                    if (parameter is Int32)
                    {
                        Int32 defaultValue = (Int32)parameter;
                        return defaultValue;
                    }
                    return 0;
                }
            }
            return DependencyProperty.UnsetValue;
        }
    }
}
