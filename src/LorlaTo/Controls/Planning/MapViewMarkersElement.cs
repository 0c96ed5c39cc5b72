/*
 * Draws a map layer of router markers. For each router in view it collects its access-point bands,
 * measures its label, groups nearby icons into cluster badges, and draws icons, alert overlays and
 * text labels. Render gathers routers from the own Markers collection and, optionally, from the
 * other-floor list. DrawMarkers splits them into a normal set and a separating-or-dragged set, and
 * RenderMarkerGroup and DrawMarkerGroup sort, group and draw each set. Every drawn group is stored
 * in m_DrawnGroups, which HitTest, IsClusterBadge and TryZoomToClusterSplit read, so their answers
 * reflect the most recent Render.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BaseFramework.Controls;
using BaseFramework.Exceptions;
using BaseFramework.Extensions;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Data.Projects;

namespace LorlaTo.Controls.Planning
{
    /// <summary>
    /// Owns the Markers collection and subscribes to its elements' Invalidated events. It only
    /// references the other-floor markers, without subscribing to them.
    /// </summary>
    public class MapViewMarkersElement : MapViewElement
    {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor.
        /// </summary>
        private static readonly Brush s_NormalTextBrush;
        private static readonly Brush s_NameTextBrush;
        private static readonly Brush s_SelectedTextBrush;
        private static readonly Pen s_NameBorderPen;
        private static readonly Pen s_TextBorderPen;

        private bool m_IsDisposed;
        /// <summary>
        /// Own-floor markers. While an element is in this collection, this layer listens to its
        /// Invalidated event, and Dispose disposes the router elements among them.
        /// </summary>
        private readonly MapViewElementCollection m_Markers;
        /// <summary>
        /// Routers of other floors, drawn as secondary markers when IsOtherAccessPointVisible is
        /// set. It may be null, and this element neither subscribes to nor disposes its entries.
        /// </summary>
        private List<MapViewRouterElement> m_OtherFloorsMarkers;
        private bool m_IsLabelsVisible;
        private bool m_IsLabelsWholeRouterVisible;
        private bool m_IsAccessPointVisible;
        private bool m_IsOtherAccessPointVisible;
        /// <summary>
        /// When set, groups are formed from router keys only and never from screen proximity.
        /// </summary>
        private bool m_IsClusteringForbidden;
        /// <summary>
        /// Groups drawn by the last Render, in drawing order. It is null before the first Render
        /// and while a Render is running.
        /// </summary>
        private List<DrawnGroup> m_DrawnGroups;
        /// <summary>
        /// Map-space rectangle. Markers whose projected position falls outside its projection are
        /// skipped entirely.
        /// </summary>
        private Rect m_MapArea;
        /// <summary>
        /// Router whose markers are clustered apart from the rest and drawn on top of them. Null
        /// means none.
        /// </summary>
        private Router m_SeparatingRouter;

        /// <summary>
        /// Shows SSID lines under single markers. This flag and IsLabelsWholeRouterVisible both
        /// feed MeasureRouterLabel, so toggling either one changes marker footprints.
        /// </summary>
        public bool IsLabelsVisible {
            get {
                return m_IsLabelsVisible;
            }
            set {
                if ( m_IsLabelsVisible != value ) {
                    m_IsLabelsVisible = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Adds the router display name as a bordered first line above the SSID lines.
        /// </summary>
        public bool IsLabelsWholeRouterVisible {
            get {
                return m_IsLabelsWholeRouterVisible;
            }
            set {
                if ( m_IsLabelsWholeRouterVisible != value ) {
                    m_IsLabelsWholeRouterVisible = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// When false, Render skips the own-floor markers entirely.
        /// </summary>
        public bool IsAccessPointVisible {
            get {
                return m_IsAccessPointVisible;
            }
            set {
                if ( m_IsAccessPointVisible != value ) {
                    m_IsAccessPointVisible = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// When false, other-floor markers are not drawn even if OtherFloorsMarkers is set.
        /// </summary>
        public bool IsOtherAccessPointVisible {
            get {
                return m_IsOtherAccessPointVisible;
            }
            set {
                if ( m_IsOtherAccessPointVisible != value ) {
                    m_IsOtherAccessPointVisible = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public bool IsClusteringForbidden {
            get {
                return m_IsClusteringForbidden;
            }
            set {
                if ( m_IsClusteringForbidden != value ) {
                    m_IsClusteringForbidden = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public MapViewElementCollection Markers {
            get {
                return m_Markers;
            }
        }

        public List<MapViewRouterElement> OtherFloorsMarkers {
            get {
                return m_OtherFloorsMarkers;
            }
            set {
                // The list is compared by reference, so editing the current list in place does not
                // raise Invalidated.
                if ( value != m_OtherFloorsMarkers ) {
                    m_OtherFloorsMarkers = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public Rect MapArea {
            get {
                return m_MapArea;
            }
            set {
                // Unlike the flag properties, assigning MapArea raises Invalidated even when the
                // value is unchanged.
                m_MapArea = value;
                RaiseInvalidatedEvent();
            }
        }

        public MapViewMarkersElement()
        {
            m_IsDisposed = false;
            m_Markers = new MapViewElementCollection();
            // Defaults are SSID labels and both marker sets visible, whole-router labels off, and
            // clustering allowed.
            m_IsLabelsVisible = true;
            m_IsAccessPointVisible = true;
            m_IsOtherAccessPointVisible = true;
            m_SeparatingRouter = null;

            m_OtherFloorsMarkers = null;

            m_DrawnGroups = null;
            m_IsClusteringForbidden = false;

            // These handlers keep the Invalidated subscriptions in step with collection
            // membership, so a change to any contained marker repaints this layer.
            m_Markers.Added   += Markers_Added;
            m_Markers.Removed += Markers_Removed;
        }

        static MapViewMarkersElement()
        {
            // TryFindResource returns null for a missing key and the casts pass null through, so
            // any of these fields may be null. The name brush falls back to s_NormalTextBrush when
            // s_NameTextBrush is null.
            s_NormalTextBrush   = ( Brush )Application.Current.TryFindResource( "Brush_FFFFFFFF" );
            s_NameTextBrush     = ( Brush )Application.Current.TryFindResource( "Brush_FF00A894" );
            s_SelectedTextBrush = ( Brush )Application.Current.TryFindResource( "Brush_FFFFFFFF" );
            s_NameBorderPen     = ( Pen )Application.Current.TryFindResource( "Pen_FFFFFFFF_1" );
            s_TextBorderPen     = ( Pen )Application.Current.TryFindResource( "Pen_30000000_4" );
        }

        public override void Dispose()
        {
            // The flag makes the teardown run once, while base.Dispose still runs on every call.
            if ( !m_IsDisposed ) {
                // Each element is unsubscribed before the collection is cleared, so disposed
                // elements cannot request repaints of this layer. Only router elements are
                // disposed.
                foreach ( MapViewElement element in m_Markers ) {
                    element.Invalidated -= Element_Invalidated;

                    if ( element is MapViewRouterElement routerElement ) {
                        routerElement.Dispose();
                    }
                }

                m_Markers.Clear();
                // Other-floor markers are only released, not disposed.
                m_OtherFloorsMarkers = null;

                m_IsDisposed = true;
            }
            base.Dispose();
        }

        /// <summary>
        /// Any change of the separating router triggers a repaint, and null clears it.
        /// </summary>
        public void SetSeparatingRouter(Router router)
        {
            if ( m_SeparatingRouter != router ) {
                m_SeparatingRouter = router;
                RaiseInvalidatedEvent();
            }
        }

        /// <summary>
        /// Snaps a point to whole units with Math.Round's default round-half-to-even rule, so (2.5,
        /// 3.5) becomes (2, 4). Icon rectangles and label positions are built from these rounded
        /// points.
        /// </summary>
        private static Point Round(Point o)
        {
            return new Point( Math.Round( o.X ), Math.Round( o.Y ) );
        }

        /// <summary>
        /// Subscribes the new element so its own changes repaint this layer.
        /// </summary>
        private void Markers_Added(object sender, MapViewElementEventArgs args)
        {
            RaiseInvalidatedEvent();

            args.Element.Invalidated += Element_Invalidated;
        }

        /// <summary>
        /// Unsubscribes so a removed element no longer triggers repaints here.
        /// </summary>
        private void Markers_Removed(object sender, MapViewElementEventArgs args)
        {
            RaiseInvalidatedEvent();

            args.Element.Invalidated -= Element_Invalidated;
        }

        private void Element_Invalidated(object sender, EventArgs args)
        {
            RaiseInvalidatedEvent();
        }

        /// <summary>
        /// Returns every router of every group whose drawn icon contains the point, using the
        /// groups of the last Render. The result is empty before the first Render, and Distinct
        /// removes routers that fall in more than one hit group.
        /// </summary>
        public List<MapViewRouterElement> HitTest(Point position)
        {
            if ( m_IsDisposed ) {
                throw new ObjectDisposedException( "Object was disposed." );
            }

            List<MapViewRouterElement> hits;

            hits = new List<MapViewRouterElement>();

            if ( m_DrawnGroups != null ) {
                foreach ( var drawnGroup in m_DrawnGroups ) {
                    if ( drawnGroup.Hit.ContainsIcon( position ) ) {
                        hits.AddRange( drawnGroup.Routers );
                    }
                }
                hits = hits.Distinct().ToList();
            }

            return hits;
        }

        public bool IsClusterBadge(Point position)
        {
            if ( m_IsDisposed ) {
                throw new ObjectDisposedException( "Object was disposed." );
            }

            // Delegates to the clusterer with the hit records of the last Render.
            return MapViewAccessPointClusterer.IsBadge( GetHits(), position );
        }

        public bool TryZoomToClusterSplit(MapViewNavigator navigator, Point position)
        {
            if ( m_IsDisposed ) {
                throw new ObjectDisposedException( "Object was disposed." );
            }

            if ( navigator == null ) {
                throw new ParameterException( "navigator", navigator );
            }

            return MapViewAccessPointClusterer.TryZoomBadge( GetHits(), navigator, position );
        }

        /// <summary>
        /// Updates selection on the other-floor element for this router. With unselect every marker
        /// is cleared. Otherwise a marker is selected when the router has no current band or its
        /// current band Id matches the marker's Id. Nothing happens when the router has no
        /// other-floor element.
        /// </summary>
        public void UpdateMarkerForOtherFloorByRouter(Router router, bool unselect = false)
        {
            MapViewRouterElement routerElement;

            if ( m_OtherFloorsMarkers != null && m_OtherFloorsMarkers.Count > 0 ) {
                routerElement = m_OtherFloorsMarkers.FirstOrDefault( o => o.Router == router );
                if ( routerElement != null ) {
                    foreach ( MapViewAccessPointElement marker in routerElement.AccessPointElements.Elements ) {
                        // The loop stops at the first marker whose Id has no band on the router,
                        // leaving the markers after it unchanged.
                        if ( !router.Bands.Any( b => b.Id == marker.Id ) ) {
                            break;
                        }
                        marker.IsSelected = ( !unselect && ( router.BandCurrent == null || router.BandCurrent.Id == marker.Id ) );
                    }
                }
            }
        }

        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            List<(MapViewRouterElement, bool)> routers;

            if ( m_IsDisposed ) {
                throw new ObjectDisposedException( "Object was disposed." );
            }

            if ( renderer == null ) {
                throw new ParameterException( "renderer", renderer );
            }

            if ( navigator == null ) {
                throw new ParameterException( "navigator", navigator );
            }

            // Cleared first, so hit queries made after a failed draw see no stale groups.
            m_DrawnGroups = null;

            routers = new List<(MapViewRouterElement, bool)>();
            // The flag in each pair is true for own-floor routers and false for other-floor ones.
            if ( m_IsAccessPointVisible ) {
                routers.AddRange( m_Markers.OfType<MapViewRouterElement>().Select( o => (o, true) ) );
            }
            if ( m_IsOtherAccessPointVisible && m_OtherFloorsMarkers != null ) {
                routers.AddRange( m_OtherFloorsMarkers.Select( o => (o, false) ) );
            }

            m_DrawnGroups = DrawMarkers( renderer, navigator, routers );
        }

        /// <summary>
        /// Builds RouterMarker records for the in-view routers that have at least one access-point
        /// band. It then sorts and renders them as two independent sets and returns the resulting
        /// DrawnGroup list.
        /// </summary>
        private List<DrawnGroup> DrawMarkers(MapViewRenderer renderer, MapViewNavigator navigator, List<(MapViewRouterElement Router, bool BelongsToFloor)> routers)
        {
            List<RouterMarker> markers;
            List<RouterMarker> separatingMarkers;
            List<MapViewAccessPointElement> bands;
            List<DrawnGroup> drawn;

            markers = new List<RouterMarker>();
            separatingMarkers = new List<RouterMarker>();
            drawn = new List<DrawnGroup>();

            if ( routers != null && routers.Count > 0 ) {
                Rect visible;
                MapViewAccessPointElement representative;
                Icon icon;
                Size sizeLabel;
                Point target;

                // The map area and each router position are both projected to target coordinates
                // before they are compared.
                visible = navigator.GetTargetCoords( m_MapArea );

                foreach ( var item in routers ) {
                    MapViewRouterElement router;
                    bool belongsToFloor;

                    router        = item.Router;
                    belongsToFloor = item.BelongsToFloor;

                    target = navigator.GetTargetCoords( router.Position );
                    if ( visible.Contains( target ) ) {
                        bands = new List<MapViewAccessPointElement>();
                        foreach ( MapViewAccessPointElement o in router.AccessPointElements.Elements.OfType<MapViewAccessPointElement>() ) {
                            bands.Add( o );
                        }
                        // A router without bands gets no marker and no hit group.
                        if ( bands.Count > 0 ) {
                            representative = GetRepresentative( bands );
                            // The footprint uses the selected icon's size when the representative
                            // band is selected.
                            icon = representative.IsSelected ? representative.MarkerSet.Selected : representative.MarkerSet.Normal;
                            sizeLabel = MeasureRouterLabel( renderer, router, bands );
                            // Separating router or in move by drag and drop
                            if ( router.IsDragged || router.Router == m_SeparatingRouter ) {
                                // Separating and dragged routers form their own set. It is
                                // clustered only among itself and drawn after the other set.
                                separatingMarkers.Add( new RouterMarker(
                                    router,
                                    belongsToFloor,
                                    bands,
                                    representative, 
                                    new MapViewAccessPointFootprint(
                                        router.Position, 
                                        icon.Size.Width, 
                                        icon.Size.Height, 
                                        sizeLabel.Width, 
                                        sizeLabel.Height
                                    )
                                ) );
                            }
                            else {
                                markers.Add( new RouterMarker( 
                                    router,
                                    belongsToFloor,
                                    bands, 
                                    representative, 
                                    new MapViewAccessPointFootprint(
                                        router.Position, 
                                        icon.Size.Width, 
                                        icon.Size.Height, 
                                        sizeLabel.Width, 
                                        sizeLabel.Height
                                    )
                                ) );
                            }
                        }
                    }
                }

                // After sorting, other-floor markers come first and own-floor ones last within
                // each set.
                SortForClustering( markers );
                SortForClustering( separatingMarkers );

                // The call order sets the stacking order: the separating set is drawn last and
                // appears on top.
                RenderMarkerGroup( renderer, navigator, markers, drawn );
                RenderMarkerGroup( renderer, navigator, separatingMarkers, drawn );
            }
            return drawn;
        }

        /// <summary>
        /// For one set, this gathers each marker's screen origin, map origin, icon size and key. It
        /// groups the marker indices through the clusterer, draws every group, and then draws all
        /// collected labels over the icons.
        /// </summary>
        private void RenderMarkerGroup(MapViewRenderer renderer, MapViewNavigator navigator, List<RouterMarker> markers, List<DrawnGroup> drawn)
        {
            List<Point> origins;
            List<Point> exactOrigins;
            List<double> widths;
            List<double> heights;
            List<RouterClusterKey> keys;

            origins = new List<Point>();
            exactOrigins = new List<Point>();
            widths = new List<double>();
            heights = new List<double>();
            keys = new List<RouterClusterKey>();
            foreach ( RouterMarker marker in markers ) {
                Point origin;
                Icon icon;

                // The rounded screen origin drives proximity grouping, while the unrounded map
                // position is kept for GetRepresentedOrigin.
                origin = Round( navigator.GetTargetCoords( marker.Router.Position ) );
                // The Normal icon size is used here whatever the selection, so selecting a marker
                // does not change how it groups.
                icon = marker.Representative.MarkerSet.Normal;

                origins.Add( origin );
                exactOrigins.Add( marker.Router.Position );
                widths.Add( icon.Size.Width );
                heights.Add( icon.Size.Height );
                keys.Add( GetRouterKey( marker.Router.Router ) );
            }

            List<List<int>> groups;
            List<List<int>> floors;
            List<List<int>> other;
            List<AccessPointRenderingElement> labels;

            // At maximum zoom, or with clustering forbidden, grouping uses only the keys and
            // ignores screen positions.
            if ( navigator.IsMaximumZoom || m_IsClusteringForbidden ) {
                groups = MapViewAccessPointClusterer.GroupWithoutClustering( keys );
            }
            else {
                groups = MapViewAccessPointClusterer.Group( 
                    origins,
                    widths,
                    heights,
                    keys
                );
            }

            floors = new List<List<int>>();
            other = new List<List<int>>();
            // Groups containing at least one own-floor marker go to the second list. That list is
            // drawn after groups made only of other-floor markers, so own-floor icons end up
            // above.
            foreach ( var group in groups ) {
                bool containsOtherFloor;

                containsOtherFloor = false;
                foreach ( var i in group ) {
                    if ( markers[i].BelongsToFloor ) {
                        containsOtherFloor = true;
                        break;
                    }
                }
                if ( containsOtherFloor ) {
                    other.Add( group );
                }
                else {
                    floors.Add( group );
                }
            };

            // Labels are collected across every group of the set and drawn only after all icons.
            labels = new List<AccessPointRenderingElement>();

            foreach ( List<int> group in floors ) {
                DrawMarkerGroup( renderer, navigator, markers, group, keys, exactOrigins, labels, drawn );
            }
            foreach ( List<int> group in other ) {
                DrawMarkerGroup( renderer, navigator, markers, group, keys, exactOrigins, labels, drawn );
            }
            if ( 0 < labels.Count ) {
                // OrderByDescending on a bool puts own-floor labels (true) first. DrawRouterLabels
                // handles each router once with one shared placement object, so own-floor labels
                // are placed before other-floor ones.
                labels = labels.OrderByDescending( o => o.BelongsToFloor ).ToList();
                DrawRouterLabels( renderer, navigator, labels );
            }
        }

        /// <summary>
        /// Draws one group under floor-based opacity: a cluster badge when it represents two or
        /// more, otherwise the single marker icon, plus an optional alert. It then stamps band
        /// bounds and records a DrawnGroup for hit testing.
        /// </summary>
        private void DrawMarkerGroup(
            MapViewRenderer renderer,
            MapViewNavigator navigator,
            List<RouterMarker> markers,
            List<int> group,
            List<RouterClusterKey> keys,
            List<Point> origins,
            List<AccessPointRenderingElement> labels,
            List<DrawnGroup> drawn)
        {
            List<MapViewAccessPointFootprint> footprints;
            List<MapViewRouterElement> routers;
            Rect icon, iconLabel, textArea;
            bool hasAlerts;
            bool pointSelected;
            bool crossesLabel;
            bool belongsFloor;
            Icon alert;
            int representedCount;

            footprints = new List<MapViewAccessPointFootprint>();
            routers = new List<MapViewRouterElement>();

            hasAlerts = false;
            pointSelected = false;
            crossesLabel = false;
            belongsFloor = false;
            alert = null;
            // textArea is the navigator's whole target rectangle. crossesLabel records whether any
            // member's icon, or icon plus label, rectangle intersects it.
            textArea = navigator.TargetRectangle;

            foreach ( int i in group ) {
                RouterMarker marker;
                Point p;
                Rect memberIcon;
                Rect labelIcon;

                marker = markers[i];
                footprints.Add( marker.Footprint );
                routers.Add( marker.Router );

                p = Round( navigator.GetTargetCoords( marker.Router.Position ) );
                memberIcon = MapViewAccessPointClusterer.CreateIconRect( p, marker.Footprint.IconWidth, marker.Footprint.IconHeight );
                labelIcon = memberIcon;
                // The label rectangle is added only when the footprint has a positive label size,
                // which needs labels enabled and some non-empty text.
                if ( 0.0 < marker.Footprint.LabelWidth && 0.0 < marker.Footprint.LabelHeight ) {
                    labelIcon = MapViewAccessPointClusterer.CreateMemberRect(
                        labelIcon,
                        MapViewAccessPointClusterer.CreateLabelRect( p, marker.Footprint.IconHeight, marker.Footprint.LabelWidth, marker.Footprint.LabelHeight ) );
                }
                crossesLabel = ( crossesLabel || textArea.IntersectsWith( labelIcon ) );
                pointSelected = ( pointSelected || marker.Router.IsSelected );
                hasAlerts = ( hasAlerts || marker.Router.IsAboveFloorHeight );
                belongsFloor = ( belongsFloor || marker.BelongsToFloor );
                // The alert image comes from the first member that offers one. hasAlerts, taken
                // from any member, decides whether it is drawn.
                if ( alert == null ) {
                    alert = marker.Router.RouterAlertInMapIcon;
                }
            }

            Point origin;
            BitmapSource bitmap;

            // The origins passed here are map positions, so the result is projected and rounded
            // like the other points.
            origin = MapViewAccessPointClusterer.GetRepresentedOrigin( origins, keys, group );
            origin = Round( navigator.GetTargetCoords( origin ) );
            // Whether a badge or a single icon is drawn depends on this count from the keys, not
            // on group.Count. When the count is below two, only the marker at group[0] is drawn.
            representedCount = MapViewAccessPointClusterer.CountRepresented( keys, group );
            // Only badges are moved by FitClusterTarget.
            if ( 2 <= representedCount && crossesLabel ) {
                origin = MapViewAccessPointClusterer.FitClusterTarget( origin, textArea );
            }

            // Groups with no own-floor member are drawn at 40% opacity. The matching Pop below
            // must follow all drawing of this group.
            renderer.Context.PushOpacity( belongsFloor ? 1.0 : 0.4 );

            if ( 2 <= representedCount ) {
                MapViewAccessPointClusterBadge.Draw(
                    renderer,
                    origin,
                    representedCount,
                    pointSelected,
                    out icon,
                    out iconLabel
                );
            } else {
                RouterMarker marker;
                List<MapViewAccessPointElement> bands;
                Icon markerIcon;

                // Uses the first index, so the group must not be empty.
                marker = markers[group[0]];
                bands = new List<MapViewAccessPointElement>();
                foreach ( MapViewAccessPointElement o in marker.Bands ) {
                    bands.Add( o );
                }
                markerIcon = marker.Representative.IsSelected ?
                        marker.Representative.MarkerSet.Selected :
                        marker.Representative.MarkerSet.Normal;
                bitmap = markerIcon.GetImageSourceFor( renderer.DpiScale );
                icon = MapViewAccessPointClusterer.CreateIconRect(
                    origin, markerIcon.Size.Width, markerIcon.Size.Height
                );
                // A single marker has no label rectangle in its hit record. Its text is drawn
                // later through the labels list.
                iconLabel = Rect.Empty;
                renderer.Context.DrawImage( bitmap, icon );

                // One entry is added per band, and DrawRouterLabels later keeps only the first
                // entry of each router.
                if ( 0.0 < marker.Footprint.LabelHeight ) {
                    foreach ( MapViewAccessPointElement o in bands ) {
                        labels.Add( new AccessPointRenderingElement(o, icon, marker.BelongsToFloor) );
                    }
                }
            }

            if ( hasAlerts && alert != null ) {
                bitmap = alert.GetImageSourceFor( renderer.DpiScale );
                // The 8×8 alert sits inside the icon's top-right corner. With TopRight at (100,
                // 50) it covers (90, 52) to (98, 60).
                Rect alertRect = new Rect( icon.TopRight + new Vector( -10.0, 2.0 ), new Size( 8.0, 8.0 ) );
                renderer.Context.DrawImage( bitmap, alertRect );
            }

            renderer.Context.Pop();

            // Every band of every member gets the drawn rectangle as Bounds, so members of a badge
            // share the badge's rectangle.
            foreach ( int i in group ) {
                foreach ( MapViewAccessPointElement band in markers[i].Bands ) {
                    band.Bounds = icon;
                }
            }

            drawn.Add( new DrawnGroup( routers, new MapViewAccessPointClusterHit( icon, iconLabel, footprints ) ) );
        }

        private List<MapViewAccessPointClusterHit> GetHits()
        {
            List<MapViewAccessPointClusterHit> hits;

            hits = new List<MapViewAccessPointClusterHit>();
            if ( m_DrawnGroups != null ) {
                foreach ( var drawnGroup in m_DrawnGroups ) {
                    hits.Add( drawnGroup.Hit );
                }
            }
            return hits;
        }

        /// <summary>
        /// Measures the label block the way DrawRouterLabels lays it out: the width is the widest
        /// line and the height is the sum of the line heights. A name of 60×14 plus SSIDs of 80×13
        /// and 50×13 gives 80×40. With both label flags off it returns a zero size, which leaves
        /// the footprint as the icon only.
        /// </summary>
        private Size MeasureRouterLabel(MapViewRenderer renderer, MapViewRouterElement router, List<MapViewAccessPointElement> bands)
        {
            Size sizeLabel;

            sizeLabel = new Size();
            if ( m_IsLabelsVisible || m_IsLabelsWholeRouterVisible ) {
                Typeface normalTypeface, italicTypeface;
                Brush nameBrush;
                FormattedText routerTextName;
                List<FormattedText> formattedTextSSIDs;
                FontFamily fontFamily;
                FontStretch stretch;
                string routerNameText, ssidText;
                List<string> ssidLines;

                fontFamily = renderer.TypefaceDefault.FontFamily;
                stretch = renderer.TypefaceDefault.Stretch;
                normalTypeface = new Typeface( fontFamily, FontStyles.Normal, FontWeights.SemiBold, stretch );
                italicTypeface = new Typeface( fontFamily, FontStyles.Italic, FontWeights.Normal, stretch );
                nameBrush      = s_NameTextBrush ?? s_NormalTextBrush;

                routerTextName = null;
                formattedTextSSIDs = new List<FormattedText>();
                ssidLines = new List<string>();

                routerNameText = router.DisplayName;
                if ( m_IsLabelsWholeRouterVisible && !string.IsNullOrEmpty( routerNameText ) ) {
                    routerTextName = renderer.GetFormattedText( routerNameText, normalTypeface, MapViewMarkerLabelMetrics.EM_SIZE, nameBrush );
                }
                // SSID of all access points have same size
                if ( m_IsLabelsVisible ) {
                    foreach ( var band in bands ) {
                        ssidText = band.DisplayName;
                        // Empty and duplicate display names are dropped, matching GetSsidLines.
                        if ( !string.IsNullOrEmpty( ssidText ) && !ssidLines.Contains( ssidText ) ) {
                            ssidLines.Add( ssidText );
                        }
                    }
                    foreach ( string line in ssidLines ) {
                        formattedTextSSIDs.Add( renderer.GetFormattedText( line, italicTypeface, MapViewMarkerLabelMetrics.EM_SIZE, s_NormalTextBrush ) );
                    }
                }

                double labelWidth, labelHeight;

                labelWidth = 0.0;
                labelHeight = 0.0;
                if ( routerTextName != null ) {
                    labelWidth = routerTextName.Width;
                    labelHeight = routerTextName.Height;
                }
                foreach ( var formattedSsid in formattedTextSSIDs ) {
                    if ( labelWidth < formattedSsid.Width ) {
                        labelWidth = formattedSsid.Width;
                    }
                    labelHeight += formattedSsid.Height;
                }
                sizeLabel = new Size( labelWidth, labelHeight );
            }
            return sizeLabel;
        }

        /// <summary>
        /// Draws one label block per router, for the first element of each router in list order.
        /// Each block is placed below the router's rounded screen position using that element's
        /// icon height.
        /// </summary>
        private void DrawRouterLabels(MapViewRenderer renderer, MapViewNavigator navigator, List<AccessPointRenderingElement> list)
        {
            Typeface normalTypeface, italicTypeface;
            Brush nameBrush, ssidBrush;
            FormattedText routerTextName;
            Point point;
            Rect rect;
            double blockWidth, blockHeight, lineY;
            List<Router> handledRouters;
            List<FormattedText> formattedTextSSIDs;
            MapViewAccessPointLabelPlacement placement;
            FontFamily fontFamily;
            FontStretch stretch;
            string routerNameText;

            handledRouters = new List<Router>();
            placement = new MapViewAccessPointLabelPlacement();

            fontFamily = renderer.TypefaceDefault.FontFamily;
            stretch = renderer.TypefaceDefault.Stretch;
            normalTypeface = new Typeface( fontFamily, FontStyles.Normal, FontWeights.SemiBold, stretch );
            italicTypeface = new Typeface( fontFamily, FontStyles.Italic, FontWeights.Normal, stretch );
            nameBrush      = s_NameTextBrush ?? s_NormalTextBrush;

            foreach ( var element in list ) {
                // The handled list keeps a router to one label even though one element was added
                // per band.
                if ( !handledRouters.Contains( element.AccessPointElement.Parent.Router ) ) {
                    handledRouters.Add( element.AccessPointElement.Parent.Router );

                    point  = Round( navigator.GetTargetCoords( element.AccessPointElement.Parent.Position ) );
                    // The SSID colour follows the selection state of the first element seen for
                    // this router.
                    ssidBrush     = element.AccessPointElement.IsSelected ? s_SelectedTextBrush : s_NormalTextBrush;

                    routerTextName = null;
                    formattedTextSSIDs = new List<FormattedText>();
                    routerNameText = element.AccessPointElement.Parent.DisplayName;

                    if ( m_IsLabelsWholeRouterVisible && !string.IsNullOrEmpty( routerNameText ) ) {
                        routerTextName = renderer.GetFormattedText( routerNameText, normalTypeface, MapViewMarkerLabelMetrics.EM_SIZE, nameBrush );
                    }

                    // SSID of all access points have same size
                    if ( m_IsLabelsVisible ) {
                        foreach ( var line in GetSsidLines( list, element.AccessPointElement.Parent.Router ) ) {
                            formattedTextSSIDs.Add( renderer.GetFormattedText( line, italicTypeface,
                                MapViewMarkerLabelMetrics.EM_SIZE, ssidBrush ) );
                        }
                    }

                    // A router with no name line and no SSID lines gets no label.
                    if ( routerTextName != null || 0 < formattedTextSSIDs.Count ) {
                        blockWidth = 0.0;
                        blockHeight = 0.0;
                        if ( routerTextName != null ) {
                            blockWidth = routerTextName.Width;
                            blockHeight = routerTextName.Height;
                        }
                        foreach ( var formattedText in formattedTextSSIDs ) {
                            if ( blockWidth < formattedText.Width ) {
                                blockWidth = formattedText.Width;
                            }
                            blockHeight += formattedText.Height;
                        }
                        // Each line is centred within the block. With a block width of 120 and a
                        // line width of 80, the line starts 20 px right of rect.X.
                        rect = placement.PlaceBelowIcon( point, element.Bounds.Height, blockWidth, blockHeight );
                        lineY = rect.Y;

                        if ( routerTextName != null ) {
                            DrawTextAtLocation( renderer,
                                routerTextName,
                                nameBrush,
                                s_NameBorderPen,
                                new Point( rect.X + 0.5 * ( blockWidth - routerTextName.Width ), rect.Y ),
                                element.BelongsToFloor,
                                true );
                            // SSID lines start directly below the name line.
                            lineY = rect.Y + routerTextName.Height;
                        }
                        foreach ( var formattedSsid in formattedTextSSIDs ) {
                            DrawTextAtLocation( renderer,
                                formattedSsid,
                                ssidBrush,
                                s_TextBorderPen,
                                new Point( rect.X + 0.5 * ( blockWidth - formattedSsid.Width ), lineY ),
                                element.BelongsToFloor,
                                false );
                            lineY += formattedSsid.Height;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws text at the given location under floor-based opacity. In outer-border mode it
        /// fills the pen-widened outline with the pen's brush, forming a halo; otherwise it strokes
        /// the glyph outline with the pen. The glyphs are then filled on top.
        /// </summary>
        private void DrawTextAtLocation(MapViewRenderer renderer, FormattedText text, Brush brush, Pen borderPen, Point location, bool onThisFloor, bool isOuterBorder)
        {
            Geometry textGeometry;

            textGeometry = text.BuildGeometry( location );

            renderer.Context.PushOpacity( onThisFloor ? 1.0 : 0.4 );
            if ( isOuterBorder ) {
                Geometry geometry;

                geometry = textGeometry.GetWidenedPathGeometry( borderPen );
                renderer.Context.DrawGeometry( borderPen.Brush, null, geometry );
            }
            else {
                renderer.Context.DrawGeometry( null, borderPen, textGeometry );
            }

            renderer.Context.DrawGeometry( brush, null, textGeometry );
            renderer.Context.Pop();
        }

        /// <summary>
        /// Returns the first selected band, or else the first band. Callers only pass non-empty
        /// lists.
        /// </summary>
        private static MapViewAccessPointElement GetRepresentative(List<MapViewAccessPointElement> bands)
        {
            MapViewAccessPointElement representative;

            representative = bands[0];
            foreach ( MapViewAccessPointElement o in bands ) {
                if ( o.IsSelected ) {
                    representative = o;
                    break;
                }
            }

            return representative;
        }

        /// <summary>
        /// Collects the distinct non-empty SSIDs of all elements of the router, in list order, so
        /// label lines follow band order.
        /// </summary>
        private static List<string> GetSsidLines(List<AccessPointRenderingElement> elements, Router router)
        {
            List<string> lines;
            string ssid;

            lines = new List<string>();

            foreach ( var element in elements ) {
                if ( element.AccessPointElement.Parent.Router == router ) {
                    ssid = element.AccessPointElement.DisplayName;
                    if ( !string.IsNullOrEmpty( ssid ) && !lines.Contains( ssid ) ) {
                        lines.Add( ssid );
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// The clusterer receives these keys both for key-only grouping and for counting
        /// represented routers.
        /// </summary>
        private static RouterClusterKey GetRouterKey(Router router)
        {
            return new RouterClusterKey( router.Parent, router.Alias );
        }

        /// <summary>
        /// Partitions the markers into other-floor first and own-floor after, keeping the relative
        /// order within each part before the band sorts.
        /// </summary>
        private static void SortForClustering(List<RouterMarker> markers)
        {
            List<RouterMarker> otherFloors;
            List<RouterMarker> floorMarkers;

            otherFloors = new List<RouterMarker>();
            floorMarkers = new List<RouterMarker>();

            for ( int i = 0; i < markers.Count; i++ ) {
                if ( markers[i].BelongsToFloor ) {
                    floorMarkers.Add( markers[i] );
                } else {
                    otherFloors.Add( markers[i] );
                }
            }
            // Other-floor markers are sorted only within runs of equal floor, so their incoming
            // order decides the runs.
            SortByFloorAndBand( otherFloors );
            SortByBand( floorMarkers );
            markers.Clear();
            markers.AddRange( otherFloors );
            markers.AddRange( floorMarkers );
        }

        /// <summary>
        /// Returns the lowest numeric Type among checked bands. It returns int.MaxValue when none
        /// is checked, so such routers sort last.
        /// </summary>
        private static int GetBandRank(Router router)
        {
            int minValue;

            minValue = int.MaxValue;
            foreach ( RouterBand o in router.Bands ) {
                if ( o.IsChecked ) {
                    int i;

                    i = ( int )o.Type;
                    if ( i < minValue ) {
                        minValue = i;
                    }
                }
            }
            return minValue;
        }

        /// <summary>
        /// Sorts each maximal run of consecutive markers on the same floor by band rank without
        /// reordering the runs. Floors 2, 2, 3, 2 give the runs [0,1], [2] and [3]. Each router's
        /// Parent.Parent must be a ZoneBase or the cast throws.
        /// </summary>
        private static void SortByFloorAndBand(List<RouterMarker> markers)
        {
            if ( 0 < markers.Count ) {
                int runStart;
                int runFloor;

                runStart = 0;
                runFloor = ( ( ZoneBase )markers[0].Router.Router.Parent.Parent ).Floor;
                // The extra pass at i == Count uses int.MinValue as a sentinel floor to flush the
                // last run.
                for ( int i = 1; i <= markers.Count; i++ ) {
                    int floor = i < markers.Count ?
                                ( ( ZoneBase )markers[i].Router.Router.Parent.Parent ).Floor :
                                int.MinValue;
                    if ( floor != runFloor ) {
                        SortByBand( markers, runStart, i - runStart );
                        runStart = i;
                        runFloor = floor;
                    }
                }
            }
        }

        private static void SortByBand(List<RouterMarker> markers)
        {
            SortByBand( markers, 0, markers.Count );
        }

        /// <summary>
        /// OrderBy is stable, so markers with equal rank keep their order. A count below two leaves
        /// the list untouched.
        /// </summary>
        private static void SortByBand(List<RouterMarker> markers, int start, int count)
        {
            if ( 1 < count ) {
                List<RouterMarker> sorted;

                sorted = new List<RouterMarker>();
                for ( int i = 0; i < count; i++ ) {
                    sorted.Add( markers[start + i] );
                }
                sorted = sorted.OrderBy( o => GetBandRank( o.Router.Router ) ).ToList();

                for ( int i = 0; i < count; i++ ) {
                    markers[start + i] = sorted[i];
                }
            }
        }

        /// <summary>
        /// Immutable record of one band to label: the band, the rectangle of the icon drawn for it,
        /// and whether it belongs to the shown floor.
        /// </summary>
        public class AccessPointRenderingElement
        {
            private readonly MapViewAccessPointElement m_AccessPointElement;
            private readonly Rect m_Bounds;
            private readonly bool m_BelongsToFloor;

            public MapViewAccessPointElement AccessPointElement
            {
                get
                {
                    return m_AccessPointElement;
                }
            }

            public Rect Bounds
            {
                get
                {
                    return m_Bounds;
                }
            }

            public bool BelongsToFloor
            {
                get
                {
                    return m_BelongsToFloor;
                }
            }

            public AccessPointRenderingElement(MapViewAccessPointElement element, Rect bounds, bool belongs)
            {
                m_AccessPointElement = element;
                m_Bounds = bounds;
                m_BelongsToFloor = belongs;
            }

        }
    }
}
