/*
 * Places a popup by custom placement, centred horizontally on the target area's left origin with
 * its bottom edge Offset units above the target's top.
 */
using System.Windows;

namespace LorlaTo.Controls;

public class PopOver : System.Windows.Controls.Primitives.Popup
{
    public static readonly DependencyProperty OffsetProperty =
        DependencyProperty.Register(
            nameof(Offset), typeof( double ), typeof( PopOver ),
            new FrameworkPropertyMetadata( 10.0 ));

    public double Offset
    {
        get => (double)GetValue( OffsetProperty );
        set => SetValue( OffsetProperty, value );
    }

    public PopOver()
    {
        SetCurrentValue( CustomPopupPlacementCallbackProperty, new System.Windows.Controls.Primitives.CustomPopupPlacementCallback( GetCustomPopupPlacement ) );
    }

    /// <summary>
    /// Example: a 100 by 40 popup with Offset 10 is placed at (-50, -50) relative to the target's
    /// top-left corner.
    /// </summary>
    private System.Windows.Controls.Primitives.CustomPopupPlacement[] GetCustomPopupPlacement( Size popupSize, Size targetSize, Point offset )
    {
        return new System.Windows.Controls.Primitives.CustomPopupPlacement[]
               {
                   new System.Windows.Controls.Primitives.CustomPopupPlacement( new Point( -0.5 * popupSize.Width, -popupSize.Height - Offset ), System.Windows.Controls.Primitives.PopupPrimaryAxis.None )
               };
    }
}
