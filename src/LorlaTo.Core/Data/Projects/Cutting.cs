using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Core.Heatmaps.Shapes;
using JetBrains.Annotations;

namespace LorlaTo.Core.Data.Projects
{
    /// <summary>
    /// Represents a zone cutting, which can be part of an overlap.
    /// </summary>
    [PublicAPI]
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class Cutting
    {
        private readonly List<Point> m_Points;

        /// <summary>
        /// Gets a system of points the cutting.
        /// </summary>
        [PublicAPI]
        public IReadOnlyList<Point> Points => m_Points;

        /// <summary>
        /// Creates a new cutting with the given points.
        /// </summary>
        [PublicAPI]
        public Cutting(IEnumerable<Point> points)
        {
            if (points == null)
            {
                throw new ParameterException(nameof(points), points);
            }
            m_Points = new List<Point>(points);
        }

        /// <summary>
        /// Returns true if the cutting is considered empty.
        /// </summary>
        [PublicAPI]
        public bool IsEmpty()
        {
            // Duplicate points are removed first, so a shape like A, B, A, C still counts as three
            // distinct points.
            List<Point> unique = m_Points.Distinct().ToList();
            // Fewer than three distinct points, or all of them on one line, enclose no area.
            return unique.Count < 3 || Point.BelongToOneLine(unique);
        }

        #region Debugger

        private string GetDebuggerDisplay()
        {
            return (string)this.GetDebugName()
                .And($"has {m_Points.Count} point(s)");
        }

        #endregion
    }
}
