namespace LorlaTo.Controls;

using System.Windows;
using System.Windows.Media;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

using LorlaTo.Core.Heatmaps.Render;

/// <summary>
/// Represents a visualization element for a map view.
/// </summary>
public class MapViewVisualizationElement : MapViewElement
{
    /// <summary>
    /// The outer rim thickness in screen pixels when the Below Minimum Signal option of the heatmap visualization
    /// layer is enabled and there are nearby subareas with unmeasured signal values.
    /// </summary>
    private const double BELOW_MINIMUM_OUTER_RIM_THICKNESS = 4.0;

    /// <summary>
    /// Resource lookups run once per process; the pen is shared with other elements that use the
    /// same key.
    /// </summary>
    private static readonly Brush s_GrayingOutBrush;
    private static readonly Pen s_IsolineBorderPen;

    private readonly MapViewCuttingLayer m_CuttingLayer;
    private Geometry? m_GrayingOutRegion;
    private bool m_IsGrayingOutEnabled;
    private Geometry? m_BelowMinimumRegion;
    private bool m_IsBelowMinimumHidden;
    private readonly LayerSet m_Layers;
    private readonly ImageSet? m_Images;
    private bool m_IsIsolineBordersVisible;

    private Geometry? m_HeatmapRegion;
    /// <summary>
    /// Cache of the below-minimum fringe in origin coordinates, valid only for the scale stored
    /// beside it.
    /// </summary>
    private Geometry? m_BelowMinimumOuterFringe;
    private double m_BelowMinimumOuterFringeScale;

    /// <summary>
    /// Gets the element's cutting layer.
    /// </summary>
    public MapViewCuttingLayer CuttingLayer => m_CuttingLayer;

    /// <summary>
    /// Gets or sets the visualized geometry, which will be outlined and marked visually and by the areas outside this geometry
    /// will be grayed out if the graying out is enabled. Usually used to outline a map and to gray out regions outside it.
    /// </summary>
    public Geometry? GrayingOutRegion
    {
        get => m_GrayingOutRegion;
        set
        {
            if (m_GrayingOutRegion != value)
            {
                m_GrayingOutRegion = value;
                // The fringe depends on this region, so the cache is dropped whenever it changes.
                ResetBelowMinimumOuterFringe();
                RaiseInvalidatedEvent();
            }
        }
    }

    /// <summary>
    /// Gets or sets the boolean value that determines whether the visualized geometry is grayed out and the Gray Out
    /// Other Regions option of the heatmap visualization layer is enabled for the heatmap being visualized. In this
    /// case the areas outside <c>GrayingOutRegion</c> will be colored with a fairly opaque gray. There might be another
    /// explanation for being grayed out — in this case the rendering does nothing.
    /// </summary>
    public bool IsGrayingOutEnabled
    {
        get => m_IsGrayingOutEnabled;
        set
        {
            if (m_IsGrayingOutEnabled != value)
            {
                m_IsGrayingOutEnabled = value;
                RaiseInvalidatedEvent();
            }
        }
    }

    /// <summary>
    /// Gets or sets the geometry whose containing subareas visualized with the heatmap signal level below the specified
    /// dB minimum.
    /// </summary>
    public Geometry? BelowMinimumRegion
    {
        get => m_BelowMinimumRegion;
        set
        {
            if (m_BelowMinimumRegion != value)
            {
                m_BelowMinimumRegion = value;
                ResetBelowMinimumOuterFringe();
                RaiseInvalidatedEvent();
            }
        }
    }

    /// <summary>
    /// Gets or sets the boolean value that determines whether to hide the visualization of the subareas (inside the
    /// <c>BelowMinimumRegion</c>) with the signal level below the minimum. Used by layers that have the Below Minimum
    /// Signal option enabled.
    /// </summary>
    public bool IsBelowMinimumHidden
    {
        get => m_IsBelowMinimumHidden;
        set
        {
            if (m_IsBelowMinimumHidden != value)
            {
                m_IsBelowMinimumHidden = value;
                RaiseInvalidatedEvent();
            }
        }
    }

    /// <summary>
    /// Gets the element's layers for visualization.
    /// </summary>
    public LayerSet Layers => m_Layers;

    /// <summary>
    /// Gets the element's background images.
    /// </summary>
    public ImageSet? Images => m_Images;

    /// <summary>
    /// Gets or sets the boolean value that determines whether to outline the layer subareas.
    /// </summary>
    public bool IsIsolineBordersVisible
    {
        get => m_IsIsolineBordersVisible;
        set
        {
            if (m_IsIsolineBordersVisible != value)
            {
                m_IsIsolineBordersVisible = value;
                RaiseInvalidatedEvent();
            }
        }
    }

