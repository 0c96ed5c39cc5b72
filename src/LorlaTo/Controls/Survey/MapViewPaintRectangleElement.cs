/*
 * Represents a finished rectangle on the map. m_Rect holds the centre line of the stroke in origin
 * coordinates, and Bounds reports it grown by half the stroke. Render clips to the visible map,
 * draws the outline with pixel-snapping guidelines, and caches the screen geometry and the pen it
 * used. Contains hit-tests against that cache, so it returns false until the element has rendered
 * once, and its point must be in target coordinates.
 */
using System;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Exceptions;
using LorlaTo.Controls;

namespace LorlaTo.Controls.Survey
{
    public class MapViewPaintRectangleElement : MapViewSelectableElement
    {
        /// <summary>
        /// Brushes read once by resource key. The first replaces the line brush while the element
        /// is hovered or selected.
        /// </summary>
        private static readonly Brush s_SelectedBrush;
        private static readonly Brush s_LineBrush;
        private double m_LineThickness;
        private DashStyle m_LineDashStyle;
        private Brush m_LineBrush;
        private Rect m_Rect;
        private Geometry m_Geometry;
        private Pen m_Pen;

        public override Rect Bounds
        {
            get
            {
                // Example: Rect 10,10,20,20 with thickness 2 gives Bounds 9,9,22,22.
                Rect result = m_Rect;
                result.Inflate(0.5 * m_LineThickness, 0.5 * m_LineThickness);
                return result;
            }
            set
            {
                // Assigning Bounds removes half the stroke again, so the value read back matches
                // what was set; a side shorter than the stroke collapses to its centre instead.
                value.Inflate(-Math.Min(0.5 * m_LineThickness, 0.5 * value.Width),
                    -Math.Min(0.5 * m_LineThickness, 0.5 * value.Height));
                // Example: setting Bounds 9,9,22,22 with thickness 2 restores Rect 10,10,20,20. A
                // width of 1 with thickness 4 shrinks by only 0.5 per side, leaving width 0.
                if (m_Rect != value)
                {
                    m_Rect = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public double LineThickness
        {
            get { return m_LineThickness; }
            set
            {
                if (value <= 0 || double.IsNaN(value) || double.IsInfinity(value))
                {
                    throw new PropertyAssignmentException(value, "LineThickness");
                }
                if (m_LineThickness != value)
                {
                    m_LineThickness = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public DashStyle LineDashStyle
        {
            get { return m_LineDashStyle; }
            set
            {
                if (value == null)
                {
                    throw new PropertyAssignmentException(value, "LineDashStyle");
                }
                if (m_LineDashStyle != value)
                {
                    m_LineDashStyle = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public Brush LineBrush
        {
            get { return m_LineBrush; }
            set
            {
                if (m_LineBrush != value)
                {
                    m_LineBrush = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Sets the centre line directly, with no stroke adjustment, unlike the Bounds setter.
        /// </summary>
        public Rect Rect
        {
            get { return m_Rect; }
            set
            {
                if (m_Rect != value)
                {
                    m_Rect = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public MapViewPaintRectangleElement()
        {
            m_LineThickness = 1;
            m_LineDashStyle = DashStyles.Solid;
            m_LineBrush = s_LineBrush;
            // Starts as a zero-size rectangle at the origin; m_Geometry and m_Pen stay null until
            // the first Render.
            m_Rect = new Rect(0, 0, 0, 0);
            m_Geometry = null;
            m_Pen = null;
        }

        static MapViewPaintRectangleElement()
        {
            s_SelectedBrush = (Brush)Application.Current.TryFindResource("Brush_FF0078D8");
            s_LineBrush = (Brush)Application.Current.TryFindResource("Brush_FF000000");
        }

        public override bool Contains(Point position)
        {
            // Uses the geometry and pen from the last Render, so the scale and stroke width at
            // that time decide what counts as a hit.
            return m_Geometry != null && (bool)m_Geometry?.StrokeContains(m_Pen, position);
        }

        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator, MapViewSelectableElement.VisualStateFlags state)
        {
            if (renderer == null)
            {
                throw new ParameterException("renderer", renderer);
            }
            if (navigator == null)
            {
                throw new ParameterException("navigator", navigator);
            }

            Geometry clipGeometry = Geometry.Combine(
                new RectangleGeometry(navigator.GetTargetCoords(navigator.OriginRectangle)),
                new RectangleGeometry(renderer.GetRenderBounds(navigator)),
                GeometryCombineMode.Intersect,
                null);
            renderer.Context.PushClip(clipGeometry);

            // Screen-space geometry, frozen and kept for Contains.
            Rect currentRenderRect = navigator.GetTargetCoords(m_Rect);
            var currentGeometry = new RectangleGeometry(currentRenderRect);
            currentGeometry.Freeze();
            m_Geometry = currentGeometry;

            // The pixel width is rounded with a minimum of 1. An odd width shifts the guidelines
            // half a pixel so the stroke covers whole pixels: width 1 gives offset 0.5, width 2
            // gives 0.
            double thickness = Math.Max(1, Math.Round(m_LineThickness * navigator.Scale));
            double offset = thickness % 2 == 1 ? 0.5 : 0;

            Brush brush;
            if (state.HasFlag(MapViewSelectableElement.VisualStateFlags.Hovered) ||
                state.HasFlag(MapViewSelectableElement.VisualStateFlags.Selected))
            {
                brush = s_SelectedBrush;
            }
            else
            {
                brush = m_LineBrush;
            }
            // A new frozen pen is built on each render, so Contains hit-tests with the width just
            // drawn.
            m_Pen = new Pen(brush, thickness);
            m_Pen.DashStyle = m_LineDashStyle;
            m_Pen.DashCap = PenLineCap.Square;
            m_Pen.StartLineCap = PenLineCap.Square;
            m_Pen.LineJoin = PenLineJoin.Round;
            m_Pen.EndLineCap = PenLineCap.Square;
            m_Pen.Freeze();

            GuidelineSet guidelines = new GuidelineSet();
            guidelines.GuidelinesX.Add(currentRenderRect.Left + offset);
            guidelines.GuidelinesX.Add(currentRenderRect.Right + offset);
            guidelines.GuidelinesY.Add(currentRenderRect.Top + offset);
            guidelines.GuidelinesY.Add(currentRenderRect.Bottom + offset);

            renderer.Context.PushGuidelineSet(guidelines);
            renderer.Context.DrawGeometry(null, m_Pen, currentGeometry);
            // The first Pop removes the guideline set; the second removes the clip pushed at the
            // start.
            renderer.Context.Pop();

            renderer.Context.Pop();
        }
    }
}
