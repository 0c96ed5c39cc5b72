/*
 * Composes one map planning layer out of child elements: walls, an overlap cutting layer, markers,
 * and optional visualization and triangulation elements. It listens to each child's Invalidated
 * event and re-raises it as its own, so a redraw request from any child reaches whoever watches
 * this element. Render draws the children in a fixed order, so later ones paint over earlier ones.
 * The heatmap flag gates both the visualization and the triangulation, and the markers flag gates
 * the markers. Dispose detaches and disposes the children, and the optional ones are set to null
 * so Render's null-conditional calls skip them.
 */
using System;
using System.Windows.Media;

namespace LorlaTo.Controls.Planning
{
    public class MapViewPlanningElement : MapViewCommonElement
    {
        /// <summary>
        /// Looked up once per type in the static constructor; TryFindResource yields null when the
        /// key is not found.
        /// </summary>
        private static readonly Brush s_CuttingBackgroundBrush;
        /// <summary>
        /// Keeps the body of Dispose from running more than once.
        /// </summary>
        private bool m_IsDisposed;
        private readonly MapViewAggregationElement m_Walls;
        /// <summary>
        /// May be null; swapped only through the VisualizationElement setter so the Invalidated
        /// subscription moves with the reference.
        /// </summary>
        private MapViewVisualizationElement m_VisualizationElement;
        private MapViewMarkersElement m_MarkersElement;
        private MapViewTriangulationElement m_TriangulationElement;
        private readonly MapViewCuttingLayer m_OverlapCutting;
        private bool m_IsHeatmapVisible;
        private bool m_IsMarkersVisible;

        public MapViewAggregationElement Walls
        {
            get
            {
                return m_Walls;
            }
        }

        /// <summary>
        /// Unsubscribes the old element and subscribes the new one, so only the current element
        /// forwards invalidations. Assigning the same reference does nothing, and assigning null
        /// just stops forwarding.
        /// </summary>
        public override MapViewVisualizationElement VisualizationElement
        {
            get
            {
                return m_VisualizationElement;
            }
            set
            {
                if (m_VisualizationElement != value)
                {
                    if (m_VisualizationElement != null)
                    {
                        m_VisualizationElement.Invalidated -= new EventHandler(Element_Invalidated);
                    }
                    m_VisualizationElement = value;
                    if (m_VisualizationElement != null)
                    {
                        m_VisualizationElement.Invalidated += new EventHandler(Element_Invalidated);
                    }
                    RaiseInvalidatedEvent();
                    RaisePropertyChangedEvent("VisualizationElement");
                }
            }
        }

        public MapViewMarkersElement MarkersElement
        {
            get
            {
                return m_MarkersElement;
            }
        }

        /// <summary>
        /// Same subscription hand-over as VisualizationElement; drawn only while IsHeatmapVisible
        /// is true.
        /// </summary>
        public MapViewTriangulationElement TriangulationElement
        {
            get
            {
                return m_TriangulationElement;
            }
            set
            {
                if (m_TriangulationElement != value)
                {
                    if (m_TriangulationElement != null)
                    {
                        m_TriangulationElement.Invalidated -= new EventHandler(Element_Invalidated);
                    }
                    m_TriangulationElement = value;
                    if (m_TriangulationElement != null)
                    {
                        m_TriangulationElement.Invalidated += new EventHandler(Element_Invalidated);
                    }
                    RaiseInvalidatedEvent();
                    RaisePropertyChangedEvent("TriangulationElement");
                }
            }
        }

        public MapViewCuttingLayer OverlapCutting
        {
            get
            {
                return m_OverlapCutting;
            }
        }

        /// <summary>
        /// Controls both the visualization and the triangulation in Render, not only the heatmap
        /// element.
        /// </summary>
        public bool IsHeatmapVisible
        {
            get
            {
                return m_IsHeatmapVisible;
            }
            set
            {
                if (m_IsHeatmapVisible != value)
                {
                    m_IsHeatmapVisible = value;
                    RaiseInvalidatedEvent();
                    RaisePropertyChangedEvent("IsHeatmapVisible");
                }
            }
        }

