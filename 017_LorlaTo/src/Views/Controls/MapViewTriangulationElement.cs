/*
 * Draws a fixed set of edges and value-labelled dots on the map view, converting each stored
 * origin-space point to target coordinates through the navigator at render time. The dot and edge
 * lists are copied once in the constructor and are not changed afterwards. Only the dot drawing
 * mode can be switched later, and switching it signals invalidation. Pens and brushes are looked
 * up once from application resources by the static constructor and are shared by all instances.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Core.Exceptions;


namespace LorlaTo.Views.Controls
{
    public class MapViewTriangulationElement : MapViewElement
    {

        private readonly List<Dot> m_Dots;

        private readonly List<Edge> m_Edges;

        /// <summary>
        /// Selects between large labelled dots (radius 15) and small plain dots (radius 4); the
        /// constructor starts it as true.
        /// </summary>
        private bool m_UseDetailedDots;

        public bool UseDetailedDots
        {
            get { return m_UseDetailedDots; }
            set
            {
                // Invalidation is raised only on an actual change, so assigning the same value
                // again does nothing.
                if (m_UseDetailedDots != value)
                {
                    m_UseDetailedDots = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public MapViewTriangulationElement(IEnumerable<Dot> dots, IEnumerable<Edge> edges)
        {
            if (dots == null)
                throw new ParameterException("dots", dots);

            if (edges == null)
                throw new ParameterException("edges", edges);

            // Both sequences are enumerated once here into new lists, so later changes to the
            // caller's sequences do not alter what is drawn.
            m_Dots = new List<Dot>(dots);
            m_Edges = new List<Edge>(edges);
            m_UseDetailedDots = true;
        }


        private static readonly Pen s_EdgePen;

        private static readonly Brush s_DotBrush;

        private static readonly Brush s_DotTextBrush;


        static MapViewTriangulationElement()
        {
            // Application.Current must exist when the type is first used; TryFindResource returns
            // null for a missing key, which leaves the field null.
            s_EdgePen = (Pen)Application.Current.TryFindResource("Pen_FF000000_1");
            s_DotBrush = (Brush)Application.Current.TryFindResource("Brush_FF000000");
            s_DotTextBrush = (Brush)Application.Current.TryFindResource("Brush_FFFFFFFF");
        }

        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null)
                throw new ParameterException("renderer", renderer);

            if (navigator == null)
                throw new ParameterException("navigator", navigator);
            
            // Edges are drawn first so the dots are painted over their endpoints.
            foreach (Edge edge in m_Edges)
            {
                renderer.Context.DrawLine(s_EdgePen, navigator.GetTargetCoords(edge.Begin), navigator.GetTargetCoords(edge.End));
            }

            if (m_UseDetailedDots)
            {
                foreach (Dot dot in m_Dots)
                {
                    Point p = navigator.GetTargetCoords(dot.Position);
                    renderer.Context.DrawEllipse(s_DotBrush, null, p, 15, 15);
                    // The format keeps at most one decimal, e.g. 3.14 becomes "3.1" and 7 becomes
                    // "7"; the label uses size 10 in the renderer's default typeface.
                    FormattedText text = renderer.GetFormattedText(dot.Value.ToString("#0.#"), renderer.TypefaceDefault, 10, s_DotTextBrush);
                    // Subtracting half the text size centres the label on the dot: a 20 by 12
                    // label at (100, 50) is drawn from (90, 44).
                    renderer.Context.DrawText(text, new Point(p.X - 0.5 * text.Width, p.Y - 0.5 * text.Height));
                }
            }
            else
            {
                foreach (Dot dot in m_Dots)
                {
                    Point p = navigator.GetTargetCoords(dot.Position);
                    renderer.Context.DrawEllipse(s_DotBrush, null, p, 4, 4);
                }
            }
        }


        /// <summary>
        /// Value type pairing a map position with the number shown as the dot's label; the
        /// one-argument constructor sets the value to 0.
        /// </summary>
        public struct Dot
        {

            private Point m_Position;

            private double m_Value;

            public Point Position
            {
                get { return m_Position; }
                set { m_Position = value; }
            }

            public double Value
            {
                get { return m_Value; }
                set { m_Value = value; }
            }

            public Dot(Point position)
            {
                m_Position = position;
                m_Value = 0;
            }

            public Dot(Point position, double value)
            {
                m_Position = position;
                m_Value = value;
            }

        }

        /// <summary>
        /// Value type holding the two origin-space endpoints of one drawn line segment.
        /// </summary>
        public struct Edge
        {

            private Point m_Begin;

            private Point m_End;

            public Point Begin
            {
                get { return m_Begin; }
                set { m_Begin = value; }
            }

            public Point End
            {
                get { return m_End; }
                set { m_End = value; }
            }

            public Edge(Point begin, Point end)
            {
                m_Begin = begin;
                m_End = end;
            }

        }

    }

}
