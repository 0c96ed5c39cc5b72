using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LorlaTo.Converters
{
    /// <summary>
    /// <para>Represents a double precision to a string converter.</para>
    /// </summary>
    public class DoubleToStringConverter : IValueConverter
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
                // The format keeps at most two decimals and always one integer digit, so 3.14159
                // shows as "3.14", 0.5 as "0.5" and 2.0 as "2".
                return doubleValue.ToString("#0.##", CultureInfo.CurrentCulture);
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
                    // Only a sign and a decimal point are allowed, so "1,000" in a comma-grouping
                    // culture, exponents or surrounding spaces fail to parse.
                    if (Double.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out Double doubleValue))
                    {
                        return doubleValue;
                    }
                    // On unparsable text the converter parameter, if it is a Double, is the
                    // fallback; otherwise zero is written to the source, never UnsetValue.
                    if (parameter is Double)
                    {
                        Double defaultValue = (Double)parameter;
                        return defaultValue;
                    }
                    return 0.0;
                }
            }
            // Non-string input or a non-Double target leaves the source untouched.
            return DependencyProperty.UnsetValue;
        }
    }
}
