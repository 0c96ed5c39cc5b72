/*
 * Draws a row of bars that rise left to right in equal height steps, one per colour in Sectors,
 * and outlines the bar at HighlightedIndex. The brushes are built once when Sectors is assigned
 * and cached for OnRender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace LorlaTo.Controls;

public class RssiLegend : FrameworkElement
{
    private static readonly Pen s_BorderPen = new Pen( new SolidColorBrush( Color.FromArgb( 150, 0, 0, 0 ) ), 1 ) { LineJoin = PenLineJoin.Round };

    public static readonly DependencyProperty SectorsProperty =
        DependencyProperty.Register(
            nameof(Sectors), typeof( IEnumerable<Color> ), typeof( RssiLegend ),
            new FrameworkPropertyMetadata( default( IEnumerable<Color> ), FrameworkPropertyMetadataOptions.AffectsRender, SectorsPropertyChanged ));

    public static readonly DependencyProperty HighlightedIndexProperty =
        DependencyProperty.Register(
            nameof(HighlightedIndex), typeof( int ), typeof( RssiLegend ),
            new FrameworkPropertyMetadata( -1, FrameworkPropertyMetadataOptions.AffectsRender ));

    /// <summary>
    /// Null when Sectors is null. The sequence is read only when the property changes, so later
    /// changes inside the same collection are not picked up.
    /// </summary>
    private SolidColorBrush[] m_Brushes = null;

    public IEnumerable<Color> Sectors
    {
        get => (IEnumerable<Color>)GetValue( SectorsProperty );
        set => SetValue( SectorsProperty, value );
    }

    public int HighlightedIndex
    {
        get => (int)GetValue( HighlightedIndexProperty );
        set => SetValue( HighlightedIndexProperty, value );
    }

    protected override void OnRender( DrawingContext context )
    {
        base.OnRender( context );
        // A transparent fill over the whole area makes all of it hit-testable, including the gaps
        // between bars.
        context.DrawRectangle( Brushes.Transparent, null, new Rect( 0, 0, ActualWidth, ActualHeight ) );

        if (m_Brushes != null && m_Brushes.Length != 0)
        {
            const double   margin = 2;
            // Example: four colours in a 100 by 40 area give bars 23 wide with 2-unit gaps and
            // height steps of 10, so bar 0 is 10 tall at y 30 and bar 3 spans the full 40. Nothing
            // is drawn when either size comes out as zero or less.
            double width = Math.Floor( ( ActualWidth  - ( m_Brushes.Length - 1 ) * margin ) / m_Brushes.Length );
            double height = Math.Floor( ActualHeight / m_Brushes.Length );
            if (0 < width && 0 < height)
            {
                for (Int32 i = 0; i < m_Brushes.Length; i++)
                {
                    // The default -1, or any index outside the range, outlines no bar.
                    context.DrawRectangle( m_Brushes[i], i == HighlightedIndex ? s_BorderPen : null, new Rect( i * ( width + margin ), ( m_Brushes.Length - ( i + 1 ) ) * height, width, ActualHeight - ( m_Brushes.Length - ( i + 1 ) ) * height ) );
                }
            }
        }
    }

    private static void SectorsPropertyChanged( DependencyObject sender, DependencyPropertyChangedEventArgs args )
    {
        if (sender is RssiLegend legend)
        {
            legend.m_Brushes = ( args.NewValue as IEnumerable<Color> )?.Select( o => new SolidColorBrush( o ) ).ToArray();
        }
    }
}
