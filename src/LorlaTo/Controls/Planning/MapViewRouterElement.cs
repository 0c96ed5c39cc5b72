/*
 * Shows one Router on the map as a marker icon. Selection brackets, a crosshair and an optional
 * alert badge are drawn around it, and access point child elements are grouped under it. Position
 * converts between the router model's coordinates and map coordinates using zone align offsets and
 * a map scale. Setting Position only changes the router's TemporaryPositionOffset, so a drag can
 * move the marker freely. CommitPosition later records the final position as an undoable history
 * action. Render stores the marker's circle as the hit-test geometry that Contains uses, so hit
 * testing reflects the most recent render.
 */
using BaseFramework.Controls;
using BaseFramework.Exceptions;
using BaseFramework.Modeling;
using LorlaTo.Core.Data.Planning;
using LorlaTo.Core.Heatmaps.Shapes;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Point = System.Windows.Point;
using Vector = System.Windows.Vector;
using MathShape = LorlaTo.Controls.MathShape;

namespace LorlaTo.Controls.Planning
{
    public class MapViewRouterElement : MapViewElement, IDisposable
    {
        /// <summary>
        /// Render checks only HoveredMoving and SelectedMoving, which draw the marker at half
        /// opacity. Every other value draws it fully opaque.
        /// </summary>
        [Flags]
        public enum VisualStateFlags
        {
            None = 0,
            Hovered = 1,
            Selected = 2,
            Moving = 3,
            HoveredMoving = 4,
            SelectedMoving = 5
        }
        /// <summary>
        /// Pen brush for the selection decoration, looked up once per type in the static
        /// constructor.
        /// </summary>
        private static readonly Brush s_SelectedBrush;
        private bool m_IsDisposed;
        private readonly Router m_Router;
        private string m_Name;
        private bool m_IsChecked;
        /// <summary>
        /// Hit area for Contains, replaced on each Render. It is Geometry.Empty until the first
        /// render, so Contains is false until then.
        /// </summary>
        private Geometry m_Geometry;
        private Icon m_RouterMarker;
        private bool m_IsSelected;
        private bool m_IsDragged;
        private readonly MapViewAggregationElement m_AccessPointElements;
        private bool m_IsAboveFloorHeight;
        private Icon m_RouterAlertInMapIcon;
        /// <summary>
        /// Optional overrides, fixed at construction, for the reference align offset and the map
        /// scale that Position uses.
        /// </summary>
        private readonly LorlaTo.Core.Heatmaps.Shapes.Point? m_CustomPositionOffset;
        private readonly double? m_CustomMapScale;
        /// <summary>
        /// Cached name geometry that this class never builds. It is dropped whenever Name is set
        /// and can be filled in from outside.
        /// </summary>
        private Geometry m_NameGeometry;

        public Router Router
        {
            get
            {
                return m_Router;
            }
        }