    /// <summary>
    /// Gets the geometry covers the heatmap rectangular bounds with a cut out (if any) and with the graying out
    /// (for zones outside the heatmap) removed (if it was enabled). Coordinates are given in the origin image
    /// coordinate system. Used for MapView rendering, approximation, etc.
    /// </summary>
    public Geometry? HeatmapRegion => m_HeatmapRegion;

    /// <summary>
    /// Constructs a new MapViewVisualizationElement with specified objects.
    /// </summary>
    /// <param name="layers">Visualization LayerSet object.</param>
    /// <param name="images">An ImageSet object.</param>
    public MapViewVisualizationElement(LayerSet layers, ImageSet? images = null)
    {
        if (layers is null)
            throw new ParameterException(nameof(layers), layers);
        m_CuttingLayer = new MapViewCuttingLayer();
        m_GrayingOutRegion = null;
        m_IsGrayingOutEnabled = false;
        m_BelowMinimumRegion = null;
        m_IsBelowMinimumHidden = false;
        m_Layers = layers;
        m_Images = images;
        m_IsIsolineBordersVisible = false;
        // Starts empty and is rebuilt on each heatmap render; it is never null after construction.
        m_HeatmapRegion = Geometry.Empty;
        m_BelowMinimumOuterFringe = null;
        m_BelowMinimumOuterFringeScale = 0.0;
    }

    static MapViewVisualizationElement()
    {
        s_GrayingOutBrush = (Brush)Application.Current.TryFindResource("Brush_80000000");
        s_IsolineBorderPen = (Pen)Application.Current.TryFindResource("Pen_FF000000_1");
    }

    public override void Dispose()
    {
        m_Images?.Dispose();
        base.Dispose();
    }

    public override void Render(MapViewRenderer renderer, MapViewNavigator navigator)
    {
        if (renderer is null)
            throw new ParameterException(nameof(renderer), renderer);
        if (navigator is null)
            throw new ParameterException(nameof(navigator), navigator);
        if (IsVisible)
        {
            // The renderer may draw the heatmap its own way; the local path is the fallback, and
            // the cutting layer is drawn either way.
            if (renderer.TryRenderHeatmap(this, navigator) == false)
            {
                RenderHeatmap(renderer, navigator);
            }
            m_CuttingLayer.Render(renderer, navigator);
        }
    }

    internal void RenderHeatmap(MapViewRenderer renderer, MapViewNavigator navigator)
    {
        if (IsVisible)
        {
            // Calculate heatmap region (heatmap area with a cut out (if any),
            // and with removed graying out for zones outside heatmap (if it was enabled)).
            m_HeatmapRegion = new RectangleGeometry(navigator.OriginRectangle);
            Geometry? cutting_region = m_CuttingLayer.GetCuttingRegion();
            if (cutting_region is not null)
            {
                // Each clip pushed here is popped in reverse order at the end; the pops are
                // guarded by the same conditions, so changing one without the other unbalances the
                // context.
                renderer.Context.PushClip(navigator.GetTargetCoords(cutting_region));
                m_HeatmapRegion = Geometry.Combine(m_HeatmapRegion, cutting_region, GeometryCombineMode.Intersect, Transform.Identity);
            }
            // Setup `GrayingOutRegion` for rendering.
            Geometry? graying_out_region = null;
            if (m_GrayingOutRegion is not null)
            {
                graying_out_region = navigator.GetTargetCoords(m_GrayingOutRegion);
                if (m_IsGrayingOutEnabled)
                {
                    // Greys the part of the heatmap region outside the measured region, drawn
                    // before that region's clip is pushed so the grey is not clipped away.
                    renderer.Context.DrawGeometry(s_GrayingOutBrush, null, Geometry.Combine(navigator.GetTargetCoords(m_HeatmapRegion), graying_out_region, GeometryCombineMode.Exclude, Transform.Identity));
                }
                renderer.Context.PushClip(graying_out_region);
            }
            // If `BelowMinimumRegion` is not null and `IsBelowMinimumHidden` is enabled, setup clip to hide the geometry.
            bool is_below_minimum_clip_pushed = false;
            if (m_BelowMinimumRegion is not null && m_IsBelowMinimumHidden)
            {
                renderer.Context.PushClip(GetBelowMinimumClip(navigator));
                is_below_minimum_clip_pushed = true;
            }
            // Opacity is setup for background.
            renderer.Context.PushOpacity(0.6);
            // Bounds of the background images are calculated
            // and geometry for background hatching is prepared (it is omitted if there are no background images).
            Rect screen_background_rectangle;
            RectangleGeometry screen_background_hatching;
            // Render background images. And prepare `screen_background_rectangle` & `screen_background_hatching` (only if there are images).
            if (m_Images is not null)
            {
                screen_background_rectangle = navigator.GetTargetCoords(m_Images.HeatmapBounds ?? navigator.OriginRectangle);
                screen_background_hatching = new RectangleGeometry(navigator.GetTargetCoords(m_Images.BackgroundBounds ?? m_HeatmapRegion.Bounds));
                // Images are clipped to the background bounds, or to the heatmap region bounds
                // when none are given.
                renderer.Context.PushClip(screen_background_hatching);
                foreach (ImageSetElement element in m_Images)
                {
                    renderer.Context.DrawImage(element.GetImageSource(), screen_background_rectangle);
                }
                renderer.Context.Pop();
            }
            // Background opacity is restored.
            renderer.Context.Pop();
            // Map to screen transformation is setup.
            renderer.Context.PushTransform(navigator.GetMatrixTransform());
            // For isolines (optional) layers borders are rendered as well as their fill.
            Pen? pen = m_IsIsolineBordersVisible ? s_IsolineBorderPen : null;
            renderer.Context.PushOpacity(0.7);
            // Layers are rendered.
            foreach (Layer layer in m_Layers)
            {
                renderer.Context.DrawGeometry(layer.Brush, pen, layer.Geometry);
            }
            // Opacity is restored. Map to screen transformation is restored as well.
            renderer.Context.Pop();
            // The first pop removes the 0.7 opacity, the second the transform, matching their push
            // order.
            renderer.Context.Pop();
            // Below minimum signal clip is released (if pushed).
            if (is_below_minimum_clip_pushed)
            {
                renderer.Context.Pop();
            }
            // Graying out clip is released.
            if (m_GrayingOutRegion is not null)
            {
                renderer.Context.Pop();
            }
            // Cut is restored.
            if (cutting_region is not null)
            {
                renderer.Context.Pop();
            }
        }
    }

