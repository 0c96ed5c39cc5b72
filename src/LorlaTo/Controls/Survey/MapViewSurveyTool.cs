using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;
using LorlaTo.Core.Data.Survey;
using LorlaTo.Core.Heatmaps.Render;
using LorlaTo.Resources.Cursors;

namespace LorlaTo.Controls.Survey
{
    /// <summary>
    /// The base measuring points visualization tool.
    /// </summary>
    /// <seealso cref="MapViewTool"/>
    public class MapViewSurveyTool: MapViewTool
    {
        /// <summary>
        /// The <see cref="PosHovered"/> event data.
        /// </summary>
        [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
        public sealed class HoverPosEventArgs: EventArgs
        {
            /// <summary>
            /// The <see cref="Origin"/> property storage.
            /// </summary>
            private readonly Point? m_Origin;

            /// <summary>
            /// Extra data for the hover; the tool passes the list of heatmap layer tags under the
            /// cursor, or null.
            /// </summary>
            private readonly object m_Tag;
            
            /// <summary>
            /// Gets the value that determines a mouse position in the recognized places.
            /// </summary>
            public Point? Origin => m_Origin;

            /// <summary>
            /// In the tool this is null when the cursor is outside the heatmap, and it may be an
            /// empty list inside the heatmap.
            /// </summary>
            public object Tag => m_Tag;
            
            /// <summary>
            /// Initializes the new object of the <see cref="HoverPosEventArgs"/> class.
            /// </summary>
            /// <param name="origin">The value, assigned to the <see cref="Origin"/> property.</param>
            /// <param name="tag">The value, assigned to the <see cref="Tag"/> property.</param>
            public HoverPosEventArgs(Point? origin, object tag = null)
            {
                m_Origin = origin;
                m_Tag  = tag;
            }

            /// <summary>
            /// The Tag value is left out of the debugger text.
            /// </summary>
            private string GetDebuggerDisplay()
            {
                return DebuggerDisplayHelper.GetDebugName(this)
                    .AndNamed("Origin",     Origin,     false, true);
            }

        }   // HoverPosEventArgs

        /// <summary>
        /// The position types enumeration.
        /// </summary>
        public enum PosType
        {
            /// <summary>
            /// The outer borders.
            /// </summary>
            OuterRegion,

            /// <summary>
            /// The unmeasured region.
            /// </summary>
            UnmeasuredRegion,

            /// <summary>
            /// The measured region.
            /// </summary>
            MeasuredRegion,

            /// <summary>
            /// The data point.
            /// </summary>
            DataPoint,

            /// <summary>
            /// The current data point.
            /// </summary>
            CurrentDataPoint,

            /// <summary>
            /// The access point.
            /// </summary>
            AccessPoint
        }

        /// <summary>
        /// The position request event data.
        /// </summary>
        [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
        public sealed class RequestPosEventArgs: EventArgs
        {
            /// <summary>
            /// The <see cref="Origin"/> property storage.
            /// </summary>
            private readonly Point m_Origin;

            /// <summary>
            /// The <see cref="Target"/> property storage.
            /// </summary>
            private readonly Point m_Target;

            /// <summary>
            /// The <see cref="Type"/> property storage.
            /// </summary>
            private readonly PosType m_Type;

            /// <summary>
            /// The <see cref="Tag"/> property storage.
            /// </summary>
            private readonly object m_Tag;
            
            /// <summary>
            /// Gets the value that determines the previous position.
            /// </summary>
            public Point Origin => m_Origin;

            /// <summary>
            /// Gets the value that determines the current position.
            /// </summary>
            public Point Target => m_Target;

            /// <summary>
            /// Gets the value that determines the position type.
            /// </summary>
            public PosType Type => m_Type;

            /// <summary>
            /// The additional object that contains information about object.
            /// </summary>
            public object Tag => m_Tag;
            
            /// <summary>
            /// Initializes the new object of the <see cref="RequestPosEventArgs"/> class.
            /// </summary>
            /// <param name="origin">The value, assigned to the <see cref="Origin"/> property.</param>
            /// <param name="target">The value, assigned to the <see cref="Target"/> property.</param>
            /// <param name="type">The value, assigned to the <see cref="Type"/> property.</param>
            /// <param name="tag">The value, assigned to the <see cref="Tag"/> property.</param>
            /// <exception cref="ParameterException">
            /// If <paramref name="type"/> parameter is outside defined in the <see cref="PosType"/> enumeration,
            /// a <see cref="ParameterException"/> exception is thrown.
            /// </exception>
            public RequestPosEventArgs(Point origin, Point target, PosType type, object tag = null)
            {
                // An out-of-range enum value can come from a cast, so it is rejected here instead
                // of reaching event handlers.
                if (!Enum.IsDefined(typeof(PosType), type)) {
                    throw new ParameterException("type", type);
                }

                m_Origin = origin;
                m_Target = target;
                m_Type = type;
                m_Tag  = tag;
            }
            
            private string GetDebuggerDisplay()
            {
                return DebuggerDisplayHelper.GetDebugName(this)
                    .AndNamed("Origin",     Origin,     false, true)
                    .AndNamed("Target",     Target,     false, true)
                    .AndNamed("Type",       Type,       false, true);
            }

        }   // RequestPosEventArgs

        /// <summary>
        /// The <see cref="PosHovered"/> event handler.
        /// </summary>
        public delegate void HoverPosEventHandler(object sender, HoverPosEventArgs args);

        /// <summary>
        /// The position request event handler.
        /// </summary>
        public delegate void RequestPosEventHandler(object sender, RequestPosEventArgs args);

        /// <summary>
        /// The <see cref="PosHovered"/> event.
        /// </summary>
        public event HoverPosEventHandler PosHovered;

        /// <summary>
        /// The <see cref="PosLeftRequested"/> event.
        /// </summary>
        public event RequestPosEventHandler PosLeftRequested;

        /// <summary>
        /// The <see cref="PosRightRequested"/> event.
        /// </summary>
        public event RequestPosEventHandler PosRightRequested;

        /// <summary>
        /// The <see cref="ApDragEndRequested"/> event.
        /// </summary>
        public event RequestPosEventHandler ApDragEndRequested;

        /// <summary>
        /// Gets or sets the <see cref="IsSurveyingEnabled"/> property value.
        /// </summary>
        public bool IsSurveyingEnabled
        {
            // This delegates to the element, which ignores a value equal to its current one.
            get => m_SurveyElement.IsSurveyingEnabled;
            set => m_SurveyElement.IsSurveyingEnabled = value;
        }

        /// <summary>
        /// The <see cref="IsDataPointCreationEnabled"/> property storage.
        /// </summary>
        private bool m_IsDataPointCreationEnabled;

        /// <summary>
        /// Gets or sets the <see cref="IsDataPointCreationEnabled"/> property value.
        /// </summary>
        public bool IsDataPointCreationEnabled
        {
            get => m_IsDataPointCreationEnabled;
            set => m_IsDataPointCreationEnabled = value;
        }
        
        /// <summary>
        /// The <see cref="DataPointForRelocation"/> property storage.
        /// </summary>
        private Point? m_DataPointForRelocation;

        /// <summary>
        /// Gets or sets the <see cref="DataPointForRelocation"/> property value.
        /// </summary>
        public Point? DataPointForRelocation
        {
            get => m_DataPointForRelocation;
            set
            {
                // When relocation is cleared, the route's preview pair is also cleared. A new
                // non-null value leaves the preview to be set on the next mouse move.
                if (m_DataPointForRelocation != value) {
                    m_DataPointForRelocation = value;
                    if ((m_SurveyElement.DataRouteElement != null) &&
                        (!m_DataPointForRelocation.HasValue)) {
                        // Without this reset, a ghost relocation line would stay on screen after
                        // relocation ends.
                        m_SurveyElement.DataRouteElement.RelocationPointPair = null;
                    }
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// The <see cref="AccessPointTagForRelocation"/> property storage.
        /// </summary>
        private AccessPointDescription m_AccessPointTagForRelocation;
        
        /// <summary>
        /// Gets or sets the <see cref="AccessPointTagForRelocation"/> property value.
        /// </summary>
        public AccessPointDescription AccessPointTagForRelocation
        {
            get => m_AccessPointTagForRelocation;
            set
            {
                // Reference comparison. Clearing the tag also removes the marker drag preview;
                // setting a tag does not create one.
                if (m_AccessPointTagForRelocation != value) {
                    m_AccessPointTagForRelocation = value;
                    if ((m_SurveyElement.MarkersElement != null) &&
                        (m_AccessPointTagForRelocation == null)) {
                        m_SurveyElement.MarkersElement.MarkerRelocationElement = null;
                    }
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// The <see cref="IsDataPointRelocatingEnabled"/> property storage.
        /// </summary>
        private bool m_IsDataPointRelocatingEnabled;

        /// <summary>
        /// Gets or sets the <see cref="IsDataPointRelocatingEnabled"/> property value.
        /// </summary>
        public bool IsDataPointRelocatingEnabled
        {
            get => m_IsDataPointRelocatingEnabled;
            set => m_IsDataPointRelocatingEnabled = value;
        }

        /// <summary>
        /// The <see cref="IsAccessPointRelocatingEnabled"/> property storage.
        /// </summary>
        private bool m_IsAccessPointRelocatingEnabled;

        /// <summary>
        /// Gets or sets the <see cref="IsAccessPointRelocatingEnabled"/> property value.
        /// </summary>
        public bool IsAccessPointRelocatingEnabled
        {
            get => m_IsAccessPointRelocatingEnabled;
            set => m_IsAccessPointRelocatingEnabled = value;
        }

        /// <summary>
        /// The <see cref="IsAccessPointRelocatingAllowed"/> property storage.
        /// </summary>
        private bool m_IsAccessPointRelocatingAllowed;

        /// <summary>
        /// Gets or sets the <see cref="IsAccessPointRelocatingAllowed"/> property value.
        /// </summary>
        public bool IsAccessPointRelocatingAllowed
        {
            get => m_IsAccessPointRelocatingAllowed;
            set => m_IsAccessPointRelocatingAllowed = value;
        }

        /// <summary>
        /// The <see cref="IsAccessPointBeingDragged"/> property storage.
        /// </summary>
        private bool m_IsAccessPointBeingDragged;

        /// <summary>
        /// Gets or sets the <see cref="IsAccessPointBeingDragged"/> property value.
        /// </summary>
        public bool IsAccessPointBeingDragged
        {
            get => m_IsAccessPointBeingDragged;
            set => m_IsAccessPointBeingDragged = value;
        }

        /// <summary>
        /// Gets the <see cref="MapViewSurveyElement"/> item that is associated with this tool.
        /// </summary>
        public MapViewSurveyElement SurveyElement => m_SurveyElement;

        /// <summary>
        /// Determines whether the dragged access point has actually been moved.
        /// </summary>
        private bool m_IsAccessPointWasDragged;

        /// <summary>
        /// The position where a cluster badge was pressed, if any.
        /// </summary>
        private Point? m_ClusterBadgePress;

        /// <summary>
        /// This element is created and subscribed by the tool and is never replaced; it is the only
        /// thing the tool renders.
        /// </summary>
        private readonly MapViewSurveyElement m_SurveyElement;

        /// <summary>
        /// Creates a new instance for the <see cref="MapViewSurveyTool"/> class.
        /// </summary>
        public MapViewSurveyTool()
        {
            // By default, clicks may create data points, and access point dragging is allowed but
            // not yet in progress.
            m_IsDataPointCreationEnabled = true;

            m_DataPointForRelocation = null;
            m_AccessPointTagForRelocation = null;

            m_IsDataPointRelocatingEnabled = false;

            m_IsAccessPointRelocatingEnabled = false;
            m_IsAccessPointRelocatingAllowed = true;

            m_ClusterBadgePress = null;

            m_SurveyElement = new MapViewSurveyElement();
            // Redraws requested by the element or its sub-elements go up through the tool.
            m_SurveyElement.Invalidated += Element_Invalidated;
        }

        /// <summary>
        /// Returns a drag and drop capture request that corresponds to type of action by
        /// the specified <paramref name="position" /> mouse position.
        /// </summary>
        /// <param name="navigator">
        /// The <see cref="MapViewNavigator" /> navigator.
        /// </param>
        /// <param name="position">
        /// The mouse cursor position.
        /// </param>
        /// <returns>
        /// The drag and drop capture request or <c>NULL</c> if there is capture not supporting.
        /// </returns>
        /// <exception cref="ParameterException">
        /// If the <paramref name="navigator" /> parameter is <c>NULL</c>, a
        /// <see cref="ParameterException" /> exception is thrown.
        /// </exception>
        public override MapViewTool.DragCaptureRequest GetDragCaptureRequestForMousePosition(
            MapViewNavigator navigator,
            Point? position)
        {
            if (navigator == null) {
                throw new ParameterException("navigator", navigator);
            }

            // Null means no capture. Only data point creation and the hover branch return a cursor
            // request; both relocation-preview branches return null.
            MapViewTool.DragCaptureRequest res = null;
            if (m_SurveyElement.IsSurveyingEnabled) {
                // Surveying mode takes priority: access point relocation and hover handling are
                // only reached in results mode.
                if ((m_DataPointForRelocation != null) &&
                    (m_SurveyElement.DataRouteElement != null)) {
                    if (position != null) {
                        var originRect = navigator.OriginRectangle;
                        Point origin = navigator.GetOriginCoords(position.Value);
                        // The preview end is clamped into the map rectangle. For example, with the
                        // map at 0..100 wide, a cursor at X=130 previews X=100.
                        origin.X = Math.Max(originRect.Left, Math.Min(origin.X, originRect.Right));
                        origin.Y = Math.Max(originRect.Top, Math.Min(origin.Y, originRect.Bottom));
                        m_SurveyElement.DataRouteElement.RelocationPointPair = (m_DataPointForRelocation.Value, origin);
                    }
                    else {
                        // A null position means the cursor left the view, so the preview line is
                        // hidden instead of freezing at the last point.
                        m_SurveyElement.DataRouteElement.RelocationPointPair = null;
                    }
                    RaiseInvalidatedEvent();
                }
                else {
                    if (m_IsDataPointCreationEnabled &&
                        (position != null)) {
                        var originRect = navigator.OriginRectangle;
                        Point origin = navigator.GetOriginCoords(position.Value);
                        // Capture for scanning is offered only inside the map and only where the
                        // route hit test reports a plain spot. Data points and an absent route
                        // give the default cursor.
                        if (originRect.Contains(origin)) {
                            var sdRes = m_SurveyElement.DataRouteElement?.HitTest(navigator, origin);
                            if ((sdRes != null) &&
                                (sdRes.Type == MapViewDataRouteElement.HitTestResultType.Empty)) {
                                res = CreateDragCaptureRequest(AppCursors.SurveyScanCursor);
                            }
                        }
                    }
                }
            }
            else if (m_AccessPointTagForRelocation != null &&
                     m_SurveyElement.MarkersElement != null &&
                     m_IsAccessPointRelocatingEnabled) {
                if (position != null) {
                    var originRect = navigator.OriginRectangle;
                    Point origin = navigator.GetOriginCoords(position.Value);
                    origin.X = Math.Max(originRect.Left, Math.Min(origin.X, originRect.Right));
                    // Same clamping as the data point preview, so a dragged access point can't be
                    // shown outside the map.
                    origin.Y = Math.Max(originRect.Top, Math.Min(origin.Y, originRect.Bottom));
                    // A new marker element is built on every move instead of moving the existing
                    // one.
                    m_SurveyElement.MarkersElement.MarkerRelocationElement = new
                        MapViewMarkersElement<AccessPointDescription>.MarkerBaseElement(m_AccessPointTagForRelocation, origin);
                }
                else {
                    m_SurveyElement.MarkersElement.MarkerRelocationElement = null;
                }
                RaiseInvalidatedEvent();
            }
            else {
                // hovering handling
                List<object> hoverTags = null;
                Point? hoverOrigin = null;
                List<AccessPointDescription> hoverTags2 = null;
                if (position != null) {
                    var origin = navigator.GetOriginCoords(position.Value);
                    // The marker hit test takes the screen position while the heatmap test takes
                    // map coordinates. The two systems must not be swapped.
                    hoverTags2 = m_SurveyElement.MarkersElement?.HitTest(position.Value);
                    if (m_SurveyElement.VisualizationElement != null &&
                        m_SurveyElement.VisualizationElement.HeatmapRegion.FillContains(origin)) {
                        hoverTags = new List<object>();
                        hoverOrigin = origin;
                        // Layers can overlap, so one point may report several tags, in layer
                        // order.
                        foreach (var layer in m_SurveyElement.VisualizationElement.Layers)
                            if (layer.Geometry.FillContains(origin))
                                hoverTags.Add(layer.Tag);
                    }
                }
                
                // This is raised on every mouse move in this branch, including when the cursor
                // leaves (null position), so listeners can clear their hover state.
                OnPosHovered(new HoverPosEventArgs(hoverOrigin, hoverTags));
                var cursor = Cursors.Arrow;
                // Cursor priority: cluster badge, then an access point marker, then heatmap, then
                // the arrow.
                if (position != null && m_SurveyElement.MarkersElement != null && m_SurveyElement.MarkersElement.IsClusterBadge(position.Value))
                    cursor = Cursors.Hand;
                else if (hoverTags2 != null && hoverTags2.Count > 0) 
                    cursor = Cursors.Hand;
                else if (hoverTags != null)
                    cursor = AppCursors.SurveyHeatmapCursor;

                res = CreateDragCaptureRequest(cursor);
            }

            return res;
        }

        /// <summary>
        /// The handler for the <see cref="MapViewTool.DragBegin" />.
        /// </summary>
        /// <param name="request">
        /// The <see cref="MapViewTool.DragCaptureRequest" /> request.
        /// </param>
        /// <param name="navigator">
        /// The <see cref="MapViewNavigator" /> navigator.
        /// </param>
        /// <param name="position">
        /// The mouse position.
        /// </param>
        /// <exception cref="ParameterException">
        /// If the <paramref name="request" /> parameter is <c>NULL</c>, a
        /// <see cref="ParameterException" /> exception is thrown.
        /// </exception>
        /// <exception cref="ParameterException">
        /// If the <paramref name="navigator" /> parameter is <c>NULL</c>, a
        /// <see cref="ParameterException" /> exception is thrown.
        /// </exception>
        protected override void DragBegin(MapViewTool.DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (request == null) {
                throw new ParameterException("request", request);
            }
            if (navigator == null) {
                throw new ParameterException("navigator", navigator);
            }

            base.DragBegin(request, navigator, position);
            // A press from an earlier gesture must not survive into this one.
            m_ClusterBadgePress = null;
            
            // Check if the target element is a cluster badge
            if (m_SurveyElement.MarkersElement != null && m_SurveyElement.MarkersElement.IsClusterBadge(position))
            {
                // A badge press is only recorded here; the zoom happens on click, and any pan
                // movement cancels it.
                m_ClusterBadgePress = position;
                return;
            }

            // Special handling for access points relocation
            if (m_SurveyElement.MarkersElement != null) {
                // Passing false for double click makes sure args is never null here.
                var args = GetPosEventArgsForMouseButtonClick(navigator, position, false);
                if (args.Type == PosType.AccessPoint) {
                    // The Tag can list several access points under the cursor. Only the ones
                    // marked repositionable are dragged.
                    if (args.Tag is List<AccessPointDescription> ah && ah != null && ah.Count > 0) {
                        if (m_IsAccessPointRelocatingAllowed) {
                            var ahl = ah.Where(ap => ap.IsRepositioningEnabled).ToList();
                            if (ahl.Count > 0) {
                                var originRect = navigator.OriginRectangle;
                                Point origin = navigator.GetOriginCoords(position);
                                // The press point is clamped to the map so the initial preview
                                // sits inside it.
                                origin.X = Math.Max(originRect.Left, Math.Min(origin.X, originRect.Right));
                                origin.Y = Math.Max(originRect.Top, Math.Min(origin.Y, originRect.Bottom));

                                AccessPointDescription tradeForTag = null;
                                var checkPreviousHit = false;
                                var previousHit = m_SurveyElement.MarkersElement.MarkerSelectionElement;
                                if (previousHit != null) {
                                    var ap = previousHit.Identity;
                                    if (ap != null) {
                                        tradeForTag = ap;
                                    }
                                }
                                // The already selected access point wins over nearer ones, so
                                // pressing on overlapping markers drags the selected one.
                                if (tradeForTag != null) {
                                    foreach (var item in ahl) {
                                        if (item == tradeForTag) {
                                            checkPreviousHit = true;
                                        }
                                    }
                                }
                                if (checkPreviousHit) {
                                    m_AccessPointTagForRelocation = tradeForTag;
                                }
                                else {
                                    // Otherwise the nearest access point by squared distance is
                                    // chosen; on ties, the first in hit test order wins. For
                                    // example, points at distance 3 and 4 give 9 and 16, so the
                                    // first is picked.
                                    var minDistance = ahl.Min(ap => (new Point(ap.Position.X, ap.Position.Y) - origin).LengthSquared);
                                    m_AccessPointTagForRelocation = ahl.First(ap => ((new Point(ap.Position.X, ap.Position.Y) - origin).LengthSquared == minDistance));
                                }

                                // This flag redirects DragContinue from panning to moving the
                                // marker.
                                m_IsAccessPointBeingDragged = true;
                                request.IsAnimatedZoomEnabled = true;
                                // This starts false, so a press without movement can be told apart
                                // from a real drag in DragEnd.
                                m_IsAccessPointWasDragged = false;
                                m_SurveyElement.MarkersElement.MarkerRelocationElement = new MapViewMarkersElement<AccessPointDescription>.MarkerBaseElement(m_AccessPointTagForRelocation, origin);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The handler for the <see cref="MapViewTool.DragContinue" />.
        /// </summary>
        /// <param name="request">
        /// The <see cref="MapViewTool.DragCaptureRequest" /> request.
        /// </param>
        /// <param name="navigator">
        /// The <see cref="MapViewNavigator" /> navigator.
        /// </param>
        /// <param name="offset">
        /// The mouse pointer offset.
        /// </param>
        /// <exception cref="ParameterException">
        /// If the <paramref name="request" /> parameter is <c>NULL</c>, a
        /// <see cref="ParameterException" /> exception is thrown.
        /// </exception>
        /// <exception cref="ParameterException">
        /// If the <paramref name="navigator" /> parameter is <c>NULL</c>, a
        /// <see cref="ParameterException" /> exception is thrown.
        /// </exception>
        protected override void DragContinue(MapViewTool.DragCaptureRequest request, MapViewNavigator navigator, Vector offset)
        {
            if (request == null) {
                throw new ParameterException("request", request);
            }
            if (navigator == null) {
                throw new ParameterException("navigator", navigator);
            }

            if (m_IsAccessPointBeingDragged) {
                // The current position comes from the interaction, not from the offset, and is
                // clamped like the other previews.
                var originRect = request.Interaction.View.OriginRectangle;
                var origin = request.Interaction.View.GetOriginCoords(request.Interaction.Position);

                origin.X = Math.Max(originRect.Left, Math.Min(origin.X, originRect.Right));
                origin.Y = Math.Max(originRect.Top, Math.Min(origin.Y, originRect.Bottom));

                // This assumes DragBegin created MarkerRelocationElement. Only a real change of
                // position marks the access point as moved.
                if (origin != m_SurveyElement.MarkersElement.MarkerRelocationElement.Position) {
                    m_IsAccessPointWasDragged = true;
                    m_SurveyElement.MarkersElement.MarkerRelocationElement = new MapViewMarkersElement<AccessPointDescription>.MarkerBaseElement(m_AccessPointTagForRelocation, origin);
                }
            }
            else {
                // Panning means the press was not a badge click, so the pending cluster zoom is
                // dropped.
                m_ClusterBadgePress = null;
                request.Pan(offset);
            }
        }

        /// <summary>
        /// The handler for the <see cref="MapViewTool.DragEnd" />.
        /// </summary>
        /// <param name="request">
        /// The <see cref="MapViewTool.DragCaptureRequest" /> request.
        /// </param>
        /// <param name="navigator">
        /// The <see cref="MapViewNavigator" /> navigator.
        /// </param>
        /// <param name="position">
        /// The mouse position.
        /// </param>
        protected override void DragEnd(MapViewTool.DragCaptureRequest request, MapViewNavigator navigator, Point position)
        {
            if (m_IsAccessPointBeingDragged) {
                if (m_IsAccessPointWasDragged) {
                    // The event reports the clamped map position of the marker and the raw screen
                    // position of the release, tagged with the dragged access point.
                    var args = new RequestPosEventArgs(
                        m_SurveyElement.MarkersElement.MarkerRelocationElement.Position,
                        position,
                        PosType.AccessPoint,
                        m_SurveyElement.MarkersElement.MarkerRelocationElement.Identity);
                    // After a real move, the drag state and preview are kept here. The handler is
                    // expected to clear them through the public properties.
                    OnDragEnd(args);
                }
                else {
                    // A press without movement is undone completely, so no stale preview or tag
                    // stays behind.
                    m_IsAccessPointBeingDragged = false;
                    m_SurveyElement.MarkersElement.MarkerRelocationElement = null;
                    m_AccessPointTagForRelocation = null;
                }
            }
        }

        /// <summary>
        /// Performs actions when mouse left button is clicked.
        /// </summary>
        /// <param name="navigator">
        /// The <see cref="MapViewNavigator" /> navigator.
        /// </param>
        /// <param name="position">
        /// The mouse position.
        /// </param>
        /// <param name="isDoubleClick">
        /// If it set to <c>TRUE</c>, the left button is double clicked.
        /// </param>
        /// <returns>
        /// <c>TRUE</c> if mouse button performed; otherwise, <c>FALSE</c>.
        /// </returns>
        /// <exception cref="ParameterException">
        /// If the <paramref name="navigator" /> parameter is <c>NULL</c>, a
        /// <see cref="ParameterException" /> exception is thrown.
        /// </exception>
        public override bool DoMouseLeftButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
        {
            if (navigator == null) {
                throw new ParameterException("navigator", navigator);
            }

            var res = false;
            // If the position at or close to the cluster badge, treat as cluster badge click:
            var originPosition = position;
            RequestPosEventArgs args = null;
            
            bool performClusterClick = false;
            // A recorded badge press takes priority, and the zoom uses the press point instead of
            // the release point. A double click never zooms.
            if (!isDoubleClick && m_ClusterBadgePress != null)
            {
                originPosition = m_ClusterBadgePress.Value;
                performClusterClick = true;
            }
            else if (!isDoubleClick && m_SurveyElement.MarkersElement != null && m_SurveyElement.MarkersElement.IsClusterBadge(position))
            {
                performClusterClick = true;
            }
            
            // Always clear the press state
            m_ClusterBadgePress = null;

            if (performClusterClick && m_SurveyElement.MarkersElement != null)
            {
                // If the cluster can't be split, res stays false and the click falls through to
                // normal handling.
                res = m_SurveyElement.MarkersElement.TryZoomToClusterSplit(navigator, originPosition);
            }

            if (!res)
            {
                args = GetPosEventArgsForMouseButtonClick(navigator, position, isDoubleClick);
                // While an access point drag is active, the left click event is suppressed. The
                // return value still reports the click as handled.
                if (args != null && !m_IsAccessPointBeingDragged) {
                    OnPosLeftRequested(args);
                }
                // A double click produces no args, so it returns false and raises no event.
                res = (args != null);            
            }
            return res;
        }

        /// <summary>
        /// Performs actions when mouse right button is clicked.
        /// </summary>
        /// <param name="navigator">
        /// The <see cref="MapViewNavigator" /> navigator.
        /// </param>
        /// <param name="position">
        /// The mouse position.
        /// </param>
        /// <param name="isDoubleClick">
        /// If it set to <c>TRUE</c>, the right button is double clicked.
        /// </param>
        /// <returns>
        /// <c>TRUE</c> if mouse button performed; otherwise, <c>FALSE</c>.
        /// </returns>
        /// <exception cref="ParameterException">
        /// If the <paramref name="navigator" /> parameter is <c>NULL</c>, a
        /// <see cref="ParameterException" /> exception is thrown.
        /// </exception>
        public override bool DoMouseRightButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
        {
            if (navigator == null) {
                throw new ParameterException("navigator", navigator);
            }

            // The right button ignores cluster badges and drag state; only double clicks are
            // ignored.
            var args = GetPosEventArgsForMouseButtonClick(navigator, position, isDoubleClick);
            if (args != null) {
                OnPosRightRequested(args);                
            }
            return (args != null);
        }

        /// <summary>
        /// Creates the left/right position event arguments.
        /// </summary>
        /// <param name="navigator">
        /// The <see cref="MapViewNavigator" /> navigator.
        /// </param>
        /// <param name="position">
        /// The mouse position.
        /// </param>
        /// <param name="isDoubleClick">
        /// If it set to <c>TRUE</c>, the right button is double clicked.
        /// </param>
        /// <returns>
        /// An event arguments or <c>NULL</c> if there is capture not supporting.
        /// </returns>
        private RequestPosEventArgs GetPosEventArgsForMouseButtonClick(MapViewNavigator navigator, Point position, bool isDoubleClick)
        {
            RequestPosEventArgs res = null;
            // A double click always yields null, so callers raise no event for it.
            if (!isDoubleClick) {
                var originRect = navigator.OriginRectangle;
                var origin = navigator.GetOriginCoords(position);
                if (m_SurveyElement.IsSurveyingEnabled) {
                    if (originRect.Contains(origin)) {
                        // An absent route counts as the default hit, so clicks fall through to the
                        // region checks.
                        var sdRes = m_SurveyElement.DataRouteElement?.HitTest(navigator, origin) ??
                            MapViewDataRouteElement.HitTestResult.Default;
                        // Checked from most specific to least: current point, any data point, then
                        // measured region, then unmeasured region. A hit without a location falls
                        // through.
                        if ((sdRes.Type == MapViewDataRouteElement.HitTestResultType.CurrentDataPoint) &&
                            (sdRes.Location != null))
                            res = new RequestPosEventArgs(origin, position, PosType.CurrentDataPoint, sdRes.Location.Value);
                        else if ((sdRes.Type == MapViewDataRouteElement.HitTestResultType.DataPoint) &&
                                 (sdRes.Location != null))
                            res = new RequestPosEventArgs(origin, position, PosType.DataPoint, sdRes.Location.Value);
                        else if ((m_SurveyElement.SurveyedRegionElement != null) &&
                                 (m_SurveyElement.SurveyedRegionElement.Region.FillContains(origin)))
                            res = new RequestPosEventArgs(origin, position, PosType.MeasuredRegion);
                        else
                            res = new RequestPosEventArgs(origin, position, PosType.UnmeasuredRegion);
                    }
                    else {
                        res = new RequestPosEventArgs(origin, position, PosType.OuterRegion);
                    }
                }
                else {
                    if (originRect.Contains(origin)) {
                        // Access points hit under the cursor win over the heatmap. The whole hit
                        // list goes in Tag for DragBegin and handlers.
                        var ahRes = m_SurveyElement.MarkersElement?.HitTest(position);
                        if ((ahRes != null) && (ahRes.Count > 0))
                            res = new RequestPosEventArgs(origin, position, PosType.AccessPoint, ahRes);
                        else if ((m_SurveyElement.VisualizationElement != null) &&
                                 (m_SurveyElement.VisualizationElement.HeatmapRegion.FillContains(origin)))
                            res = new RequestPosEventArgs(origin, position, PosType.MeasuredRegion);
                        else
                            res = new RequestPosEventArgs(origin, position, PosType.UnmeasuredRegion);
                    }
                    else {
                        res = new RequestPosEventArgs(origin, position, PosType.OuterRegion);
                    }
                }
            }
            return res;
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
            // The tool has no own visuals; all drawing is delegated to its survey element.
            m_SurveyElement.Render(renderer, navigator);
        }

        /// <summary>
        /// Raises the <see cref="ApDragEndRequested" /> event.
        /// </summary>
        /// <param name="args">
        /// A <see cref="RequestPosEventArgs" /> args.
        /// </param>
        protected virtual void OnDragEnd(RequestPosEventArgs args)
        {
            if (args == null) {
                throw new ParameterException("args", args);
            }
            // Raised only after a drag that actually moved the marker.
            ApDragEndRequested?.Invoke(this, args);
        }
        
        /// <summary>
        /// Raises the <see cref="PosHovered" /> event.
        /// </summary>
        /// <param name="args">
        /// A <see cref="HoverPosEventArgs" /> args.
        /// </param>
        protected virtual void OnPosHovered(HoverPosEventArgs args)
        {
            if (args == null) {
                throw new ParameterException("args", args);
            }
            // This may be raised with a null Origin and Tag to signal that the cursor is over
            // nothing.
            PosHovered?.Invoke(this, args);
        }

        /// <summary>
        /// Raises the <see cref="PosLeftRequested" /> event.
        /// </summary>
        /// <param name="args">
        /// A <see cref="RequestPosEventArgs" /> args.
        /// </param>
        protected virtual void OnPosLeftRequested(RequestPosEventArgs args)
        {
            if (args == null) {
                throw new ParameterException("args", args);
            }
            PosLeftRequested?.Invoke(this, args);
        }

        /// <summary>
        /// Raises the <see cref="PosRightRequested" /> event.
        /// </summary>
        /// <param name="args">
        /// A <see cref="RequestPosEventArgs" /> args.
        /// </param>
        protected virtual void OnPosRightRequested(RequestPosEventArgs args)
        {
            if (args == null) {
                throw new ParameterException("args", args);
            }
            PosRightRequested?.Invoke(this, args);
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
            RaiseInvalidatedEvent();
        }

    }   // MapViewSurveyTool

}   // namespace LorlaTo.Controls.Survey
