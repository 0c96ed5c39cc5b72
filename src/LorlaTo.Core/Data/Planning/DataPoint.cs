using System;
using LorlaTo.Core.Heatmaps;

namespace LorlaTo.Core.Data.Planning
{
    /// <summary>
    /// Optimized structure which represents single point of heatmap calculation. 
    /// Used as input data for interpolation construction. 
    /// </summary>
    public class DataPoint
    {
        /// <summary>
        /// Stores X coordinate of the point.
        /// </summary>
        private readonly double m_X;

        /// <summary>
        /// Stores Y coordinate of the point.
        /// </summary>
        private readonly double m_Y;

        /// <summary>
        /// Stores weight of the dataPoint
        /// </summary>
        private double m_Weight;

        /// <summary>
        /// Gets X coordinate of the point.
        /// </summary>
        public double X
        {
            get { return m_X; }
        }

        /// <summary>
        /// Gets Y coordinate of the point.
        /// </summary>
        public double Y
        {
            get { return m_Y; }
        }

        /// <summary>
        /// Gets weight of the dataPoint
        /// </summary>
        public double Weight
        {
            get { return m_Weight; }
        }

        /// <summary>
        /// Set absolute value of RSSI weight. Used for RSSI heatmaps when RSSI values become negative due to IDW interpolation
        /// </summary>
        public void SetAbsWeight()
        {
            // This is the only way the weight can change after construction; a weight of -70
            // becomes 70, and calling it again changes nothing.
            m_Weight = Math.Abs(m_Weight);
        }

        /// <summary>
        /// Creates new data point.
        /// </summary>
        /// <param name="x">X coordinate of the point.</param>
        /// <param name="y">Y coordinate of the point.</param>
        /// <param name="weight">weight of the dataPoint.</param>
        public DataPoint(double x, double y, double weight)
        {
            // X and Y are fixed for the life of the point, while the weight can still be changed
            // by SetAbsWeight.
            m_X = x;
            m_Y = y;
            m_Weight = weight;
        }
    }
}
