/*
 * Orders points by X, and by Y when X is equal, through one shared instance, since the constructor
 * is private.
 */
using System.Collections.Generic;

namespace LorlaTo.Core.Heatmaps
{
    public class PointComparer: IComparer<Point>
    {
        public static readonly PointComparer Default = new PointComparer();

        private PointComparer()
        {
        }

        public int Compare(Point origin, Point target)
        {
            int rs = origin.X.CompareTo(target.X);

            if (rs == 0)
            {
                rs = origin.Y.CompareTo(target.Y);
            }

            return rs;
        }
    }
}
