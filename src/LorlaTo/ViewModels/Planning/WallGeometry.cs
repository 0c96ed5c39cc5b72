using LorlaTo.Core.Heatmaps.Shapes;
using LorlaTo.Resources;

namespace LorlaTo.ViewModels.Planning
{
    /// <summary>
    /// This structure describes a wall.
    /// </summary>
    public readonly struct WallGeometry
    {

        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="begin">The beginning of the wall.</param>
        /// <param name="end">The end of the wall.</param>
        /// <param name="bend">Wall bending, cm</param>
        /// <param name="name">The name of the wall</param>
        public WallGeometry(Point begin, Point end, double bend, string name)
        {
            Begin = begin;
            End = end;
            // Stored in centimetres as given.
            Bend = bend;
            Name = name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the beginning position
        /// </summary>
        public Point Begin { get; }

        /// <summary>
        /// Gets the final position
        /// </summary>
        public Point End { get; }

        /// <summary>
        /// Gets the wall bend
        /// </summary>
        public double Bend { get; }

        /// <summary>
        /// Gets the name of the wall
        /// </summary>
        public string Name { get; }

        #endregion
    }
}
