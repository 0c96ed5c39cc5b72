/*
 * Holds a 2D position that starts at the given coordinates and can be shifted by vectors,
 * recording whether any nonzero shift was applied.
 */
using System.Windows;


namespace LorlaTo.Controls.Planning
{
    public class AlignLevelConstructor
    {
        private double m_X;
        private double m_Y;
        private bool   m_IsOffset;


        public double X
            => m_X;


        public double Y
            => m_Y;


        /// <summary>
        /// Built from the current fields on each read, so it reflects later offsets.
        /// </summary>
        public Point Location
            => new Point(m_X, m_Y);


        public bool IsOffset
            => m_IsOffset;


        public AlignLevelConstructor(double x, double y)
        {
            m_X = x;
            m_Y = y;
            m_IsOffset = false;
        }


        public void Offset(Vector offset)
        {
            // A zero vector changes neither the position nor the flag, so IsOffset becomes true
            // only after an actual move.
            if (offset != default(Vector))
            {
                m_X       += offset.X;
                m_Y       += offset.Y;
                m_IsOffset = true;
            }
        }
    }
}
