using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace LorlaTo.Converters
{
    /// <summary>
    /// <para>Represents a scroll bar thumb length converter.</para>
    /// </summary>
    public sealed class ScrollBarThumbLengthConverter : IMultiValueConverter
    {
        /// <summary>
        /// <para>Converts source values to a value for the binding target.</para>
        /// </summary>
        /// <param name="values">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// <para>A converted value. If the method returns null, the valid null value is used.</para>
        /// </returns>
        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            Double thumbLength = 0.0;
            // Five bindings are expected: width, track lower and upper bounds, extent value and
            // the ScrollBar itself; any other count or type gives a zero-length thumb.
            if (values.Length == 5)
            {
                if (values[0] is Double)
                {
                    Double width = (Double)values[0];
                    if (values[1] is Double)
                    {
                        Double trackLower = (Double)values[1];
                        if (values[2] is Double)
                        {
                            Double trackUpper = (Double)values[2];
                            if (values[3] is Double)
                            {
                                Double extentValue = (Double)values[3];
                                // Without a templated parent the bar's own width stands in for the
                                // viewport size.
                                Double viewport = width;
                                if (values[4] is ScrollBar scrollBar && scrollBar.TemplatedParent is FrameworkElement parent)
                                {
                                    viewport = (scrollBar.Orientation == Orientation.Vertical) ? parent.ActualHeight : parent.ActualWidth;
                                }
                                // 24 units are taken off the width, and 6 more inside the thumb
                                // calculation; with width 124 the thumb may span 100 and its
                                // proportional part 94.
                                Double accurateWidth = Math.Max(0.0, width - 24.0);
                                // Example: lower 0, upper 300, extent 100 gives a track length of
                                // 400, so the proportional part is 94 * 100 / 400 = 23.5.
                                Double trackLength = Math.Max(0.0, trackUpper - trackLower) + extentValue;
                                Double accurateLength = (0.0 < trackLength) ? (Math.Max(0.0, accurateWidth - 6.0) * extentValue / trackLength) : 0;
                                // The thumb is never shorter than a tenth of the viewport, so with
                                // a 400 viewport the 23.5 above rises to 40 and the thumb becomes
                                // 46.
                                accurateLength = Math.Max(viewport * 0.1, accurateLength);
                                // The 6 units are added back and the result is capped at the
                                // available width so the thumb never overflows the track.
                                thumbLength = Math.Min(accurateWidth, accurateLength + 6.0);
                            }
                        }
                    }
                }
            }
            return thumbLength;
        }

        /// <summary>
        /// <para>Converts a binding target value to the binding source value.</para>
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// <para>A converted value. If the method returns null, the valid null value is used.</para>
        /// </returns>
        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            // One-way only; a two-way binding through this converter throws.
            throw new NotSupportedException();
        }
    }
}
