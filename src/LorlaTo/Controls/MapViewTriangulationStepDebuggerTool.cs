/*
 * Draws a step-by-step view of a triangulation run on the map: a fixed set of initial points plus
 * optional snapshots of the run (current points, triangulation edges, border edges, the current
 * segment, a conjugate point and convex envelope points). The caller assigns the snapshot
 * properties and then calls UpdateVisual to get a redraw, because the property setters only store
 * values. Reset clears the snapshots but keeps the initial points and the hover state. Mouse
 * positions are used only to track hovering over an initial point, which Render highlights
 * together with a box showing its coordinates; no drag is ever captured.
 */
namespace LorlaTo.Controls;

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Media;

using BaseFramework.Exceptions;

/// <summary>
/// MapView triangulation debugger tool.
/// </summary>
public class MapViewTriangulationStepDebuggerTool : MapViewTool
{
    /// <summary>
    /// Copied once in the constructor; this is the only set used for hover hit-testing, and Render
    /// draws it on every pass.
    /// </summary>
    private readonly List<Point> m_InitialPoints;
    /// <summary>
    /// Each snapshot field left null simply skips its layer in Render.
    /// </summary>
    private IEnumerable<Point>? m_Points;
    private IEnumerable<(Point a, Point b)>? m_Triangulation;
    private IEnumerable<(Point a, Point b)>? m_Borders;
    private (Point, Point)? m_SegmentCurrent;
    private Point? m_ConjugatePoint;
    private IEnumerable<Point>? m_ConvexEnvelopePoints;

    /// <summary>
    /// Initial point under the mouse, in origin coordinates; written only by
    /// GetDragCaptureRequestForMousePosition and read by Render to draw the highlight and info box.
    /// </summary>
    private Point? m_HoveredPoint;

    /// <summary>
    /// Sets the points of the triangulation.
    /// </summary>
    public IEnumerable<Point>? Points { get => m_Points; set => m_Points = value; }

    /// <summary>
    /// Sets the triangulation.
    /// </summary>
    public IEnumerable<(Point a, Point b)>? Triangulation { get => m_Triangulation; set => m_Triangulation = value; }

    /// <summary>
    /// Sets the borders of the triangulation.
    /// </summary>
    public IEnumerable<(Point a, Point b)>? Borders { get => m_Borders; set => m_Borders = value; }

    /// <summary>
    /// Sets the current segment of the triangulation.
    /// </summary>
    public (Point, Point)? SegmentCurrent { get => m_SegmentCurrent; set => m_SegmentCurrent = value; }

    /// <summary>
    /// Sets the conjugated point of the triangulation algorithm.
    /// </summary>
    public Point? ConjugatePoint { get => m_ConjugatePoint; set => m_ConjugatePoint = value; }

    /// <summary>
    /// Sets the convex envelop points of the triangulation algorithm (convex hull before extrapolation, points, near the boundary, that have no conjugate).
    /// </summary>
    public IEnumerable<Point>? ConvexEnvelopePoints { get => m_ConvexEnvelopePoints; set => m_ConvexEnvelopePoints = value; }

    /// <summary>
    /// Constructs a new MapViewTriangulationStepDebugger tool.
    /// </summary>
    /// <param name="points">A set of points for triangulation.</param>
    public MapViewTriangulationStepDebuggerTool(IEnumerable<Point> points)
    {
        if (points is null)
            throw new ParameterException(nameof(points), points);
        // The list copy fixes the hit-test set, so later changes to the caller's sequence do not
        // affect it.
        m_InitialPoints = new List<Point>(points);
        m_Points = null;
        m_Triangulation = null;
        m_Borders = null;
        m_SegmentCurrent = null;
        m_ConjugatePoint = null;
        m_ConvexEnvelopePoints = null;

        m_HoveredPoint = null;
    }

    /// <summary>
    /// Resets triangulation current state.
    /// </summary>
    public void Reset()
    {
        // The initial points and the hovered point are left as they are, so the plain dots and any
        // hover box stay visible after a reset.
        m_Points = null;
        m_Triangulation = null;
        m_Borders = null;
        m_SegmentCurrent = null;
        m_ConjugatePoint = null;
        m_ConvexEnvelopePoints = null;
        RaiseInvalidatedEvent();
    }

    /// <summary>
    /// Updates the MapView visual representation of the tool.
    /// </summary>
    public void UpdateVisual()
    {
        // Needed after assigning any snapshot property, because those setters do not raise
        // invalidation themselves.
        RaiseInvalidatedEvent();
    }

