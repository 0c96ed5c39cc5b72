/*
 * Sets up the 2.4 GHz BandChart: its channel positions, its rounding size and its default
 * viewport.
 */
using System.Windows;

namespace LorlaTo.Controls
{
    /// <summary>
    /// Represents 2.4 GHz band chart.
    /// </summary>
    public class Band24Chart : BandChart
    {
        #region Fields

        private static readonly Rect s_Range;

        #endregion

        /// <summary>
        /// Fourteen channel positions on the x axis, in viewport units. A new array is built on
        /// each read.
        /// </summary>
        protected override double[] Channels => new double[]
        {
            2412, 2417, 2422, 2427, 2432, 2437, 2442, 2447, 2452, 2457, 2462, 2467, 2472, 2484,
        };

        /// <summary>
        /// About 1.87 by 3.33 viewport units for the 112 by 100 range.
        /// </summary>
        protected override Size TrapezeRounding =>
            new Size(s_Range.Width / 60.0, s_Range.Height / 30.0);

        static Band24Chart()
        {
            // X spans 2392 to 2504, 20 beyond the first and last channel; Y spans 0 to 100.
            // Overriding through s_ViewportPropertyKey makes this the default viewport of every
            // Band24Chart.
            s_Range = new Rect(2392, 0, 112, 100);

            PropertyMetadata metadata = new FrameworkPropertyMetadata(
                s_Range, FrameworkPropertyMetadataOptions.AffectsRender);
            ViewportProperty.OverrideMetadata(
                typeof(Band24Chart), metadata, s_ViewportPropertyKey);
        }
    }
}
