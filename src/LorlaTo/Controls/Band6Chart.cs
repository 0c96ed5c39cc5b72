/*
 * Sets up the 6 GHz BandChart: its channel positions, its rounding size and its default viewport.
 */
using System.Windows;

namespace LorlaTo.Controls
{
    /// <summary>
    /// Represents 6 GHz band chart.
    /// </summary>
    public class Band6Chart : BandChart
    {
        #region Fields

        private static readonly Rect s_Range;

        #endregion

        /// <summary>
        /// Fifty-nine channel positions, 20 apart, from 5955 to 7115. A new array is built on each
        /// read.
        /// </summary>
        protected override double[] Channels => new double[]
        {
            5955, 5975, 5995, 6015, 6035, 6055, 6075, 6095, 6115, 6135, 6155, 6175,
            6195, 6215, 6235, 6255, 6275, 6295, 6315, 6335, 6355, 6375, 6395, 6415,
            6435, 6455, 6475, 6495, 6515, 6535, 6555, 6575, 6595, 6615, 6635, 6655,
            6675, 6695, 6715, 6735, 6755, 6775, 6795, 6815, 6835, 6855, 6875, 6895,
            6915, 6935, 6955, 6975, 6995, 7015, 7035, 7055, 7075, 7095, 7115
        };

        /// <summary>
        /// About 8.06 by 1.67 viewport units for the 1290 by 100 range; the divisors here are
        /// larger than in the other two bands.
        /// </summary>
        protected override Size TrapezeRounding => 
            new Size(s_Range.Width / 160.0, s_Range.Height / 60.0);

        static Band6Chart()
        {
            // X spans 5850 to 7140, 105 below the first channel and 25 above the last; Y spans 0
            // to 100. The key override makes this the default viewport of every Band6Chart.
            s_Range = new Rect(5850, 0, 1290, 100);

            PropertyMetadata metadata = new FrameworkPropertyMetadata(
                s_Range, FrameworkPropertyMetadataOptions.AffectsRender);
            ViewportProperty.OverrideMetadata(
                typeof(Band6Chart), metadata, s_ViewportPropertyKey);
        }
    }
}
