/*
 * Keeps a movable center point alongside the point it was created with, so callers can move the
 * center freely and ask whether it has left its starting position.
 */
using System.Windows;

namespace LorlaTo.Controls.Planning
{
    public class RouterConstructor
    {
        private Point m_PointCenter;
        private readonly Point m_StartPointCenter;

        public Point PointCenter
        {
            get
            {
                return m_PointCenter;
            }

            set
            {
                Point pointCenter = value;
                m_PointCenter = pointCenter;
            }
        }

        /// <summary>
        /// True as soon as the center differs from the value given to the constructor; setting it
        /// back to that exact point makes this false again.
        /// </summary>
        public bool IsOffset => m_PointCenter != m_StartPointCenter;

        public RouterConstructor(Point pointCenter)
        {
            m_PointCenter = pointCenter;
            m_StartPointCenter = pointCenter;
        }
    }
}
