namespace LorlaTo.Controls;

using System.ComponentModel;
using System.Windows;

/// <summary>
/// Provides arguments for a zoom rendering event.
/// </summary>
internal sealed class MapViewZoomEventArgs : CancelEventArgs
{
    /// <summary>
    /// Only the origin is mutable, so handlers can adjust where the zoom is centred while the
    /// target stays fixed.
    /// </summary>
    private Point m_Origin;
    private readonly Point m_Target;
    private readonly bool m_IsOriginSpecified;

    /// <summary>
    /// Gets or sets the zoom's origin.
    /// </summary>
    public Point Origin
    {
        get => m_Origin;
        set => m_Origin = value;
    }

    /// <summary>
    /// Gets the zoom's target.
    /// </summary>
    public Point Target => m_Target;

    /// <summary>
    /// Gets the boolean value that determines whether the origin of zoom is specified.
    /// </summary>
    public bool IsOriginSpecified => m_IsOriginSpecified;

    /// <summary>
    /// IsOriginSpecified tells handlers whether the origin was given explicitly or is only a
    /// default.
    /// </summary>
    public MapViewZoomEventArgs(Point origin, Point target, bool isOriginSpecified)
    {
        m_Origin = origin;
        m_Target = target;
        m_IsOriginSpecified = isOriginSpecified;
    }
}