        public bool IsMarkersVisible
        {
            get
            {
                return m_IsMarkersVisible;
            }
            set
            {
                if (m_IsMarkersVisible != value)
                {
                    m_IsMarkersVisible = value;
                    RaiseInvalidatedEvent();
                    RaisePropertyChangedEvent("IsMarkersVisible");
                }
            }
        }

        /// <summary>
        /// Both visibility flags start true. Only the three children created here are subscribed;
        /// the optional children subscribe when assigned through their setters.
        /// </summary>
        public MapViewPlanningElement()
            : base()
        {
            m_IsDisposed = false;
            m_Walls = new MapViewAggregationElement();
            m_VisualizationElement = null;
            m_MarkersElement = new MapViewMarkersElement();
            m_TriangulationElement = null;
            m_OverlapCutting = new MapViewCuttingLayer();
            m_OverlapCutting.IsOverlapCutouts = true;
            m_IsHeatmapVisible = true;
            m_IsMarkersVisible = true;
            m_Walls.Invalidated += new EventHandler(Element_Invalidated);
            m_MarkersElement.Invalidated += new EventHandler(Element_Invalidated);
            m_OverlapCutting.Invalidated += new EventHandler(Element_Invalidated);

        }

        static MapViewPlanningElement()
        {
            s_CuttingBackgroundBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.TryFindResource("Brush_20655928");
        }

        /// <summary>
        /// Children are detached before being disposed, and the optional ones are set to null
        /// afterwards. base.Dispose runs on every call, including repeated ones.
        /// </summary>
        public override void Dispose()
        {
            if (!m_IsDisposed)
            {
                if (m_MarkersElement != null)
                {
                    m_MarkersElement.Invalidated -= Element_Invalidated;
                    m_MarkersElement.Dispose();
                    m_MarkersElement = null;
                }
                if (m_VisualizationElement != null)
                {
                    m_VisualizationElement.Invalidated -= Element_Invalidated;
                    m_VisualizationElement.Dispose();
                    m_VisualizationElement = null;
                }
                if (m_TriangulationElement != null)
                {
                    m_TriangulationElement.Invalidated -= Element_Invalidated;
                    m_TriangulationElement.Dispose();
                    m_TriangulationElement = null;
                }
                m_Walls.Dispose();
                m_OverlapCutting.Dispose();
                m_OverlapCutting.Invalidated -= new EventHandler(Element_Invalidated);
                m_IsDisposed = true;
            }
            base.Dispose();
        }
        /// <summary>
        /// Both arguments are required even when the element is hidden. Base rendering happens
        /// first, and children are drawn only while IsVisible is true.
        /// </summary>
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null)
            {
                throw new BaseFramework.Exceptions.ParameterException("renderer", renderer, null);
            }
            if (navigator == null)
            {
                throw new BaseFramework.Exceptions.ParameterException("navigator", navigator, null);
            }
            base.Render(renderer, navigator);
            if (IsVisible)
            {
                m_Walls.Render(renderer, navigator);
                // Fills the navigator's OriginRectangle, mapped to target coordinates, before the
                // cutting layer draws, so the cutouts sit on that background.
                if (m_OverlapCutting.IsVisible)
                {
                    renderer.Context.DrawRectangle(s_CuttingBackgroundBrush, null, navigator.GetTargetCoords(navigator.OriginRectangle));
                }
                m_OverlapCutting.Render(renderer, navigator);
                if (m_IsHeatmapVisible)
                {
                    m_VisualizationElement?.Render(renderer, navigator);
                }
                // Markers are drawn between the visualization and the triangulation, so they
                // appear above the heatmap but beneath the triangulation.
                if (m_IsMarkersVisible)
                {
                    m_MarkersElement?.Render(renderer, navigator);
                }
                if (m_IsHeatmapVisible)
                {
                    m_TriangulationElement?.Render(renderer, navigator);
                }
            }
        }

        /// <summary>
        /// Shared by every subscribed child so that any child's invalidation becomes this element's
        /// invalidation.
        /// </summary>
        private void Element_Invalidated(object sender, EventArgs args)
        {
            RaiseInvalidatedEvent();
        }
    }
}
