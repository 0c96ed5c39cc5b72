/*
 * Plots polyline series against an x axis that counts ticks from TimeOrigin, with vertical grid
 * lines labelled by time and date. ViewportOrigin and ViewportSize are copied into the X and Width
 * of the inherited read-only Viewport through its property key, so these two properties set the
 * visible time span. GetViewportPreferredRect reserves the label rows above the plot that
 * RenderVerticalLines and RenderLeftVerticalLine draw into. OnRenderElements clips the series to
 * the plot area and shades the area under the selected one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace LorlaTo.Controls;

public class RssiChart : ChartBase
{
    /// <summary>
    /// Instant that x coordinate 0 stands for; the default has unspecified kind, which ToLocalTime
    /// treats as UTC.
    /// </summary>
    public static readonly DependencyProperty TimeOriginProperty =
        DependencyProperty.Register(
            nameof(TimeOrigin), typeof( DateTime ), typeof( RssiChart ),
            new FrameworkPropertyMetadata( new DateTime( 2000, 1, 1 ), FrameworkPropertyMetadataOptions.AffectsRender ));

    public static readonly DependencyProperty ViewportOriginProperty =
        DependencyProperty.Register(
            nameof(ViewportOrigin), typeof( double ), typeof( RssiChart ),
            new FrameworkPropertyMetadata( 0.0, FrameworkPropertyMetadataOptions.AffectsRender, ViewportOriginPropertyChanged ));

    public static readonly DependencyProperty ViewportSizeProperty =
        DependencyProperty.Register(
            nameof(ViewportSize), typeof( double ), typeof( RssiChart ),
            new FrameworkPropertyMetadata( 200.0, FrameworkPropertyMetadataOptions.AffectsRender, ViewportSizePropertyChanged ));

    public DateTime TimeOrigin
    {
        get => (DateTime)GetValue( TimeOriginProperty );
        set => SetValue( TimeOriginProperty, value );
    }

    public double ViewportOrigin
    {
        get => (double)GetValue( ViewportOriginProperty );
        set => SetValue( ViewportOriginProperty, value );
    }

    public double ViewportSize
    {
        get => (double)GetValue( ViewportSizeProperty );
        set => SetValue( ViewportSizeProperty, value );
    }

    /// <summary>
    /// Replaces the inherited Viewport default for this chart type; the key is passed because the
    /// property is read-only.
    /// </summary>
    static RssiChart()
    {
        var viewportMetadata = new FrameworkPropertyMetadata( new Rect( 0, 0, 10, 100 ), FrameworkPropertyMetadataOptions.AffectsRender );
        ViewportProperty.OverrideMetadata( typeof( RssiChart ), viewportMetadata, s_ViewportPropertyKey );
    }

    /// <summary>
    /// An x coordinate is a count of 100-nanosecond ticks from TimeOrigin, truncated to a whole
    /// tick, so 6e8 is one minute later. The sum is shown in local time.
    /// </summary>
    private DateTime CoordinateToTime( Double value )
    {
        return (TimeOrigin + TimeSpan.FromTicks( (Int64)value )).ToLocalTime();
    }

    /// <summary>
    /// Leaves room above the plot for two text rows (time and date) and a 5-unit DPI-scaled gap. On
    /// the right it reserves the same gap plus a column as wide as the wider of
    /// HorizontalLineHeader and a sample "-00 " label, capped at 80. Example at 96 DPI with no
    /// padding: ActualWidth 400 and a 60-wide column give a plot 335 wide. Sizes never drop below
    /// zero.
    /// </summary>
    protected override Rect GetViewportPreferredRect()
    {
        DpiScale              dpi                   = VisualTreeHelper.GetDpi( this );
        FormattedText         formattedHeader       = GetFormattedText( HorizontalLineHeader );
        FormattedText         formattedUnitName     = GetFormattedText( "-00 " + HorizontalLineUnitName );
        Size            formattedHeaderSize = new Size( Math.Min( 80, Math.Max( formattedHeader.Width, formattedUnitName.Width ) ), Math.Max( formattedHeader.Height, formattedUnitName.Height ) );

        return new Rect(
            Padding.Left,
            Padding.Top + 2 * formattedHeaderSize.Height + 5 * dpi.DpiScaleY,
            Math.Max( 0, ActualWidth - Padding.Left - 5 * dpi.DpiScaleX - formattedHeaderSize.Width - Padding.Right ),
            Math.Max( 0, ActualHeight - Padding.Top - 2 * formattedHeaderSize.Height - 5 * dpi.DpiScaleY - Padding.Bottom ) );
    }

    /// <summary>
    /// Each call paints over the earlier ones, so the edge lines from RenderLeftVerticalLine end up
    /// on top.
    /// </summary>
    protected override void OnRenderGrid( DrawingContext context, Rect source, Rect destination, Transform transform, DpiScale dpi )
    {
        RenderHorizontalLineHeader( context, source, transform, dpi );
        RenderHorizontalLines( context, source, transform, dpi );
        RenderVerticalLines( context, source, destination, transform, dpi );
        RenderBottomHorizontalLine( context, source, transform );
        RenderLeftVerticalLine( context, source, transform, dpi );
    }

    private void RenderVerticalLines( DrawingContext context, Rect source, Rect destination, Transform transform, DpiScale dpi )
    {
        // Step in ticks: 6e8 is one minute, 3e9 is five and 6e9 is ten. Spans up to five minutes
        // get one-minute lines, spans up to thirty minutes get five-minute lines, and longer spans
        // get ten-minute lines.
        double  step = ViewportSize <= 3e9 ? 6e8 : ViewportSize <= 1.8e10 ? 3e9 : 6e9;
        var       group    = new GeometryGroup();
        var       lines    = new GuidelineSet();

        // Starts at the first step multiple at or after the left edge; for example, Left 7e8 with
        // step 6e8 gives 1.2e9.
        for (double x = step * Math.Ceiling( source.Left / step ); x <= source.Right; x += step)
        {
            FormattedText time = GetFormattedText( CoordinateToTime( x ).ToShortTimeString() );
            // 864e9 ticks is one day, and every step divides it evenly, so each day boundary from
            // TimeOrigin falls on a grid line and gets a month-and-day label above its time.
            FormattedText date = x % 864e9 == 0 ? GetFormattedText( CoordinateToTime( x ).ToString( "m" ) ) : null;

            Point start = transform.Transform( new Point( x, source.Top ) );
            Point end = transform.Transform( new Point( x, source.Bottom ) );

            var line = new LineGeometry();
            // The line rises above the plot top through the label rows: one row, or two when a
            // date is shown.
            line.StartPoint =  new Point( start.X, start.Y - 5 * dpi.DpiScaleY - time.Height - (date?.Height ?? 0) );
            line.EndPoint =    end;
            group.Children.Add( line );

            // The half-pixel guideline snaps the one-pixel pen to a single device column.
            lines.GuidelinesX.Add( start.X + 0.5 );

            var label = new Point( start.X + 5 * dpi.DpiScaleX, start.Y - 5 * dpi.DpiScaleY - time.Height );
            // Labels sit to the right of their line and are dropped when they would run past the
            // plot's right edge.
            if (label.X + time.Width<=destination.X + destination.Width)
            {
                context.DrawText( time, label );
            }

            if (date!=null)
            {
                label = new Point( start.X + 5 * dpi.DpiScaleX, start.Y - 5 * dpi.DpiScaleY - time.Height - date.Height );
                if (label.X + date.Width<=destination.X + destination.Width)
                {
                    context.DrawText( date, label );
                }
            }
        }

        context.PushGuidelineSet( lines );
        var pen = new Pen( GridBrush, 1 );
        context.DrawGeometry( Brushes.Transparent, pen, group );
        context.Pop();
    }

    /// <summary>
    /// Draws the plot's left edge reaching up through both label rows with the left-edge date at
    /// the top, then the right edge spanning only the plot height.
    /// </summary>
    private void RenderLeftVerticalLine( DrawingContext context, Rect source, Transform transform, DpiScale dpi )
    {
        var         group = new GeometryGroup();
        var         lines = new GuidelineSet();
        FormattedText formattedText = GetFormattedText( CoordinateToTime( source.Left ).ToString( "m" ) );

        Point start = transform.Transform( new Point( source.Left, source.Top ) );
        Point end = transform.Transform( new Point( source.Left, source.Bottom ) );

        var line = new LineGeometry();
        line.StartPoint = new Point( start.X, start.Y - 5 * dpi.DpiScaleY - 2 * formattedText.Height );
        line.EndPoint = end;
        group.Children.Add( line );
        lines.GuidelinesX.Add( start.X + 0.5 );

        var label = new Point( start.X + 5 * dpi.DpiScaleX, start.Y - 5 * dpi.DpiScaleY - 2 * formattedText.Height );
        context.DrawText( formattedText, label );

        start =   transform.Transform( new Point( source.Right, source.Top ) );
        end =     transform.Transform( new Point( source.Right, source.Bottom ) );
        line =    new LineGeometry();
        line.StartPoint = start;
        line.EndPoint =   end;
        group.Children.Add( line );
        lines.GuidelinesX.Add( start.X + 0.5 );

        context.PushGuidelineSet( lines );
        var pen = new Pen( GridBrush, 1 );
        context.DrawGeometry( Brushes.Transparent, pen, group );
        context.Pop();
    }

    protected override void OnRenderElements( DrawingContext context, Rect source, Rect destination, Transform transform )
    {
        if (Elements!=null)
        {
            var elements = new List<ChartPolylineElement>( Elements as IEnumerable<ChartPolylineElement> );
            var selectedChartPolylineElement     = SelectedElement as ChartPolylineElement;
            if (elements.Count!=0)
            {
                // Clipping to the destination hides parts of series that fall outside the plot,
                // until the matching Pop at the end.
                var clip = new RectangleGeometry( destination );

                context.PushClip( clip );

                // The selected series is shaded first, so all stroked lines are drawn over its
                // fill.
                if (elements.Contains(selectedChartPolylineElement) && selectedChartPolylineElement!=null && selectedChartPolylineElement.IsVisible)
                {
                    PathGeometry geometry = selectedChartPolylineElement.GetExcessRangeGeometry( source.X, source.Width, transform );
                    if (geometry.Figures.Count != 0 && 0<geometry.Figures[0].Segments.Count)
                    {
                        // An unstroked segment drops from the last point of the first segment to
                        // the plot bottom, then runs back to the start x. Filling closes the
                        // figure, which yields the area under the curve without drawing those
                        // extra edges.
                        var excess         = new PolyLineSegment();
                        excess.IsStroked = false;
                        var polyLineSegment   = geometry.Figures[0].Segments[0] as PolyLineSegment;
                        excess.Points.Add( new Point( polyLineSegment.Points[polyLineSegment.Points.Count - 1].X, destination.Bottom ) );
                        excess.Points.Add( new Point( geometry.Figures[0].StartPoint.X,                           destination.Bottom ) );
                        geometry.Figures[0].Segments.Add( excess );

                        Color color        = selectedChartPolylineElement.Color;
                        // Alpha 25 of 255 gives a faint tint, held over the top half of the
                        // shape's bounding box and fading to transparent at its bottom.
                        color.A = 25;
                        var brush          = new LinearGradientBrush();
                        brush.MappingMode = BrushMappingMode.RelativeToBoundingBox;
                        brush.StartPoint =  new Point( 0.5, 0 );
                        brush.EndPoint =    new Point( 0.5, 1 );
                        brush.GradientStops.Add( new GradientStop( color,                    0.0 ) );
                        brush.GradientStops.Add( new GradientStop( color,                    0.5 ) );
                        brush.GradientStops.Add( new GradientStop( Colors.Transparent,       1.0 ) );
                        context.DrawGeometry( brush, null, geometry );
                    }
                }

                foreach (ChartPolylineElement element in elements)
                {
                    if (element.IsVisible)
                    {
                        PathGeometry         geometry = element.GetExcessRangeGeometry( source.X, source.Width, transform );
                        // Each visible series gets its own 2-unit pen in its colour, with flat
                        // caps and mitre joins, dashed by DashesPattern when IsDashed is set.
                        var pen      = new Pen();
                        pen.Brush = new SolidColorBrush( element.Color );
                        pen.StartLineCap = PenLineCap.Flat;
                        pen.EndLineCap = PenLineCap.Flat;
                        pen.LineJoin = PenLineJoin.Miter;
                        pen.Thickness = 2;
                        if (element.IsDashed)
                        {
                            pen.DashStyle = new DashStyle( element.DashesPattern, 0 );
                            pen.DashCap =   PenLineCap.Flat;
                        }

                        context.DrawGeometry( Brushes.Transparent, pen, geometry );
                    }
                }

                context.Pop();
            }
        }
    }

    private static void ViewportOriginPropertyChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
    {
        if (obj is RssiChart chart)
        {
            // Rect is a value type, so the copy is changed and written back through the read-only
            // key. For example, ViewportOrigin 5 with Viewport (0,0,10,100) gives (5,0,10,100).
            Rect viewport = (Rect)chart.GetValue( ViewportProperty );
            viewport.X = (Double)args.NewValue;
            chart.SetValue( s_ViewportPropertyKey, viewport );
        }
    }

    private static void ViewportSizePropertyChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
    {
        if (obj is RssiChart chart)
        {
            // Same write-back for Width; Y and Height keep their values.
            Rect viewport = (Rect)chart.GetValue( ViewportProperty );
            viewport.Width = (Double)args.NewValue;
            chart.SetValue( s_ViewportPropertyKey, viewport );
        }
    }
}
