/*
 * Treats the inherited palette as evenly spaced stops from 0 to 1. It can either sample the color
 * at a given fraction or build a horizontal WPF brush from the same stops. Both place color i at i
 * / (Count - 1), using the two-color minimum guaranteed by the base constructor.
 */
using System;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Heatmaps.Render
{

    public class GradientColorPicker : ColorPicker
    {

        #region Constructors

        public GradientColorPicker(params Color[] colors) : base(colors)
        {
        }

        #endregion

        #region Public Members

        public Color GetColorForPercentage(Double percentage)
        {
            if (percentage < 0 || 1 < percentage)
                throw new ParameterException(nameof(percentage), percentage);

            // For example, with three colors and 0.75 the result is 1.5, giving integral part 1
            // and fractional part 0.5, so the color lies halfway between colors 1 and 2.
            var gradientPercentage = percentage * (m_Colors.Count - 1);

            Color result;

            var integralPart = (Int32) Math.Floor(gradientPercentage);

            var fractionalPart = gradientPercentage - Math.Floor(gradientPercentage);

            // At percentage 1 the fractional part is zero and integralPart is the last index, so
            // this branch avoids reading a next color past the end.
            if (fractionalPart == 0)
            {
                result = m_Colors[integralPart];
            }
            else
            {
                var color = m_Colors[integralPart];
                var nextColor = m_Colors[integralPart + 1];

                // Linear blend from color toward nextColor by the fractional part, using the WPF
                // Color arithmetic operators.
                result = color + (nextColor - color) * (Single) fractionalPart;
            }

            return result;
        }

        public LinearGradientBrush GetLinearGradientBrush()
        {
            var brush = new LinearGradientBrush();

            // In relative coordinates these points run the gradient left to right across the
            // middle of the painted area.
            brush.StartPoint = new Point(0, 0.5);
            brush.EndPoint = new Point(1, 0.5);

            for (Int32 index = 0; index < m_Colors.Count; index++)
            {
                // Offsets are i / (Count - 1), for example 0, 0.5 and 1 for three colors; the
                // Double cast stops integer division from turning every offset except the last
                // into 0.
                brush.GradientStops.Add(new GradientStop(m_Colors[index], (Double) index / (m_Colors.Count - 1)));
            }

            // A frozen brush cannot be modified and can be shared across threads.
            brush.Freeze();

            return brush;
        }

        public override String ToString() => DebuggerDisplayHelper.GetDebugName(this).And(String.Format("{0} color(s)", m_Colors.Count));

        #endregion

    }

}
