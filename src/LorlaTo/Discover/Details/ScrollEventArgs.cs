using System;

namespace LorlaTo.Discover.Details
{
    /// <summary>Provides data for the <see cref="Chart.Scrolling"/> event.</summary>
    public class ScrollEventArgs : EventArgs
    {
        /// <summary>Gets the position of the view on the canvas, from 0 (start) to 1 (end).</summary>
        public double Position { get; }

        /// <summary>Initializes a new instance of the <see cref="ScrollEventArgs"/> class.</summary>
        public ScrollEventArgs(double position)
        {
            Position = position;
        }
    }
}