    /// <summary>
    /// Builds the screen clip that shows the heatmap region minus the below-minimum region, also
    /// removing the outer fringe when it can be computed.
    /// </summary>
    private Geometry GetBelowMinimumClip(MapViewNavigator navigator)
    {
        // A fringe needs a positive scale and non-empty regions; otherwise only the plain
        // exclusion is used.
        if (m_GrayingOutRegion is not null && 0.0 < navigator.Scale && !m_GrayingOutRegion.Bounds.IsEmpty && !m_BelowMinimumRegion!.Bounds.IsEmpty)
        {
            if (m_BelowMinimumOuterFringe is null || m_BelowMinimumOuterFringeScale != navigator.Scale)
            {
                // The rim is a fixed 4 screen pixels, so its width in origin units is 4 divided by
                // scale; for example scale 2 gives 2 units, which is why the cache is rebuilt when
                // scale changes.
                var pen = new Pen(Brushes.Black, BELOW_MINIMUM_OUTER_RIM_THICKNESS / navigator.Scale);
                pen.LineJoin = PenLineJoin.Round;
                pen.StartLineCap = PenLineCap.Round;
                pen.EndLineCap = PenLineCap.Round;
                // Freezing lets WPF share the pen and geometry without change tracking.
                pen.Freeze();
                m_BelowMinimumOuterFringe = CreateBelowMinimumOuterFringe(m_GrayingOutRegion, m_BelowMinimumRegion, pen);
                m_BelowMinimumOuterFringeScale = navigator.Scale;
            }
        }
        Geometry below_minimum_clip = Geometry.Combine(navigator.GetTargetCoords(m_HeatmapRegion!), navigator.GetTargetCoords(m_BelowMinimumRegion!), GeometryCombineMode.Exclude, Transform.Identity);
        if (m_GrayingOutRegion is not null && 0.0 < navigator.Scale && !m_GrayingOutRegion.Bounds.IsEmpty && !m_BelowMinimumRegion!.Bounds.IsEmpty)
        {
            below_minimum_clip = Geometry.Combine(below_minimum_clip, navigator.GetTargetCoords(m_BelowMinimumOuterFringe!), GeometryCombineMode.Exclude, Transform.Identity);
        }
        return below_minimum_clip;
    }

    private void ResetBelowMinimumOuterFringe()
    {
        m_BelowMinimumOuterFringe = null;
        m_BelowMinimumOuterFringeScale = 0.0;
    }

    /// <summary>
    /// The fringe is where the widened outline of the measured region meets the below-minimum
    /// region grown by the same rim, giving a band along the measured edge next to low-signal
    /// areas.
    /// </summary>
    private static Geometry CreateBelowMinimumOuterFringe(Geometry measuredRegion, Geometry belowMinimumRegion, Pen pen)
    {
        Geometry measured_region_widened_path_geometry = measuredRegion.GetWidenedPathGeometry(pen);
        Geometry below_minimum_geometry = Geometry.Combine(belowMinimumRegion, belowMinimumRegion.GetWidenedPathGeometry(pen), GeometryCombineMode.Union, Transform.Identity);
        PathGeometry region_path_geometry = Geometry.Combine(measured_region_widened_path_geometry, below_minimum_geometry, GeometryCombineMode.Intersect, Transform.Identity);
        region_path_geometry.Freeze();
        return region_path_geometry;
    }
}
