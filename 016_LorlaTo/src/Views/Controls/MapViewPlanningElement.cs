using BaseFramework.Core.Exceptions;
using LorlaTo.Models;
using LorlaTo.Models.Predictive;
using LorlaTo.Models.Wireless;
using LorlaTo.Models.Wireless.Enums;
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace LorlaTo.Views.Controls
{
    /// <summary>
    /// The <see cref="MapViewPlanningElement"/> class implements map element for predictive models.
    /// </summary>
    public class MapViewPlanningElement : MapViewCommonElement
    {
        /// <summary>
        /// Dispose uses this flag to release children only once, but the base Dispose is still
        /// called on every call.
        /// </summary>
        private bool m_IsDisposed;   //= false

        // Walls
        private readonly MapViewAggregationElement m_Walls;

        private MapViewVisualizationElement m_VisualizationElement;  // = null
        private MapViewMarkersElement m_MarkersElement; // =null

        /// <summary>
        /// The <see cref="MapViewPlanningElement.Walls"/> property gets walls' elements.
        /// </summary>
        public MapViewAggregationElement Walls
        {
            get
            {
                return m_Walls;
            }
        }

        /// <summary>
        /// The <see cref="MapViewPlanningElement.VisualizationElement"/> property gets or sets predictive model visualization.
        /// </summary>
        public override MapViewVisualizationElement VisualizationElement
        {
            get
            {
                return m_VisualizationElement;
            }
            set
            {
                // The old child is unsubscribed before it is replaced, so a detached visualization
                // no longer triggers redraws here.
                if (m_VisualizationElement != value)
                {
                    if (m_VisualizationElement is object)
                    {
                        m_VisualizationElement.Invalidated -= Element_Invalidated;
                    }
                    m_VisualizationElement = value;
                    if (m_VisualizationElement is object)
                    {
                        m_VisualizationElement.Invalidated += Element_Invalidated;
                    }
                    RaiseInvalidatedEvent();
                    RaisePropertyChangedEvent(nameof(VisualizationElement));
                }
            }
        }

        /// <summary>
        /// The <see cref="MapViewPlanningElement.MarkersElement"/> property gets or sets markers of accPoints
        /// </summary>
        public MapViewMarkersElement MarkersElement
        {
            get
            {
                return m_MarkersElement;
            }
            set
            {
                // Same swap pattern as the visualization: unsubscribe the old markers, subscribe
                // the new one, then raise both notifications.
                if (m_MarkersElement != value)
                {
                    if(m_MarkersElement is object)
                    {
                        m_MarkersElement.Invalidated -= Element_Invalidated;
                    }
                    m_MarkersElement = value;
                    if (m_MarkersElement is object)
                    {
                        m_MarkersElement.Invalidated += Element_Invalidated;
                    }
                    RaiseInvalidatedEvent();
                    RaisePropertyChangedEvent(nameof(MarkersElement));
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the MapViewPlanningElement class.
        /// </summary>
        public MapViewPlanningElement()
        {
            m_IsDisposed = false;
            m_Walls = new MapViewAggregationElement();
            m_VisualizationElement = null;
            m_MarkersElement = null;

            // The walls live as long as this element, so this subscription is never removed.
            m_Walls.Invalidated += Element_Invalidated;
        }

        /// <summary>
        /// Releases all resources used by this <see cref="MapViewPlanningElement"/> element.
        /// </summary>
        public override void Dispose()
        {
            // Children are set to null after disposal, so nothing disposed is rendered or disposed
            // again.
            if (!m_IsDisposed)
            {
                // Dispose markers
                m_MarkersElement?.Dispose();
                m_MarkersElement = null;

                // Dispose visualization
                m_VisualizationElement?.Dispose();
                m_VisualizationElement = null;

                // Dispose walls
                m_Walls.Dispose();

                m_IsDisposed = true;
            }
            base.Dispose();
        }

        /// <summary>
        /// Draws this <see cref="MapViewElement"/> using specified renderer.
        /// </summary>
        /// <param name="renderer">
        /// A <see cref="MapViewRenderer"/> to use for drawing operations.
        /// </param>
        /// <param name="navigator">
        /// A <see cref="MapViewNavigator"/> that specifies zooming and panning for the element.
        /// </param>
        /// <exception cref="ParameterException">
        /// <paramref name="renderer"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ParameterException">
        /// <paramref name="navigator"/> is <see langword="null"/>.
        /// </exception>
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer is null)
            {
                throw new ParameterException(nameof(renderer), renderer);
            }
            if (navigator is null)
            {
                throw new ParameterException(nameof(navigator), navigator);
            }
            // The base content is rendered first and lies underneath; then walls, visualization
            // and markers are drawn in that order, so markers always end up on top.
            base.Render(renderer, navigator);

            // Visibility hides only the three child layers; the base Render call above still runs.
            if (IsVisible)
            {
                m_Walls.Render(renderer, navigator);
                m_VisualizationElement?.Render(renderer, navigator);
                m_MarkersElement?.Render(renderer, navigator);
            }
        }

        /// <summary>
        /// Handles the Invalidated event of <see cref="m_Walls"/>, the visualization and the markers.
        /// </summary>
        private void Element_Invalidated(object sender, EventArgs args)
        {
            RaiseInvalidatedEvent();
        }
    }
}