    /// <summary>
    /// Used only for hover tracking: it updates m_HoveredPoint and always returns null, so the tool
    /// never takes a drag.
    /// </summary>
    public override DragCaptureRequest? GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
    {
        if (navigator is null)
            throw new ParameterException(nameof(navigator), navigator);
        bool isUpdating = false;
        // A null position skips the search, leaving isUpdating false so any existing hover is
        // cleared below.
        if (position.HasValue)
        {
            Point mouse_point = position.Value;
            foreach (Point point in m_InitialPoints)
            {
                // Hit test in screen coordinates within 2.0 units, the radius of the drawn dot.
                // Example: mouse at (100,100) and a point mapped to (101,101) gives a distance of
                // about 1.41, a hit; the break makes the first match in list order win.
                if ((mouse_point - navigator.GetTargetCoords(point)).Length <= 2.0)
                {
                    // Invalidating only on a change avoids a redraw on every mouse move over the
                    // same point.
                    if (m_HoveredPoint != point)
                    {
                        m_HoveredPoint = point;
                        RaiseInvalidatedEvent();
                    }
                    isUpdating = true;
                    break;
                }
            }
        }
        // Nothing was hit this time but something was hovered before, so the highlight and info
        // box must be removed with a redraw.
        if (!isUpdating && m_HoveredPoint.HasValue)
        {
            m_HoveredPoint = null;
            RaiseInvalidatedEvent();
        }
        return null;
    }

    public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
    {
        if (renderer is null)
            throw new ParameterException(nameof(renderer), renderer);
        if (navigator is null)
            throw new ParameterException(nameof(navigator), navigator);
        // The visible area is converted back to origin coordinates, so every cull test below
        // compares untransformed points directly.
        Rect visibleArea = navigator.GetOriginCoords(renderer.GetRenderBounds(navigator));
        // Layers are drawn in order: black edges, blue borders, red current segment, then the
        // dots, so later layers cover earlier ones.
        if (m_Triangulation is not null)
        {
            Pen pen = new Pen(Brushes.Black, 1.0);
            foreach ((Point a, Point b) in m_Triangulation)
            {
                // An edge is drawn only when both ends are visible, so an edge crossing the view
                // boundary is skipped entirely rather than clipped.
                if (visibleArea.Contains(a) && visibleArea.Contains(b))
                {
                    renderer.Context.DrawLine(pen, navigator.GetTargetCoords(a), navigator.GetTargetCoords(b));
                }
            }
        }
        if (m_Borders is not null)
        {
            Pen pen = new Pen(Brushes.Blue, 1.5);
            foreach ((Point a, Point b) in m_Borders)
            {
                if (visibleArea.Contains(a) && visibleArea.Contains(b))
                {
                    renderer.Context.DrawLine(pen, navigator.GetTargetCoords(a), navigator.GetTargetCoords(b));
                }
            }
        }
        if (m_SegmentCurrent.HasValue)
        {
            Pen pen = new Pen(Brushes.Red, 2.0);
            (Point a, Point b) = m_SegmentCurrent.Value;
            if (visibleArea.Contains(a) && visibleArea.Contains(b))
            {
                renderer.Context.DrawLine(pen, navigator.GetTargetCoords(a), navigator.GetTargetCoords(b));
            }
        }
        {
            // Initial points are drawn as small filled black dots whether or not any snapshot is
            // set.
            Brush brush = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            foreach (Point point in m_InitialPoints)
            {
                if (visibleArea.Contains(point))
                {
                    renderer.Context.DrawEllipse(brush, null, navigator.GetTargetCoords(point), 2.0, 2.0);
                }
            }
        }
        if (m_Points is not null)
        {
            Brush brush = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
            Pen pen = new Pen(brush, 1.0);
            foreach (Point point in m_Points)
            {
                if (visibleArea.Contains(point))
                {
                    // An unfilled blue ring of radius 4 surrounds the radius-2 initial dot at the
                    // same place instead of hiding it.
                    renderer.Context.DrawEllipse(null, pen, navigator.GetTargetCoords(point), 4.0, 4.0);
                }
            }
        }
        if (m_ConjugatePoint.HasValue)
        {
            if (visibleArea.Contains(m_ConjugatePoint.Value))
            {
                // The conjugate point is a filled red dot of radius 4, covering any initial dot or
                // blue ring beneath it.
                renderer.Context.DrawEllipse(Brushes.Red, null, navigator.GetTargetCoords(m_ConjugatePoint.Value), 4.0, 4.0);
            }
        }
        if (m_ConvexEnvelopePoints is not null)
        {
            // Green dots of radius 2 are painted over the black initial dots, recoloring envelope
            // points that coincide with them.
            Brush brush = new SolidColorBrush(Color.FromArgb(255, 0, 200, 0));
            foreach (Point point in m_ConvexEnvelopePoints)
            {
                if (visibleArea.Contains(point))
                {
                    renderer.Context.DrawEllipse(brush, null, navigator.GetTargetCoords(point), 2.0, 2.0);
                }
            }
        }
        // Drawn last so the highlight and info box sit above every other layer; nothing is shown
        // if the hovered point is outside the visible area.
        if (m_HoveredPoint.HasValue)
        {
            var point = m_HoveredPoint.Value;
            if (visibleArea.Contains(point))
            {
                renderer.Context.DrawEllipse(Brushes.Blue, null, navigator.GetTargetCoords(point), 2.0, 2.0);
                RenderInfo(renderer, navigator, point);
            }
        }
    }

