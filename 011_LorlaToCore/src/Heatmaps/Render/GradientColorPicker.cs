using System;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render
{
    /// <summary>
    /// Gradient color picker.
    /// </summary>
    public class GradientColorPicker : ColorPicker
    {
        /// <summary>
        /// Constructor
        /// Creates gradient color picker.
        /// </summary>
        /// <exception cref="ParameterException"><paramref name="colors"/> is null or has less than 2 elements</exception>
        /// <param name="colors">List of colors to be used</param>
        public GradientColorPicker(params Color[] colors)
            : base(colors)
        {
        }

        /// <summary>
        /// Gets color for percentage.
        /// </summary>
        /// <exception cref="ParameterException"><paramref name="percentage"/> is less than 0.0 or greater than 1.0</exception>
        /// <param name="percentage">Value in range from 0..1, 0 = the bad end, 1 = the good end</param>
        public Color GetColorForPercentage(Double percentage)
        {
            if (percentage < 0.0 || 1.0 < percentage) throw new ParameterException(nameof(percentage), percentage);

            // Maps 0..1 onto Count - 1 segments. Example: 3 colors and 0.75 give step 1.5, index
            // 1, fraction 0.5, halfway between colors 1 and 2.
            Double step = percentage * (m_Colors.Count - 1);
            Int32 index = (Int32)Math.Floor(step);
            Double fraction = step - Math.Floor(step);

            Color result;
            // Exact hits, including percentage 1.0 at the last index, take the color directly so
            // index + 1 is never read past the end.
            if (fraction == 0.0)
            {
                result = m_Colors[index];
            }
            else
            {
                Color color1 = m_Colors[index];
                Color color2 = m_Colors[index + 1];

                // Color arithmetic in WPF also blends alpha, so semi-transparent stops interpolate
                // their opacity too.
                result = color1 + (color2 - color1) * (Single)fraction;
            }
            return result;
        }

        /// <summary>
        /// Gets <see cref="LinearGradientBrush"/> with all colors set in picker
        /// </summary>
        public LinearGradientBrush GetLinearGradientBrush()
        {
            LinearGradientBrush result = new LinearGradientBrush();
            // Horizontal gradient across the middle, left to right in relative coordinates.
            result.StartPoint = new Point(0.0, 0.5);
            result.EndPoint = new Point(1.0, 0.5);
            for (int i = 0; i < m_Colors.Count; i++)
                result.GradientStops.Add(new GradientStop(m_Colors[i], (Double)i / (m_Colors.Count - 1)));
            // Frozen so the brush is immutable and usable across threads.
            result.Freeze();
            return result;
        }

        public override string ToString()
        {
            return $"{nameof(GradientColorPicker)}: {base.m_Colors.Count} color(s)";
        }
    }
}
