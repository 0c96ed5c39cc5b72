/*
 * Lays out children in wrapping rows when Orientation is Horizontal and in wrapping columns when
 * it is Vertical, spreading leftover space evenly around the items of each line. An item's size is
 * ItemSize when that is set, otherwise the child's own desired size. MeasureOverride finds where
 * lines break and sums the line sizes. ArrangeOverride repeats the same break test against the
 * final size and passes each line to ArrangeHorizontalLine or ArrangeVerticalLine with a per-item
 * margin. ItemSize and Orientation both use AffectsMeasure, so changing either re-runs measure and
 * arrange.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.Views.Controls
{
    public class ExplorerPanel : Panel
    {
        static ExplorerPanel()
        {
            var md = new FrameworkPropertyMetadata(typeof (ExplorerPanel));
            DefaultStyleKeyProperty.OverrideMetadata(typeof (ExplorerPanel), md);

            // Size.Empty is the default and means there is no fixed item size; every size choice
            // below tests ItemSize against it.
            md = new FrameworkPropertyMetadata(Size.Empty, FrameworkPropertyMetadataOptions.AffectsMeasure);
            ItemSizeProperty = DependencyProperty.Register("ItemSize", typeof (Size), typeof (ExplorerPanel), md);

            md = new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure);
            OrientationProperty = DependencyProperty.Register("Orientation", typeof (Orientation), typeof (ExplorerPanel), md);
        }

        public static readonly DependencyProperty ItemSizeProperty;
        public static readonly DependencyProperty OrientationProperty;

        [Bindable(true)]
        [Category("Layout")]
        public Size ItemSize
        {
            get { return (Size) GetValue(ItemSizeProperty); }
            set { SetValue(ItemSizeProperty, value); }
        }

        [Bindable(true)]
        [DefaultValue(Orientation.Horizontal)]
        [Category("Layout")]
        public Orientation Orientation
        {
            get { return (Orientation) GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Returns the size of the wrapped layout, not the available size: the width of the widest
        /// row and the sum of the row heights, swapped for Vertical.
        /// </summary>
        protected override Size MeasureOverride(Size available)
        {
            var total = new Size();
            var accumulator = new Size();
            var desired = new Size();

            if (Orientation == Orientation.Horizontal)
            {
                for (var i = 0; i < InternalChildren.Count; i++)
                {
                    var child = InternalChildren[i];
                    if (child != null)
                    {
                        // With a fixed ItemSize, each child is measured at exactly that size, and
                        // that size, not the child's result, drives wrapping.
                        child.Measure(ItemSize != Size.Empty ? ItemSize : available);
                        desired = ItemSize != Size.Empty ? ItemSize : child.DesiredSize;
                        // A row breaks before the child that would overflow the width. If the
                        // first child is already too wide, the empty row adds nothing and that
                        // child starts a row alone. With infinite available width the row never
                        // breaks.
                        if (available.Width < accumulator.Width + desired.Width)
                        {
                            total.Width = System.Math.Max(total.Width, accumulator.Width);
                            total.Height += accumulator.Height;
                            accumulator = desired;
                        }
                        else
                        {
                            accumulator.Width += desired.Width;
                            accumulator.Height = System.Math.Max(accumulator.Height, desired.Height);
                        }
                    }
                }
                // The last row is still open after the loop, so it is folded into the total here.
                total.Width = System.Math.Max(total.Width, accumulator.Width);
                total.Height += accumulator.Height;
            }
            else
            {
                for (var i = 0; i < InternalChildren.Count; i++)
                {
                    var child = InternalChildren[i];
                    if (child != null)
                    {
                        child.Measure(ItemSize != Size.Empty ? ItemSize : available);
                        desired = ItemSize != Size.Empty ? ItemSize : child.DesiredSize;
                        // This mirrors the horizontal case: items stack down a column and columns
                        // are added left to right.
                        if (available.Height < accumulator.Height + desired.Height)
                        {
                            total.Width += accumulator.Width;
                            total.Height = System.Math.Max(total.Height, accumulator.Height);
                            accumulator = desired;
                        }
                        else
                        {
                            accumulator.Width = System.Math.Max(accumulator.Width, desired.Width);
                            accumulator.Height += desired.Height;
                        }
                    }
                }
                total.Width += accumulator.Width;
                total.Height = System.Math.Max(total.Height, accumulator.Height);
            }

            return total;
        }

        /// <summary>
        /// anchor is the first index of the current line and pos is that line's offset along the
        /// stacking axis. rem holds the smallest per-item margin of any full line so far; it starts
        /// at double.MaxValue so the first full line sets it.
        /// </summary>
        protected override Size ArrangeOverride(Size final)
        {
            double rem = double.MaxValue;
            double pos;
            double overflow, step;
            int anchor, count, lineLength;
            var accumulator = new Size();

            anchor = 0;
            pos = 0;
            Size iss;

            if (Orientation == Orientation.Horizontal)
            {
                for (var i = 0; i < InternalChildren.Count; i++)
                {
                    var child = InternalChildren[i];
                    if (child != null)
                    {
                        iss = ItemSize != Size.Empty ? ItemSize : child.DesiredSize;
                        // Uses the same break test as measure, against the final width, and
                        // arranges each line as soon as it closes. lineLength is an index span, so
                        // null children count toward the margin divisor.
                        if (final.Width < accumulator.Width + iss.Width)
                        {
                            lineLength = i - anchor;
                            if (0 < lineLength)
                            {
                                // Leftover width becomes two margins per item, one on each side.
                                // Example: with final width 100, ItemSize 30x20 and five children,
                                // the first row holds three items (90 wide), so overflow = (100 -
                                // 90) / 6 ≈ 1.67.
                                overflow = System.Math.Max(0, (final.Width - accumulator.Width)/(2*lineLength));
                                rem = System.Math.Min(rem, overflow);
                                ArrangeHorizontalLine(anchor, i, pos, accumulator.Height, overflow);
                            }
                            // The child that broke the line starts the next one, offset by the
                            // closed line's height (20 in the example).
                            anchor = i;
                            pos += accumulator.Height;
                            accumulator = iss;
                        }
                        else
                        {
                            accumulator.Width += iss.Width;
                            accumulator.Height = System.Math.Max(accumulator.Height, iss.Height);
                        }
                    }
                }
                // The last line never closes in the loop. step is its average item size and
                // lineLength is how many such items fit across, so its margin is computed as if
                // the line were full and then capped by rem. In the example, the last line of two
                // items gives step 30, lineLength 3 and the same 1.67 margin, so its items line up
                // with the row above.
                if (anchor < InternalChildren.Count)
                {
                    count = InternalChildren.Count - anchor;
                    step = accumulator.Width/(InternalChildren.Count - anchor);
                    lineLength = (int) System.Math.Floor(final.Width/step);
                    if (0 < count)
                    {
                        // ReSharper disable once CompareOfFloatsByEqualityOperator
                        if (lineLength <= 0 || (pos == 0 && count < lineLength))
                        {
                            // A zero margin packs the line from the start. This happens when the
                            // average item is wider than the panel, or when everything fits on a
                            // single first line with room to spare (e.g. two 30-wide items in 100
                            // sit at 0 and 30).
                            rem = 0;
                        }
                        else
                        {
                            overflow = System.Math.Max(0, (final.Width - lineLength*step)/(2*lineLength));
                            rem = System.Math.Min(rem, overflow);
                        }
                        ArrangeHorizontalLine(anchor, InternalChildren.Count, pos, accumulator.Height, rem);
                    }
                }
            }
            else
            {
                // This mirrors the horizontal branch with width and height swapped: lines are
                // columns, pos moves right, and margins are spread down each column.
                for (int i = 0; i < InternalChildren.Count; i++)
                {
                    var child = InternalChildren[i];
                    if (child != null)
                    {
                        iss = ItemSize != Size.Empty ? ItemSize : child.DesiredSize;
                        if (final.Height < accumulator.Height + iss.Height)
                        {
                            lineLength = i - anchor;
                            if (0 < lineLength)
                            {
                                overflow = System.Math.Max(0, (final.Height - accumulator.Height)/(2*lineLength));
                                rem = System.Math.Min(rem, overflow);
                                ArrangeVerticalLine(anchor, i, pos, accumulator.Width, overflow);
                            }
                            anchor = i;
                            pos += accumulator.Width;
                            accumulator = iss;
                        }
                        else
                        {
                            accumulator.Width = System.Math.Max(accumulator.Width, iss.Width);
                            accumulator.Height += iss.Height;
                        }
                    }
                }
                if (anchor < InternalChildren.Count)
                {
                    count = InternalChildren.Count - anchor;
                    step = accumulator.Height/(InternalChildren.Count - anchor);
                    lineLength = (int) System.Math.Floor(final.Height/step);
                    if (0 < count)
                    {
                        // ReSharper disable once CompareOfFloatsByEqualityOperator
                        if (lineLength <= 0 || (pos == 0 && count < lineLength))
                        {
                            rem = 0;
                        }
                        else
                        {
                            overflow = System.Math.Max(0, (final.Height - lineLength*step)/(2*lineLength));
                            rem = System.Math.Min(rem, overflow);
                        }
                        ArrangeVerticalLine(anchor, InternalChildren.Count, pos, accumulator.Width, rem);
                    }
                }
            }

            // The panel claims the whole final size, whatever the lines used.
            return final;
        }

        /// <summary>
        /// Places children begin..end-1 left to right at the given top; each gets the row's full
        /// height and its own width. Item k is shifted by rem*(2k+1). With rem 1.67 and 30-wide
        /// items, x is 1.67, 35 and 68.33, which leaves 1.67 after the last.
        /// </summary>
        private void ArrangeHorizontalLine(int begin, int end, double top, double height, double rem)
        {
            double left = 0;

            for (int i = begin; i < end; i++)
            {
                var child = InternalChildren[i];
                if (child != null)
                {
                    double step;
                    step = rem*(2*(i - begin) + 1);
                    double width = ItemSize != Size.Empty ? ItemSize.Width : child.DesiredSize.Width;
                    var rect = new Rect(left + step, top, width, height);
                    child.Arrange(rect);
                    left += width;
                }
            }
        }

        /// <summary>
        /// Column counterpart of ArrangeHorizontalLine: left and width stay fixed, and top advances
        /// by each child's height plus the same rem*(2k+1) offset.
        /// </summary>
        private void ArrangeVerticalLine(int begin, int end, double left, double width, double rem)
        {
            double top = 0;

            for (int i = begin; i < end; i++)
            {
                var child = InternalChildren[i];
                if (child != null)
                {
                    double step;
                    step = rem*(2*(i - begin) + 1);
                    double height = ItemSize != Size.Empty ? ItemSize.Height : child.DesiredSize.Height;
                    var rect = new Rect(left, top + step, width, height);
                    child.Arrange(rect);
                    top += height;
                }
            }
        }
    }
}
