/*
 * Event data for a pan offset; its presence makes Navigated fire even when clamped state stays
 * unchanged.
 */
using System;
using System.Windows;

namespace LorlaTo.Controls;

internal sealed class MapViewMoveEventArgs : EventArgs
{
   private readonly Vector m_Offset;

   public Vector Offset => m_Offset;

   public MapViewMoveEventArgs(Vector offset)
   {
      m_Offset = offset;
   }
}
