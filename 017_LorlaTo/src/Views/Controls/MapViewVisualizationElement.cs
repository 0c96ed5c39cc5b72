/*
 * Renders a heatmap, given as coloured layer geometries, on the map view. The heatmap can be
 * limited to a polygon built from cutting points and to a graying-out region, and the cutting
 * polygon can be shown with point handles. Each visible Render rebuilds the cutting geometry from
 * the current points and recomputes HeatmapRegion as the map area intersected with both regions,
 * so both read-only properties reflect the last visible render. Clips and opacity are pushed onto
 * the drawing context in a fixed order and popped in reverse under the same conditions. Property
 * setters signal invalidation only when the value changes.
 */
using System.Collections.ObjectModel;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Core.Data.Projects;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Core.Exceptions;

namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// Displays a heatmap with optional cutting, graying out and isoline borders.
    /// </summary>
    public class MapViewVisualizationElement : MapViewElement
    {

        /// <summary>
        /// Shared pens and brushes, loaded once by the static constructor; a missing resource
        /// leaves its field null.
        /// </summary>
        private static readonly Brush s_CuttingForegroundBrush;

        private static readonly Brush s_CuttingShadowBrush;

        private static readonly Brush s_CuttingSelectionBrush;

        private static readonly Pen s_CuttingForegroundPen;

        private static readonly Pen s_CuttingShadowPen;

        private static readonly Pen s_CuttingBorderPen;

        private static readonly Brush s_GrayingOutBrush;

        private static readonly Pen s_IsolineBorderPen;

        /// <summary>
        /// Polygon vertices in origin coordinates; null means no cutting.
        /// </summary>
        private ReadOnlyCollection<Point> m_CuttingPoints;

        /// <summary>
        /// Index of the highlighted cutting point, or -1 for none.
        /// </summary>
        private int m_SelectedCuttingPointIndex;

        private bool m_IsCuttingPointsVisible;

        /// <summary>
        /// Set only by Render; null when there are no cutting points or the Cutting built from them
        /// is empty.
        /// </summary>
        private Geometry m_CuttingRegion;

        /// <summary>
        /// Region, in origin coordinates, outside which the heatmap is hidden and, when enabled,
        /// the map is shaded.
        /// </summary>
        private Geometry m_GrayingOutRegion;

        private bool m_IsGrayingOutEnabled;

        private readonly LayerSet m_Layers;

        private bool m_IsIsolineBordersVisible;

        /// <summary>
        /// Map area left for the heatmap after the last visible render; Geometry.Empty before that.
        /// </summary>
        private Geometry m_HeatmapRegion;


        public ReadOnlyCollection<Point> CuttingPoints
        {
            get { return m_CuttingPoints; }
            set
            {
                // References are compared, so assigning a new collection holding the same points
                // still invalidates.
                if (m_CuttingPoints != value)
                {
                    m_CuttingPoints = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public int SelectedCuttingPointIndex
        {
            get { return m_SelectedCuttingPointIndex; }
            set
            {
                if (m_SelectedCuttingPointIndex != value)
                {
                    m_SelectedCuttingPointIndex = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public bool IsCuttingPointsVisible
        {
            get { return m_IsCuttingPointsVisible; }
            set
            {
                if (m_IsCuttingPointsVisible != value)
                {
                    m_IsCuttingPointsVisible = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Reflects the last visible Render call, not the current CuttingPoints.
        /// </summary>
        public Geometry CuttingRegion
        {
            get { return m_CuttingRegion; }
        }

        public Geometry GrayingOutRegion
        {
            get { return m_GrayingOutRegion; }
            set
            {
                if (m_GrayingOutRegion != value)
                {
                    m_GrayingOutRegion = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public bool IsGrayingOutEnabled
        {
            get { return m_IsGrayingOutEnabled; }
            set
            {
                if (m_IsGrayingOutEnabled != value)
                {
                    m_IsGrayingOutEnabled = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// a <see cref="LayerSet"/> instance which is actually rendered as a heatmap
        /// </summary>
        public LayerSet Layers
        {
            get { return m_Layers; }
        }

        /// <summary>
        /// Activates rendering of isoline borders for a more detailed heatmap content.
        /// </summary>
        public bool IsIsolineBordersVisible
        {
            get { return m_IsIsolineBordersVisible; }
            set
            {
                if (m_IsIsolineBordersVisible != value)
                {
                    m_IsIsolineBordersVisible = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Recomputed only while the element is visible during Render.
        /// </summary>
        public Geometry HeatmapRegion
        {
            get { return m_HeatmapRegion; }
        }


        /// <param name="layers">This heatmap to be displayed.</param> 
        public MapViewVisualizationElement(LayerSet layers)
        {
            if (layers == null)
                throw new ParameterException("layers", layers);

            m_CuttingPoints = null;
            // -1 so that no cutting point is highlighted initially.
            m_SelectedCuttingPointIndex = -1;
            m_IsCuttingPointsVisible = false;
            m_CuttingRegion = null;
            m_GrayingOutRegion = null;
            m_IsGrayingOutEnabled = false;
            m_Layers = layers;
            m_IsIsolineBordersVisible = false;
            m_HeatmapRegion = Geometry.Empty;
        }

        static MapViewVisualizationElement()
        {
            s_CuttingForegroundBrush = (Brush)Application.Current.TryFindResource("Brush_FFFFC800");
            s_CuttingForegroundPen = (Pen)Application.Current.TryFindResource("Pen_FFFFC800_2_Dash_4_4");
            s_CuttingShadowBrush = (Brush)Application.Current.TryFindResource("Brush_C8000000");
            s_CuttingShadowPen = (Pen)Application.Current.TryFindResource("Pen_C8000000_4");
            s_CuttingSelectionBrush = (Brush)Application.Current.TryFindResource("Brush_FFFFE880");
            s_CuttingBorderPen = (Pen)Application.Current.TryFindResource("Pen_FFFFC800_2");
            s_GrayingOutBrush = (Brush)Application.Current.TryFindResource("Brush_80000000");
            s_IsolineBorderPen = (Pen)Application.Current.TryFindResource("Pen_FF000000_1");
        }

        /// <summary>
        /// Getter for the cutting region.
        /// </summary>
        /// <returns>Defined cutting region or null if unset</returns>
        private Geometry GetCuttingRegion()
        {
            Geometry geometry = null;
            if (m_CuttingPoints != null)
            {
                // The points are converted to the core heatmap point type only to ask Cutting
                // whether the polygon is empty.
                Cutting cutting = new Cutting(System.Linq.Enumerable.Select(m_CuttingPoints, o => new LorlaTo.Core.Heatmaps.Point(o.X, o.Y)));
                if (!cutting.IsEmpty())
                {
                    // The WPF geometry is built from the original points as a closed path with
                    // nonzero fill, then frozen so it can no longer be modified.
                    geometry = BaseFramework.Controls.Drawings.CreatePathGeometry(m_CuttingPoints, true, FillRule.Nonzero);
                    geometry.Freeze();
                }
            }
            return geometry;
        }

        /// <summary>
        /// Renders the visualization.
        /// </summary>
        /// <param name="renderer">
        /// MapViewRenderer instance
        /// </param>
        /// <param name="navigator">
        /// MapView's MapViewNavigator instance
        /// </param>
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null)
                throw new ParameterException("renderer", renderer);

            if (navigator == null)
                throw new ParameterException("navigator", navigator);


            // When the element is invisible, nothing is drawn, and CuttingRegion and HeatmapRegion
            // keep their previous values.
            if (IsVisible)
            {
                // Create initial heatmap area from nothing but map area

               m_HeatmapRegion = new RectangleGeometry(navigator.OriginRectangle);

                // Apply cutting

               m_CuttingRegion = GetCuttingRegion();
                if (m_CuttingRegion != null)
                {
                    // The clip is pushed in target coordinates, while the region intersection
                    // below stays in origin coordinates.
                    renderer.Context.PushClip(navigator.GetTargetCoords(m_CuttingRegion));
                    m_HeatmapRegion = Geometry.Combine(m_HeatmapRegion, m_CuttingRegion, GeometryCombineMode.Intersect, Transform.Identity);
                }

                // Apply graying out

                if (m_GrayingOutRegion != null)
                {
                    if (m_IsGrayingOutEnabled)
                    {
                        // Shades the part of the heatmap area that lies outside the graying-out
                        // region; the heatmap is then clipped to that region whether or not
                        // shading is enabled.
                        renderer.Context.DrawGeometry(s_GrayingOutBrush, null, Geometry.Combine(navigator.GetTargetCoords(m_HeatmapRegion), navigator.GetTargetCoords(m_GrayingOutRegion), GeometryCombineMode.Exclude, Transform.Identity));
                    }
                    renderer.Context.PushClip(navigator.GetTargetCoords(m_GrayingOutRegion));
                    m_HeatmapRegion = Geometry.Combine(m_HeatmapRegion, m_GrayingOutRegion, GeometryCombineMode.Intersect, Transform.Identity);
                }

                // Render heatmap layers
                renderer.Context.PushOpacity(0.7);
                // All layers share one 0.7 opacity push, which is popped right after the loop;
                // each layer is filled with its own colour and outlined only when isoline borders
                // are visible.
                foreach (Layer layer in m_Layers)
                {
                    renderer.Context.DrawGeometry(
                        new SolidColorBrush(layer.Color),
                        m_IsIsolineBordersVisible ? s_IsolineBorderPen : null,
                        navigator.GetTargetCoords(layer.Geometry));
                }
                // Pops run in reverse push order: opacity, then the graying-out clip, then the
                // cutting clip, each guarded by the same condition as its push.
                renderer.Context.Pop();

                // Restore graying out

                if (m_GrayingOutRegion != null)
                {
                    renderer.Context.Pop();
                }

                // Restore cutting

                if (m_CuttingRegion != null)
                {
                    renderer.Context.Pop();
                }

                // Render cutting area

                if (m_IsCuttingPointsVisible)
                {
                    // With handles shown, the cutting polygon is drawn above the heatmap and
                    // outside its clips; a single point gets only its dot and no line.
                    if (m_CuttingPoints != null && 0 < m_CuttingPoints.Count)
                    {
                        // Clips the overlay to the part of the view that shows the map: the map
                        // area in target coordinates intersected with the target rectangle.
                        renderer.Context.PushClip(Geometry.Combine(new RectangleGeometry(navigator.GetTargetCoords(navigator.OriginRectangle)), new RectangleGeometry(navigator.TargetRectangle), GeometryCombineMode.Intersect, Transform.Identity));
                        if (3 <= m_CuttingPoints.Count)
                        {
                            // j trails i by one and starts at the last index, which closes the
                            // polygon: for 3 points the edges are 2-0, 0-1 and 1-2.
                            for (int i = 0, j = m_CuttingPoints.Count - 1; i < m_CuttingPoints.Count; j = i++)
                            {
                                // The thick shadow lines and radius-6 shadow dots are drawn first,
                                // so the dashed foreground lines and radius-5 dots sit on top.
                                renderer.Context.DrawLine(s_CuttingShadowPen, navigator.GetTargetCoords(m_CuttingPoints[j]), navigator.GetTargetCoords(m_CuttingPoints[i]));
                            }
                        }
                        else if (m_CuttingPoints.Count == 2)
                        {
                            renderer.Context.DrawLine(s_CuttingShadowPen, navigator.GetTargetCoords(m_CuttingPoints[0]), navigator.GetTargetCoords(m_CuttingPoints[1]));
                        }
                        foreach (Point point in m_CuttingPoints)
                        {
                            renderer.Context.DrawEllipse(s_CuttingShadowBrush, null, navigator.GetTargetCoords(point), 6, 6);
                        }
                        if (3 <= m_CuttingPoints.Count)
                        {
                            for (int i = 0, j = m_CuttingPoints.Count - 1; i < m_CuttingPoints.Count; j = i++)
                            {
                                // The edge that starts at the selected point is drawn in reverse,
                                // from i to j, which changes where its dash pattern begins.
                                if (m_SelectedCuttingPointIndex == j)
                                {
                                    renderer.Context.DrawLine(s_CuttingForegroundPen, navigator.GetTargetCoords(m_CuttingPoints[i]), navigator.GetTargetCoords(m_CuttingPoints[j]));
                                }
                                else
                                {
                                    renderer.Context.DrawLine(s_CuttingForegroundPen, navigator.GetTargetCoords(m_CuttingPoints[j]), navigator.GetTargetCoords(m_CuttingPoints[i]));
                                }
                            }
                        }
                        else if (m_CuttingPoints.Count == 2)
                        {
                            renderer.Context.DrawLine(s_CuttingForegroundPen, navigator.GetTargetCoords(m_CuttingPoints[0]), navigator.GetTargetCoords(m_CuttingPoints[1]));
                        }
                        for (int i = 0; i < m_CuttingPoints.Count; i++)
                        {
                            renderer.Context.DrawEllipse(
                                m_SelectedCuttingPointIndex == i ? s_CuttingSelectionBrush : s_CuttingForegroundBrush,
                                null, navigator.GetTargetCoords(m_CuttingPoints[i]), 5, 5);
                        }
                        renderer.Context.Pop();
                    }
                }
                else
                {
                    if (m_CuttingRegion != null)
                    {
                        // Without handles, only the outline of the cutting region is drawn, and
                        // only if Render found that region non-empty.
                        renderer.Context.DrawGeometry(null, s_CuttingBorderPen, navigator.GetTargetCoords(m_CuttingRegion));
                    }
                }
            }
        }

    }

}
