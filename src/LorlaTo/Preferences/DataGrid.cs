/*
 * Extends the grid control with a centered placeholder text shown while it has no rows, and with
 * its own dragging of column-header dividers. Mouse moves over the header find a divider near the
 * pointer and record its column and x position. A left press captures the mouse, captured moves
 * clamp a preview position painted as a hatched bar, and the release applies the new column width.
 * DPI scaling resizes the hit zone, the bar and the columns' minimum widths from their unscaled
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace LorlaTo.Preferences
{
  public class DataGrid : DataGridView
  {

    /// <summary>
    /// Horizontal distance in pixels from a column edge within which the pointer counts as over a
    /// divider; it is rescaled with the DPI factor.
    /// </summary>
    private int m_DividerWidth = BASE_DIVIDER_WIDTH;
    private int m_VisibleDividerWidth = BASE_VISIBLE_DIVIDER_WIDTH;
    /// <summary>
    /// Last scale factor applied; it starts Empty so the first nonzero factor is applied.
    /// </summary>
    private SizeF m_DpiScale = SizeF.Empty;
    private const int BASE_DIVIDER_WIDTH = 7;
    private const int BASE_VISIBLE_DIVIDER_WIDTH = 5;

    /// <summary>
    /// Unscaled minimum widths by column index, so each rescale multiplies the base values rather
    /// than already scaled ones.
    /// </summary>
    private List<int> m_ColumnMinWidthList = new List<int>();

    private Color m_PlaceholderColor = Color.LightGray;
    private Font m_PlaceholderFont = SystemFonts.DefaultFont;
    private const string DEFAULT_PLACEHOLDER = "No rows";
    private string m_Placeholder = DEFAULT_PLACEHOLDER;

    /// <summary>
    /// Hover and drag state shared by the mouse handlers: OnMouseMove sets the hovered column and
    /// divider x, OnMouseDown turns the hover into a capture, and OnMouseUp clears it.
    /// </summary>
    private bool m_IsDividerHovered = false;
    private bool m_IsDividerCaptured = false;
    private int m_CapturedDividerPosition = 0;
    private int m_CapturedColumnIndex = -1;

    /// <summary>
    /// Client point the cursor was moved to on press; the drag distance on release is measured from
    /// its X.
    /// </summary>
    private Point m_CursorPosition = Point.Empty;
    private bool m_Once = true;

    [Category("Appearance")]
    public Color PlaceholderColor
    {
      get { return m_PlaceholderColor; }
      set
      {
        if (m_PlaceholderColor != value)
        {
          m_PlaceholderColor = value;
          Invalidate();
        }
      }
    }

    [Category("Appearance")]
    public Font PlaceholderFont
    {
      get { return m_PlaceholderFont; }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value", "The value of the parameter is null.");
        }
        // Compared by reference, so an equal but distinct Font instance still replaces the current
        // one and repaints.
        if (!ReferenceEquals(m_PlaceholderFont, value))
        {
          m_PlaceholderFont = value;
          Invalidate();
        }
      }
    }

    [Category("Data")]
    [DefaultValue(DEFAULT_PLACEHOLDER)]
    public string Placeholder
    {
      get { return m_Placeholder; }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value", "The value of the parameter is null.");
        }
        if (m_Placeholder != value)
        {
          m_Placeholder = value;
          Invalidate();
        }
      }
    }

    public DataGrid()
    {
      // ResizeRedraw repaints the whole control on resize so the placeholder stays centered; the
      // other flags draw through a buffer to reduce flicker.
      this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
    }

    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
      // Calls repeating the last factor are skipped. With factor 1.5 the divider width 7 becomes
      // 10 and the visible width 5 becomes 7 after truncation, and a recorded minimum of 20
      // becomes 30.
      if (factor != m_DpiScale)
      {
        base.ScaleControl(factor, specified);
        m_DpiScale = factor;
        m_DividerWidth = (int)(factor.Width * BASE_DIVIDER_WIDTH);
        m_VisibleDividerWidth = (int)(factor.Width * BASE_VISIBLE_DIVIDER_WIDTH);
        for (var i = 0; i < Columns.Count; i++)
        {
          // The first call records every column's minimum; later calls record only columns added
          // since, keeping the earlier base values.
          if (m_Once || i >= m_ColumnMinWidthList.Count)
          {
            m_ColumnMinWidthList.Add(Columns[i].MinimumWidth);
          }
          Columns[i].MinimumWidth = (int)(factor.Width * m_ColumnMinWidthList[i]);
        }
        m_Once = false;
      }
    }

    protected override void OnPaint(PaintEventArgs args)
    {
      base.OnPaint(args);
      var graphics = args.Graphics;
      // Drawn over the whole client area, centered both ways, only when the grid has no rows.
      if (RowCount == 0)
      {
        using (var brush = new SolidBrush(m_PlaceholderColor))
        using (var format = new StringFormat())
        {
          format.Alignment = StringAlignment.Center;
          format.LineAlignment = StringAlignment.Center;
          graphics.DrawString(m_Placeholder, m_PlaceholderFont, brush, ClientRectangle, format);
        }
      }
      // During a drag a hatched bar of the visible divider width is centered on the clamped
      // divider position over the full display height.
      if (m_IsDividerCaptured)
      {
        using (var brush = new HatchBrush(HatchStyle.Percent50, Color.DarkGray, Color.Transparent))
        {
          var rect = new Rectangle(
              m_CapturedDividerPosition - m_VisibleDividerWidth / 2,
              DisplayRectangle.Top,
              m_VisibleDividerWidth,
              DisplayRectangle.Height);
          graphics.FillRectangle(brush, rect);
        }
      }
    }

    protected override void OnMouseDown(MouseEventArgs args)
    {
      base.OnMouseDown(args);
      // A press starts a drag only when the last mouse move found a divider and no drag is already
      // in progress.
      if (args.Button == MouseButtons.Left && m_IsDividerHovered && !m_IsDividerCaptured)
      {
        m_IsDividerCaptured = true;
        // The cursor is moved onto the divider so the later distance reflects only the drag, not
        // where in the hit zone the press landed; Capture keeps mouse events coming if the pointer
        // leaves the control.
        m_CursorPosition = new Point(m_CapturedDividerPosition, args.Y);
        this.Capture = true;
        this.Cursor = Cursors.SizeWE;
        Cursor.Position = PointToScreen(m_CursorPosition);
        Invalidate();
      }
    }

    protected override void OnMouseUp(MouseEventArgs args)
    {
      base.OnMouseUp(args);

      if (args.Button == MouseButtons.Left && m_IsDividerCaptured)
      {
        var column = Columns[m_CapturedColumnIndex];
        var lastWidth = column.MinimumWidth;
        // The new width is the old width plus the horizontal drag, clamped between the column
        // minimum and its width plus what all columns after it in display order can give up down
        // to their minimums. Example: width 100, minimum 20, one later column 80 wide with minimum
        // 30, cursor at x 300: releasing at 350 gives 150, releasing at 200 gives 20.
        var width = column.Width + (args.X - m_CursorPosition.X);
        var maxWidth = column.Width;

        foreach (DataGridViewColumn col in this.Columns)
        {
          if (column.DisplayIndex < col.DisplayIndex)
          {
            maxWidth += col.Width - col.MinimumWidth;
          }
        }

        column.Width = Math.Max(lastWidth, Math.Min(width, maxWidth));

        m_IsDividerCaptured = false;
        m_CursorPosition = Point.Empty;
        this.Capture = false;
        this.Cursor = Cursors.Default;
        Invalidate();
      }
    }

    protected override void OnMouseMove(MouseEventArgs args)
    {
      base.OnMouseMove(args);

      if (m_IsDividerCaptured)
      {
        var column = Columns[m_CapturedColumnIndex];

        // The same limits expressed as divider x positions; with the numbers above the preview
        // moves between 220 and 350.
        var minPosition = m_CursorPosition.X - (column.Width - column.MinimumWidth);
        var maxPosition = m_CursorPosition.X;

        foreach (DataGridViewColumn col in this.Columns)
        {
          if (column.DisplayIndex < col.DisplayIndex)
          {
            maxPosition += col.Width - col.MinimumWidth;
          }
        }

        m_CapturedDividerPosition = Math.Max(minPosition, Math.Min(args.X, maxPosition));
        Invalidate();
        return;
      }

      // With no drag in progress, the hover state is recomputed on every move and reset when the
      // pointer is not near a header divider.
      var capturedIndex = -1;
      var capturedPosition = 0;
      var isDividerHovered = false;

      var hitTest = HitTest(args.X, args.Y);
      if (hitTest.Type == DataGridViewHitTestType.ColumnHeader)
      {
        var column = Columns[hitTest.ColumnIndex];
        var previous = Columns.GetPreviousColumn(column, DataGridViewElementStates.Visible, DataGridViewElementStates.None);
        // Near a column's left edge the divider belongs to the previous visible column and sits at
        // this column's x; near its right edge it belongs to this column, except for the last
        // column by display index.
        if (previous != null && args.X - hitTest.ColumnX < m_DividerWidth)
        {
          capturedIndex = previous.Index;
          capturedPosition = hitTest.ColumnX;
          isDividerHovered = true;
        }
        else if (column.DisplayIndex != Columns.Count - 1 && (hitTest.ColumnX + column.Width) - args.X < m_DividerWidth)
        {
          capturedIndex = column.Index;
          capturedPosition = hitTest.ColumnX + column.Width;
          isDividerHovered = true;
        }
      }
      m_CapturedColumnIndex = capturedIndex;
      m_CapturedDividerPosition = capturedPosition;
      m_IsDividerHovered = isDividerHovered;
      this.Cursor = isDividerHovered ? Cursors.SizeWE : Cursors.Default;

    }

  }
}
