using System;
using System.Globalization;
using System.Windows.Data;

namespace BaseFramework.Converters
{
    /// <summary>
    /// True when the bound value equals the converter parameter; back, true gives the parameter.
    /// </summary>
    public class EqualityToBooleanConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return Equals(value, parameter);
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return value is Boolean b && b ? parameter : Binding.DoNothing;
        }
    }
}
