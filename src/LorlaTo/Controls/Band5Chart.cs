/*
 * Sets up the 5 GHz BandChart: its channel positions, its rounding size and its default viewport.
 */
using System.Windows;

namespace LorlaTo.Controls
{
    /// <summary>
    /// Represents 5 GHz band chart.
    /// </summary>
    public class Band5Chart : BandChart
    {
        #region Fields

        private static readonly Rect s_Range;

        #endregion

        /// <summary>
        /// Twenty-four channel positions in three groups, with gaps after 5320 and after 5700. A
        /// new array is built on each read.
        /// </summary>
        protected override double[] Channels => new double[]
        {
            5180, 5200, 5220, 5240, 5260, 5280, 5300, 5320,
            5500, 5520, 5540, 5560, 5580, 5600, 5620, 5640, 5660, 5680, 5700,
            5745, 5765, 5785, 5805, 5825
        };

        /// <summary>
        /// About 9.56 by 3.33 viewport units for the 765 by 100 range.
        /// </summary>
        protected override Size TrapezeRounding =>
            new Size(s_Range.Width / 80.0, s_Range.Height / 30.0);

        static Band5Chart()
        {
            // X spans 5080 to 5845, 100 below the first channel and 20 above the last. The key
            // override makes this the default viewport of every Band5Chart.
            s_Range = new Rect(5080, 0, 765, 100);

            PropertyMetadata metadata = new FrameworkPropertyMetadata(
                s_Range, FrameworkPropertyMetadataOptions.AffectsRender);
            ViewportProperty.OverrideMetadata(
                typeof(Band5Chart), metadata, s_ViewportPropertyKey);
        }
    }
}
