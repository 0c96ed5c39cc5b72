/*
 * Holds a fixed X/Y position with a weight. Only the weight can change after construction, and
 * only through SetAbsWeight, which makes it non-negative: for example, -2.5 becomes 2.5.
 */
using System;

namespace LorlaTo.Core.Data.Predictive
{
    public class DataPoint
    {
        #region Fields

        private readonly double m_X;
        private readonly double m_Y;
        private double m_Weight;

        #endregion Fields

        #region Properties

        public double X { get { return m_X; } }

        public double Y { get { return m_Y; } }

        public double Weight { get { return m_Weight; } }

        #endregion Properties

        #region Methods

        public void SetAbsWeight()
        {
            m_Weight = Math.Abs(m_Weight);
        }

        #endregion Methods

        #region Constructors

        public DataPoint(double x, double y, double weight)
        {
            m_X = x;
            m_Y = y;
            m_Weight = weight;
        }

        #endregion Constructors
    }
}
