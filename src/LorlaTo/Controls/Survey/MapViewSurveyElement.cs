using System;
using System.Windows;
using BaseFramework.Exceptions;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps.Render;

namespace LorlaTo.Controls.Survey
{
    /// <summary>
    /// The base element class for measuring point visualization in a map view.
    /// </summary>
    public class MapViewSurveyElement: MapViewCommonElement
    {
        /// <summary>
        /// Determines whether the object is disposed.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Determines whether the surveying mode is enabled.
        /// </summary>
        /// <remarks>
        /// If it is set to <c>TRUE</c>, the surveying mode is enabled and the map view shows
        /// the current survey progress (measured region, data route, etc). If it is set to <c>FALSE</c>,
        /// the map view shows visualization, triangulation, and the measuring points.
        /// </remarks>
        private bool m_IsSurveyingEnabled;

        /// <summary>
        /// The <see cref="SurveyedRegionElement"/> property storage.
        /// </summary>
        private MapViewRegionElement m_SurveyedRegionElement;

        /// <summary>
        /// The <see cref="VisualizationElement"/> property storage.
        /// </summary>
        private MapViewVisualizationElement m_VisualizationElement;

        /// <summary>
        /// The <see cref="TriangulationElement"/> property storage.
        /// </summary>
        private MapViewTriangulationElement m_TriangulationElement;

        /// <summary>
        /// The <see cref="DataRouteElement"/> property storage.
        /// </summary>
        private MapViewDataRouteElement m_DataRouteElement;

        /// <summary>
        /// The <see cref="MarkersElement"/> property storage.
        /// </summary>
        private MapViewMarkersElement<AccessPointDescription> m_MarkersElement;

        /// <summary>
        /// The <see cref="ScanMarkerElement"/> property storage.
        /// </summary>
        private MapViewScanMarkerElement m_ScanMarkerElement;