    /// <summary>
    /// Draws a white box with a light gray border holding the point's coordinates, its top-left
    /// corner offset by (10,10) screen units from the point. Example: a point mapped to (200,50)
    /// gives a box at (210,60) that is the text width plus 10 wide and the text height plus 4 tall.
    /// </summary>
    private void RenderInfo(MapViewRenderer renderer, MapViewNavigator navigator, Point point)
    {
        var builder = new StringBuilder();
        builder.AppendLine("POINT");
        builder.AppendLine($"X = {point.X}");
        builder.AppendLine($"Y = {point.Y}");
        Pen border_pen;
        Brush background_brush;
        Brush text_brush;
        Point screen_point_target;
        Point screen_point_offset;
        Point screen_point_text;
        Rect screen_rectangle;
        FormattedText formatted_text;
        GuidelineSet guidelines;
        Thickness text_margin;
        {
            string? text = builder.ToString();
            if (text is not null)
            {
                background_brush = new SolidColorBrush(Colors.White);
                var border_brush = new SolidColorBrush(Colors.LightGray);
                text_brush = new SolidColorBrush(Colors.Black);
                border_pen = new Pen(border_brush, 1.0);
                border_pen.StartLineCap = PenLineCap.Flat;
                border_pen.EndLineCap = PenLineCap.Flat;
                screen_point_target = navigator.GetTargetCoords(point);
                screen_point_offset = new Point(10.0, 10.0);
                text_margin = new Thickness(5.0, 2.0, 5.0, 2.0);
                formatted_text = renderer.GetFormattedText(text, renderer.TypefaceDefault, 10.0, text_brush);
                guidelines = new GuidelineSet();
                // Guidelines on the box's left, right, top and bottom edges, shifted by 0.5, let
                // WPF snap the 1-unit border to device pixels so it is not blurred across two
                // pixels.
                guidelines.GuidelinesX.Add(screen_point_target.X + screen_point_offset.X + 0.5);
                guidelines.GuidelinesX.Add(screen_point_target.X + screen_point_offset.X + formatted_text.Width + text_margin.Left + text_margin.Right + 0.5);
                guidelines.GuidelinesY.Add(screen_point_target.Y + screen_point_offset.Y + 0.5);
                guidelines.GuidelinesY.Add(screen_point_target.Y + screen_point_offset.Y + formatted_text.Height + text_margin.Top + text_margin.Bottom + 0.5);
                renderer.Context.PushGuidelineSet(guidelines);
                screen_rectangle = new Rect(screen_point_target.X + screen_point_offset.X, screen_point_target.Y + screen_point_offset.Y, formatted_text.Width + text_margin.Left + text_margin.Right, formatted_text.Height + text_margin.Top + text_margin.Bottom);
                renderer.Context.DrawRectangle(background_brush, border_pen, screen_rectangle);
                screen_point_text = new Point(screen_point_target.X + screen_point_offset.X + text_margin.Left, screen_point_target.Y + screen_point_offset.Y + text_margin.Top);
                renderer.Context.DrawText(formatted_text, screen_point_text);
                // Pops the guideline set pushed before drawing, so the snapping does not carry
                // over to later drawing on the same context.
                renderer.Context.Pop();
            }
        }
    }
}