        /// <summary>
        /// The setter raises Invalidated and clears NameGeometry even when the value is unchanged.
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                m_NameGeometry = null;
                RaiseInvalidatedEvent();
            }
        }

        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public bool IsDragged
        {
            get
            {
                return m_IsDragged;
            }
            set
            {
                if (m_IsDragged != value)
                {
                    m_IsDragged = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Getter: (Position + TemporaryPositionOffset + zone.TotalAlignOffset − reference) ×
        /// scale. The reference is the custom offset, else the current zone's TotalAlignOffset,
        /// else a default point. Example: X 10, temp 2, align 5, reference 3, scale 4 gives
        /// (10+2+5−3)×4 = 56. The setter inverts this: 56/4 + 3 − 5 = 12, so the temporary offset
        /// becomes 12 − 10 = 2.
        /// </summary>
        public System.Windows.Point Position
        {
            get
            {
                LorlaTo.Core.Data.Planning.Zone zone = m_Router.Parent.Parent;
                double mapScale;
                LorlaTo.Core.Heatmaps.Shapes.Point alignOffset = zone.TotalAlignOffset;
                LorlaTo.Core.Heatmaps.Shapes.Point referenceAlignOffset = (m_CustomPositionOffset ?? m_Router.Parent.Parent.Parent.ZoneCurrent?.TotalAlignOffset) ?? default(LorlaTo.Core.Heatmaps.Shapes.Point);
                mapScale = (m_CustomMapScale ?? zone.MapScale);
                return new System.Windows.Point((m_Router.Position.X + m_Router.TemporaryPositionOffset.X + alignOffset.X - referenceAlignOffset.X) * mapScale, (m_Router.Position.Y + m_Router.TemporaryPositionOffset.Y + alignOffset.Y - referenceAlignOffset.Y) * mapScale);
            }
            set
            {
                LorlaTo.Core.Data.Planning.Zone zone = m_Router.Parent.Parent;
                LorlaTo.Core.Heatmaps.Shapes.Point alignOffset = zone.TotalAlignOffset;
                LorlaTo.Core.Heatmaps.Shapes.Point referenceAlignOffset = (m_CustomPositionOffset ?? m_Router.Parent.Parent.Parent.ZoneCurrent?.TotalAlignOffset) ?? default(LorlaTo.Core.Heatmaps.Shapes.Point);
                double mapScale = m_CustomMapScale ?? zone.MapScale;
                LorlaTo.Core.Heatmaps.Shapes.Point point = new LorlaTo.Core.Heatmaps.Shapes.Point(value.X / mapScale + referenceAlignOffset.X - alignOffset.X, value.Y / mapScale + referenceAlignOffset.Y - alignOffset.Y);
                // The router's Position itself is untouched; only the temporary offset changes
                // until CommitPosition. The router's ray heatmap values are cleared because they
                // no longer match the new location.
                if (m_Router.Position + m_Router.TemporaryPositionOffset != point)
                {
                    m_Router.TemporaryPositionOffset = point - m_Router.Position;
                    m_Router.Parent.ClearRaysHeatmapValuesForRouter(m_Router);
                    RaiseInvalidatedEvent();
                }
            }
        }

        public Icon RouterMarker
        {
            get
            {
                return m_RouterMarker;
            }
            set
            {
                // Null is ignored, so the marker cannot be cleared here. Render reads it without a
                // null check, so a marker must be set before rendering.
                if (m_RouterMarker != value && value != null)
                {
                    m_RouterMarker = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public MapViewAggregationElement AccessPointElements
        {
            get
            {
                return m_AccessPointElements;
            }
        }

        public bool IsSelected
        {
            get
            {
                return m_IsSelected;
            }
            set
            {
                if (m_IsSelected != value)
                {
                    m_IsSelected = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        public bool IsAboveFloorHeight
        {
            get
            {
                return m_IsAboveFloorHeight;
            }
            set
            {
                if (m_IsAboveFloorHeight != value)
                {
                    m_IsAboveFloorHeight = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Unlike the other settable properties, setting the alert icon raises no Invalidated
        /// event.
        /// </summary>
        public Icon RouterAlertInMapIcon
        {
            get
            {
                return m_RouterAlertInMapIcon;
            }
            set
            {
                m_RouterAlertInMapIcon = value;
            }
        }

        public Geometry NameGeometry
        {
            get
            {
                return m_NameGeometry;
            }
            set
            {
                m_NameGeometry = value;
            }
        }

        /// <summary>
        /// Names longer than 32 characters become their first 31 characters plus an ellipsis, 32 in
        /// all; a 40-character name yields 31 + "…". A name of exactly 32, or a null or empty name,
        /// is returned unchanged.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (!string.IsNullOrEmpty(m_Name) && m_Name.Length > 32)
                {
                    return m_Name.Substring(0, 31) + "…";
                }
                return m_Name;
            }
        }

        /// <summary>
        /// IsChecked starts true. Listening to the access point collection keeps Invalidated
        /// subscriptions in step with its membership.
        /// </summary>
        public MapViewRouterElement(Router router, LorlaTo.Core.Heatmaps.Shapes.Point? offset = null, double? scale = null)
            : base()
        {
            m_IsDisposed = false;
            m_Router = router;
            m_Geometry = Geometry.Empty;
            m_IsChecked = true;
            m_Name = null;
            m_IsAboveFloorHeight = false;
            m_RouterAlertInMapIcon = null;
            m_RouterMarker = null;
            m_IsDragged = false;
            m_IsSelected = false;
            m_AccessPointElements = new MapViewAggregationElement();
            m_CustomPositionOffset = offset;
            m_CustomMapScale = scale;
            m_NameGeometry = null;
            m_AccessPointElements.Elements.Changed += new NotifyingCollectionChangedEventHandler<int, MapViewElement>(AccessPointElements_Changed);
        }

        static MapViewRouterElement()
        {
            s_SelectedBrush = (System.Windows.Media.Brush)System.Windows.Application.Current.TryFindResource("Brush_FFFF0000");
        }

        /// <summary>
        /// Children are detached, access point elements are disposed, and the collection is
        /// cleared. Afterwards Contains, Render and TryGetAccessPointElement throw
        /// ObjectDisposedException.
        /// </summary>
        public override void Dispose()
        {
            if (!m_IsDisposed)
            {
                m_AccessPointElements.Elements.Changed -= this.AccessPointElements_Changed;
                foreach (MapViewElement mapViewElement in this.m_AccessPointElements.Elements)
                {
                    mapViewElement.Invalidated -= Element_Invalidated;
                    MapViewAccessPointElement mapViewAccessPointElement = mapViewElement as MapViewAccessPointElement;
                    if (mapViewAccessPointElement != null)
                    {
                        mapViewAccessPointElement.Dispose();
                    }
                }
                this.m_AccessPointElements.Elements.Clear();
                this.m_Geometry = null;
                this.m_RouterMarker = null;
                m_NameGeometry = null;
                this.m_IsDisposed = true;
            }
            base.Dispose();
        }

        /// <summary>
        /// Folds a pending drag into one history action that sets Position to Position +
        /// TemporaryPositionOffset. The offset is reset to the default first. With no pending
        /// offset, nothing is recorded.
        /// </summary>
        public void CommitPosition()
        {
            LorlaTo.Core.Heatmaps.Shapes.Point stateAfter = m_Router.Position + m_Router.TemporaryPositionOffset;
            if (m_Router.Position != stateAfter)
            {
                m_Router.TemporaryPositionOffset = LorlaTo.Core.Heatmaps.Shapes.Vector.Default;
                m_Router.Parent.History.Do(LorlaTo.Core.Data.Planning.UndoRedoElementHelper.ChangingRouterProperty(m_Router.Parent, m_Router, "Position", stateAfter));
            }
        }

        public void InvalidateLooks()
        {
            RaiseInvalidatedEvent();
        }

        /// <summary>
        /// The geometry is in the navigator's target coordinates from the last Render, so the
        /// position must be given in those coordinates too.
        /// </summary>
        public bool Contains(System.Windows.Point position)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            return m_Geometry.FillContains(position);
        }

        public void Render(MapViewRenderer renderer, MapViewNavigator navigator, VisualStateFlags state = VisualStateFlags.None)
        {
            if (m_IsDisposed)
                throw new ObjectDisposedException("Object was disposed.");
            if (renderer == null)
                throw new BaseFramework.Exceptions.ParameterException("renderer", renderer, null);
            if (navigator == null)
                throw new BaseFramework.Exceptions.ParameterException("navigator", navigator, null);
            // The marker size is a radius, so the marker image fills a 32×32 square centred on the
            // router's rounded target point.
            double opacity = (state == VisualStateFlags.HoveredMoving || state == VisualStateFlags.SelectedMoving) ? 0.5 : 1.0;
            double markerSize = 16.0;
            Point center = MathShape.GetRoundPoint(navigator.GetTargetCoords(Position), renderer.DpiScale);
            Point pointR = MathShape.GetRoundPoint(center, renderer.DpiScale);
            m_Geometry = new EllipseGeometry(center, markerSize, markerSize);
            System.Windows.Rect rect = new System.Windows.Rect(center.X - markerSize, center.Y - markerSize, markerSize * 2.0, markerSize * 2.0);
            BitmapSource markerImage = m_RouterMarker.GetImageSourceFor(renderer.DpiScale);
            // The opacity push is popped right after the image, so only the marker image is faded,
            // not the decorations.
            if (opacity < 1.0)
            {
                renderer.Context.PushOpacity(opacity);
            }
            renderer.Context.DrawImage(markerImage, rect);
            if (opacity < 1.0)
            {
                renderer.Context.Pop();
            }
            // The selection decoration is drawn only when the router is selected and has a name.
            if (m_IsSelected && !string.IsNullOrEmpty(m_Name))
            {
                // The pen is 1 device-independent unit per device pixel below 1.5× scale, else 2.
                // At 1.25 the thickness is 0.8; at 2.0 it is 1.0. With thickness 1, r = 16 − 1 + 2
                // = 17.
                double dpiScale = (renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2.0;
                double thickness = (dpiScale < 1.5) ? (1.0 / dpiScale) : (2.0 / dpiScale);
                double r = markerSize - 1.0 + thickness * 2.0;
                Pen pen = new Pen(s_SelectedBrush, thickness);
                pen.StartLineCap = PenLineCap.Square;
                pen.EndLineCap = PenLineCap.Square;
                pen.Freeze();
                // Each sign vector picks one quadrant, giving brackets at the four corners around
                // the marker.
                DrawCornerSelectRouter(renderer, center, pen, r, new Vector(-1.0, -1.0));
                DrawCornerSelectRouter(renderer, center, pen, r, new Vector(1.0, -1.0));
                DrawCornerSelectRouter(renderer, center, pen, r, new Vector(-1.0, 1.0));
                DrawCornerSelectRouter(renderer, center, pen, r, new Vector(1.0, 1.0));
                DrawCircleSelectRouter(renderer, pen, center);
            }
            // The anchor is the top-right corner of the marker square, nudged by (−8.4, 0.4), for
            // an 8×8 badge. At centre (100,100) the anchor is (116,84) and the badge origin is
            // (107.6,84.4).
            if (m_IsAboveFloorHeight && m_RouterAlertInMapIcon != null)
            {
                BitmapSource alertImage = m_RouterAlertInMapIcon.GetImageSourceFor(renderer.DpiScale);
                Point alertAnchor = new Point(pointR.X + markerSize, pointR.Y - markerSize);
                Vector vector = new Vector(-8.4, 0.4);
                Point alertOrigin = alertAnchor + vector;
                System.Windows.Size size = new System.Windows.Size(8.0, 8.0);
                System.Windows.Rect alertRect = new System.Windows.Rect(alertOrigin, size);
                renderer.Context.DrawImage(alertImage, alertRect);
            }
        }
        /// <summary>
        /// Draws an L-shaped bracket from (r/2, r) to the corner (r, r) to (r, r/2), with signs
        /// taken from vector. For r 17 and (−1,−1) the points are centre + (−8.5,−17), (−17,−17)
        /// and (−17,−8.5). Guidelines offset by half the pen thickness snap the lines to device
        /// pixels and are popped after both lines.
        /// </summary>
        private void DrawCornerSelectRouter(MapViewRenderer renderer, Point center, Pen pen, double r, Vector vector)
        {
            Point xArmEnd = MathShape.GetRoundPoint(center + new Vector(r / 2.0 * vector.X, r * vector.Y), renderer.DpiScale);
            Point corner = MathShape.GetRoundPoint(center + new Vector(r * vector.X, r * vector.Y), renderer.DpiScale);
            Point yArmEnd = MathShape.GetRoundPoint(center + new Vector(r * vector.X, r / 2.0 * vector.Y), renderer.DpiScale);
            GuidelineSet guidelineSet = new GuidelineSet();
            guidelineSet.GuidelinesX.Add(xArmEnd.X + pen.Thickness / 2.0);
            guidelineSet.GuidelinesY.Add(xArmEnd.Y + pen.Thickness / 2.0);
            guidelineSet.GuidelinesX.Add(corner.X + pen.Thickness / 2.0);
            guidelineSet.GuidelinesY.Add(corner.Y + pen.Thickness / 2.0);
            guidelineSet.GuidelinesX.Add(yArmEnd.X + pen.Thickness / 2.0);
            guidelineSet.GuidelinesY.Add(yArmEnd.Y + pen.Thickness / 2.0);
            renderer.Context.PushGuidelineSet(guidelineSet);
            renderer.Context.DrawLine(pen, xArmEnd, corner);
            renderer.Context.DrawLine(pen, corner, yArmEnd);
            renderer.Context.Pop();
        }

        /// <summary>
        /// Draws a crosshair of four ticks, each running from 2×thickness to 4×thickness out from
        /// the centre along +x, −x, +y and −y, ringed by a circle of radius 2×thickness.
        /// Subtracting a negated vector gives the positive direction, so with thickness 1 the first
        /// tick spans x+2 to x+4.
        /// </summary>
        private void DrawCircleSelectRouter(MapViewRenderer renderer, Pen pen, Point center)
        {
            Point tickStart = center - new Vector(-(pen.Thickness * 2.0), 0.0);
            Point tickEnd = center - new Vector(-(pen.Thickness * 2.0 * 2.0), 0.0);
            renderer.Context.DrawLine(pen, tickStart, tickEnd);
            tickStart = center + new Vector(-(pen.Thickness * 2.0), 0.0);
            tickEnd = center + new Vector(-(pen.Thickness * 2.0 * 2.0), 0.0);
            renderer.Context.DrawLine(pen, tickStart, tickEnd);
            tickStart = center - new Vector(0.0, -(pen.Thickness * 2.0));
            tickEnd = center - new Vector(0.0, -(pen.Thickness * 2.0 * 2.0));
            renderer.Context.DrawLine(pen, tickStart, tickEnd);
            tickStart = center + new Vector(0.0, -(pen.Thickness * 2.0));
            tickEnd = center + new Vector(0.0, -(pen.Thickness * 2.0 * 2.0));
            renderer.Context.DrawLine(pen, tickStart, tickEnd);
            renderer.Context.DrawEllipse(null, pen, center, pen.Thickness * 2.0, pen.Thickness * 2.0);
            renderer.Context.DrawEllipse(null, pen, center, pen.Thickness * 2.0, pen.Thickness * 2.0);
        }

        /// <summary>
        /// Scans linearly and returns the first access point element with a matching Id, skipping
        /// elements of other types. With no match, it returns false and outputs null.
        /// </summary>
        public bool TryGetAccessPointElement(int id, out MapViewAccessPointElement accessPointElement)
        {
            if (m_IsDisposed)
            {
                throw new ObjectDisposedException("Object was disposed.");
            }
            accessPointElement = null;
            foreach (MapViewElement mapViewElement in m_AccessPointElements.Elements)
            {
                MapViewAccessPointElement mapViewAccessPointElement = mapViewElement as MapViewAccessPointElement;
                if (mapViewAccessPointElement != null && mapViewAccessPointElement.Id == id)
                {
                    accessPointElement = mapViewAccessPointElement;
                    break;
                }
            }
            return accessPointElement != null;
        }

        /// <summary>
        /// Moves are ignored because they leave membership unchanged. Otherwise removed elements
        /// are unsubscribed, added ones are subscribed, and one invalidation is raised.
        /// </summary>
        private void AccessPointElements_Changed(object sender, NotifyingCollectionChangedEventArgs<int, MapViewElement> args)
        {
            if (args.Type != NotifyingCollectionChangeType.Move)
            {
                foreach (NotifyingElement<int, MapViewElement> oldElement in args.OldElements)
                {
                    MapViewElement element = (MapViewElement)oldElement;
                    element.Invalidated -= new EventHandler(Element_Invalidated);
                }
                foreach (NotifyingElement<int, MapViewElement> newElement in args.NewElements)
                {
                    MapViewElement element = (MapViewElement)newElement;
                    element.Invalidated += new EventHandler(Element_Invalidated);
                }
                RaiseInvalidatedEvent();
            }
        }

        /// <summary>
        /// Shared by every access point child so that its invalidation redraws this router element.
        /// </summary>
        private void Element_Invalidated(object sender, EventArgs args)
        {
            RaiseInvalidatedEvent();
        }
    }
}
