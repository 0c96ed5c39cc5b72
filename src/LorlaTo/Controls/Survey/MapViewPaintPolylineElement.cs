using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BaseFramework.Controls;
using BaseFramework.Exceptions;

namespace LorlaTo.Controls.Survey
{
    /// <summary>
    /// Represents a polyline that consists of connected line segments.
    /// </summary>
	public class MapViewPaintPolylineElement : MapViewSelectableElement
	{
        #region Fields

        #region Private Static (Read-Only) Fields

        private static readonly Brush s_SelectedBrush;

		private static readonly Brush s_LineBrush;

        #endregion

        private double m_LineThickness;
        private DashStyle m_LineDashStyle;
        private Brush m_LineBrush;
        private readonly ObservableCollection<Point> m_Points;

        private Geometry m_Geometry;
        private Pen m_Pen;

        #endregion

        #region Properties

        /// <summary>
        /// This throws when Points is empty, because Min and Max need at least one item. The
        /// rectangle is grown by half the thickness on each side to cover the stroke. For example,
        /// points (0,0) and (10,4) with thickness 2 give (-1,-1,12,6).
        /// </summary>
        public override Rect Bounds
        {
            get
            {
                var bounds = new Rect();

                bounds.X = this.m_Points.Min(o => o.X);
                bounds.Y = this.m_Points.Min(o => o.Y);
                bounds.Width = this.m_Points.Max(o => o.X - bounds.X);
                bounds.Height = this.m_Points.Max(o => o.Y - bounds.Y);

                bounds.Inflate(0.5 * this.m_LineThickness, 0.5 * this.m_LineThickness);
                return bounds;
            }
            // Rescales every point from the current point extent into value, after value has been
            // shrunk by half the thickness. For example, an extent from 0 to 10 mapped to 0 to 20
            // moves x 5 to x 10. Each index assignment also fires CollectionChanged.
            set
            {
                var bounds = new Rect();

                bounds.X = this.m_Points.Min(o => o.X);
                bounds.Y = this.m_Points.Min(o => o.Y);
                bounds.Width = this.m_Points.Max(o => o.X - bounds.X);
                bounds.Height = this.m_Points.Max(o => o.Y - bounds.Y);

                value.Inflate(-0.5 * this.m_LineThickness, -0.5 * this.m_LineThickness);

                if (bounds != value) {
                    for (int index = 0; index < this.m_Points.Count; index++) {
                        this.m_Points[index] = new Point(
                            value.X + (bounds.Width == 0.0 ? 0.0 : (this.m_Points[index].X - bounds.X) * (value.Width / bounds.Width)),
                            value.Y + (bounds.Height == 0.0 ? 0.0 : (this.m_Points[index].Y - bounds.Y) * (value.Height / bounds.Height)));
                    }
                    
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the thickness of the line segments that comprise the polyline.
        /// Defaults to 1.
        /// </summary>
        public double LineThickness
        {
            get
            {
                return this.m_LineThickness;
            }
            set
            {
                // Thickness must be finite and positive, because Render scales it into a pen
                // width.
                if (value <= 0.0 || Double.IsNaN(value) || Double.IsInfinity(value)) {
                    throw new PropertyAssignmentException(value, "LineThickness");
                }

                if (this.m_LineThickness != value) {
                    this.m_LineThickness = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="DashStyle"/> that represents the pattern of dashes and gaps
        /// that is used to outline polyline segments.
        /// Defaults to <see cref="DashStyles.Solid"/>.
        /// </summary>
        public DashStyle LineDashStyle
        {
            get
            {
                return this.m_LineDashStyle;
            }
            set
            {
                if (value == null) {
                    throw new PropertyAssignmentException(value, "LineDashStyle");
                }

                if (this.m_LineDashStyle != value) {
                    this.m_LineDashStyle = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Brush"/> that is used to determine the foreground color
        /// of the line segments that comprise the polyline.
        /// </summary>
        public Brush LineBrush
        {
            get
            {
                return this.m_LineBrush;
            }
            set
            {
                if (this.m_LineBrush != value) {
                    this.m_LineBrush = value;
                    RaiseInvalidatedEvent();
                }
            }
        }

        /// <summary>
        /// Gets the collection of points that define the polyline.
        /// </summary>
        /// <value>
        /// Contains <see cref="Point"/> structures that define the polyline.
        /// </value>
        public ObservableCollection<Point> Points
        {
            get
            {
                return this.m_Points;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MapViewPaintPolylineElement"/> class.
        /// </summary>
		public MapViewPaintPolylineElement()
		{
            this.m_LineThickness = 1.0;
            this.m_LineDashStyle = DashStyles.Solid;
            this.m_LineBrush = MapViewPaintPolylineElement.s_LineBrush;
            this.m_Points = new ObservableCollection<Point>();

            this.m_Geometry = null;
            this.m_Pen = null;

            // Any add, remove or replace in Points invalidates the view.
            this.m_Points.CollectionChanged += this.Points_CollectionChanged;
		}

        #endregion

        #region Event Handlers

        private void Points_CollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            RaiseInvalidatedEvent();
        }

        #endregion

        #region Static Constructors

        static MapViewPaintPolylineElement()
        {
            MapViewPaintPolylineElement.s_SelectedBrush = (Brush)Application.Current.TryFindResource(
                "Brush_FF0078D8");

            MapViewPaintPolylineElement.s_LineBrush = (Brush)Application.Current.TryFindResource(
                "Brush_FF000000");
        }

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Determines whether the specified position hits this element.
        /// </summary>
        /// <param name="position">
        /// The <see cref="Point"/> object that contains the mouse manipulation coordinates.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if the specified coordinates correspond to this element;
        /// <see langword="false"/> otherwise.
        /// </returns>
        public override bool Contains(Point position)
		{
            return this.m_Geometry?.StrokeContains(this.m_Pen, position) ?? false;
        }

        /// <summary>
        /// Draws visual representation of the user control using provided navigation data.
        /// Offset is multiplied by scale automatically.
        /// </summary>
        /// <param name="renderer">
        /// The <see cref="MapViewRenderer"/> object to draw element primitives.
        /// </param>
        /// <param name="navigator">
        /// The <see cref="MapViewNavigator"/> object to get the offset and scale the output
        /// is rendered against.
        /// </param>
        /// <param name="state">
        /// Bitwise combination of <see cref="VisualStateFlags"/> enumeration values
        /// that specifies the visual element's state.
        /// </param>
        /// <exception cref="ParameterException">
        /// <c>renderer</c> or <c>navigator</c> is <see langword="null"/>.
        /// </exception>
        /// <remarks>
        /// The parameter <paramref name="renderer"/> and <paramref name="navigator"/> must not be <see langword="null"/>,
        /// otherwise the <see cref="ParameterException"/> will be thrown.
        /// To avoid this, you must not call the <see cref="MapViewPaintPolylineElement.Render(MapViewRenderer, MapViewNavigator, VisualStateFlags)"/> method
        /// directly, but instead call the <see cref="MapViewControl.Refresh"/> method
        /// to render the entire <see cref="MapViewControl"/> control.
        /// This also guarantees that the drawing operations will be performed on UI thread
        /// and all drawing objects will be cached efficiently.
        /// </remarks>
        public override void Render(MapViewRenderer renderer,
            MapViewNavigator navigator, VisualStateFlags state)
        {
            if (renderer == null) {
                throw new ParameterException("renderer", renderer, null);
            }
            if (navigator == null) {
                throw new ParameterException("navigator", navigator, null);
            }

            // Crop navigator bounds to render bounds.
            Geometry clipGeometry = new RectangleGeometry(
                navigator.GetTargetCoords(navigator.OriginRectangle));
            clipGeometry = Geometry.Combine(clipGeometry,
                new RectangleGeometry(renderer.GetRenderBounds(navigator)),
                GeometryCombineMode.Intersect, null);
            renderer.Context.PushClip(clipGeometry);

            // Cache geometry for a performance.
            Geometry padGeometry;
            if (this.m_Points.Count == 1) {
                // A zero-radius ellipse still gets stroked with the pen, so a single point is
                // drawn as a dot and can be hit.
                padGeometry = new EllipseGeometry(
                    navigator.GetTargetCoords(this.m_Points[0]), 0.0, 0.0);
                padGeometry.Freeze();
            } else if (this.m_Points.Count >= 2) {
                padGeometry = Drawings.CreatePathGeometry(
                    this.m_Points.Select(o => navigator.GetTargetCoords(o)),
                    false, FillRule.EvenOdd);
                padGeometry.Freeze();
            } else {
                padGeometry = null;
            }
            this.m_Geometry = padGeometry;

            if (padGeometry != null) {
                // Set line thickness to at least 1.
                double lineThickness = Math.Max(1.0,
                    Math.Round(this.m_LineThickness * navigator.Scale));
                Brush lineBrush;
                // Hovered and selected states share the same highlight brush.
                if (state.HasFlag(VisualStateFlags.Hovered)
                    || state.HasFlag(VisualStateFlags.Selected)) {
                    lineBrush = MapViewPaintPolylineElement.s_SelectedBrush;
                } else {
                    lineBrush = this.m_LineBrush;
                }

                var pen = new Pen(lineBrush, lineThickness);
                pen.DashStyle = this.m_LineDashStyle;
                pen.DashCap = PenLineCap.Square;
                pen.StartLineCap = PenLineCap.Square;
                pen.LineJoin = PenLineJoin.Round;
                pen.EndLineCap = PenLineCap.Square;
                // The pen is kept so that Contains tests against the same width that was drawn.
                this.m_Pen = pen;
                this.m_Pen.Freeze();

                renderer.Context.DrawGeometry(null, pen, padGeometry);
            }

            renderer.Context.Pop();
        }

        #endregion

        #endregion
    }
}
