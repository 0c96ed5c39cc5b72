using System;

using BaseFramework.Exceptions;
using BaseFramework.Modeling;

namespace LorlaTo.Controls;

/// <summary>
/// <para><see cref="MapViewElement" /> is the base class for any element that can be rendered in the <see
/// cref="MapView" />. It exposes methods and properties that can be overridden by deriving classes to change the
/// element's display and rendering behavior within the context of a <see cref="MapView" /> control.</para>
/// </summary>
public abstract class MapViewElement : Notifying, IDisposable
{
   private bool m_IsDisposed;
   private bool m_IsVisible;

   public event EventHandler Invalidated;

   /// <summary>
   /// Gets or sets the value indicating whether this element should be visible on the <see cref="MapView" /> control.
   /// </summary>
   public bool IsVisible
   {
      get => m_IsVisible;
      set
      {
         if (m_IsVisible != value)
         {
            m_IsVisible = value;

            // The host is told to redraw before property listeners hear of the change, so both see
            // the new visibility.
            RaiseInvalidatedEvent();
            RaisePropertyChangedEvent(nameof(IsVisible));
         }
      }
   }

   /// <summary>
   /// Initializes a new instance of the <see cref="MapViewElement" /> class.
   /// </summary>
   protected MapViewElement()
   {
      // Elements start visible; a new element is drawn as soon as it is rendered.
      m_IsDisposed = false;
      m_IsVisible = true;
   }

   /// <summary>
   /// <para>Releases the resources used by the <see cref="MapViewElement" />.</para>
   /// </summary>
   public virtual void Dispose()
   {
      // Only marks the instance; repeated calls do nothing more, and derived overrides decide what
      // else to release.
      if (!m_IsDisposed)
      {
         m_IsDisposed = true;
      }
   }

   /// <summary>
   /// <para>Renders this element on the <see cref="MapView" /> control.</para>
   /// </summary>
   /// <remarks>
   /// <note type="inherit">
   /// <para>Any overriding member must call the respective base class member before returning.</para>
   /// </note>
   /// </remarks>
   /// <param name="renderer">
   /// The <see cref="MapViewRenderer" /> that provides the settings for this method's operation.
   /// </param>
   /// <param name="navigator">
   /// The <see cref="MapViewNavigator" /> used to navigate the shown map.
   /// </param>
   /// <exception cref="ParameterException">
   /// <para><paramref name="renderer" /> is <see langword="null" />.</para>
   /// <para>- or -</para>
   /// <para><paramref name="navigator" /> is <see langword="null" />.</para>
   /// </exception>
   public virtual void Render(MapViewRenderer renderer, MapViewNavigator navigator)
   {
      // The base checks are the whole contract, which is why overriders must call this member
      // before returning.
      if (renderer == null) throw new ParameterException(nameof(renderer), renderer);
      if (navigator == null) throw new ParameterException(nameof(navigator), navigator);
   }

   protected void RaiseInvalidatedEvent()
   {
      OnInvalidated(EventArgs.Empty);
   }

   protected virtual void OnInvalidated(EventArgs args)
   {
      if (args == null) throw new ParameterException(nameof(args), args);

      // Raised from IsVisible and from derived classes through RaiseInvalidatedEvent; no handler
      // means no effect.
      Invalidated?.Invoke(this, args);
   }
}
