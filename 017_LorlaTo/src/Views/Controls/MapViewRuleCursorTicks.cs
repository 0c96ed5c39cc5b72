/*
 * Draws two short 1-pixel marks over a MapView that follow the mouse, one in the 30-pixel strip
 * along the top edge and one in the strip along the left edge. The constructor wires the adorner
 * to the view's visibility and mouse events. It joins the view's adorner layer when the view
 * becomes visible and leaves it when the view is hidden. Mouse moves store the position and
 * request a redraw. It takes neither focus nor hits, so input still reaches the view.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Documents;

namespace LorlaTo.Views.Controls
{
    public class MapViewRuleCursorTicks : Adorner
    {
        private AdornerLayer m_AdornerLayer;
        /// <summary>
        /// Last mouse position relative to the view, or null after the mouse leaves; OnRender draws
        /// nothing while it is null.
        /// </summary>
        private Point? m_CurrentPosition;

        private MapViewRuleCursorTicks(MapView view) : base(view)
        {
            m_AdornerLayer = null;
            m_CurrentPosition = null;
            Focusable = false;
            IsHitTestVisible = false;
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
                var ruleCursorTickSize = 30;
                // Area outside the two strips; a cursor inside either strip draws no marks.
                var renderTargetBounds = new Rect(ruleCursorTickSize, ruleCursorTickSize,
                    view.RenderSize.Width - ruleCursorTickSize, view.RenderSize.Height - ruleCursorTickSize);
                if (m_CurrentPosition is Point position && renderTargetBounds.Contains(position))
                {
                    var ruleCursorTickPen = new Pen(view.RuleCursorTickBrush, 1);
                    ruleCursorTickPen.StartLineCap = PenLineCap.Square;
                    ruleCursorTickPen.EndLineCap = PenLineCap.Square;
                    // Guidelines at half-pixel offsets snap the 1-pixel lines onto whole device
                    // pixels, so they render sharp instead of being spread across two pixels.
                    var renderTargetGuidelines = new GuidelineSet();
                    renderTargetGuidelines.GuidelinesX.Add(0.5);
                    renderTargetGuidelines.GuidelinesX.Add(ruleCursorTickSize + 0.5);
                    renderTargetGuidelines.GuidelinesX.Add(position.X + 0.5);
                    renderTargetGuidelines.GuidelinesY.Add(0.5);
                    renderTargetGuidelines.GuidelinesY.Add(ruleCursorTickSize + 0.5);
                    renderTargetGuidelines.GuidelinesY.Add(position.Y + 0.5);
                    context.PushGuidelineSet(renderTargetGuidelines);
                    context.DrawLine(ruleCursorTickPen, new Point(position.X, 0), new Point(position.X, ruleCursorTickSize));
                    context.DrawLine(ruleCursorTickPen, new Point(0, position.Y), new Point(ruleCursorTickSize, position.Y));
                    context.Pop();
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
                        // The stored layer marks that the adorner has been added. GetAdornerLayer
                        // can return null when the view has no adorner layer above it; nothing is
                        // added then, and a later change to visible tries again.
                        if (m_AdornerLayer == null)
                        {
                            m_AdornerLayer = AdornerLayer.GetAdornerLayer(view);
                            m_AdornerLayer?.Add(this);
                        }
                    }
                    else
                    {
                        if (m_AdornerLayer != null)
                        {
                            m_AdornerLayer?.Remove(this);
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
                m_CurrentPosition = args.GetPosition(view);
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
}
