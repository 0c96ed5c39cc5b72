using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace LorlaTo.Converters
{
    /// <summary>
    /// <para>Represents a color to a non-animatable solid color brush converter.</para>
    /// </summary>
    public class ColorToSolidColorBrushConverter : IValueConverter
    {
        /// <summary>
        /// Brushes are looked up here by color, but Convert never adds to this dictionary, so each
        /// conversion whose color is absent builds a new brush.
        /// </summary>
        private static readonly Dictionary<Color, SolidColorBrush> s_Brushes = new Dictionary<Color, SolidColorBrush>();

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
            // Only a Color source bound to a Brush target is handled; any other pairing yields
            // UnsetValue so the binding falls back to its own default.
            if (targetType == typeof(Brush) && value is Color)
            {
                Color color = (Color)value;
                if (!s_Brushes.TryGetValue(color, out SolidColorBrush brush))
                {
                    // The new brush is returned without being stored, so two bindings with the
                    // same color get separate brush instances.
                    brush = new SolidColorBrush(color);
                }
                return brush;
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
            // Only a SolidColorBrush maps back to a Color; gradient or other brushes return
            // UnsetValue and the source keeps its value.
            if (targetType == typeof(Color) && value is SolidColorBrush)
            {
                SolidColorBrush brush = (SolidColorBrush)value;
                return brush.Color;
            }
            return DependencyProperty.UnsetValue;
        }
    }
}
