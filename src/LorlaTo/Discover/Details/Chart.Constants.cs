using System;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using static System.Math;

namespace LorlaTo.Discover.Details
{
    public partial class Chart
    {
        /// <summary>
        ///     The layout padding.
        /// </summary>
        private const int PADDING = 10;

        /// <summary>
        ///     The distance between the grid and the labels.
        /// </summary>
        private const int LABEL_MARGIN = 4;

        /// <summary>
        ///     The scrollbar thickness.
        /// </summary>
        private const int SCROLL_THICKNESS = 7;

        /// <summary>
        ///     The distance from a scroll to a label.
        /// </summary>
        private const int SCROLL_MARGIN = 4;

        /// <summary>
        ///     The smallest possible scroll width.
        /// </summary>
        private const int SCROLL_MIN_SIZE = 30;

        /// <summary>
        ///     The signal coordinate label pattern.
        /// </summary>
        private const string SIGNAL_LABEL_PATTERN = "-00";

    }
}
