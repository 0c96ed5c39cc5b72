/*
 * Shows the intermediate state of a step-by-step triangulation on the map view, layered over a
 * fixed set of input points. Code driving the algorithm assigns the step-state properties, whose
 * setters only store values, and then calls UpdateVisual to request a redraw; Reset clears all of
 * that state at once. Mouse hover is tracked against the input points only. The hovered point is
 * highlighted and shown with a box listing its coordinates. The tool never requests drag capture
 * and uses the mouse query only to update the hover.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Core.Exceptions;


namespace LorlaTo.Views.Controls
{

    public class MapViewTriangulationStepDebuggerTool : MapViewTool
    {

        /// <summary>
        /// Input points copied at construction; they are drawn on every render and are the only
        /// candidates for hovering.
        /// </summary>
        private readonly List<Point> m_InitialPoints;

        private IEnumerable<Point> m_Points;

        /// <summary>
        /// Segments as point pairs; each one is drawn only when both of its ends lie inside the
        /// visible area.
        /// </summary>
        private IEnumerable<(Point A, Point B)> m_Triangulation;

        private IEnumerable<(Point A, Point B)> m_Borders;

        private (Point A, Point B)? m_SegmentCurrent;

        private Point? m_ConjugatePoint;

        private IEnumerable<Point> m_ConvexEnvelopePoints;

        /// <summary>
        /// Input point currently under the mouse, or null; Reset does not clear it.
        /// </summary>
        private Point? m_HoveredPoint;

        /// <summary>
        /// This setter and the other step-state setters only store the value; call UpdateVisual
        /// afterwards to have the change drawn.
        /// </summary>
        public IEnumerable<Point> Points
        {
            get { return m_Points; }
            set { m_Points = value; }
        }

        public IEnumerable<(Point A, Point B)> Triangulation
        {
            get { return m_Triangulation; }
            set { m_Triangulation = value; }
        }

        public IEnumerable<(Point A, Point B)> Borders
        {
            get { return m_Borders; }
            set { m_Borders = value; }
        }

        public (Point A, Point B)? SegmentCurrent
        {
            get { return m_SegmentCurrent; }
            set { m_SegmentCurrent = value; }
        }

        public Point? ConjugatePoint
        {
            get { return m_ConjugatePoint; }
            set { m_ConjugatePoint = value; }
        }

        public IEnumerable<Point> ConvexEnvelopePoints
        {
            get { return m_ConvexEnvelopePoints; }
            set { m_ConvexEnvelopePoints = value; }
        }


        public MapViewTriangulationStepDebuggerTool(IEnumerable<Point> points)
        {
            if (points == null)
                throw new ParameterException("points", points);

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
        /// Clears every step-state field but keeps the input points and the hover state, then
        /// signals invalidation.
        /// </summary>
        public void Reset()
        {
            m_Points = null;
            m_Triangulation = null;
            m_Borders = null;
            m_SegmentCurrent = null;
            m_ConjugatePoint = null;
            m_ConvexEnvelopePoints = null;
            RaiseInvalidatedEvent();
        }

        public void UpdateVisual()
        {
            RaiseInvalidatedEvent();
        }

        /// <summary>
        /// Hit-tests the mouse against the input points in target coordinates and updates the
        /// hovered point, signalling invalidation only when it changes. A null position clears the
        /// hover. The first point within 2 units wins, so when two points lie close together, the
        /// earlier one in the list is chosen.
        /// </summary>
        public override DragCaptureRequest GetDragCaptureRequestForMousePosition(MapViewNavigator navigator, Point? position)
        {
            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            bool isPointHovered = false;
            if (position != null)
            {
                Point positionValue = (Point)position;
                foreach (Point pointI in m_InitialPoints)
                {
                    Point pointITargetCoords = navigator.GetTargetCoords(pointI);
                    // Distance is measured in target space, so the 2-unit hit radius stays fixed
                    // there however the navigator maps origin coordinates.
                    Vector vector = positionValue - pointITargetCoords;
                    if (vector.Length <= 2)
                    {
                        // The nullable comparison is true when nothing is hovered or a different
                        // point was hovered, so moving within the same point's radius raises no
                        // event.
                        if (m_HoveredPoint != pointI)
                        {
                            m_HoveredPoint = pointI;
                            RaiseInvalidatedEvent();
                        }
                        isPointHovered = true;
                        break;
                    }
                }
            }
            if (isPointHovered == false)
            {
                if (m_HoveredPoint != null)
                {
                    m_HoveredPoint = null;
                    RaiseInvalidatedEvent();
                }
            }

            // Null requests no drag capture; the call matters only for its hover side effect.
            return null;
        }

        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null)
                throw new ParameterException("renderer", renderer);

            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            Brush brush;
            Pen pen;
            // The visible target rectangle mapped back to origin coordinates, used to skip
            // anything outside the view.
            Rect originRectangle = navigator.GetOriginCoords(navigator.TargetRectangle);

            // Layers are painted back to front: triangulation, borders, current segment, input
            // points, step points, conjugate point, envelope points, then the hovered point with
            // its info box on top.
            if (m_Triangulation != null)
            {
                pen = new Pen(Brushes.Black, 1);
                foreach ((Point pointA, Point pointB) in m_Triangulation)
                {
                    // A segment with one end outside the visible area is skipped entirely, even if
                    // part of it crosses the view.
                    if (originRectangle.Contains(pointA) && originRectangle.Contains(pointB))
                    {
                        renderer.Context.DrawLine(pen, navigator.GetTargetCoords(pointA), navigator.GetTargetCoords(pointB));
                    }
                }
            }

            if (m_Borders != null)
            {
                pen = new Pen(Brushes.Blue, 1.5);
                foreach ((Point pointA, Point pointB) in m_Borders)
                {
                    if (originRectangle.Contains(pointA) && originRectangle.Contains(pointB))
                    {
                        renderer.Context.DrawLine(pen, navigator.GetTargetCoords(pointA), navigator.GetTargetCoords(pointB));
                    }
                }
            }

            if (m_SegmentCurrent != null)
            {
                pen = new Pen(Brushes.Red, 2);
                (Point pointA, Point pointB) = ((Point, Point))m_SegmentCurrent;
                if (originRectangle.Contains(pointA) && originRectangle.Contains(pointB))
                {
                    renderer.Context.DrawLine(pen, navigator.GetTargetCoords(pointA), navigator.GetTargetCoords(pointB));
                }
            }

            // Input points are drawn on every render, even before any step state has been
            // assigned.
            brush = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            foreach (Point point in m_InitialPoints)
            {
                if (originRectangle.Contains(point))
                {
                    renderer.Context.DrawEllipse(brush, null, navigator.GetTargetCoords(point), 2, 2);
                }
            }

            if (m_Points != null)
            {
                brush = new SolidColorBrush(Color.FromArgb(255, 0, 0, 255));
                pen = new Pen(brush, 1);
                foreach (Point point in m_Points)
                {
                    if (originRectangle.Contains(point))
                    {
                        // Step points are drawn as unfilled circles of radius 4, so the filled
                        // radius-2 input dot underneath stays visible.
                        renderer.Context.DrawEllipse(null, pen, navigator.GetTargetCoords(point), 4, 4);
                    }
                }
            }

            if (m_ConjugatePoint != null && originRectangle.Contains((Point)m_ConjugatePoint))
            {
                renderer.Context.DrawEllipse(Brushes.Red, null, navigator.GetTargetCoords((Point)m_ConjugatePoint), 4, 4);
            }

            if (m_ConvexEnvelopePoints != null)
            {
                brush = new SolidColorBrush(Color.FromArgb(255, 0, 200, 0));
                foreach (Point point in m_ConvexEnvelopePoints)
                {
                    if (originRectangle.Contains(point))
                    {
                        renderer.Context.DrawEllipse(brush, null, navigator.GetTargetCoords(point), 2, 2);
                    }
                }
            }

            if (m_HoveredPoint != null && originRectangle.Contains((Point)m_HoveredPoint))
            {
                renderer.Context.DrawEllipse(Brushes.Blue, null, navigator.GetTargetCoords((Point)m_HoveredPoint), 2, 2);
                // The info box is drawn last so nothing covers it.
                RenderInfo(renderer, navigator, (Point)m_HoveredPoint);
            }
        }

        /// <summary>
        /// Draws a white box with a light gray border holding the point's coordinates, placed 10
        /// units right of and below the point, with 5 by 2 padding. For text 40 wide and 36 high at
        /// target (100, 100), the box spans from (110, 110) to (160, 150).
        /// </summary>
        private void RenderInfo(MapViewRenderer renderer, MapViewNavigator navigator, Point point)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("POINT");
            stringBuilder.AppendLine($"X = {point.X}");
            stringBuilder.AppendLine($"Y = {point.Y}");
            string text = stringBuilder.ToString();

            if (text != null)
            {
                Brush brushWhite = new SolidColorBrush(Colors.White);
                Brush brushLightGray = new SolidColorBrush(Colors.LightGray);
                Brush brushBlack = new SolidColorBrush(Colors.Black);
                Pen penLightGray = new Pen(brushLightGray, 1);
                penLightGray.StartLineCap = PenLineCap.Flat;
                penLightGray.EndLineCap = PenLineCap.Flat;
                Point position = navigator.GetTargetCoords(point);
                Point offset = new Point(10, 10);
                Thickness padding = new Thickness(5, 2, 5, 2);
                FormattedText formattedText = renderer.GetFormattedText(text, renderer.TypefaceDefault, 10, brushBlack);
                GuidelineSet guidelineSet = new GuidelineSet();
                // Guidelines at the box edges plus 0.5 snap the 1-unit border to the pixel grid,
                // so it renders sharp instead of spread across two pixels.
                guidelineSet.GuidelinesX.Add(position.X + offset.X + 0.5);
                guidelineSet.GuidelinesX.Add(position.X + offset.X + formattedText.Width + padding.Left + padding.Right + 0.5);
                guidelineSet.GuidelinesY.Add(position.Y + offset.Y + 0.5);
                guidelineSet.GuidelinesY.Add(position.Y + offset.Y + formattedText.Height + padding.Top + padding.Bottom + 0.5);
                renderer.Context.PushGuidelineSet(guidelineSet);
                Rect rectangle = new Rect(position.X + offset.X, position.Y + offset.Y, formattedText.Width + padding.Left + padding.Right, formattedText.Height + padding.Top + padding.Bottom);
                renderer.Context.DrawRectangle(brushWhite, penLightGray, rectangle);
                Point textPosition = new Point(position.X + offset.X + padding.Left, position.Y + offset.Y + padding.Top);
                renderer.Context.DrawText(formattedText, textPosition);
                // Removes the guideline set pushed above; the push and the pop must stay paired.
                renderer.Context.Pop();
            }
        }
    }

}
