using System;

using BaseFramework.Diagnostics;
using BaseFramework.Exceptions;

namespace LorlaTo.Controls;

/// <summary>
/// <para><see cref="MapViewElementEventArgs" /> represents a <see cref="MapView" /> object event.</para>
/// </summary>
public class MapViewElementEventArgs : EventArgs
{
   private readonly MapViewElement m_Element;

   /// <summary>
   /// <para>Gets the <see cref="MapViewElement" /> that this event relates to.</para>
   /// </summary>
   /// <value>
   /// <para>An instance of <see cref="MapViewElement" />.</para>
   /// </value>
   public MapViewElement Element => m_Element;

   /// <summary>
   /// <para>Initializes a new instance of the <see cref="MapViewElementEventArgs" /> class.</para>
   /// </summary>
   /// <param name="element">
   /// The <see cref="MapViewElement" /> that this event relates to.
   /// </param>
   /// <exception cref="ParameterException">
   /// <para><paramref name="element" /> is <see langword="null" />.</para>
   /// </exception>
   public MapViewElementEventArgs(MapViewElement element)
   {
      if (element == null)
         throw new ParameterException(nameof(element), element);

      m_Element = element;
   }

   public override string ToString()
   {
      // Debug text naming the related element.
      return (string)DebuggerDisplayHelper.GetDebugName(this)
         .AndNamed(nameof(Element), m_Element, false, true);
   }
}
