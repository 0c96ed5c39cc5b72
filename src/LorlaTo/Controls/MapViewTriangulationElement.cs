namespace LorlaTo.Controls;

using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using BaseFramework.Exceptions;

/// <summary>
/// MapView element for drawing triangulation over MapView.
/// </summary>
public class MapViewTriangulationElement : MapViewElement
{
    /// <summary>
    /// Loaded once from application resources in the static constructor; if a resource key is
    /// missing the cast yields null and drawing uses no pen or brush.
    /// </summary>
    private static readonly Pen s_EdgePen;
    private static readonly Brush s_DotBrush, s_DotTextBrush;

    private readonly List<Dot> m_Dots;
    private readonly List<Edge> m_Edges;
    private bool m_UseDetailedDots;

    /// <summary>
    /// Triangulation detailed dots rendering option.
    /// </summary>
    public bool UseDetailedDots
    {
        get => m_UseDetailedDots;
        set
        {
            if (m_UseDetailedDots != value)
            {
                m_UseDetailedDots = value;
                RaiseInvalidatedEvent();
            }
        }
    }

    /// <summary>
    /// Constructs a new MapViewTriangulationElement with specified dots and edges parameters.
    /// </summary>
    /// <param name="dots">MapView element triangulation dots collection parameter.</param>
    /// <param name="edges">MapView element triangulation edges collection parameter.</param>
    public MapViewTriangulationElement(IEnumerable<Dot> dots, IEnumerable<Edge> edges)
    {
        if (dots is null)
            throw new ParameterException(nameof(dots), dots);
        if (edges is null)
            throw new ParameterException(nameof(edges), edges);
        // Both inputs are copied, so later changes to the caller's collections do not affect what
        // is drawn.
        m_Dots = new List<Dot>(dots);
        m_Edges = new List<Edge>(edges);
        // Detailed dots are the default; the setter raises invalidation only on an actual change.
        m_UseDetailedDots = true;
    }

    static MapViewTriangulationElement()
    {
        s_EdgePen = (Pen)Application.Current.TryFindResource("Pen_FF000000_1");
        s_DotBrush = (Brush)Application.Current.TryFindResource("Brush_FF000000");
        s_DotTextBrush = (Brush)Application.Current.TryFindResource("Brush_FFFFFFFF");
    }

    /// <summary>
    /// Edges are drawn before dots so the dots sit on top of the lines meeting at them.
    /// </summary>
    public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
    {
        if (renderer is null)
            throw new ParameterException(nameof(renderer), renderer);
        if (navigator is null)
            throw new ParameterException(nameof(navigator), navigator);
        foreach (Edge edge in m_Edges)
        {
            renderer.Context.DrawLine(s_EdgePen, navigator.GetTargetCoords(edge.Begin), navigator.GetTargetCoords(edge.End));
        }
        if (m_UseDetailedDots)
        {
            foreach (Dot dot in m_Dots)
            {
                Point position = navigator.GetTargetCoords(dot.Position);
                // A 15-pixel radius in screen space leaves room for the value label; dot size does
                // not change with zoom.
                renderer.Context.DrawEllipse(s_DotBrush, null, position, 15.0, 15.0);
                // The value is shown with at most one decimal, for example 12.34 as "12.3" and 7
                // as "7".
                FormattedText formatted_text = renderer.GetFormattedText(dot.Value.ToString("#0.#"), renderer.TypefaceDefault, 10.0, s_DotTextBrush);
                // Offsetting by half the text size centres the label on the dot, for example a 20
                // by 12 label at (100, 50) is drawn from (90, 44).
                renderer.Context.DrawText(formatted_text, new Point(position.X - 0.5 * formatted_text.Width, position.Y - 0.5 * formatted_text.Height));
            }
        }
        else
        {
            foreach (Dot dot in m_Dots)
            {
                Point position = navigator.GetTargetCoords(dot.Position);
                // Compact mode draws only a 4-pixel dot without a label.
                renderer.Context.DrawEllipse(s_DotBrush, null, position, 4.0, 4.0);
            }
        }
    }

    /// <summary>
    /// The object of the triangulation dot.
    /// </summary>
    public struct Dot
    {
        private Point m_Position;
        private double m_Value;

        /// <summary>
        /// The position of the dot.
        /// </summary>
        public Point Position
        {
            get => m_Position;
            set => m_Position = value;
        }

        /// <summary>
        /// The value of the dot.
        /// </summary>
        public double Value
        {
            get => m_Value;
            set => m_Value = value;
        }

        /// <summary>
        /// Creates a new MapViewTriangulationElement.Dot with specified position.
        /// </summary>
        /// <param name="position">The position of the dot.</param>
        public Dot(Point position)
        {
            m_Position = position;
            m_Value = 0.0;
        }

        /// <summary>
        /// Creates a new MapViewTriangulationElement.Dot with specified position and value.
        /// </summary>
        /// <param name="position">The position of the dot.</param>
        /// <param name="value">The value of the dot.</param>
        public Dot(Point position, double value)
        {
            m_Position = position;
            m_Value = value;
        }
    }

    /// <summary>
    /// The object of the triangulation edge.
    /// </summary>
    public struct Edge
    {
        private Point m_Begin;
        private Point m_End;

        /// <summary>
        /// The begin of the edge.
        /// </summary>
        public Point Begin
        {
            get => m_Begin;
            set => m_Begin = value;
        }

        /// <summary>
        /// The end of the edge.
        /// </summary>
        public Point End
        {
            get => m_End;
            set => m_End = value;
        }

        /// <summary>
        /// Creates a new MapViewTriangulationElement.Edge with specified positions.
        /// </summary>
        /// <param name="begin">The begin point of the edge.</param>
        /// <param name="end">The end point of the edge.</param>
        public Edge(Point begin, Point end)
        {
            m_Begin = begin;
            m_End = end;
        }
    }
}
