using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace BaseFramework.Controls
{
    public static class Drawings
    {
        /// <summary>
        /// One filled figure through the points in their order; a closed figure joins the last
        /// point back to the first. No points give an empty geometry.
        /// </summary>
        public static PathGeometry CreatePathGeometry(IEnumerable<Point> points, bool isClosed, FillRule fillRule = FillRule.EvenOdd)
        {
            List<Point> list = points.ToList();
            PathGeometry geometry = new PathGeometry { FillRule = fillRule };
            if (list.Count > 0)
                geometry.Figures.Add(new PathFigure(list[0], new PathSegment[] { new PolyLineSegment(list.Skip(1), true) }, isClosed));
            return geometry;
        }
    }
}
