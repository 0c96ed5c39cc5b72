/*
 * Draws short tick marks in the top and left ruler strips of a MapView, lined up with the mouse
 * pointer. The constructor subscribes to the view's visibility and mouse events. The adorner joins
 * the view's adorner layer when the view becomes visible and leaves it when the view is hidden.
 * Mouse moves store the pointer position and request a redraw, and leaving the view clears that
 * position. OnRender draws the two ticks only while the pointer lies inside the area past the
 * rulers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace LorlaTo.Controls;

public class MapViewRuleCursorTicks : Adorner
{
   private AdornerLayer m_AdornerLayer;
   /// <summary>
   /// Null hides the ticks: either the pointer is outside the view or it is over a child element.
   /// </summary>
   private Point? m_CurrentPosition;

   private MapViewRuleCursorTicks(MapView view)
      : base(view)
   {
      m_AdornerLayer = null;
      m_CurrentPosition = null;
      Focusable = false;
      // The adorner does not take mouse input, so the map view beneath it keeps receiving its
      // mouse events.
      IsHitTestVisible = false;

      // Create alone adds the adorner to no layer; that happens in the IsVisibleChanged handler.
      view.IsVisibleChanged += MapView_IsVisibleChanged;
      view.MouseMove += MapView_MouseMove;
      view.MouseLeave += MapView_MouseLeave;
   }

   public static MapViewRuleCursorTicks Create(MapView view)
   {
      return new MapViewRuleCursorTicks(view);
   }

   protected override void OnRender(DrawingContext context)
   {
      base.OnRender(context);

      if (AdornedElement is MapView view)
      {
         // With ruler thickness t, the area starts at (t, t) and its width is view width minus t,
         // so its right edge is the view's right edge.
         Rect bounds = new(MapView.RULE_THICKNESS, MapView.RULE_THICKNESS,
                           Math.Max(0.0, view.RenderSize.Width - MapView.RULE_THICKNESS),
                           Math.Max(0.0, view.RenderSize.Height - MapView.RULE_THICKNESS));
         if (m_CurrentPosition is Point position && bounds.Contains(position))
         {
            const double HALF_LINE_WIDTH = 0.5;

            Pen pen = new(view.RuleCursorTickBrush, 1.0);
            pen.StartLineCap = PenLineCap.Square;
            pen.EndLineCap = PenLineCap.Square;

            GuidelineSet guidelines = new();
            // Half-pixel guidelines snap the 1-pixel lines to device pixels, so they are not
            // blurred across two pixels.
            guidelines.GuidelinesX.Add(0.0 + HALF_LINE_WIDTH);
            guidelines.GuidelinesX.Add(MapView.RULE_THICKNESS + HALF_LINE_WIDTH);
            guidelines.GuidelinesX.Add(position.X + HALF_LINE_WIDTH);

            guidelines.GuidelinesY.Add(0.0 + HALF_LINE_WIDTH);
            guidelines.GuidelinesY.Add(MapView.RULE_THICKNESS + HALF_LINE_WIDTH);
            guidelines.GuidelinesY.Add(position.Y + HALF_LINE_WIDTH);

            context.PushGuidelineSet(guidelines);

            context.DrawLine(pen,
                             new Point(position.X, 0.0),
                             new Point(position.X, MapView.RULE_THICKNESS));

            context.DrawLine(pen,
                             new Point(0.0, position.Y),
                             new Point(MapView.RULE_THICKNESS, position.Y));

            // Matches PushGuidelineSet, restoring the context state.
            context.Pop(); // guidelines
         }
      }
   }

   private void MapView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
   {
      if (sender is MapView view)
      {
         if (args.NewValue is bool value)
         {
            if (value)
            {
               // Guard keeps the adorner from being added twice.
               if (m_AdornerLayer == null)
               {
                  // GetAdornerLayer may find no layer; the field then stays null and the next
                  // visibility change tries again.
                  m_AdornerLayer = AdornerLayer.GetAdornerLayer(view);
                  m_AdornerLayer?.Add(this);
               }
            }
            else
            {
               if (m_AdornerLayer != null)
               {
                  m_AdornerLayer.Remove(this);
                  m_AdornerLayer = null;
               }
            }
         }
      }
   }

   private void MapView_MouseMove(object sender, MouseEventArgs args)
   {
      if (sender is MapView view)
      {
         // The position is kept only when the view itself raised the event; over a child element
         // it becomes null.
         m_CurrentPosition = args.OriginalSource == view ? args.GetPosition(view) : null;
         InvalidateVisual();
      }
   }

   private void MapView_MouseLeave(object sender, MouseEventArgs args)
   {
      if (sender is MapView view)
      {
         m_CurrentPosition = null;
         InvalidateVisual();
      }
   }
}
