/*
 * Bundles what map elements need while drawing: the drawing context, the default typeface and the
 * DPI scale, plus two internal hooks. GetRenderBounds uses an optional fixed rectangle and
 * otherwise the navigator's target rectangle. TryRenderHeatmap hands drawing to an optional
 * callback and reports whether one was supplied. The public constructor leaves both hooks null.
 * GetFormattedText builds text in the current UI culture and picks a formatting mode by font size.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

using BaseFramework.Exceptions;

namespace LorlaTo.Controls;

public class MapViewRenderer
{
   private readonly DrawingContext m_Context;
   private readonly Typeface m_TypefaceDefault;
   private readonly DpiScale m_DpiScale;
   /// <summary>
   /// Null means GetRenderBounds falls back to the navigator's TargetRectangle.
   /// </summary>
   private readonly Rect? m_RenderBounds;
   /// <summary>
   /// Optional; when null, TryRenderHeatmap draws nothing and returns false.
   /// </summary>
   private readonly Action<MapViewRenderer, MapViewNavigator, MapViewVisualizationElement> m_RenderHeatmap;

   /// <summary>
   /// <para>Gets the instance of <see cref="System.Windows.Media.DrawingContext" /> that represents the current
   /// <see cref="MapView" /> rendering context.</para>
   /// </summary>
   public DrawingContext Context => m_Context;

   /// <summary>
   /// <para>Gets the <see cref="System.Windows.Media.Typeface" /> that a <see cref="MapView" /> instance considers to be the default.</para>
   /// </summary>
   public Typeface TypefaceDefault => m_TypefaceDefault;

   /// <summary>
   /// <para>Gets the physical screen device information of a <see cref="MapView" /> instance.</para>
   /// </summary>
   public DpiScale DpiScale => m_DpiScale;

   public MapViewRenderer(DrawingContext context, Typeface typeface, DpiScale dpiScale)
      : this(context, typeface, dpiScale, null)
   {
   }

   internal MapViewRenderer(DrawingContext context, Typeface typeface, DpiScale dpiScale, Rect? renderBounds)
      : this(context, typeface, dpiScale, renderBounds, null)
   {
   }

   /// <summary>
   /// Context and typeface are checked; dpiScale is a struct and needs no null check.
   /// </summary>
   internal MapViewRenderer(DrawingContext context, Typeface typeface, DpiScale dpiScale, Rect? renderBounds,
                           Action<MapViewRenderer, MapViewNavigator, MapViewVisualizationElement> renderHeatmap)
   {
      if (context == null)
         throw new ParameterException(nameof(context), context);

      if (typeface == null)
         throw new ParameterException(nameof(typeface), typeface);

      m_Context = context;
      m_TypefaceDefault = typeface;

      m_DpiScale = dpiScale;
      m_RenderBounds = renderBounds;

      m_RenderHeatmap = renderHeatmap;
   }

   /// <summary>
   /// Arguments are passed to the callback as renderer, navigator, element, in that order.
   /// </summary>
   internal bool TryRenderHeatmap(MapViewVisualizationElement element, MapViewNavigator navigator)
   {
      if (m_RenderHeatmap == null)
         return false;

      m_RenderHeatmap(this, navigator, element);

      return true;
   }

   internal Rect GetRenderBounds(MapViewNavigator navigator)
   {
      // The navigator is read only when no fixed bounds were given at construction.
      return m_RenderBounds ?? navigator.TargetRectangle;
   }

   public FormattedText GetFormattedText(string text, Typeface typeface, double emSize, Brush brush)
   {
      if (text == null)
         throw new ParameterException(nameof(text), text);

      if (typeface == null)
         throw new ParameterException(nameof(typeface), typeface);

      // Zero or negative sizes throw.
      if (emSize <= 0.0)
         throw new ParameterException(nameof(emSize), emSize);

      if (brush == null)
         throw new ParameterException(nameof(brush), brush);

      // Sizes below 14 use Ideal mode and 14 or more use Display, so 12 gives Ideal and 14 gives
      // Display. PixelsPerDip comes from the stored DpiScale.
      FormattedText formattedText = new(text,
                                        CultureInfo.CurrentUICulture,
                                        FlowDirection.LeftToRight,
                                        typeface,
                                        emSize,
                                        brush,
                                        null,
                                        emSize < 14.0 ? TextFormattingMode.Ideal : TextFormattingMode.Display,
                                        m_DpiScale.PixelsPerDip);

      return formattedText;
   }
}
