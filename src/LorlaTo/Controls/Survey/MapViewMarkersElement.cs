using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using LorlaTo.Controls.Survey;
using Dw = System.Windows;
using BaseFramework.Exceptions;
using BaseFramework.Controls;

namespace LorlaTo.Controls.Survey
{
    /// <summary>
    /// Represents a collection of markers as a map view element.
    /// </summary>
    /// <typeparam name="TObject">
    /// The type of arbitrary object that is associated to each marker.
    /// </typeparam>
    public class MapViewMarkersElement<TObject> : MapViewElement
        where TObject : class
    {
        #region Types

        /// <summary>
        /// Describes two <see cref="Icon"/> instances that are used as image's source
        /// for normal and selected state.
        /// </summary>
        public class IconSet
        {
            #region Fields

            #region Internal Read-Only Fields

            private readonly Icon m_Normal;
            private readonly Icon m_Selected;

            #endregion

            #endregion

            #region Properties

            /// <summary>
            /// Gets the <see cref="Icon"/> instance that is used as image's source
            /// when the marker is not selected.
            /// </summary>
            /// <value>
            /// The <see cref="Icon"/> instance that is used as image's source
            /// when the marker is not selected.
            /// </value>
            public Icon Normal
            {
                get
                {
                    return m_Normal;
                }
            }

            /// <summary>
            /// Gets the <see cref="Icon"/> instance that is used as image's source
            /// when the marker is selected.
            /// </summary>
            /// <value>
            /// The <see cref="Icon"/> instance that is used as image's source
            /// when the marker is selected.
            /// </value>
            public Icon Selected
            {
                get
                {
                    return m_Selected;
                }
            }

            #endregion

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="IconSet"/> structure.
            /// </summary>
            /// <param name="normal">
            /// The <see cref="Icon"/> instance that is used as image's source
            /// when the marker is not selected.
            /// </param>
            /// <param name="selected">
            /// The <see cref="Icon"/> instance that is used as image's source
            /// when the marker is selected.
            /// </param>
            /// <exception cref="ParameterException">
            /// <c>normal</c> or <c>selected</c> is <see langword="null"/>.
            /// </exception>
            public IconSet(Icon normal, Icon selected)
            {
                if (normal == null) {
                    throw new ParameterException(
                        "normal", normal, null);
                }
                if (selected == null) {
                    throw new ParameterException(
                        "selected", selected, null);
                }

                this.m_Normal = normal;
                this.m_Selected = selected;
            }

            #endregion
        }

        /// <summary>
        /// Represents the data of a marker that does not change
        /// based on the <see cref="MapViewNavigator"/> it is rendered against
        /// or the state it is interacted against.
        /// </summary>
        public class MarkerBaseElement
        {
            #region Fields

            #region Internal Read-Only Fields

            private readonly TObject m_Identity;
            private readonly Point m_Position;

            #endregion

            #endregion

            #region Properties

            public TObject Identity
            {
                get
                {
                    return m_Identity;
                }
            }

            public Point Position
            {
                get
                {
                    return m_Position;
                }
            }

            #endregion

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="MarkerBaseElement"/> class.
            /// </summary>
            /// <param name="identity">
            /// The arbitrary object that is associated to the marker.
            /// </param>
            /// <param name="position">
            /// The <see cref="Point"/> object that contains the coordinates
            /// that the marker is located at.
            /// </param>
            /// <exception cref="ParameterException">
            /// <c>identity</c> is <see langword="null"/>.
            /// </exception>
            public MarkerBaseElement(TObject identity, Point position)
            {
                if (identity == null) {
                    throw new ParameterException(
                        "identity", identity, null);
                }

                this.m_Identity = identity;
                this.m_Position = position;
            }

            #endregion
        }

        /// <summary>
        /// Represents the data of a marker that may consist of a pair of icons,
        /// a primary name and a secondary name that all change
        /// based on the <see cref="MapViewNavigator"/> it is rendered against
        /// or the state it is interacted against.
        /// </summary>
        public class MarkerElement : MarkerBaseElement
        {
            #region Fields

            #region Internal Read-Only Fields

            private readonly IconSet m_IconSet;
            private readonly string m_Title;
            private readonly string m_Ssid;

            #endregion

            // Cached geometries representing the markers' labels and their size.
            // NOTE: No change notifications implemented to invalidate the cache.

            private Geometry m_TitleGeometry;
            private Geometry m_TitleStrokeGeometry;
            private double m_TitleWidth;
            private double m_TitleHeight;

            private Geometry m_SsidGeometry;
            private double m_SsidWidth;
            private double m_SsidHeight;

            #endregion

            #region Properties

            /// <summary>
            /// Gets the <see cref="IconSet"/> instance which is used as image's source
            /// to represent marker.
            /// </summary>
            /// <value>
            /// The <see cref="IconSet"/> instance which is used as image's source
            /// to represent marker.
            /// </value>
            public IconSet IconSet
            {
                get
                {
                    return m_IconSet;
                }
            }

            /// <summary>
            /// Gets the primary name to be displayed in marker label.
            /// </summary>
            /// <value>
            /// The primary name to be displayed in marker label.
            /// </value>
            public string Title
            {
                get
                {
                    return m_Title;
                }
            }

            /// <summary>
            /// Gets the secondary name to be displayed in marker label.
            /// </summary>
            /// <value>
            /// The secondary name to be displayed in marker label.
            /// </value>
            public string Ssid
            {
                get
                {
                    return m_Ssid;
                }
            }

            #endregion

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="MarkerElement"/> class.
            /// </summary>
            /// <param name="identity">
            /// The arbitrary object that is associated to the marker.
            /// </param>
            /// <param name="position">
            /// The <see cref="Point"/> object that contains the coordinates
            /// that the marker is located at.
            /// </param>
            /// <param name="icons">
            /// The <see cref="IconSet"/> instance which is used as image's source
            /// to represent marker.
            /// </param>
            /// <param name="title">
            /// The primary name to be displayed in marker label.
            /// </param>
            /// <param name="ssid">
            /// The secondary name to be displayed in marker label.
            /// </param>
            /// <exception cref="ParameterException">
            /// <c>identity</c> or <c>icons</c> is <see langword="null"/>.
            /// </exception>
            public MarkerElement(TObject identity, Point position, IconSet icons,
                string title, string ssid)
                : base(identity, position)
            {
                if (icons == null) {
                    throw new ParameterException(
                        "icons", icons, null);
                }

                this.m_IconSet = icons;
                // A null title or SSID is stored as an empty string. An empty string builds no
                // geometry, so that line adds nothing to the label size.
                this.m_Title = title ?? string.Empty;
                this.m_Ssid = ssid ?? string.Empty;

                this.m_TitleGeometry = null;
                this.m_TitleStrokeGeometry = null;
                this.m_TitleWidth = 0.0;
                this.m_TitleHeight = 0.0;

                this.m_SsidGeometry = null;
                this.m_SsidWidth = 0.0;
                this.m_SsidHeight = 0.0;
            }

            #endregion

            #region Methods

            #region Internal Methods

            // Return value must be fitted in a Size cache for a performance.
            internal Size MeasureLabel(MapViewRenderer renderer,
                Typeface nameTypeface, Typeface ssidTypeface, Brush nameBrush)
            {
                // The typefaces and brush only take effect the first time the geometries are
                // built. Later calls with different arguments reuse the cached geometries.
                EnsureLabelGeometries(renderer, nameTypeface, ssidTypeface, nameBrush);

                double width = 0.0;
                double height = 0.0;
                if (m_TitleGeometry != null) {
                    width = m_TitleWidth;
                    height = m_TitleHeight;
                }
                if (m_SsidGeometry != null) {
                    if (width < m_SsidWidth) {
                        width = m_SsidWidth;
                    }
                    height += m_SsidHeight;
                }

                return new Size(width, height);
            }

            /// <summary>
            /// The title is centred horizontally in rect, and the SSID is drawn below it. If there
            /// is no title, the SSID starts at rect.Y.
            /// </summary>
            internal void DrawLabel(MapViewRenderer renderer, Rect rect,
                Brush nameBrush, Brush ssidBrush)
            {
                double y = rect.Y;

                if (m_TitleGeometry != null) {
                    // NOTE: FormattedText.OnRender(DrawingContext, Point) BREAKS on High-DPI values,
                    // that's why we operate on Geometry instances directly and ignore VisualContext.
                    DrawCachedText(renderer, m_TitleGeometry, m_TitleStrokeGeometry,
                        nameBrush, MapViewMarkersElement<TObject>.s_NameBorderPen,
                        new Point(rect.X + 0.5 * (rect.Width - m_TitleWidth), rect.Y), true);

                    y = rect.Y + m_TitleHeight;
                }

                if (m_SsidGeometry != null) {
                    DrawCachedText(renderer, m_SsidGeometry, null,
                        ssidBrush, MapViewMarkersElement<TObject>.s_TextBorderPen,
                        new Point(rect.X + 0.5 * (rect.Width - m_SsidWidth), y),
                        false);
                }
            }

            #endregion

            #region Private Methods

            /// <summary>
            /// Builds each geometry at the origin so it can be placed anywhere later by
            /// translation. Each geometry is frozen so it can be reused across renders.
            /// </summary>
            private void EnsureLabelGeometries(MapViewRenderer renderer, Typeface nameTypeface,
                Typeface ssidTypeface, Brush nameBrush)
            {
                FormattedText text;
                Geometry geometry;

                if (m_TitleGeometry == null && !string.IsNullOrEmpty(m_Title)) {
                    // The fixed 13.0 size applies to both lines. The brush passed here only
                    // affects the FormattedText. The fill brush is chosen later, at draw time.
                    text = renderer.GetFormattedText(m_Title, nameTypeface, MapViewMarkerLabelMetrics.EM_SIZE, nameBrush);
                    geometry = text.BuildGeometry(new Point(0.0, 0.0));
                    geometry.Freeze();
                    // The title's outline is built once from the widened name border pen.
                    // DrawCachedText then fills it as a solid halo.
                    Geometry strokeGeometry =
                        geometry.GetWidenedPathGeometry(s_NameBorderPen);
                    strokeGeometry.Freeze();

                    m_TitleGeometry = geometry;
                    m_TitleStrokeGeometry = strokeGeometry;
                    m_TitleWidth = text.Width;
                    m_TitleHeight = text.Height;
                }

                if (m_SsidGeometry == null && !string.IsNullOrEmpty(m_Ssid)) {
                    text = renderer.GetFormattedText(m_Ssid, ssidTypeface, MapViewMarkerLabelMetrics.EM_SIZE,
                        MapViewMarkersElement<TObject>.s_NormalTextBrush);
                    geometry = text.BuildGeometry(new Point(0.0, 0.0));
                    geometry.Freeze();

                    m_SsidGeometry = geometry;
                    m_SsidWidth = text.Width;
                    m_SsidHeight = text.Height;
                }
            }

            /// <summary>
            /// Translates the origin-based geometry to location. The Pop at the end must stay
            /// paired with this PushTransform, or later drawing inherits the offset.
            /// </summary>
            private void DrawCachedText(MapViewRenderer renderer, Geometry fill,
                Geometry outerStroke, Brush brush, Pen borderPen, Point location,
                bool isOuterBorder)
            {
                renderer.Context.PushTransform(new TranslateTransform(location.X, location.Y));

                if (isOuterBorder) {
                    // NOTE: This code intentionally relies on DrawGeometry(Brush, Pen, Geometry) strokes.
                    // It renders more intense border that way.
                    // An alternative, close DrawGeometry(null, Pen, Geometry) rendering removes any
                    // components of stroke inside the glyph geometry leaving only outer stroke.

                    renderer.Context.DrawGeometry(borderPen.Brush, null, outerStroke);
                } else {
                    // The SSID has no cached outline. It is stroked directly with the text border
                    // pen, and the fill drawn next covers the inner half of that stroke.
                    renderer.Context.DrawGeometry(null, borderPen, fill);
                }
                // The fill is drawn after the border so the glyphs stay on top of their outline.
                renderer.Context.DrawGeometry(brush, null, fill);

                renderer.Context.Pop();
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Represents a collection of <see cref="MarkerElement"/> objects
        /// grouped as a single rendered element onto <see cref="MapViewRenderer"/>
        /// at the current <see cref="MapViewNavigator"/> scale and offset.
        /// </summary>
        private sealed class RenderingElement
        {
            #region Fields

            #region Internal Fields

            private readonly List<MarkerElement> m_MarkerElements;
            private readonly Rect m_Bounds;
            private readonly Rect m_BadgeBounds;
            private readonly List<MapViewAccessPointFootprint> m_Footprints;

            #endregion

            #endregion

            #region

            /// <summary>
            /// Gets a collection of <see cref="MarkerElement"/> objects grouped
            /// as a single rendered element.
            /// </summary>
            /// <value>
            /// A collection of <see cref="MarkerElement"/> objects grouped
            /// as a single rendered element.
            /// </value>
            public List<MarkerElement> MarkerElements
            {
                get
                {
                    return m_MarkerElements;
                }
            }

            /// <summary>
            /// Gets a rectangle calculated for the rendered element.
            /// </summary>
            /// <value>
            /// A rectangle calculated for the rendered element.
            /// </value>
            public Rect Bounds
            {
                get
                {
                    return m_Bounds;
                }
            }

            /// <summary>
            /// Gets a rectangle covering the proportionate cluster badge bounds.
            /// </summary>
            /// <value>
            /// A rectangle covering the proportionate cluster badge bounds, or
            /// <see cref="Rect.Empty"/> when no badge is rendered.
            /// </value>
            public Rect BadgeBounds
            {
                get
                {
                    return m_BadgeBounds;
                }
            }

            public List<MapViewAccessPointFootprint> Footprints
            {
                get
                {
                    return m_Footprints;
                }
            }

            #endregion

            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="RenderingElement"/> class.
            /// </summary>
            /// <param name="elements">
            /// A collection of <see cref="MarkerElement"/> objects grouped
            /// as a single rendered element.
            /// </param>
            /// <param name="bounds">
            /// A rectangle calculated for the rendered element.
            /// </param>
            /// <param name="badgeBounds">
            /// A rectangle covering the proportionate cluster badge bounds, or
            /// <see cref="Rect.Empty"/> when no badge is rendered.
            /// </param>
            public RenderingElement(List<MarkerElement> elements, Rect bounds, Rect badgeBounds, List<MapViewAccessPointFootprint> footprints)
            {
                m_MarkerElements = elements;
                m_Bounds = bounds;
                m_BadgeBounds = badgeBounds;
                m_Footprints = footprints;
            }

            #endregion
        }

        #endregion

        #region Fields

        #region Private Static (Read-Only) Fields

        /// <summary>
        /// These are loaded once for each constructed generic type. TryFindResource returns null
        /// when a key is absent, so any of these may be null.
        /// </summary>
        private static readonly Brush s_NormalTextBrush;

        private static readonly Brush s_NameTextBrush;

        private static readonly Brush s_SelectedTextBrush;

        private static readonly Pen s_NameBorderPen;

        private static readonly Pen s_TextBorderPen;

        #endregion

        #region Private (Read-Only) Fields

        private readonly List<MarkerElement> m_MarkerElements;

        private List<RenderingElement> m_RenderingElements;

        #endregion

        private bool m_IsLabelsVisible;
        private bool m_IsClusteringForbidden;
        private MarkerBaseElement m_MarkerSelectionElement;
        private MarkerBaseElement m_MarkerRelocationElement;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the marker labels are visible
        /// when <see cref="MapViewMarkersElement{TObject}"/> element is rendered.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the marker labels are visible when
        /// <see cref="MapViewMarkersElement{TObject}"/> element is rendered;
        /// <see langword="false"/> otherwise.
        /// The default value is <see langword="true"/>.
        /// </value>
        public bool IsLabelsVisible
        {
            get
            {
                return m_IsLabelsVisible;
            }
            set
            {
                if (m_IsLabelsVisible != value) {
                    m_IsLabelsVisible = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether clustering is forbidden for
        /// this marker layer. When set, every marker is rendered individually
        /// and proximity proportionate clusters are not drawn. Hit testing and
        /// hover path are not affected.
        /// </summary>
        public bool IsClusteringForbidden
        {
            get
            {
                return m_IsClusteringForbidden;
            }
            set
            {
                if (m_IsClusteringForbidden != value) {
                    m_IsClusteringForbidden = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets an instance of <see cref="MarkerBaseElement"/> class
        /// that represents marker to be treated as selected
        /// when <see cref="MapViewMarkersElement{TObject}"/> element is rendered.
        /// </summary>
        /// <value>
        /// An instance of <see cref="MarkerBaseElement"/> class
        /// that represents marker to be treated as selected
        /// when <see cref="MapViewMarkersElement{TObject}"/> element is rendered.
        /// </value>
        public MarkerBaseElement MarkerSelectionElement
        {
            get
            {
                return m_MarkerSelectionElement;
            }
            set
            {
                if (m_MarkerSelectionElement != value) {
                    m_MarkerSelectionElement = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets an instance of <see cref="MarkerBaseElement"/> class
        /// that represents marker which <see cref="MarkerBaseElement.Position"/>
        /// will be used instead of actual value while
        /// <see cref="MapViewMarkersElement{TObject}"/> element is rendered.
        /// </summary>
        /// <value>
        /// An instance of <see cref="MarkerBaseElement"/> class
        /// that represents marker which <see cref="MarkerBaseElement.Position"/>
        /// will be used instead of actual value while
        /// <see cref="MapViewMarkersElement{TObject}"/> element is rendered.
        /// </value>
        public MarkerBaseElement MarkerRelocationElement
        {
            get
            {
                return m_MarkerRelocationElement;
            }
            set
            {
                if (m_MarkerRelocationElement != value) {
                    m_MarkerRelocationElement = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MapViewMarkersElement{TObject}"/> class.
        /// </summary>
        /// <param name="markers">
        /// A collection of <see cref="MarkerElement"/> objects to be rendered
        /// in that order when <see cref="MapViewMarkersElement{TObject}"/>
        /// element is rendered.
        /// </param>
        /// <exception cref="ParameterException">
        /// <c>markers</c> is <see langword="null"/> or contains null element.
        /// </exception>
        public MapViewMarkersElement(IEnumerable<MarkerElement> markers)
        {
            if (markers == null || markers.Any(o => o == null)) {
                throw new ParameterException(
                    "markers", markers, null);
            }

            // The markers are copied, so later changes to the source sequence are not seen. The
            // order of this list defines the indices used by the clustering groups.
            this.m_MarkerElements = new List<MarkerElement>(markers);
            this.m_RenderingElements = new List<RenderingElement>();
            this.m_IsLabelsVisible = true;
            this.m_MarkerSelectionElement = null;
            this.m_MarkerRelocationElement = null;
        }

        #endregion

        #region Static Constructors

        /// <summary>
        /// This runs once for each closed TObject type. It needs Application.Current to exist at
        /// first use.
        /// </summary>
        static MapViewMarkersElement()
        {
            MapViewMarkersElement<TObject>.s_NormalTextBrush = (Brush)Application.Current.TryFindResource(
                "Brush_FFFFFFFF");

            MapViewMarkersElement<TObject>.s_NameTextBrush = (Brush)Application.Current.TryFindResource(
                "Brush_FF00A894");

            MapViewMarkersElement<TObject>.s_SelectedTextBrush =
                MapViewMarkersElement<TObject>.s_NormalTextBrush;

            MapViewMarkersElement<TObject>.s_NameBorderPen = (Pen)Application.Current.TryFindResource(
                "Pen_FFFFFFFF_1");

            MapViewMarkersElement<TObject>.s_TextBorderPen = (Pen)Application.Current.TryFindResource(
                "Pen_30000000_4");
        }

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Returns collection of <see cref="TObject"/> objects associated with
        /// each rendered <see cref="MarkerElement"/> that is hit within the given
        /// coordinates in a single rendered element while the markers' layout
        /// is calculated for the last known <see cref="MapViewMarkersElement{TObject}.Render(MapViewRenderer, MapViewNavigator)"/> call.
        /// </summary>
        /// <param name="position">
        /// The <see cref="Point"/> object that contains the coordinates
        /// to perform a spatial search against marker icons or bubbles bounds
        /// within a single rendered element.
        /// </param>
        /// <returns>
        /// A collection of <see cref="TObject"/> objects associated with
        /// each rendered <see cref="MarkerElement"/> that is hit within the given
        /// coordinates in a single rendered element.
        /// </returns>
        public List<TObject> HitTest(Point position)
        {
            return m_RenderingElements.
                Where(o => o.Bounds.Contains(position)).
                SelectMany(o => o.MarkerElements).
                Select(o => o.Identity).
                ToList();
        }

        /// <summary>
        /// Determines whether the given point falls over this element's single
        /// proportionate cluster badge that represents multiple members.
        /// </summary>
        /// <param name="position">The mouse coordinates.</param>
        /// <returns>
        /// <see langword="true"/> if <paramref name="position"/> falls over a
        /// multi member cluster badge while the layout of the last known
        /// <see cref="MapViewMarkersElement{TObject}.Render(MapViewRenderer, MapViewNavigator)"/>
        /// call; <see langword="false"/> otherwise.
        /// </returns>
        public bool IsClusterBadge(Point position)
        {
            return MapViewAccessPointClusterer.IsBadge(GetHits(), position);
        }

        /// <summary>
        /// Sets viewport offset and scale that approximate the split of the multi member
        /// cluster badge under the given coordinates while the layout of the last known
        /// <see cref="MapViewMarkersElement{TObject}.Render(MapViewRenderer, MapViewNavigator)"/>
        /// call.
        /// </summary>
        /// <param name="navigator">The map view navigation object.</param>
        /// <param name="position">The mouse coordinates.</param>
        /// <returns>
        /// <see langword="true"/> if the map view was zoomed; <see langword="false"/>
        /// when <paramref name="position"/> was not over a multi member cluster badge
        /// or the scale bounds prevented zooming.
        /// </returns>
        public bool TryZoomToClusterSplit(MapViewNavigator navigator, Point position)
        {
            if (navigator == null) {
                throw new ParameterException(
                    "navigator", navigator, null);
            }

            return MapViewAccessPointClusterer.TryZoomBadge(
                GetHits(), navigator, position);
        }

        /// <summary>
        /// Snaps to whole pixels so icons and labels land on pixel boundaries.
        /// </summary>
        private Point Round(Point o)
        {
            return new Point(Math.Round(o.X), Math.Round(o.Y));
        }

        /// <summary>
        /// Draws visual representation of the user control using provided navigation data.
        /// Offset is multiplied by scale automatically.
        /// </summary>
        /// <param name="renderer">
        /// The <see cref="MapViewRenderer"/> object to draw element primitives.
        /// </param>
        /// <param name="navigator">
        /// The <see cref="MapViewNavigator"/> object to get the offset and scale
        /// the output is rendered against.
        /// </param>
        /// <exception cref="ParameterException">
        /// <c>renderer</c> or <c>navigator</c> is <see langword="null"/>.
        /// </exception>
        /// <remarks>
        /// The parameter <paramref name="renderer"/> and <paramref name="navigator"/>
        /// must not be <see langword="null"/>, otherwise the
        /// <see cref="ParameterException"/> will be thrown. To avoid this, you
        /// must not call the <see cref="MapViewMarkersElement{TObject}.Render(MapViewRenderer, MapViewNavigator)"/> method directly,
        /// but instead call the <see cref="MapViewControl.Refresh"/> method
        /// to render the entire <see cref="MapViewControl"/> control.
        /// This also guarantees that the drawing operations will be
        /// performed on UI thread and all drawing objects will be cached efficiently.
        /// </remarks>
        public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            if (renderer == null) {
                throw new ParameterException(
                    "renderer", renderer, null);
            }
            if (navigator == null) {
                throw new ParameterException(
                    "navigator", navigator, null);
            }

            // When the element is hidden, the previous layout is kept and hit tests continue to
            // use it.
            if (this.IsVisible) {
                this.m_RenderingElements = new List<RenderingElement>();

                Typeface nameTypeface;
                Typeface ssidTypeface;
                Brush nameBrush;
                {
                    var fontFamily = renderer.TypefaceDefault.FontFamily;
                    var fontStretch = renderer.TypefaceDefault.Stretch;

                    nameTypeface = new Typeface(fontFamily,
                        FontStyles.Normal, FontWeights.SemiBold, fontStretch);
                    ssidTypeface = new Typeface(fontFamily,
                        FontStyles.Italic, FontWeights.Normal, fontStretch);
                    // Falls back to the white brush when the name colour resource is missing.
                    nameBrush = s_NameTextBrush ?? s_NormalTextBrush;
                }

                // Sampled coordinates and sizes for clustering.
                // Matches saved elements by index.
                var sampleTargetCoords = new List<Point>();
                var sampleOriginCoords = new List<Point>();
                var sampleWidths = new List<double>();
                var sampleHeights = new List<double>();
                var sampleIdentities = new List<TObject>();
                var sampleFootprints = new List<MapViewAccessPointFootprint>();

                var navigatorRectangle = navigator.TargetRectangle;
                var renderBounds = renderer.GetRenderBounds(navigator);

                // Sample element and collect data for clustering.
                Point markerOrigin, markerLocation;
                Dw.Size labelSize;
                Icon icon, iconNormal;
                foreach (var markerElement in this.m_MarkerElements) {
                    // A relocation element replaces a marker's position when its Identity is the
                    // same reference. This lets a marker be shown at a pending position while it
                    // is dragged.
                    markerOrigin = (this.m_MarkerRelocationElement != null
                        && this.m_MarkerRelocationElement.Identity == markerElement.Identity) ?
                        this.m_MarkerRelocationElement.Position : markerElement.Position;
                    markerLocation = Round(
                        navigator.GetTargetCoords(markerOrigin));

                    icon = (this.m_MarkerSelectionElement != null
                        && this.m_MarkerSelectionElement.Identity == markerElement.Identity) ?
                        markerElement.IconSet.Selected : markerElement.IconSet.Normal;
                    // The clustering sizes always use the normal icon, so selecting a marker does
                    // not change how markers are grouped. The footprints use the icon actually
                    // shown.
                    iconNormal = markerElement.IconSet.Normal;

                    if (this.m_IsLabelsVisible) {
                        labelSize = markerElement.MeasureLabel(renderer,
                            nameTypeface, ssidTypeface, nameBrush);
                    } else {
                        // A zero label size makes the footprint fall back to the icon rectangle
                        // alone.
                        labelSize = new Dw.Size();
                    }

                    sampleFootprints.Add(new MapViewAccessPointFootprint(
                        markerOrigin, icon.Size.Width, icon.Size.Height,
                        labelSize.Width, labelSize.Height));
                    sampleTargetCoords.Add(markerLocation);
                    sampleOriginCoords.Add(markerOrigin);
                    sampleWidths.Add(iconNormal.Size.Width);
                    sampleHeights.Add(iconNormal.Size.Height);
                    sampleIdentities.Add(markerElement.Identity);
                }

                // Group access points.
                List<List<int>> groups;
                // At maximum zoom, or when clustering is forbidden, grouping is skipped and the
                // relocated identity is still passed on. Otherwise grouping works in rounded
                // target coordinates.
                if (navigator.IsMaximumZoom || this.m_IsClusteringForbidden) {
                    groups = MapViewAccessPointClusterer.GroupWithoutClustering(sampleIdentities, this.m_MarkerRelocationElement?.Identity);
                } else {
                    groups = MapViewAccessPointClusterer.Group(sampleTargetCoords, sampleWidths, sampleHeights, sampleIdentities, this.m_MarkerRelocationElement?.Identity);
                }

                // Render groups.
                foreach (var group in groups) {
                    var renderingFootprints = new List<MapViewAccessPointFootprint>();
                    var markerElements = new List<MarkerElement>();
                    icon = null;

                    // The represented count, not group.Count, decides between a badge and a single
                    // icon.
                    int representedCount = MapViewAccessPointClusterer.CountRepresented(sampleIdentities, group);
                    bool intersectsNavigator = false;
                    bool intersectsBounds = false;
                    foreach (int groupIndex in group) {
                        markerElements.Add(this.m_MarkerElements[groupIndex]);
                        renderingFootprints.Add(sampleFootprints[groupIndex]);

                        // A member's footprint is its icon rectangle, extended by the label
                        // rectangle only when the label has both width and height.
                        var footprint = MapViewAccessPointClusterer.CreateIconRect(sampleTargetCoords[groupIndex], sampleFootprints[groupIndex].IconWidth, sampleFootprints[groupIndex].IconHeight);
                        if (sampleFootprints[groupIndex].LabelWidth > 0) {
                            if (sampleFootprints[groupIndex].LabelHeight > 0) {
                                footprint = MapViewAccessPointClusterer.CreateMemberRect(footprint, MapViewAccessPointClusterer.CreateLabelRect(sampleTargetCoords[groupIndex], sampleFootprints[groupIndex].IconHeight, sampleFootprints[groupIndex].LabelWidth, sampleFootprints[groupIndex].LabelHeight));
                            }
                        }

                        intersectsNavigator |= navigatorRectangle.IntersectsWith(footprint);
                        intersectsBounds |= renderBounds.IntersectsWith(footprint);
                    }
                    markerOrigin = MapViewAccessPointClusterer.GetRepresentedOrigin(sampleOriginCoords, sampleIdentities, group);
                    markerLocation = Round(navigator.GetTargetCoords(markerOrigin));

                    // Adjust target coordinates for intersection.
                    Rect bounds;
                    Rect badgeBounds;
                    // A cluster's visibility comes from whether any member footprint meets the
                    // render bounds. A single marker's visibility comes from its icon rectangle
                    // alone.
                    if (representedCount >= 2) {
                        if (intersectsNavigator) {
                            // Moves the cluster anchor so it stays inside the navigator rectangle
                            // when its members reach into it.
                            markerLocation = MapViewAccessPointClusterer.FitClusterTarget(markerLocation, navigatorRectangle);
                        }
                        // These are provisional 36x36 circle bounds and an 80x40 badge centred
                        // under them. The Draw call below replaces both with the rectangles it
                        // actually drew.
                        bounds = MapViewAccessPointClusterer.CreateIconRect(markerLocation, 36.0, 36.0);
                        badgeBounds = new Rect(markerLocation.X - 40.0, bounds.Bottom, 80.0, 40.0);
                        intersectsNavigator = intersectsBounds;
                    } else {
                        var markerElement = markerElements[0];
                        icon = (this.m_MarkerSelectionElement != null
                            && this.m_MarkerSelectionElement.Identity == markerElement.Identity) ?
                            markerElement.IconSet.Selected : markerElement.IconSet.Normal;

                        bounds = MapViewAccessPointClusterer.CreateIconRect(markerLocation, icon.Size.Width, icon.Size.Height);
                        badgeBounds = Rect.Empty;
                        intersectsNavigator = renderBounds.IntersectsWith(bounds);
                    }

                    // Render to navigator bounds - not to minimize rendering operations.
                    if (intersectsNavigator) {
                        if (representedCount >= 2) {
                            MapViewAccessPointClusterBadge.Draw(renderer, markerLocation, representedCount, false, out bounds, out badgeBounds);
                        } else {
                            var iconImage = icon.GetImageSourceFor(renderer.DpiScale);
                            renderer.Context.DrawImage(iconImage, bounds);
                        }
                        m_RenderingElements.Add(new RenderingElement(markerElements, bounds, badgeBounds, renderingFootprints));
                    }
                }

                // Labels are drawn after all icons and badges so they stay on top.
                if (this.m_IsLabelsVisible) {
                    this.DrawMarkerLabels(renderer, navigator);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Converts the last layout into cluster hits for the clusterer. An empty layout gives an
        /// empty list.
        /// </summary>
        private List<MapViewAccessPointClusterHit> GetHits()
        {
            var hits = new List<MapViewAccessPointClusterHit>();
            foreach (RenderingElement renderingElement in m_RenderingElements) {
                hits.Add(new MapViewAccessPointClusterHit(
                    renderingElement.Bounds, renderingElement.BadgeBounds,
                    renderingElement.Footprints));
            }
            return hits;
        }

        /// <summary>
        /// Draws labels only for elements holding one marker. Clusters carry no labels. Each label
        /// is placed below its icon using that element's rendered icon height.
        /// </summary>
        private void DrawMarkerLabels(MapViewRenderer renderer, MapViewNavigator navigator)
        {
            var labelPlacement = new MapViewAccessPointLabelPlacement();

            Typeface nameTypeface;
            Typeface ssidTypeface;
            Brush nameBrush;
            {
                var fontFamily = renderer.TypefaceDefault.FontFamily;
                var fontStretch = renderer.TypefaceDefault.Stretch;

                nameTypeface = new Typeface(fontFamily,
                    FontStyles.Normal, FontWeights.SemiBold, fontStretch);
                ssidTypeface = new Typeface(fontFamily,
                    FontStyles.Italic, FontWeights.Normal, fontStretch);
                nameBrush = s_NameTextBrush ?? s_NormalTextBrush;
            }

            Point markerOrigin, markerLocation;
            Rect markerBounds;
            Dw.Size labelSize;
            Brush labelBrush;
            foreach (RenderingElement renderingElement in m_RenderingElements) {
                if (renderingElement.MarkerElements.Count >= 2) {
                    continue;
                }
                foreach (MarkerElement markerElement in renderingElement.MarkerElements) {
                    markerOrigin = (this.m_MarkerRelocationElement != null
                        && this.m_MarkerRelocationElement.Identity == markerElement.Identity) ?
                        this.m_MarkerRelocationElement.Position : markerElement.Position;
                    markerLocation = Round(navigator.GetTargetCoords(markerOrigin));

                    // The selected marker's SSID is drawn with the selected brush. The title
                    // always uses nameBrush.
                    labelBrush = (this.m_MarkerSelectionElement != null
                        && this.m_MarkerSelectionElement.Identity == markerElement.Identity)
                        ? s_SelectedTextBrush : s_NormalTextBrush;

                    labelSize = markerElement.MeasureLabel(renderer,
                        nameTypeface, ssidTypeface, nameBrush);
                    if (labelSize.Height > 0.0) {
                        // Align to icon bounds.
                        markerBounds = labelPlacement.PlaceBelowIcon(
                            markerLocation, renderingElement.Bounds.Height,
                            labelSize.Width, labelSize.Height);

                        markerElement.DrawLabel(renderer, markerBounds, nameBrush,
                            labelBrush);
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
