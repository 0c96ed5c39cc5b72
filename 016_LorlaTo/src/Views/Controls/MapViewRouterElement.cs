/*
 * Draws a router marker on a WPF map view and owns a collection of child access-point elements.
 * Name, checked, selected and position state feed Render, which rebuilds the hit-test ellipse at
 * the screen position it draws, so Contains tests against wherever the router was last rendered.
 * Adding or removing children, and any child's Invalidated event, all lead to this element's
 * RaiseInvalidatedEvent, so a change in a child asks for a redraw of the router. Dispose detaches
 * those handlers, disposes and clears the children; afterwards the collection accessor, Contains,
 * Render and TryGetAccessPointElement throw ObjectDisposedException.
 */
namespace LorlaTo.Views.Controls {
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using BaseFramework.Controls;
    using BaseFramework.Core.Exceptions;

    /// <summary>
    /// View element that represents router element.
    /// </summary>
    public class MapViewRouterElement : MapViewElement, IDisposable {
        /// <summary>
        /// Event handler. Raised when <see cref="PointCenterEnd"/> is changed.
        /// </summary>
        public event EventHandler PointCenterChanged;

        /// <summary>
        /// Set once by Dispose; it makes Dispose a no-op on repeat calls and gates the members that
        /// throw ObjectDisposedException.
        /// </summary>
        private bool m_IsDisposed;
        private readonly int m_Id;
        private string m_Name;
        private bool m_IsChecked;
        /// <summary>
        /// Position that Render actually draws at; it can be moved on its own through
        /// PointCenterCur without raising any event.
        /// </summary>
        private Point m_PointCenterCur;
        /// <summary>
        /// Target position; assigning it through PointCenterEnd also snaps the drawn position to
        /// it.
        /// </summary>
        private Point m_PointCenterEnd;
        /// <summary>
        /// Hit-test shape in screen coordinates, replaced on every Render; it starts as
        /// Geometry.Empty, so Contains reports false until the first Render.
        /// </summary>
        private Geometry m_Geometry;
        private Icon m_RouterMarker;
        private bool m_IsSelected;
        private readonly MapViewPredictiveElementCollection m_AccessPointElements;

        /// <summary>
        /// Flags. Tells how view element should be drawn.
        /// </summary>
        [Flags]
        public enum VisualStateFlags {
            /// <summary>
            /// None.
            /// </summary>
            None = 0,
            /// <summary>
            /// Element should be drawn hovered (with 50% transparency).
            /// </summary>
            Hovered = 1,
            /// <summary>
            /// Element should be drawn selected.
            /// </summary>
            Selected = 2,
            /// <summary>
            /// No animation: the endpoint location is set.
            /// </summary>
            NoneMoving = Hovered | Selected,
            /// <summary>
            /// Element should be drawn as moving and hovered (with 50% transparency).
            /// </summary>
            HoveredMoving = 4,
            /// <summary>
            /// Element should be drawn as moving and selected.
            /// </summary>
            SelectedMoving = 5
        }

        /// <summary>
        /// Router ID.
        /// </summary>
        public int Id => m_Id;

        /// <summary>
        /// Router name.
        /// </summary>
        public string Name {
            get {
                return m_Name;
            }

            set {
                // Raises invalidation on every assignment, even when the same name is set again.
                m_Name = value;
                RaiseInvalidatedEvent();
            }
        }

