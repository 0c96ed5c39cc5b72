/*
 * Draws a polar plot: concentric rings, twelve spokes, a closed outline of the Data samples at
 * equal angles, and a line from the center at Angle that the user can drag while IsAngleAdjustable
 * is true. OnRender works out the center and radius from the control size and the label widths,
 * stores the center in m_Center, and then calls RenderPolarGrid and RenderAntennaGraph, which both
 * read it. OnRender also keeps a hit circle around the line's end in m_AnglePointGeometry.
 * OnMouseDown captures the mouse when pressed inside that circle, OnMouseMove turns the pointer
 * position into a new Angle, and OnMouseUp releases capture. Every property is registered with
 * AffectsRender, so the new Angle from a drag redraws the plot.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LorlaTo.Controls
{
    /// <summary>
    /// Represents custom antenna polar plot.
    /// </summary>
    public class AntennaPolarPlot : Control
    {
        #region DependencyProperties

        /// <summary>
        /// Samples spaced evenly around the full circle, starting at Angle. Each value is negated
        /// before plotting, so a sample of 10 is drawn at -10. Null or empty draws no outline.
        /// </summary>
        public static readonly DependencyProperty DataProperty
            = DependencyProperty.Register(nameof(Data), typeof(double[]),
                typeof(AntennaPolarPlot), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Value of the outer ring, labelled at the top and bottom of the right edge; negated
        /// samples above it are clamped to the rim.
        /// </summary>
        public static readonly DependencyProperty MaxPolarValueProperty
            = DependencyProperty.Register(nameof(MaxPolarValue), typeof(double),
                typeof(AntennaPolarPlot), new FrameworkPropertyMetadata(20.0,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Value at the center, labelled at mid height; negated samples below it are clamped to the
        /// center. Max minus Min sets both the ring count and the scale.
        /// </summary>
        public static readonly DependencyProperty MinPolarValueProperty
            = DependencyProperty.Register(nameof(MinPolarValue), typeof(double),
                typeof(AntennaPolarPlot), new FrameworkPropertyMetadata(-40.0,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Rotation in degrees of the whole plot, spokes and outline included. Positive values turn
        /// clockwise on screen because y grows downward. Horizontal puts 0 at the right, Vertical
        /// puts 0 straight up.
        /// </summary>
        public static readonly DependencyProperty AngleProperty
            = DependencyProperty.Register(nameof(Angle), typeof(double),
                typeof(AntennaPolarPlot), new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty AntennaOrientationTypeProperty
            = DependencyProperty.Register(nameof(AntennaOrientationType), typeof(AntennaOrientationType),
                typeof(AntennaPolarPlot), new FrameworkPropertyMetadata(AntennaOrientationType.Horizontal,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Together with MinAngle, this clamps the Angle set by dragging. A drag yields values from
        /// -180 to 180, so the defaults of 360 and -360 never bind. Setting Angle in code is not
        /// clamped.
        /// </summary>
        public static readonly DependencyProperty MaxAngleProperty
            = DependencyProperty.Register(nameof(MaxAngle), typeof(double),
                typeof(AntennaPolarPlot), new FrameworkPropertyMetadata(360.0,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty MinAngleProperty
            = DependencyProperty.Register(nameof(MinAngle), typeof(double),
                typeof(AntennaPolarPlot), new FrameworkPropertyMetadata(-360.0,
                FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// When false, the end dots and hit circle are not drawn and all three mouse handlers do
        /// nothing.
        /// </summary>
        public static readonly DependencyProperty IsAngleAdjustableProperty
            = DependencyProperty.Register(nameof(IsAngleAdjustable), typeof(bool),
                typeof(AntennaPolarPlot), new FrameworkPropertyMetadata(true,
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty PolarGridBorderBrushProperty
            = DependencyProperty.Register(nameof(PolarGridBorderBrush), typeof(Brush),
                typeof(AntennaPolarPlot), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromArgb(30, 0, 0, 0)),
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty AntennaGraphBorderBrushProperty
            = DependencyProperty.Register(nameof(AntennaGraphBorderBrush), typeof(Brush),
                typeof(AntennaPolarPlot), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(0, 168, 148)),
                FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty AngleLineBrushProperty
            = DependencyProperty.Register(nameof(AngleLineBrush), typeof(Brush),
                typeof(AntennaPolarPlot), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(60, 60, 60)),
                FrameworkPropertyMetadataOptions.AffectsRender));
        #endregion

        #region PublicProperties
        public double[] Data
        {
            get => (double[])GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        public double MaxPolarValue
        {
            get => (double)GetValue(MaxPolarValueProperty);
            set => SetValue(MaxPolarValueProperty, value);
        }

        public double MinPolarValue
        {
            get => (double)GetValue(MinPolarValueProperty);
            set => SetValue(MinPolarValueProperty, value);
        }

        public double Angle
        {
            get => (double)GetValue(AngleProperty);
            set => SetValue(AngleProperty, value);
        }

        public AntennaOrientationType AntennaOrientationType
        {
            get => (AntennaOrientationType)GetValue(AntennaOrientationTypeProperty);
            set => SetValue(AntennaOrientationTypeProperty, value);
        }

        public double MaxAngle
        {
            get => (double)GetValue(MaxAngleProperty);
            set => SetValue(MaxAngleProperty, value);
        }

        public double MinAngle
        {
            get => (double)GetValue(MinAngleProperty);
            set => SetValue(MinAngleProperty, value);
        }

        public bool IsAngleAdjustable
        {
            get => (bool)GetValue(IsAngleAdjustableProperty);
            set => SetValue(IsAngleAdjustableProperty, value);
        }

        public Brush PolarGridBorderBrush
        {
            get => (Brush)GetValue(PolarGridBorderBrushProperty);
            set => SetValue(PolarGridBorderBrushProperty, value);
        }

        public Brush AntennaGraphBorderBrush
        {
            get => (Brush)GetValue(AntennaGraphBorderBrushProperty);
            set => SetValue(AntennaGraphBorderBrushProperty, value);
        }

        public Brush AngleLineBrush
        {
            get => (Brush)GetValue(AngleLineBrushProperty);
            set => SetValue(AngleLineBrushProperty, value);
        }
        #endregion

        #region Fields
        /// <summary>
        /// Hit circle of radius 10 around the angle line's end, rebuilt on each render while
        /// adjustable. It is null until the first such render, which the handlers allow for with ?.
        /// </summary>
        Geometry m_AnglePointGeometry;
        /// <summary>
        /// Plot center from the last OnRender; both render helpers and the drag math in OnMouseMove
        /// measure from it.
        /// </summary>
        Point m_Center;
        #endregion

		#region ctor
		public AntennaPolarPlot()
        {
            m_AnglePointGeometry = null;
            m_Center = new Point(0, 0);
        }

        /// <summary>
        /// Points the default style key at this type, so a style keyed to AntennaPolarPlot supplies
        /// its default look.
        /// </summary>
        static AntennaPolarPlot()
        {
            FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata(typeof(AntennaPolarPlot));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AntennaPolarPlot), metadata);
        }
        #endregion
        #region Overridden

        protected override void OnRender(DrawingContext context)
        {
            base.OnRender(context);

            double radiusX, centerY, radius, stepGrid;
            int countPolarGrid;
            Typeface typeFace = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);

            // Degrees to radians. Vertical subtracts 90 so that Angle 0 points up: -90° gives
            // (cos, sin) = (0, -1), and y grows downward.
            double inRadAngle = ((AntennaOrientationType == AntennaOrientationType.Vertical) ? Angle - 90 : Angle) * Math.PI / 180;

            // Both labels are measured before layout because the wider one decides how much width
            // is kept free on the right.
            FormattedText maxFormattedText = new FormattedText(MaxPolarValue.ToString(), CultureInfo.InvariantCulture,
                FlowDirection.LeftToRight, typeFace, FontSize, Foreground, 1);

            FormattedText minFormattedText = new FormattedText(MinPolarValue.ToString(), CultureInfo.InvariantCulture,
                FlowDirection.LeftToRight, typeFace, FontSize, Foreground, 1);

            double maxTextWidth = Math.Max(maxFormattedText.Width, minFormattedText.Width);
            
            // Center X leaves the widest label plus 12 px free on the right. Example: width 300
            // and labels 20 wide give 134; with height 200 the radius is min(134, 100) = 100.
            radiusX = (ActualWidth - maxTextWidth - 12) / 2;
            centerY = ActualHeight / 2;
            
            m_Center = new Point(radiusX, centerY);

            radius = Math.Min(radiusX, centerY);

            // Max is printed level with the top and bottom of the outer ring, and Min beside the
            // center, all flush with the right edge.
            context.DrawText(maxFormattedText,
                    new Point(ActualWidth - maxFormattedText.Width,
                              centerY - radius));

            context.DrawText(minFormattedText,
                    new Point(ActualWidth - minFormattedText.Width,
                              (ActualHeight - minFormattedText.Height) / 2));

            context.DrawText(maxFormattedText,
                    new Point(ActualWidth - maxFormattedText.Width,
                              centerY + radius - maxFormattedText.Height));

            // There is one ring per 10 units of range, and the cast truncates. Example: 20 and -40
            // give 6 rings. A range under 10 gives 0 rings, which leaves the grid empty.
            countPolarGrid = (int)(MaxPolarValue - MinPolarValue) / 10;
            // Pixels per 10 units, used to scale samples. Example: radius 100 and range 20 - (-40)
            // = 60 give about 16.67.
            stepGrid = radius * 10 / (MaxPolarValue - MinPolarValue);

            // Both helpers read m_Center, so it must be set above before they run. The grid is
            // drawn first so the outline lies on top.
            RenderPolarGrid(context, countPolarGrid, radius);
            RenderAntennaGraph(context, stepGrid);

            // The angle line runs from the center to the outer ring in the direction of Data
            // sample 0.
            Point endPoint = m_Center + new Vector(radius * Math.Cos(inRadAngle), radius * Math.Sin(inRadAngle));
            Pen angleLinePen = new Pen(AngleLineBrush, 1);

            context.DrawLine(angleLinePen, m_Center, endPoint);

            if (IsAngleAdjustable)
            {
                context.DrawEllipse(AngleLineBrush, null, m_Center, 2, 2);
                context.DrawEllipse(AngleLineBrush, null, endPoint, 2, 2);

                // Drawing the 10 px circle with a transparent brush instead of none makes that
                // area hit-testable, so mouse events reach the control over the handle. The
                // geometry is kept for FillContains.
                m_AnglePointGeometry = new EllipseGeometry(endPoint, 10, 10);
                context.DrawGeometry(Brushes.Transparent, null, m_AnglePointGeometry);
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs args)
        {
            if (IsAngleAdjustable)
            {
                Point pt = args.GetPosition(this);

                // A drag starts only when the press lands on the handle. While the mouse is
                // captured, moves keep arriving even outside the control.
                if (m_AnglePointGeometry?.FillContains(pt) == true)
                {
                    CaptureMouse();
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs args)
        {
            if (IsAngleAdjustable)
            {
                Point pt = args.GetPosition(this);

                if (IsMouseCaptured)
                {
                    double tAngle;

                    if (AntennaOrientationType == AntennaOrientationType.Vertical)
                    {
                        // Inverse of the Vertical render mapping: atan2(dx, -dy) measures
                        // clockwise from straight up. A point right of center gives 90, which
                        // renders as 90 - 90 = 0, pointing right.
                        tAngle = Math.Atan2(pt.X - m_Center.X, m_Center.Y - pt.Y) * 180 / Math.PI;
                    }
                    else
                    {
                        // For Horizontal this equals atan2(dy, dx) with y downward, so 0 is to the
                        // right and clockwise is positive. A point straight below center gives 90.
                        tAngle = -Math.Atan2(m_Center.Y - pt.Y, pt.X - m_Center.X) * 180 / Math.PI;
                    }

                    // Clamped to MinAngle..MaxAngle, then rounded to whole degrees; Math.Round
                    // sends halves to even, so 2.5 becomes 2. The new Angle triggers a redraw that
                    // moves the handle.
                    Angle = Math.Round(Math.Max(MinAngle, Math.Min(tAngle, MaxAngle)));
                }
                else
                {
                    // Without capture, the cursor turns into a hand while over the handle.
                    Cursor = m_AnglePointGeometry?.FillContains(pt) == true ? Cursors.Hand : Cursors.Arrow;
                }
            }
        }

        protected override void OnMouseUp(MouseButtonEventArgs args)
        {
            if (IsAngleAdjustable)
            {
                // Ends a drag started in OnMouseDown, whichever button is released.
                ReleaseMouseCapture();
            }
        }
        #endregion

        private void RenderPolarGrid(DrawingContext context, int countGrid, double radius)
        {
            Pen polarGridPen = new Pen(PolarGridBorderBrush, 1);
            polarGridPen.LineJoin = PenLineJoin.Round;

            double radAngle;
            double inRadAngle = ((AntennaOrientationType == AntennaOrientationType.Vertical) ? Angle - 90 : Angle) * Math.PI / 180;
            // Ring spacing. With countGrid 0, double division makes the step infinite, but the
            // loop then draws no ring.
            double step = radius / countGrid;

            Point point;
            for (int i = 1; i <= countGrid; i++)
            {
                context.DrawEllipse(null, polarGridPen, m_Center, step * i, step * i);
            }

            // Twelve spokes, 30 degrees apart, rotated by Angle so they turn with the outline.
            for (int angle = 0; angle < 360; angle += 30)
            {
                radAngle = angle * Math.PI / 180 + inRadAngle;

                point = m_Center + new Vector(radius * Math.Cos(radAngle), radius * Math.Sin(radAngle));
                context.DrawLine(polarGridPen, m_Center, point);
            }
        }

        private void RenderAntennaGraph(DrawingContext context, double step)
        {
            if (Data != null && Data.Length > 0)
            {
                Point[] points = new Point[Data.Length];
                Pen antennaGraphPen = new Pen(AntennaGraphBorderBrush, 2);
                double angle;
                double inRadAngle = ((AntennaOrientationType == AntennaOrientationType.Vertical) ? Angle - 90 : Angle) * Math.PI / 180;
                // Samples share the circle evenly: 36 samples lie 10 degrees apart, with sample 0
                // at Angle.
                double stepAngle = 360.0 / points.Length;
                double selectedValue;
                
                for (int i=0;i<Data.Length;i++)
                {
                    angle = i * stepAngle * Math.PI / 180 + inRadAngle;
                    // Each sample is negated, then clamped to Min..Max. With the defaults, 10
                    // becomes -10, and 50 becomes -50, which is clamped to -40, the center.
                    selectedValue = Math.Max(MinPolarValue, Math.Min(-Data[i], MaxPolarValue));

                    // Offset from Min, scaled by pixels per 10 units. Example: -10 with Min -40
                    // and step 16.67 gives 30 * 16.67 / 10 = 50 px from the center.
                    selectedValue = (selectedValue - MinPolarValue) * step / 10;
                    
                    points[i] = m_Center + new Vector(selectedValue * Math.Cos(angle), selectedValue * Math.Sin(angle)); 
                }
                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext geometryContext = geometry.Open())
                {

                    // Data is never empty here, so points[0] always exists.
                    geometryContext.BeginFigure(points[0], true, true);

                    foreach (Point point in points)
                    {
                        geometryContext.LineTo(point, true, false);
                    }
                }
                // Freezing makes the geometry unmodifiable, so WPF need not track changes to it.
                geometry.Freeze();

                // With a null fill only the 2 px outline is drawn, even though the figure is
                // marked filled and closed.
                context.DrawGeometry(null, antennaGraphPen, geometry);
            }
        }
    }
}
