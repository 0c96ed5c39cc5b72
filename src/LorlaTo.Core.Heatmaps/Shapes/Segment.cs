using System;
using BaseFramework;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Core.Heatmaps.Shapes
{

    /// <summary>
    /// Represents a segment.
    /// </summary>
    public struct Segment : IEquatable<Segment>
    {

        #region Public Static Members

        /// <summary>
        /// Gets a default segment.
        /// </summary>
        public static readonly Segment Default;

        #endregion

        #region Private Fields

        private Point m_Begin;
        private Point m_End;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a begin.
        /// </summary>
        public Point Begin
        {
            get => m_Begin;
            set => m_Begin = value;
        }

        /// <summary>
        /// Gets or sets an end.
        /// </summary>
        public Point End
        {
            get => m_End;
            set => m_End = value;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Segment"/> structure.
        /// </summary>
        /// <param name="begin">A begin.</param>
        /// <param name="end">An end.</param>
        public Segment(Point begin, Point end)
        {
            m_Begin = begin;
            m_End = end;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Deconstructs the current instance.
        /// </summary>
        /// <param name="begin">A begin.</param>
        /// <param name="end">An end.</param>
        public void Deconstruct(out Point begin, out Point end)
        {
            begin = m_Begin;
            end = m_End;
        }

        /// <summary>
        /// Determines whether the specified point is on the boundary of the current segment.
        /// </summary>
        /// <param name="point">A point.</param>
        /// <param name="tolerance">A non-negative tolerance.</param>
        /// <returns>A value indicating whether the point is on the boundary of the current segment.</returns>
        /// <exception cref="ParameterException"><paramref name="tolerance"/> is invalid.</exception>
        public Boolean Contains(Point point, Double tolerance = Vector.TOLERANCE)
        {
            if (Double.IsNaN(tolerance) || Double.IsInfinity(tolerance) || tolerance < 0)
                throw new ParameterException(nameof(tolerance), tolerance);

            // ad is the segment direction and ap runs from the start to the tested point.
            var ad = m_End - m_Begin;
            var ap = point - m_Begin;

            Boolean result;

            // A degenerate segment is a single point, so the test becomes a distance check against
            // the start.
            if (ad.Length == 0)
            {
                result = ap.Length <= tolerance;
            }
            else
            {
                // factor is the scalar projection of ap on ad, where 0 means Begin and 1 means
                // End. For example, with ad (4,0) and ap (2,3), factor is 8/16 = 0.5.
                var factor = ad * ap / Math.Pow(ad.Length, 2);
                // radius is the perpendicular offset from the line; in the example it is (0,3), so
                // its length 3 is compared with the tolerance.
                var radius = ap - factor * ad;

                // The tolerance applies only sideways; along the segment the bounds 0 and 1 are
                // exact, so a point just past an end is excluded.
                result = 0 <= factor && factor <= 1 && radius.Length <= tolerance;
            }

            return result;
        }

        /// <summary>
        /// Gets a projection of the specified point on the current segment.
        /// </summary>
        /// <param name="point">A point.</param>
        /// <param name="contained">A value indicating whether to consider only inner segments.</param>
        /// <returns>A projection of the specified point on the current segment.</returns>
        public Point? GetProjection(Point point, Boolean contained = true)
        {
            var ad = m_End - m_Begin;
            var ap = point - m_Begin;

            Point? result;

            // A zero-length segment has no direction to project onto, so null is returned whatever
            // contained says.
            if (ad.Length == 0)
            {
                result = null;
            }
            else
            {
                var factor = ad * ap / Math.Pow(ad.Length, 2);

                // With contained false, the projection onto the infinite line is returned even
                // beyond the ends.
                result = !contained || 0 <= factor && factor <= 1 ? (Point?) (m_Begin + factor * ad) : null;
            }

            return result;
        }

        /// <summary>
        /// Determines whether the specified point is on the left side of the current segment.
        /// </summary>
        /// <param name="point">A point.</param>
        /// <param name="tolerance">A non-negative tolerance.</param>
        /// <returns>A value indicating whether the point is on the left side of the current segment.</returns>
        /// <exception cref="ParameterException"><paramref name="tolerance"/> is invalid.</exception>
        public Boolean IsOnLeft(Point point, Double tolerance = Vector.TOLERANCE)
        {
            if (Double.IsNaN(tolerance) || Double.IsInfinity(tolerance) || tolerance < 0)
                throw new ParameterException(nameof(tolerance), tolerance);

            var ad = m_End - m_Begin;
            var ap = point - m_Begin;

            Boolean result;

            if (ad.Length == 0)
            {
                result = false;
            }
            else
            {
                var factor = ad * ap / Math.Pow(ad.Length, 2);
                var radius = ap - factor * ad;

                // The sign of the 2D cross product gives the side: positive is counter-clockwise,
                // left in a y-up frame. Points within the tolerance of the line count as neither
                // side.
                result = 0 < ad % ap && tolerance < radius.Length;
            }

            return result;
        }

        /// <summary>
        /// Determines whether the specified point is on the right side of the current segment.
        /// </summary>
        /// <param name="point">A point.</param>
        /// <param name="tolerance">A non-negative tolerance.</param>
        /// <returns>A value indicating whether the point is on the right side of the current segment.</returns>
        /// <exception cref="ParameterException"><paramref name="tolerance"/> is invalid.</exception>
        public Boolean IsOnRight(Point point, Double tolerance = Vector.TOLERANCE)
        {
            if (Double.IsNaN(tolerance) || Double.IsInfinity(tolerance) || tolerance < 0)
                throw new ParameterException(nameof(tolerance), tolerance);

            var ad = m_End - m_Begin;
            var ap = point - m_Begin;

            Boolean result;

            if (ad.Length == 0)
            {
                result = false;
            }
            else
            {
                var factor = ad * ap / Math.Pow(ad.Length, 2);
                var radius = ap - factor * ad;

                // This mirrors IsOnLeft with a negative cross product; points near the line are on
                // neither side.
                result = ad % ap < 0 && tolerance < radius.Length;
            }

            return result;
        }

        /// <summary>
        /// Indicates whether the specified object and the current instance represents the same segment.
        /// </summary>
        /// <param name="instance">An object to compare with the current instance.</param>
        /// <returns>A value indicating whether the specified object and the current instance represents the same segment.</returns>
        public override Boolean Equals(Object instance) => (instance is Segment i) && Equals(i);

        /// <summary>
        /// Indicates whether the specified instance and the current instance represents the same segment.
        /// </summary>
        /// <param name="instance">An instance to compare with the current instance.</param>
        /// <returns>A value indicating whether the specified instance and the current instance represents the same segment.</returns>
        public Boolean Equals(Segment instance) => m_Begin.Equals(instance.m_Begin) && m_End.Equals(instance.m_End);

        /// <summary>
        /// Gets a hash code of the current instance.
        /// </summary>
        /// <returns>A hash code of the current instance.</returns>
        public override Int32 GetHashCode() => Hashing.Calc(m_Begin, m_End);

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>The object's string equivalent.</returns>
        public override String ToString() => DebuggerDisplayHelper.GetDebugName(this).And(m_Begin.X.ToString("#0.##")).And(m_Begin.Y.ToString("#0.##")).And(m_End.X.ToString("#0.##")).And(m_End.Y.ToString("#0.##"));

        #endregion

        #region Operators

        public static Boolean operator ==(Segment origin, Segment target) => origin.Equals(target);

        public static Boolean operator !=(Segment origin, Segment target) => !origin.Equals(target);

        #endregion

    }

}
