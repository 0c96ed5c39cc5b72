using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LorlaTo.Core.Heatmaps;


using BaseFramework.Core.Exceptions;



namespace LorlaTo.Core.Data.Projects;





/* ===========================================================================
 *
 * 1) At the moment, "Cutting" is just a wrapper over a private list of points.
 *
 * 2) "Cutting.IsEmpty()" treats degenerated cutting (points lie on one line) as
 *    "empty".
 *
 * 3) Now semantics of "ZoneBase.Cutting" is unspecified. We use it to hold data
 *    from *.nsz: each zone contains a list of points that define a big part of
 *    a zone area.
 *
 * ======================================================================== */
//
[DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
public class Cutting
{
    private readonly List<Point> m_Points;

    public IReadOnlyList<Point> Points => m_Points;




    /// <summary> Default constructor to deserialize. </summary>
    public Cutting()
    {
        m_Points = new List<Point>();
    }

    public Cutting(IEnumerable<Point> points)
    {
        if (points == null)
            throw new ParameterException("points", points);

        // Copies the points so later changes to the caller's sequence do not reach this cutting.
        m_Points = new List<Point>(points);
    }




    public Boolean IsEmpty()
    {
        // Fewer than three points, or points within 1.0 of one line, enclose no area, so the
        // cutting counts as empty.
        return (m_Points.Count < 3) || Point.BelongToOneLine(m_Points, 1.0);

        /*  Can't use "Area == 0" because of genuine equality problems.
         *  "Point.BelongToOneLine" at least gives some confidence about correct
         *  calculations. */
    }




    private String GetDebuggerDisplay()
    {
        return typeof(Cutting).Name + ": has " + m_Points.Count + " point(s)";
    }
}
