/*
 * Lays its children out in one row, left to right, at full height. Measuring first asks every
 * child for its natural width. When those widths add up to more than the available width,
 * GetFixedChildren picks the children that keep their width or are pinned to their MinWidth. The
 * rest are scaled by one shared factor, clamped to MinWidth and MaxWidth, and measured again.
 * Arranging then reads each child's DesiredSize, so measuring must leave the intended widths
 * there.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.Controls
{
    public class AdaptiveHorizontalPanel : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            var children = InternalChildren.OfType<UIElement>().ToList();
            // measure everybody first with unlimited width
            foreach (UIElement child in children)
            {
                child.Measure(new Size(double.PositiveInfinity, availableSize.Height));
            }

            var totalWidth = children.Sum(c => c.DesiredSize.Width);
            // With no children the tallest height is 0, because a Max over an empty sequence would
            // throw.
            var maxHeight = children.Count > 0 ? children.Max(c => c.DesiredSize.Height) : 0.0;

            // infinity is only possible with ScrollViewer
            var desiredWidth = System.Math.Min(totalWidth, availableSize.Width);
            // An unbounded height is replaced by the tallest child, so the panel reports a finite
            // size.
            var actualHeight = double.IsPositiveInfinity(availableSize.Height) ? maxHeight : availableSize.Height;

            // Shrinking happens only when the natural widths overflow; otherwise each child keeps
            // the size it got from the unlimited measure.
            if (desiredWidth < totalWidth)
            {
                var childrenToFix = GetFixedChildren(children, availableSize, totalWidth);
                var fixedTotalWidth = childrenToFix.Sum(o => o.DesiredSize.Width);

                // This is summed again because GetFixedChildren can re-measure children at their
                // MinWidth, which changes their DesiredSize.
                totalWidth = children.Sum(c => c.DesiredSize.Width);
                // The space left after the fixed children is shared in proportion to natural
                // width. With 300 available, 100 fixed and a total of 400, the factor is
                // (300-100)/(400-100) = 2/3, so a 150-wide child is offered 100. When every child
                // is fixed, the factor is never read.
                var factor = (availableSize.Width - fixedTotalWidth)/(totalWidth - fixedTotalWidth);

                foreach (var child in children)
                {
                    double childDesiredWidth;
                    if (childrenToFix.Contains(child))
                    {
                        childDesiredWidth = child.DesiredSize.Width;
                    }
                    else
                    {
                        childDesiredWidth = child.DesiredSize.Width * factor;
                    }

                    childDesiredWidth = ApplyMinMax(child, childDesiredWidth);
                    // Measuring again with the reduced width updates DesiredSize, which
                    // ArrangeOverride uses as the slot width.
                    child.Measure(new Size(childDesiredWidth, availableSize.Height));
                }
            }

            return new Size(desiredWidth, actualHeight);
        }

        /// <summary>
        /// MinWidth raises the width, then a positive MaxWidth lowers it, so MaxWidth wins when the
        /// two conflict. Elements that are not a FrameworkElement pass through unchanged.
        /// </summary>
        private double ApplyMinMax(UIElement child, double targetWidth)
        {
            if (child is FrameworkElement element)
            {
                if (!double.IsNaN(element.MinWidth))
                {
                    targetWidth = System.Math.Max(targetWidth, element.MinWidth);
                }
                if (!double.IsNaN(element.MaxWidth) && element.MaxWidth > 0.0)
                {
                    targetWidth = System.Math.Min(targetWidth, element.MaxWidth);
                }
            }

            return targetWidth;
        }

        /// <summary>
        /// A child is fixed if its natural width is no wider than an equal share, or if scaling makes it
        /// narrower than its MinWidth. In the MinWidth case it is re-measured at that width.
        /// </summary>
        private List<UIElement> GetFixedChildren(List<UIElement> children, Size availableSize, double totalWidth)
        {
            var fixedChildren = new List<UIElement>();
            // For example, a width of 300 with 3 children gives an equal share of 100, and a
            // natural total of 400 gives a plain scale factor of 0.75.
            var everybodyWithSameWidth = availableSize.Width/children.Count;
            var factor = availableSize.Width / totalWidth;

            foreach (var child in children)
            {
                if (!fixedChildren.Contains(child))
                {
                    var childWidthOnSameFactor = child.DesiredSize.Width * factor;
                    if (child.DesiredSize.Width <= everybodyWithSameWidth)
                    {
                        fixedChildren.Add(child);
                    }
                    else if (child is FrameworkElement element)
                    {
                        if (!double.IsNaN(element.MinWidth) && childWidthOnSameFactor < element.MinWidth)
                        {
                            fixedChildren.Add(child);
                            // Pinning the child at MinWidth here makes its later DesiredSize, and
                            // so the fixed total, include that minimum.
                            child.Measure(new Size(element.MinWidth, availableSize.Height));
                        }
                    }
                }
            }

            return fixedChildren;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Each child gets its DesiredSize width at the running x offset. The width of
            // finalSize is not used for the slots, so the children may stop short of it or run
            // past it.
            double position = 0;
            foreach (UIElement child in InternalChildren)
            {
                var childWidth = child.DesiredSize.Width;
                child.Arrange(new Rect(position, 0, childWidth, finalSize.Height));
                position += childWidth;
            }

            return finalSize;
        }
    }
}
