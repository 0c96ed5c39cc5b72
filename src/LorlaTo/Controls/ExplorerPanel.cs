/*
 * A wrapping panel that lays children out in rows (Horizontal) or columns (Vertical). It starts a
 * new row or column when the next child would go past the available length. Measure and arrange
 * use the same wrapping rule, so they must stay in step. Each full row shares its leftover length
 * out as equal gaps around its items. The last row uses a gap no larger than any full row's,
 * worked out as if it were full, so its items line up with the rows above.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.Controls {
  public class ExplorerPanel : Panel {
    public static readonly DependencyProperty ItemSizeProperty;
    public static readonly DependencyProperty OrientationProperty;

    [System.ComponentModel.Bindable(true)]
    [System.ComponentModel.Category("Layout")]
    public Size ItemSize {
      get {
        return (Size)GetValue(ExplorerPanel.ItemSizeProperty);
      }
      set {
        SetValue(ExplorerPanel.ItemSizeProperty, value);
      }
    }

    [System.ComponentModel.Bindable(true)]
    [System.ComponentModel.DefaultValue(Orientation.Horizontal)]
    [System.ComponentModel.Category("Layout")]
    public Orientation Orientation {
      get {
        return (Orientation)GetValue(ExplorerPanel.OrientationProperty);
      }
      set {
        SetValue(ExplorerPanel.OrientationProperty, value);
      }
    }

    static ExplorerPanel() {
      FrameworkPropertyMetadata metadata;
      metadata = new FrameworkPropertyMetadata(typeof(ExplorerPanel));
      DefaultStyleKeyProperty.OverrideMetadata(typeof(ExplorerPanel), metadata);

      // Size.Empty means there is no fixed item size, and each child's DesiredSize is used
      // instead. Both properties affect measure, so changing either one reruns measure and
      // arrange.
      metadata = new FrameworkPropertyMetadata(Size.Empty, FrameworkPropertyMetadataOptions.AffectsMeasure);
      ItemSizeProperty = DependencyProperty.Register("ItemSize", typeof(Size), typeof(ExplorerPanel), metadata);

      metadata = new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure);
      OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ExplorerPanel), metadata);
    }

    /// <summary>
    /// The desired size is the widest row by the sum of the row heights (mirrored for Vertical).
    /// Example: available width 250 and three 100×40 items. The first two fit (200). The third
    /// would make 300, so a 200×40 row is closed and a new row begins. The result is 200×80. With
    /// infinite available width, every child stays in one row.
    /// </summary>
    protected override Size MeasureOverride(Size available) {
      Size size = new Size();
      Size line = new Size();
      if (this.Orientation == Orientation.Horizontal) {
        for (int i = 0; i < this.InternalChildren.Count; i++) {
          var child = this.InternalChildren[i];
          if (child != null) {
            // With a fixed ItemSize, each child is measured and counted at that size, whatever it
            // asks for.
            child.Measure(this.ItemSize != Size.Empty ? this.ItemSize : available);
            var childSize = this.ItemSize != Size.Empty ? this.ItemSize : child.DesiredSize;
            // A child wider than the whole width on an empty row closes a zero-size row, then
            // starts a row of its own, so it is never split.
            if (available.Width < line.Width + childSize.Width) {
              size.Width = Math.Max(size.Width, line.Width);
              size.Height += line.Height;
              line = childSize;
            }
            else {
              line.Width += childSize.Width;
              line.Height = Math.Max(line.Height, childSize.Height);
            }
          }
        }
        // The last row is still open after the loop, so it is added here.
        size.Width = Math.Max(size.Width, line.Width);
        size.Height += line.Height;
      }
      else {
        // This mirrors the branch above with the axes swapped: columns grow downward and wrap to
        // the right.
        for (int i = 0; i < this.InternalChildren.Count; i++) {
          var child = this.InternalChildren[i];
          if (child != null) {
            child.Measure(this.ItemSize != Size.Empty ? this.ItemSize : available);
            var childSize = this.ItemSize != Size.Empty ? this.ItemSize : child.DesiredSize;
            if (available.Height < line.Height + childSize.Height) {
              size.Width += line.Width;
              size.Height = Math.Max(size.Height, line.Height);
              line = childSize;
            }
            else {
              line.Width = Math.Max(line.Width, childSize.Width);
              line.Height += childSize.Height;
            }
          }
        }
        size.Width += line.Width;
        size.Height = Math.Max(size.Height, line.Height);
      }
      return size;
    }

    /// <summary>
    /// The panel takes the full final size. max holds the smallest half-gap seen so far; it starts
    /// at double.MaxValue so that the first row sets it.
    /// </summary>
    protected override Size ArrangeOverride(Size final) {
      double max = double.MaxValue;
      double rem, width;

      Size line = new Size();
      int lineBegin = 0;
      double lineTop = 0;
      if (this.Orientation == Orientation.Horizontal) {
        for (int child = 0; child < this.InternalChildren.Count; child++) {
          var childElement = this.InternalChildren[child];
          if (childElement != null) {
            Size childSize = this.ItemSize != Size.Empty ? this.ItemSize : childElement.DesiredSize;
            if (final.Width < line.Width + childSize.Width) {
              int childRange = child - lineBegin;
              // childRange is zero only when the first item of a row is already too wide; then
              // there is nothing to place before starting a new row.
              if (0 < childRange) {
                // rem is the space each item gets on either side. Example: width 250 holding two
                // 100-wide items leaves 50, so rem is 12.5 and the items start at 12.5 and 137.5.
                rem = Math.Max(0, (final.Width - line.Width) / (2 * childRange));
                max = Math.Min(max, rem);
                ArrangeHorizontalLine(lineBegin, child, lineTop, line.Height, rem);
              }
              lineBegin = child;
              lineTop += line.Height;
              line = childSize;
            }
            else {
              line.Width += childSize.Width;
              line.Height = Math.Max(line.Height, childSize.Height);
            }
          }
        }
        if (lineBegin < this.InternalChildren.Count) {
          int lineCount = this.InternalChildren.Count - lineBegin;
          // width is the average item length in the last row. lineRange uses it to estimate how
          // many items a full row would hold.
          width = line.Width / (this.InternalChildren.Count - lineBegin);
          int lineRange = (int)Math.Floor(final.Width / width);
          if (0 < lineCount) {
            // A single line shorter than the width, or a line of items wider than the panel, is
            // packed to the left with no gaps. Otherwise
            // the last line uses the smallest gap so that its columns line up with the full lines.
            if (lineRange <= 0 || (lineTop == 0 && lineCount < lineRange))
              max = 0;
            else {
              // Example: width 250, items 100 wide, and one item left after a full row with rem
              // 12.5. lineRange is 2 and rem is (250 − 200) / 4 = 12.5, so the lone item sits at
              // 12.5, under the first column.
              rem = Math.Max(0, (final.Width - lineRange * width) / (2 * lineRange));
              max = Math.Min(max, rem);
            }
            ArrangeHorizontalLine(lineBegin, this.InternalChildren.Count, lineTop, line.Height, max);
          }
        }
      }
      else {
        for (int child = 0; child < this.InternalChildren.Count; child++) {
          var childElement = this.InternalChildren[child];
          if (childElement != null) {
            Size childSize = this.ItemSize != Size.Empty ? this.ItemSize : childElement.DesiredSize;
            if (final.Height < line.Height + childSize.Height) {
              int childRange = child - lineBegin;
              if (0 < childRange) {
                rem = Math.Max(0, (final.Height - line.Height) / (2 * childRange));
                max = Math.Min(max, rem);
                ArrangeVerticalLine(lineBegin, child, lineTop, line.Width, rem);
              }
              lineBegin = child;
              // In this branch lineTop holds the left offset of the next column, advanced by the
              // width of each column.
              lineTop += line.Width;
              line = childSize;
            }
            else {
              line.Width = Math.Max(line.Width, childSize.Width);
              line.Height += childSize.Height;
            }
          }
        }
        if (lineBegin < this.InternalChildren.Count) {
          int lineCount = this.InternalChildren.Count - lineBegin;
          width = line.Height / (this.InternalChildren.Count - lineBegin);
          int lineRange = (int)Math.Floor(final.Height / width);
          if (0 < lineCount) {
            if (lineRange <= 0 || (lineTop == 0 && lineCount < lineRange))
              max = 0;
            else {
              rem = Math.Max(0, (final.Height - lineRange * width) / (2 * lineRange));
              max = Math.Min(max, rem);
            }
            ArrangeVerticalLine(lineBegin, this.InternalChildren.Count, lineTop, line.Width, max);
          }
        }
      }
      return final;
    }

    /// <summary>
    /// Places the items from begin to end − 1 left to right at vertical offset top, each given the
    /// full row height. Item k of the row starts at the running left plus rem·(2k+1). This leaves
    /// rem before the first item and 2·rem between neighbours.
    /// </summary>
    private void ArrangeHorizontalLine(int begin, int end, double top, double height, double rem) {
      double width, remainder;
      double left = 0;
      for (int child = begin; child < end; child++) {
        var childElement = this.InternalChildren[child];
        if (childElement != null) {
          remainder = rem * (2 * (child - begin) + 1);
          width = this.ItemSize != Size.Empty ? this.ItemSize.Width : childElement.DesiredSize.Width;
          Rect childRect = new Rect(left + remainder, top, width, height);
          childElement.Arrange(childRect);
          left += width;
        }
      }
    }

    /// <summary>
    /// The vertical counterpart: items go down one column at horizontal offset left, each given the
    /// full column width, with the same rem spacing along Y.
    /// </summary>
    private void ArrangeVerticalLine(int begin, int end, double left, double width, double rem) {
      double height, remainder;
      double top = 0;
      for (int child = begin; child < end; child++) {
        var childElement = this.InternalChildren[child];
        if (childElement != null) {
          remainder = rem * (2 * (child - begin) + 1);
          height = this.ItemSize != Size.Empty ? this.ItemSize.Height : childElement.DesiredSize.Height;
          Rect childRect = new Rect(left, top + remainder, width, height);
          childElement.Arrange(childRect);
          top += height;
        }
      }
    }
  }
}