        /// <summary>
        /// Gets or sets the value that determines whether to show survey-specific elements (like regions,
        /// data route, scan marker, etc.), when enabled, or visualization- and triangulation-specific ones
        /// (like visualization, triangulation and measuring markers), when disabled.
        /// </summary>
        /// <value>
        /// <c>TRUE</c>, if surveying mode enabled (i.e. show survey-specific elements);
        /// otherwise, <c>FALSE</c>.
        /// </value>
        public bool IsSurveyingEnabled
        {
            get
            {
                return m_IsSurveyingEnabled;
            }
            set
            {
                // Only a real change notifies, so setting the same mode again triggers no redraw
                // and no PropertyChanged event.
                if (m_IsSurveyingEnabled != value) {
                    m_IsSurveyingEnabled = value;
                    // Switching the mode changes which sub-elements Render draws, so the whole
                    // element must be redrawn.
                    RaiseInvalidatedEvent();
                    RaisePropertyChangedEvent("IsSurveyingEnabled");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that determines a surveyed region element.
        /// </summary>
        public MapViewRegionElement SurveyedRegionElement
        {
            get
            {
                return m_SurveyedRegionElement;
            }
            set
            {
                // Reference comparison; assigning the same instance again keeps its single
                // subscription and raises no events.
                if (m_SurveyedRegionElement != value) {
                    if (m_SurveyedRegionElement != null) {
                        // Unsubscribing from the old element stops a replaced element from still
                        // forcing redraws of this one.
                        m_SurveyedRegionElement.Invalidated -= Element_Invalidated;
                    }
                    m_SurveyedRegionElement = value;
                    if (m_SurveyedRegionElement != null) {
                        // Forwarding the sub-element's Invalidated event lets a change inside it
                        // redraw the whole survey element.
                        m_SurveyedRegionElement.Invalidated += Element_Invalidated;
                    }
                    RaiseInvalidatedEvent();
                    RaisePropertyChangedEvent("SurveyedRegionElement");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that determines a visualization element.
        /// </summary>
        public override MapViewVisualizationElement VisualizationElement
        {
            get
            {
                return m_VisualizationElement;
            }
            set
            {
                // Same swap pattern as the other element setters: detach the old handler, store
                // the value, attach the new handler, then notify.
                if (m_VisualizationElement != value) {
                    if (m_VisualizationElement != null) {
                        m_VisualizationElement.Invalidated -= Element_Invalidated;
                    }
                    m_VisualizationElement = value;
                    if (m_VisualizationElement != null) {
                        m_VisualizationElement.Invalidated += Element_Invalidated;
                    }
                    RaiseInvalidatedEvent();
                    RaisePropertyChangedEvent("VisualizationElement");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that determines a triangulation element.
        /// </summary>
        public MapViewTriangulationElement TriangulationElement
        {
            get
            {
                return m_TriangulationElement;
            }
            set
            {
                if (m_TriangulationElement != value) {
                    if (m_TriangulationElement != null) {
                        m_TriangulationElement.Invalidated -= Element_Invalidated;
                    }
                    m_TriangulationElement = value;
                    if (m_TriangulationElement != null) {
                        m_TriangulationElement.Invalidated += Element_Invalidated;
                    }
                    RaiseInvalidatedEvent();
                    RaisePropertyChangedEvent("TriangulationElement");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that determines a data route element.
        /// </summary>
        public MapViewDataRouteElement DataRouteElement
        {
            get
            {
                return m_DataRouteElement;
            }
            set
            {
                if (m_DataRouteElement != value) {
                    if (m_DataRouteElement != null) {
                        m_DataRouteElement.Invalidated -= Element_Invalidated;
                    }
                    m_DataRouteElement = value;
                    if (m_DataRouteElement != null) {
                        m_DataRouteElement.Invalidated += Element_Invalidated;
                    }
                    RaiseInvalidatedEvent();
                    RaisePropertyChangedEvent("DataRouteElement");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that determines measuring markers element.
        /// </summary>
        public MapViewMarkersElement<AccessPointDescription> MarkersElement
        {
            get
            {
                return m_MarkersElement;
            }
            set
            {
                if (m_MarkersElement != value) {
                    if (m_MarkersElement != null) {
                        m_MarkersElement.Invalidated -= Element_Invalidated;
                    }
                    m_MarkersElement = value;
                    if (m_MarkersElement != null) {
                        m_MarkersElement.Invalidated += Element_Invalidated;
                    }
                    RaiseInvalidatedEvent();
                    RaisePropertyChangedEvent("MarkersElement");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that determines a scan marker element.
        /// </summary>
        public MapViewScanMarkerElement ScanMarkerElement
        {
            get
            {
                return m_ScanMarkerElement;
            }
            set
            {
                if (m_ScanMarkerElement != value) {
                    if (m_ScanMarkerElement != null) {
                        m_ScanMarkerElement.Invalidated -= Element_Invalidated;
                    }
                    m_ScanMarkerElement = value;
                    if (m_ScanMarkerElement != null) {
                        m_ScanMarkerElement.Invalidated += Element_Invalidated;
                    }
                    RaiseInvalidatedEvent();
                    RaisePropertyChangedEvent("ScanMarkerElement");
                }
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="MapViewSurveyElement"/> class.
        /// </summary>
        public MapViewSurveyElement()
        {
            m_IsDisposed = false;
            // A new element starts in surveying mode, showing progress rather than results.
            m_IsSurveyingEnabled = true;
            m_SurveyedRegionElement = null;
            m_VisualizationElement = null;
            m_TriangulationElement = null;
            m_DataRouteElement = null;
            m_MarkersElement = null;
            m_ScanMarkerElement = null;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting
        /// unmanaged resources.
        /// </summary>
        public override void Dispose()
        {
            // The guard makes a repeated Dispose harmless for the sub-elements, but the base
            // Dispose still runs on every call.
            if (!m_IsDisposed) {
                // This element owns its sub-elements and disposes them in the reverse order of
                // rendering. Disposed elements keep their Invalidated subscriptions, because the
                // fields are only set to null here and not through the setters.
                m_ScanMarkerElement?.Dispose();
                m_ScanMarkerElement = null;

                m_MarkersElement?.Dispose();
                m_MarkersElement = null;

                m_DataRouteElement?.Dispose();
                m_DataRouteElement = null;

                m_TriangulationElement?.Dispose();
                m_TriangulationElement = null;

                m_VisualizationElement?.Dispose();
                m_VisualizationElement = null;

                m_SurveyedRegionElement?.Dispose();
                m_SurveyedRegionElement = null;

                m_IsDisposed = true;
            }
            // Base disposal runs after the sub-elements are released, even when they were already
            // disposed.
            base.Dispose();
        }

        /// <summary>
        /// Renders the element by using the <paramref name="renderer" />.
        /// </summary>
        /// <param name="renderer">
        /// The <see cref="MapViewRenderer" /> renderer.
        /// </param>
        /// <param name="navigator">
        /// The <see cref="MapViewNavigator" /> navigator.
        /// </param>
        /// <exception cref="ParameterException">
        /// If the <paramref name="renderer" /> parameter is <c>NULL</c>, a
        /// <see cref="ParameterException" /> exception is thrown.
        /// </exception>
        /// <exception cref="ParameterException">
        /// If the <paramref name="navigator" /> parameter is <c>NULL</c>, a
        /// <see cref="ParameterException" /> exception is thrown.
        /// </exception>
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null) {
                throw new ParameterException("renderer", renderer);
            }
            if (navigator == null) {
                throw new ParameterException("navigator", navigator);
            }

            // The base content is drawn first, so everything below paints over it.
            base.Render(renderer, navigator);
            // When hidden, only the base part renders; no sub-element is drawn in either mode.
            if (IsVisible) {
                if (m_IsSurveyingEnabled) {
                    // Draw order sets the stacking: the region goes under the route, and the scan
                    // marker goes on top.
                    m_SurveyedRegionElement?.Render(renderer, navigator);
                    m_DataRouteElement?.Render(renderer, navigator);
                    m_ScanMarkerElement?.Render(renderer, navigator);
                }
                else {
                    // In results mode the heatmap is drawn first, as the bottom layer under
                    // triangulation, route and markers.
                    m_VisualizationElement?.Render(renderer, navigator);
                    m_TriangulationElement?.Render(renderer, navigator);
                    // Without triangulation the data route is shown in its place, so results mode
                    // still shows where points were measured.
                    if (m_TriangulationElement == null) {
                        m_DataRouteElement?.Render(renderer, navigator);
                    }
                    // Access point markers are drawn last so they stay on top of the heatmap and
                    // lines.
                    m_MarkersElement?.Render(renderer, navigator);
                }
            }
        }

        /// <summary>
        /// Called when a geometry of any sub-element is invalidated.
        /// </summary>
        /// <param name="sender">
        /// An event sender. Cannot be <c>NULL</c>.
        /// </param>
        /// <param name="args">
        /// The arguments. Cannot be <c>NULL</c>.
        /// </param>
        private void Element_Invalidated(object sender, EventArgs args)
        {
            // All sub-element invalidations collapse into one event from this element.
            RaiseInvalidatedEvent();
        }

    }   // MapViewSurveyElement

}   // namespace LorlaTo.Controls.Survey
