/*
 * Draws cutting areas, which are point lists in map coordinates, on a map view, and can fill them
 * with a hatch brush. In edit mode (IsCuttingPointsVisible) each area is drawn as dashed edges
 * with point markers, coloured by the selection and hover indexes that
 * SetSelectedAndHoveredCuttingIndex stores. Otherwise one combined outline comes from
 * GetCuttingRegion, which unions every area that passes the Cutting emptiness check into one
 * frozen geometry. The static constructor loads the pens and brushes once from application
 * resources.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Controls;
using BaseFramework.Exceptions;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.Controls
{
    public class MapViewCuttingLayer : MapViewElement
    {
        #region Fields (17)

        private static readonly Brush s_ForegroundBrush;
        private static readonly Brush s_FillBrush;
        private static readonly Brush s_ShadowBrush;
        private static readonly Brush s_HoverBrush;
        private static readonly Pen s_ForegroundPen;
        private static readonly Pen s_ShadowPen;
        private static readonly Pen s_BorderPen;
        private static readonly Pen s_SelectionPen;
        private static readonly Brush s_SelectionBrush;
        private static readonly Brush s_HoverSelectionBrush;
        /// <summary>
        /// Outer list holds the areas and each inner list holds one area's points in map
        /// coordinates; null inner entries are skipped everywhere.
        /// </summary>
        private ReadOnlyCollection<ReadOnlyCollection<Point>> m_Areas;
        /// <summary>
        /// -1 means none; because area and point loops start at 0, no item ever matches -1.
        /// </summary>
        private int m_SelectedAreaIndex;
        private int m_HoveredAreaIndex;
        private int m_HoveredPointIndex;
        private bool m_IsCuttingPointsVisible;
        private bool m_IsOverlapCutouts;
        /// <summary>
        /// Rebuilt on each Render that fills cutouts, from a clone of the shared hatch brush.
        /// </summary>
        private Brush m_CutoutsBrush;

        #endregion Fields

        #region Properties (3)

        public ReadOnlyCollection<ReadOnlyCollection<Point>> Areas
        {
            get { return m_Areas; }
            set
            {
                // Only a new instance counts as a change, so assigning the same collection again
                // raises no invalidation.
                if (!ReferenceEquals(m_Areas, value))
                {
                    m_Areas = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public bool IsCuttingPointsVisible
        {
            get { return m_IsCuttingPointsVisible; }
            set
            {
                if (!Equals(m_IsCuttingPointsVisible, value))
                {
                    m_IsCuttingPointsVisible = value;
                    RaiseInvalidatedEvent();
                }
            }
        }
        
        public bool IsOverlapCutouts
        {
            get { return m_IsOverlapCutouts; }
            set
            {
                if (!Equals(m_IsOverlapCutouts, value))
                {
                    m_IsOverlapCutouts = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        #endregion Properties

        #region Constructors (2)

        public MapViewCuttingLayer()
        {
            m_Areas = null;
            m_HoveredPointIndex = -1;
            m_SelectedAreaIndex = -1;
            m_HoveredAreaIndex = -1;
            m_IsCuttingPointsVisible = false;
            m_IsOverlapCutouts = false;
        }

        /// <summary>
        /// TryFindResource results are cast directly, so each resource must be of the cast type or
        /// missing; the fill brush must be a LinearGradientBrush.
        /// </summary>
        static MapViewCuttingLayer()
        {
            s_ForegroundBrush = (Brush)Application.Current.TryFindResource("Brush_FFFFC800");
            s_FillBrush = (LinearGradientBrush)Application.Current.TryFindResource("Brush_30000000_WideHatch");
            s_ForegroundPen = (Pen)Application.Current.TryFindResource("Pen_FFFFC800_2_Dash_4_4");
            s_ShadowBrush = (Brush)Application.Current.TryFindResource("Brush_C8000000");
            s_ShadowPen = (Pen)Application.Current.TryFindResource("Pen_C8000000_4");
            s_HoverBrush = (Brush)Application.Current.TryFindResource("Brush_FFFFE880");
            s_BorderPen = (Pen)Application.Current.TryFindResource("Pen_FFFFC800_2");
            s_SelectionPen = (Pen)Application.Current.TryFindResource("Pen_FF0078D8_2_Dash_4_4");
            s_SelectionBrush = (Brush)Application.Current.TryFindResource("Brush_FF0078D8");
            s_HoverSelectionBrush = (Brush)Application.Current.TryFindResource("Brush_FF46A0FF");
        }

        #endregion Constructors

        #region Methods (5)

        // Public Methods (4) 

        public Geometry GetCuttingRegion()
        {
            Geometry resultGeometry = null;

            if (m_Areas != null)
            {
                foreach (ReadOnlyCollection<Point> arrayPoints in m_Areas)
                {
                    if (arrayPoints != null)
                    {
                        ReadOnlyCollection<Point> points = arrayPoints;
                        // Each point is converted to the core shape point type; areas for which
                        // Cutting reports IsEmpty are left out of the region.
                        if (!new Cutting(points.Select(o => new LorlaTo.Core.Heatmaps.Shapes.Point(o.X, o.Y))).IsEmpty())
                        {
                            Geometry areaGeometry = Drawings.CreatePathGeometry(points, true);
                            areaGeometry.Freeze();
                            // The first qualifying area is used as is, and each later one is
                            // unioned into the running result.
                            resultGeometry = resultGeometry == null ? areaGeometry : Geometry.Combine(resultGeometry, areaGeometry, GeometryCombineMode.Union, Transform.Identity);
                        }
                    }
                }
                // Returns null when there are no areas or none qualify; otherwise the geometry is
                // frozen.
                if (resultGeometry != null)
                    resultGeometry.Freeze();
            }

            return resultGeometry;
        }

      public List<Geometry> GetCuttingRegionSeparately()
      {
        // Applies the same filter as GetCuttingRegion but keeps each area as its own frozen
        // geometry; it returns an empty list, never null.
        List<Geometry> resultGeometry = new List<Geometry>();

        if (m_Areas != null)
        {
          foreach (ReadOnlyCollection<Point> arrayPoints in m_Areas)
          {
            if (arrayPoints != null)
            {
              ReadOnlyCollection<Point> points = arrayPoints;
              if (!new Cutting(points.Select(o => new LorlaTo.Core.Heatmaps.Shapes.Point(o.X, o.Y))).IsEmpty())
              {
                Geometry areaGeometry = Drawings.CreatePathGeometry(points, true);
                areaGeometry.Freeze();
                resultGeometry.Add(areaGeometry);
              }
            }
          }         
        }

        return resultGeometry;
      }

        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null)
                throw new ParameterException("renderer", renderer);
            if (navigator == null)
                throw new ParameterException("navigator", navigator);

            if (IsVisible)
            {
                if (m_IsCuttingPointsVisible)
                {
                    if (m_Areas != null && m_Areas.Count > 0)
                    {
                        // Clips the editing marks to the overlap of the map origin rectangle, in
                        // screen coordinates, and the render bounds; the matching Pop below runs
                        // only in this same branch, keeping push and pop balanced.
                        renderer.Context.PushClip(Geometry.Combine
                            (
                            new RectangleGeometry(navigator.GetTargetCoords(navigator.OriginRectangle)),
                            new RectangleGeometry(renderer.GetRenderBounds(navigator)),
                            GeometryCombineMode.Intersect,
                            Transform.Identity
                            ));

                        for (int iCutting = 0; iCutting < m_Areas.Count; iCutting++)
                        {
                            ReadOnlyCollection<Point> points = m_Areas[iCutting];
                            if (points != null && points.Count > 0)
                            {
                                // Three or more points form a closed polygon, two points give one
                                // segment, and a single point gets only its marker.
                                if (points.Count >= 3)
                                {
                                    // The j = i++ step walks the closing edge first: for 3 points
                                    // the edges are (2,0), (0,1), (1,2).
                                    for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
                                        renderer.Context.DrawLine(s_ShadowPen, navigator.GetTargetCoords(points[j]), navigator.GetTargetCoords(points[i]));
                                }
                                else if (points.Count == 2)
                                    renderer.Context.DrawLine(s_ShadowPen, navigator.GetTargetCoords(points[0]), navigator.GetTargetCoords(points[1]));

                                // Shadow dots of radius 6 are drawn under the radius-5 coloured
                                // dots, leaving a dark 1-unit rim around each marker.
                                foreach (Point point in points)
                                    renderer.Context.DrawEllipse(s_ShadowBrush, null, navigator.GetTargetCoords(point), 6, 6);

                                if (points.Count >= 3)
                                {
                                    for (int i = 0, j = points.Count - 1; i < points.Count; j = i++)
                                    {
                                        // The edge that starts at the hovered point j is drawn
                                        // from its far end back to that point, which changes where
                                        // the dash pattern begins on that edge.
                                        if (m_HoveredAreaIndex == iCutting && m_HoveredPointIndex == j)
                                            DrawCuttingLine(renderer, navigator, points[i], points[j], iCutting);
                                        else
                                            DrawCuttingLine(renderer, navigator, points[j], points[i], iCutting);
                                    }
                                }
                                else if (points.Count == 2)
                                    DrawCuttingLine(renderer, navigator, points[0], points[1], iCutting);

                                for (int iPoint = 0; iPoint < points.Count; iPoint++)
                                {
                                    bool isHovered = m_HoveredAreaIndex == iCutting && m_HoveredPointIndex == iPoint;
                                    bool selected = m_SelectedAreaIndex == iCutting;
                                    // Hover picks the lighter variant and selection picks the blue
                                    // variant, so a hovered point in the selected area gets the
                                    // hover-selection brush.
                                    Brush pointBrush = isHovered ? (selected ? s_HoverSelectionBrush : s_HoverBrush) : (selected ? s_SelectionBrush : s_ForegroundBrush);
                                    renderer.Context.DrawEllipse(pointBrush, null, navigator.GetTargetCoords(points[iPoint]), 5, 5);
                                }
                            }
                        }

                        renderer.Context.Pop();
                    }
                }
                else
                {
                    // Without point editing, the union is drawn as one outline; with cutouts
                    // filled, a wider shadow stroke goes underneath the border.
                    Geometry cutting = GetCuttingRegion();
                    if (cutting != null)
                    {
                        if (m_IsOverlapCutouts)
                            renderer.Context.DrawGeometry(null, s_ShadowPen, navigator.GetTargetCoords(cutting));
                        renderer.Context.DrawGeometry(null, s_BorderPen, navigator.GetTargetCoords(cutting));
                    }
                }

                // The fill is drawn after the outlines, so it paints over them in both modes;
                // GetCuttingRegion is computed again here.
                if (m_IsOverlapCutouts)
                {
                    Geometry cutting = GetCuttingRegion();
                    if (cutting != null)
                    {
                        // Cloning gives a copy whose Transform can be set without touching the
                        // shared static brush.
                        m_CutoutsBrush = s_FillBrush.Clone();
                        Point origin = navigator.GetTargetCoords(navigator.OriginRectangle.TopLeft);
                        TransformGroup transformGroup = new TransformGroup();
                        transformGroup.Children.Add(s_FillBrush.Transform);
                        // The brush's own transform is applied first, then a shift to the map
                        // origin's screen position, so the hatch moves with the map when it is
                        // panned.
                        transformGroup.Children.Add(new TranslateTransform(origin.X, origin.Y));
                        m_CutoutsBrush.Transform = transformGroup;
                        renderer.Context.DrawGeometry(m_CutoutsBrush, null, navigator.GetTargetCoords(cutting));
                    }
                }
            }
        }

        private void DrawCuttingLine(MapViewRenderer renderer, MapViewNavigator navigator, Point p1, Point p2, int iCutting)
        {
            // Cutout mode uses the solid border pen and otherwise the dashed foreground pen; edges
            // of the selected area get the dashed selection pen over it.
            renderer.Context.DrawLine(m_IsOverlapCutouts ? s_BorderPen : s_ForegroundPen, navigator.GetTargetCoords(p1), navigator.GetTargetCoords(p2));
            if (iCutting == m_SelectedAreaIndex)
                renderer.Context.DrawLine(s_SelectionPen, navigator.GetTargetCoords(p1), navigator.GetTargetCoords(p2));
        }

        /// <summary>
        /// Only stores the indexes; unlike the property setters it raises no invalidation, so the
        /// new highlight appears on the next render.
        /// </summary>
        public void SetSelectedAndHoveredCuttingIndex(int selectedAreaIndex, int hoveredAreaIndex, int hoveredPointIndex)
        {
            m_SelectedAreaIndex = selectedAreaIndex;
            m_HoveredAreaIndex = hoveredAreaIndex;
            m_HoveredPointIndex = hoveredPointIndex;
        }

        #endregion Methods
    }
}
