using System.Windows;

using BaseFramework.Exceptions;

namespace LorlaTo.Controls;

/// <summary>
/// <para><see cref="MapViewInteractionContext" /> represents the context of <see cref="MapView" /> interaction <see
/// cref="MapViewElement" /> members.</para>
/// </summary>
public readonly struct MapViewInteractionContext
{
   private readonly System.Windows.Point m_Position;
   private readonly MapViewNavigator m_Navigator;
   private readonly MapViewTransform m_View;

   /// <summary>
   /// <para>Gets the <see cref="MapViewNavigator" /> instance that defines the navigation on a <see cref="MapView"
   /// /> control.</para>
   /// </summary>
   public MapViewNavigator Navigator => m_Navigator;

   /// <summary>
   /// <para>Gets the <see cref="MapViewTransform" /> that represents the rendered view of the <see cref="MapView" />
   /// control.</para>
   /// </summary>
   public MapViewTransform View => m_View;

   /// <summary>
   /// <para>Gets the mouse pointer's position in the visualization space.</para>
   /// </summary>
   public System.Windows.Point Position => m_Position;

   /// <summary>
   /// <para>Initializes a new instance of the <see cref="MapViewInteractionContext" /> struct.</para>
   /// </summary>
   /// <param name="navigator">
   /// <para>The <see cref="MapViewNavigator" /> that represents the navigation inside the <see cref="MapView" />
   /// control.</para>
   /// </param>
   /// <param name="view">
   /// <para>The <see cref="MapViewTransform" /> that represents the rendered view of the <see cref="MapView" />
   /// control.</para>
   /// </param>
   /// <param name="position">
   /// <para>The mouse pointer's position in the visualization space.</para>
   /// </param>
   /// <exception cref="ParameterException">
   /// <para><paramref name="navigator" /> is <see langword="null" />.</para>
   /// <para>- or -</para>
   /// <para>The scale of <paramref name="view" /> is not greater than zero.</para>
   /// </exception>
   public MapViewInteractionContext(MapViewNavigator navigator, MapViewTransform view, System.Windows.Point position)
   {
      // The navigator is used later by Pan, so it has to be present.
      if (navigator == null)
         throw new ParameterException(nameof(navigator), navigator);

      // A zero or negative scale would make the view's coordinate conversions divide by zero or
      // flip, so it is refused.
      if (view.Scale <= 0.0)
         throw new ParameterException(nameof(view), view);

      m_Navigator = navigator;
      m_View = view;
      m_Position = position;
   }

   /// <summary>
   /// <para>Pans the view content by the specified offset.</para>
   /// </summary>
   /// <param name="offset">
   /// <para>The offset to pan the view content by, in visualization space coordinates.</para>
   /// </param>
   public void Pan(Vector offset)
   {
      // The offset is first limited by the view, then applied; the navigator still clamps it to
      // its own offset bounds.
      m_Navigator.Move(m_View.ConstrainPan(offset));
   }
}
