using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LorlaTo.Converters
{
    /// <summary>
    /// <para>Represents a percentage to string converter.</para>
    /// </summary>
    public class PercentageToStringConverter : IValueConverter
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
            if (targetType == typeof(String) && value is Double)
            {
                Double doubleValue = (Double)value;
                // A fraction is shown as a percentage with at most two decimals, for example
                // 0.12345 becomes "12.35" and 1.0 becomes "100".
                return (100.0 * doubleValue).ToString("#0.##", CultureInfo.CurrentCulture);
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
            if (targetType == typeof(Double))
            {
                if (value is String text)
                {
                    if (Double.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out Double doubleValue))
                    {
                        // Entered text is a percentage, so "45" stores 0.45.
                        return doubleValue / 100.0;
                    }
                    if (parameter is Double)
                    {
                        Double defaultValue = (Double)parameter;
                        // The fallback parameter is also read as a percentage and scaled, so a
                        // parameter of 50.0 stores 0.5.
                        return defaultValue / 100.0;
                    }
                    return 0.0;
                }
            }
            return DependencyProperty.UnsetValue;
        }
    }
}
