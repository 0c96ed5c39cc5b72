/*
 * Shows a templated content presenter over an adorned element as a tooltip that stays where the
 * pointer was when it first appeared. SetMousePosition keeps recording the latest pointer
 * position. ArrangeOverride copies that position into the fixed one only once per opening, the
 * first time the child measures to a non-empty size, and setting IsOpen to true releases that
 * lock. While closed, the child is arranged into an empty rectangle. While open, it sits right of
 * the fixed point, flips left or moves above it when it does not fit, and is clamped vertically
 * inside the element.
 */
namespace LorlaTo.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    public class TooltipAdorner : Adorner
    {
        private readonly ContentPresenter m_Child;

        private Point m_FixedPosition;
        private Point m_CandidatePosition;
        private bool m_HasFixed;
        private bool m_IsOpen;

        public bool IsOpen
        {
            get => m_IsOpen;
            set
            {
                m_IsOpen = value;
                if (m_IsOpen)
                {
                    // Reopening clears the lock, so the next arrange fixes the tooltip at the
                    // current pointer position.
                    m_HasFixed = false;
                }
                this.InvalidateArrange();
            }
        }

        protected override int VisualChildrenCount => 1;

        public TooltipAdorner(UIElement adornedElement, DataTemplate template, object content) 
            : base(adornedElement)
        {
            m_Child = new ContentPresenter
            {
                Content = content,
                ContentTemplate = template
            };

            m_FixedPosition = new Point(0, 0);
            m_CandidatePosition = new Point(0, 0);
            m_HasFixed = false;
            m_IsOpen = false;

            AddVisualChild(m_Child);
            // With hit testing off, the tooltip never takes mouse input away from the adorned
            // element underneath it.
            IsHitTestVisible = false;
        }

        public void SetMousePosition(Point pos)
        {
            m_CandidatePosition = pos;
            // Once the position is fixed, pointer moves stop causing a relayout, so the tooltip
            // stays put until it is reopened.
            if (!m_HasFixed)
            {
                InvalidateArrange();
            }
        }

        public void Hide()
        {
            IsOpen = false;
        }

        protected override Visual GetVisualChild(int index)
        {
            return m_Child;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            m_Child.Measure(constraint);
            // The adorner claims the whole constraint. The child's own size is read again in
            // ArrangeOverride.
            return constraint;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (!IsOpen)
            {
                m_Child.Arrange(new Rect(0, 0, 0, 0));
            }
            else
            {
                m_Child.Measure(finalSize);
                var desiredSize = m_Child.DesiredSize;

                // Waiting for a non-empty size avoids locking the position during an arrange in
                // which the template has not produced any content yet.
                if (!m_HasFixed && (0 < desiredSize.Width) && (0 < desiredSize.Height))
                {
                    m_FixedPosition = m_CandidatePosition;
                    m_HasFixed = true;
                }

                const double tooltipCursorHorizontalOffset = 16;
                const double tooltipVerticalHalfDistanceOffset = 0;

                // Default placement is 16 px right of the fixed point, centered vertically on it.
                // Example: fixed point (100, 50) with an 80x20 child gives (116, 40).
                var childPosition = new Point(m_FixedPosition.X + tooltipCursorHorizontalOffset,
                                              m_FixedPosition.Y - desiredSize.Height / 2.0 + tooltipVerticalHalfDistanceOffset);

                var adornedElementSize = AdornedElement.RenderSize;
                // If the right edge would overflow, the child flips to the left side. Example:
                // with element width 150, 116 + 80 = 196 > 150, so X becomes 100 - 16 - 80 = 4.
                if (adornedElementSize.Width < (childPosition.X + desiredSize.Width))
                {
                    childPosition.X = m_FixedPosition.X - tooltipCursorHorizontalOffset - desiredSize.Width;

                    if (childPosition.X < 0)
                    {
                        // Here neither side has room. Pinned at X = 0 the child would cover the
                        // pointer, so it is lifted 4 px above the pointer, capped by the element's
                        // height.
                        childPosition.X = 0;

                        if ((m_FixedPosition.X - tooltipCursorHorizontalOffset) < desiredSize.Width)
                        {
                            childPosition.Y = System.Math.Min(adornedElementSize.Height - desiredSize.Height,
                                                  m_FixedPosition.Y - desiredSize.Height - 4);
                        }
                    }
                }

				// The final clamp keeps the child inside the element vertically. If the child is
				// taller than the element, Min gives a negative value and Max raises it to 0, so
				// the top edge wins.
				childPosition.Y = System.Math.Max(0.0, System.Math.Min(childPosition.Y, (adornedElementSize.Height - desiredSize.Height)));
                m_Child.Arrange(new Rect(childPosition, desiredSize));
            }

            return finalSize;
        }
    }
}