        /// <summary>
        /// Show settings.
        /// </summary>
        public bool IsChecked {
            get {
                return m_IsChecked;
            }

            set {
                // Only a real change triggers a redraw.
                if (m_IsChecked != value) {
                    m_IsChecked = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Router center point(base).
        /// </summary>
        public Point PointCenterCur {
            get {
                return m_PointCenterCur;
            }

            set {
                // Plain store with no invalidation or event; the caller must request a redraw
                // itself.
                m_PointCenterCur = value;
            }
        }

        /// <summary>
        /// Router center point(target).
        /// </summary>
        public Point PointCenterEnd {
            get {
                return m_PointCenterEnd;
            }

            set {
                // Setting PointCenterEnd moves both points at once, so with this setter the drawn
                // position jumps straight to the target.
                if (m_PointCenterEnd != value) {
                    m_PointCenterEnd = value;

                    // Redraw is requested only if the drawn position actually moves; when
                    // PointCenterCur already equals the new target, only PointCenterChanged fires.
                    if (m_PointCenterCur != value) {
                        m_PointCenterCur = value;

                        RaiseInvalidatedEvent();
                    }

                    // Fires on every real change of the target point, independent of whether a
                    // redraw was raised.
                    OnPointCenterChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Router marker icon.
        /// </summary>
        public Icon RouterMarker {
            get {
                return m_RouterMarker;
            }

            set {
                // Null is ignored, so once set the marker can't be cleared through this setter;
                // Render dereferences it without a check, so it must hold an icon before the first
                // Render.
                if ((m_RouterMarker != value) && (value != null)) {
                    m_RouterMarker = value;

                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Collection of childs.
        /// </summary>
        public MapViewPredictiveElementCollection AccessPointElements {
            get {
                // The collection outlives disposal as an object, but access through this property
                // is blocked once disposed.
                if (m_IsDisposed) {
                    throw new ObjectDisposedException("Object was disposed.");
                }

                return m_AccessPointElements;
            }
        }

        /// <summary>
        /// Selection settings.
        /// </summary>
        public bool IsSelected {
            get {
                return m_IsSelected;
            }
            set {
                if (m_IsSelected != value) {
                    m_IsSelected = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">Router ID.</param>
        /// <param name="point">Router point.</param>
        public MapViewRouterElement(int id, Point point) {
            m_IsDisposed = false;
            m_Id = id;
            m_PointCenterCur = point;
            m_PointCenterEnd = point;
            // Empty geometry keeps Contains usable before the first Render.
            m_Geometry = Geometry.Empty;
            m_IsChecked = true;
            m_Name = null;
            m_RouterMarker = null;
            m_IsSelected = false;
            m_AccessPointElements = new MapViewPredictiveElementCollection();
            // The collection starts empty, so hooking these handlers here catches every later
            // child.
            m_AccessPointElements.Added += AccessPointElements_Added;
            m_AccessPointElements.Removed += AccessPointElements_Removed;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="prototype">Element which clone is created.</param>
        /// <param name="id">Router ID.</param>
        public MapViewRouterElement(MapViewRouterElement prototype, int id) {
            m_IsDisposed = false;
            m_Id = id;
            // Copies state from the prototype but starts with an empty geometry, so the clone
            // needs its own Render before hit-testing works.
            m_PointCenterCur = prototype.m_PointCenterCur;
            m_PointCenterEnd = prototype.m_PointCenterEnd;
            m_Geometry = Geometry.Empty;
            m_IsChecked = prototype.m_IsChecked;
            m_Name = prototype.m_Name;
            m_RouterMarker = prototype.m_RouterMarker;
            m_IsSelected = prototype.IsSelected;
            m_AccessPointElements = new MapViewPredictiveElementCollection();

            // Reading prototype.AccessPointElements throws if the prototype is already disposed;
            // only MapViewAccessPointElement children are cloned, other element types are dropped.
            foreach (MapViewElement elem in prototype.AccessPointElements) {
                MapViewAccessPointElement childElement = elem as MapViewAccessPointElement;

                if (childElement != null) {
                    MapViewAccessPointElement newElement = new MapViewAccessPointElement(childElement, childElement.Id);
                    m_AccessPointElements.Add(newElement);
                    // Invalidated is hooked by hand because the Added handler is not subscribed
                    // yet during cloning; this gives each clone exactly one subscription and
                    // avoids a redraw per clone.
                    newElement.Invalidated += Element_Invalidated;
                }
            }

            // Subscribing only after the clone loop means the Added handler never runs for the
            // copied children.
            m_AccessPointElements.Added += AccessPointElements_Added;
            m_AccessPointElements.Removed += AccessPointElements_Removed;
        }

        /// <summary>
        /// Frees resources.
        /// </summary>
        public void Dispose() {
            if (!m_IsDisposed) {
                // Handlers come off before Clear so clearing does not run
                // AccessPointElements_Removed or raise invalidation on an element being torn down.
                m_AccessPointElements.Added -= AccessPointElements_Added;
                m_AccessPointElements.Removed -= AccessPointElements_Removed;

                // Each child is unhooked before disposal so a child's late invalidation can't
                // reach this element.
                foreach (MapViewElement elem in m_AccessPointElements) {
                    elem.Invalidated -= Element_Invalidated;

                    MapViewAccessPointElement accessPointElem = elem as MapViewAccessPointElement;
                    if (accessPointElem != null) {
                        accessPointElem.Dispose();
                    }
                }

                m_AccessPointElements.Clear();

                // After this, Contains would fail on the geometry, which is why it checks the
                // disposed flag first.
                m_Geometry = null;

                m_RouterMarker = null;

                m_IsDisposed = true;
            }
        }

        /// <summary>
        /// Tells if point is inside of the element.
        /// </summary>
        /// <param name="position">Point.</param>
        /// <returns>Inside or not.</returns>
        public bool Contains(Point position) {
            if (m_IsDisposed) {
                throw new System.ObjectDisposedException("Object was disposed.");
            }

            // Tests the fill of the last rendered ellipse, whose radius is the 15-unit radius
            // snapped to device pixels.
            return m_Geometry.FillContains(position);
        }

        /// <summary>
        /// Renders view element using renderer.
        /// </summary>
        /// <param name="renderer">Renderer.</param>
        /// <param name="navigator">The navigator.</param>
        /// <param name="state">The state.</param>
        public void Render(MapViewRenderer renderer, MapViewNavigator navigator, VisualStateFlags state = VisualStateFlags.None) {
            if (m_IsDisposed) {
                throw new System.ObjectDisposedException("Object was disposed.");
            }

            if (renderer == null) {
                throw new ParameterException("renderer", renderer, null);
            }

            if (navigator == null) {
                throw new ParameterException("navigator", navigator, null);
            }

            // Moving states are matched by equality, not as flag bits; only these two exact values
            // draw at about half opacity (127 of 255).
            byte alpha = (state == VisualStateFlags.SelectedMoving) || (state == VisualStateFlags.HoveredMoving) ? (byte)127 : (byte)255;
            Point rectCenter = navigator.GetTargetCoords(m_PointCenterCur);
            // Averages the X and Y DPI scales into one factor used to snap sizes to whole device
            // pixels.
            double dpiScale = (renderer.DpiScale.DpiScaleX + renderer.DpiScale.DpiScaleY) / 2;
            // Keeps strokes one device pixel wide below 1.5x scaling and two above; at 1.25 the
            // thickness is 0.8 units, at 2.0 it is 1.0.
            double thickness = dpiScale < 1.5d ? 1 / dpiScale : 2 / dpiScale;
            // Rounds the radius in device pixels and converts back; at 1.25 scaling, 15 × 1.25 =
            // 18.75 rounds to 19, giving 15.2 units, and the 10-unit icon radius becomes
            // round(12.5) = 12 (Math.Round rounds half to even) over 1.25 = 9.6.
            double rectRadius = Math.Round(15d * dpiScale) / dpiScale;
            double routerRadius = Math.Round(10d * dpiScale) / dpiScale;
            Point rectCenterRound = MathShape.GetRoundPoint(rectCenter, renderer.DpiScale);
            // Stored so Contains later hit-tests exactly the disc that is filled below.
            m_Geometry = new EllipseGeometry(rectCenterRound, rectRadius, rectRadius);
            Rect iconRect = new Rect(rectCenterRound.X - routerRadius, rectCenterRound.Y - routerRadius, routerRadius * 2, routerRadius * 2);

            // Guidelines offset by half the stroke width keep lines centred on pixel boundaries;
            // the matching Pop is the last statement of Render.
            GuidelineSet guidelines = new GuidelineSet();
            double offsetPrev = thickness / 2;
            guidelines.GuidelinesX.Add(rectCenterRound.X + offsetPrev);
            guidelines.GuidelinesY.Add(rectCenterRound.Y + offsetPrev);
            renderer.Context.PushGuidelineSet(guidelines);

            // Three concentric grey rings appear only for a checked, named router that is not in
            // the SelectedMoving state.
            if (m_IsChecked && !string.IsNullOrEmpty(m_Name) && state != VisualStateFlags.SelectedMoving) {
                Brush brush = new SolidColorBrush(Color.FromArgb(alpha, 153, 153, 153));
                Pen pen = new Pen(brush, thickness);
                rectRadius = Math.Round(rectRadius * dpiScale) / dpiScale;

                // DrawEllipse takes radii, so the rings sit at two, three and four times the disc
                // radius.
                renderer.Context.DrawEllipse(null, pen, rectCenterRound, rectRadius * 2, rectRadius * 2);
                renderer.Context.DrawEllipse(null, pen, rectCenterRound, rectRadius * 3, rectRadius * 3);
                renderer.Context.DrawEllipse(null, pen, rectCenterRound, rectRadius * 4, rectRadius * 4);
            }

            Brush strokeBrush = new SolidColorBrush(Color.FromArgb(alpha, 51, 51, 51));
            Pen strokePen = new Pen(strokeBrush, thickness);

            // An unnamed router is a light grey disc with a dark outline on the hit geometry.
            if (string.IsNullOrEmpty(m_Name)) {
                Brush fillBrush = new SolidColorBrush(Color.FromArgb(alpha, 241, 241, 241));
                renderer.Context.DrawGeometry(fillBrush, strokePen, m_Geometry);
            } else {
                Brush fillBrush = new SolidColorBrush(Color.FromArgb(alpha, 255, 255, 255));

                // A named router gets a white disc slightly larger than the hit geometry, by two
                // stroke widths, with a dark outline; the coloured fill drawn next covers only the
                // inner part, leaving a white ring.
                renderer.Context.DrawEllipse(fillBrush, strokePen, rectCenterRound, rectRadius + (thickness * 2), rectRadius + (thickness * 2));

                // Purple fill for checked routers, grey for unchecked ones.
                fillBrush = m_IsChecked ? new SolidColorBrush(Color.FromArgb(alpha, 203, 83, 207)) : new SolidColorBrush(Color.FromArgb(alpha, 167, 167, 167));
                renderer.Context.DrawGeometry(fillBrush, null, m_Geometry);
            }

            // The icon is drawn last over the disc, in a square twice the icon radius wide centred
            // on the snapped centre.
            BitmapSource iconSource = m_RouterMarker.GetImageSourceFor(renderer.DpiScale);
            renderer.Context.DrawImage(iconSource, iconRect);

            // 'Selection'. Selected item should be red corners.
            if (m_IsSelected && !string.IsNullOrEmpty(m_Name)) {
                // Inside this branch the name is non-empty, so the corner distance is the outer
                // white disc radius.
                double thicknessCenter = string.IsNullOrEmpty(m_Name) ? rectRadius : rectRadius + (thickness * 2);
                strokePen = new Pen(new SolidColorBrush(Color.FromArgb(255, 255, 59, 48)), thickness);
                strokePen.StartLineCap = PenLineCap.Square;
                strokePen.EndLineCap = PenLineCap.Square;
                // Each vector picks a quadrant, with negative Y pointing up on screen; the four
                // calls draw brackets at the corners of a square around the router.
                DrawCornerSelectRouter(renderer, rectCenter, strokePen, thicknessCenter, new Vector(-1, -1));
                DrawCornerSelectRouter(renderer, rectCenter, strokePen, thicknessCenter, new Vector(1, -1));
                DrawCornerSelectRouter(renderer, rectCenter, strokePen, thicknessCenter, new Vector(-1, 1));
                DrawCornerSelectRouter(renderer, rectCenter, strokePen, thicknessCenter, new Vector(1, 1));
                // The crosshair is centred on the snapped centre, while the corners are built from
                // the unsnapped centre and snapped point by point.
                DrawCircleSelectRouter(renderer, strokePen, rectCenterRound);
            }

            // Removes the guideline set pushed at the top of Render.
            renderer.Context.Pop();
        }

        private void DrawCornerSelectRouter(MapViewRenderer renderer, Point center, Pen pen, double r, Vector vector) {
            // Builds an L-shaped bracket: for vector (1,-1) and r = 17 the points are (8.5,-17),
            // (17,-17) and (17,-8.5) from the centre, the top-right corner.
            Point pointStart = MathShape.GetRoundPoint(center + new Vector(r / 2 * vector.X, r * vector.Y), renderer.DpiScale);
            Point pointMiddle = MathShape.GetRoundPoint(center + new Vector(r * vector.X, r * vector.Y), renderer.DpiScale);
            Point pointEnd = MathShape.GetRoundPoint(center + new Vector(r * vector.X, r / 2 * vector.Y), renderer.DpiScale);

            // Every bracket point gets its own guideline, shifted half a stroke, so both segments
            // land crisply on device pixels.
            GuidelineSet guidelines = new GuidelineSet();
            guidelines.GuidelinesX.Add(pointStart.X + (pen.Thickness / 2));
            guidelines.GuidelinesY.Add(pointStart.Y + (pen.Thickness / 2));

            guidelines.GuidelinesX.Add(pointMiddle.X + (pen.Thickness / 2));
            guidelines.GuidelinesY.Add(pointMiddle.Y + (pen.Thickness / 2));

            guidelines.GuidelinesX.Add(pointEnd.X + (pen.Thickness / 2));
            guidelines.GuidelinesY.Add(pointEnd.Y + (pen.Thickness / 2));

            renderer.Context.PushGuidelineSet(guidelines);

            // The two segments share the middle point, forming the bracket's corner.
            renderer.Context.DrawLine(pen, pointStart, pointMiddle);
            renderer.Context.DrawLine(pen, pointMiddle, pointEnd);

            renderer.Context.Pop();
        }

        private void DrawCircleSelectRouter(MapViewRenderer renderer, Pen pen, Point center) {
            Point pt1, pt2;

            // The crosshair scales with stroke width: ticks run from two to four stroke widths out
            // from the centre.
            double r = pen.Thickness * 2;

            // Subtracting a negative X offset points right; the next pair adds it and points left,
            // and the Y pairs do the same for down and up.
            pt1 = center - new Vector(-r, 0);
            pt2 = center - new Vector(-r * 2, 0);
            renderer.Context.DrawLine(pen, pt1, pt2);

            pt1 = center + new Vector(-r, 0);
            pt2 = center + new Vector(-r * 2, 0);
            renderer.Context.DrawLine(pen, pt1, pt2);

            pt1 = center - new Vector(0, -r);
            pt2 = center - new Vector(0, -r * 2);
            renderer.Context.DrawLine(pen, pt1, pt2);

            pt1 = center + new Vector(0, -r);
            pt2 = center + new Vector(0, -r * 2);
            renderer.Context.DrawLine(pen, pt1, pt2);

            // A small ring of radius r closes the inner ends of the four ticks.
            renderer.Context.DrawEllipse(null, pen, center, r, r);
            renderer.Context.DrawEllipse(null, pen, center, r, r);
        }

        /// <summary>
        /// Gets element stored in collection by ID.
        /// </summary>
        /// <param name="id">ID.</param>
        /// <param name="accessPointElement">Found element.</param>
        /// <returns>If found - true; otherwise - false.</returns>
        public bool TryGetAccessPointElement(int id, out MapViewAccessPointElement accessPointElement) {
            if (m_IsDisposed) {
                throw new ObjectDisposedException("Object was disposed.");
            }

            // Out value stays null when nothing matches, matching the false return.
            accessPointElement = null;

            // Linear scan that returns the first access point with this ID; elements of other
            // types are skipped.
            foreach (MapViewElement elem in m_AccessPointElements) {
                MapViewAccessPointElement accessPointElem = elem as MapViewAccessPointElement;

                if ((accessPointElem != null) && (accessPointElem.Id == id)) {
                    accessPointElement = accessPointElem;
                    break;
                }
            }

            return accessPointElement != null;
        }

        private void AccessPointElements_Removed(object sender, MapViewElementCollectionEventArgs args) {
            // Unhooks removed children so they no longer trigger redraws of this router.
            foreach (MapViewElement elem in args.Elements) {
                elem.Invalidated -= Element_Invalidated;
            }

            RaiseInvalidatedEvent();
        }

        private void AccessPointElements_Added(object sender, MapViewElementCollectionEventArgs args) {
            // Hooks each new child so its invalidation bubbles up as this router's invalidation;
            // each batch causes one redraw request.
            foreach (MapViewElement elem in args.Elements) {
                elem.Invalidated += Element_Invalidated;
            }

            RaiseInvalidatedEvent();
        }

        /// <summary>
        /// Forwards any child's invalidation as this router's own.
        /// </summary>
        private void Element_Invalidated(object sender, EventArgs args) {
            RaiseInvalidatedEvent();
        }

        private void OnPointCenterChanged(EventArgs args) {
            // The null-conditional call lets the change notification run with no subscribers.
            PointCenterChanged?.Invoke(this, args);
        }
    }
}
