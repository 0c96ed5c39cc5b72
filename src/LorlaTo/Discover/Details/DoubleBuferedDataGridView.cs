/*
 * Extends DataGridView with double-buffered painting, a centred placeholder when the grid has no
 * rows, and its own drag resizing of columns from the header. Moving the mouse over a header
 * divider records which column and edge are targeted. A left press then captures the mouse and
 * snaps the cursor onto the divider. Further moves clamp and repaint a hatched guide line, and the
 * release applies the horizontal drag distance to the column width. ScaleControl rescales the hit
 * width, the line width and the column minimums for DPI.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;

using LorlaTo.Localization;

namespace LorlaTo.Discover.Details
{
    public class DoubleBuferedDataGridView : DataGridView
    {
        /// <summary>
        /// Index of the column whose width a drag changes; it is set by hovering over a divider and
        /// stays at its last value, which is -1 before the first hover.
        /// </summary>
        private int ColumnIndex = -1;
        /// <summary>
        /// Distance in pixels from a header edge that still counts as being on the divider.
        /// </summary>
        private int ColumnDividerWidth = COLUMN_DIVIDER_WIDTH;
        private int ResizeLineWidth = RESIZE_LINE_WIDTH;
        /// <summary>
        /// True from a left press on a divider until the left release; CanResize records whether
        /// the last hover was on a divider and gates the press.
        /// </summary>
        private bool IsColumnResizing;
        private bool CanResize;
        /// <summary>
        /// X of the hovered divider, then of the guide line while dragging, in client pixels.
        /// </summary>
        private int LinePosition;
        /// <summary>
        /// Divider point where the drag began; the release measures the width change from its X.
        /// </summary>
        private Point MouseCoords = Point.Empty;

        /// <summary>
        /// These sizes are pixels at 96 DPI, and ScaleControl multiplies them. Until it runs, the
        /// unscaled sizes are used.
        /// </summary>
        private const int COLUMN_DIVIDER_WIDTH = 7;
        private const int RESIZE_LINE_WIDTH = 5;
        private const int COLUMN_MINIMUM_WIDTH = 100;

        public DoubleBuferedDataGridView()
        {
            // Paints only in WM_PAINT through an off-screen buffer, and repaints fully on resize
            // so the centred placeholder follows the client size.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint|ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Near a column's left edge the previous column is targeted, and near its right edge the
        /// column itself; the first column's left edge and the last column's right edge never
        /// count. Example: a column at X 200 with width 150 and divider width 7 gives the previous
        /// column and pos 200 for X 204, and this column and pos 350 for X 346. Any other point
        /// returns false with index -1.
        /// </summary>
        private bool IsOnDivider(Point o, out int index, out int pos)
        {
            var hit = HitTest(o.X, o.Y);
            if (hit.Type == DataGridViewHitTestType.ColumnHeader)
            {
                DataGridViewColumn col = Columns[hit.ColumnIndex];

                if (col.Index != 0 && (o.X - hit.ColumnX) < ColumnDividerWidth)
                {
                    index = (col.Index - 1);
                    pos = hit.ColumnX;
                    return true;
                }

                if (col.Index != (ColumnCount - 1) && (hit.ColumnX + col.Width - o.X) < ColumnDividerWidth)
                {
                    index = col.Index;
                    pos = hit.ColumnX + col.Width;
                    return true;
                }
            }

            index = -1;
            pos = 0;
            return false;
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            // The result is truncated: at factor 1.5 the divider width becomes 10 and the line
            // width 7, cut from 10.5 and 7.5.
            ColumnDividerWidth = (int)(factor.Width * COLUMN_DIVIDER_WIDTH);
            ResizeLineWidth = (int)(factor.Width * RESIZE_LINE_WIDTH);

            foreach (DataGridViewColumn o in Columns)
            {
                // Only columns present when this runs get the scaled minimum, which is 150 at
                // factor 1.5.
                o.MinimumWidth = (int)(factor.Width * COLUMN_MINIMUM_WIDTH);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // With no rows, the localized no-entries text is drawn centred over the client area on
            // top of the base painting.
            if (RowCount == 0)
            {
                using (Brush brush = new SolidBrush(Color.LightGray))
                {
                    using (Font font = new Font("Segoe UI", 16, FontStyle.Bold))
                    {
                        using (StringFormat format = new StringFormat()
                        {
                            Alignment = StringAlignment.Center,
                            LineAlignment = StringAlignment.Center
                        })
                        {
                            e.Graphics.DrawString(Lang.DSCV_DTS_NO_ENTRIES, font, brush, ClientRectangle, format);
                        }
                    }
                }
            }

            if (IsColumnResizing)
            {
                using (Brush brush = new HatchBrush(HatchStyle.Percent50, Color.DarkGray, Color.Transparent))
                {
                    // The guide band starts 2 pixels left of LinePosition and spans the full
                    // display height.
                    Rectangle rc = new Rectangle(LinePosition - 2, DisplayRectangle.Y, ResizeLineWidth, DisplayRectangle.Height);
                    e.Graphics.FillRectangle(brush, rc);
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (IsColumnResizing)
            {
                var col = Columns[ColumnIndex];
                // At the left limit the column has shrunk to its minimum width; at the right limit
                // every column to its right has shrunk to its minimum. Example: a drag origin of
                // 350, width 150 and minimum 100 give minPos 300; right columns 200 and 120 wide
                // with minimum 100 give maxPos 470.
                int minPos = MouseCoords.X - col.Width + col.MinimumWidth;
                int maxPos = MouseCoords.X;
                for (int i = ColumnIndex + 1; i < ColumnCount; ++i)
                {
                    maxPos += Columns[i].Width - Columns[i].MinimumWidth;
                }

                LinePosition = Math.Max(minPos, Math.Min(e.X, maxPos));
                Invalidate();
            }
            else
            {
                // When no drag is in progress, hovering only updates the target and the cursor; a
                // miss leaves ColumnIndex and LinePosition unchanged.
                if (IsOnDivider(e.Location, out int index, out int pos))
                {
                    CanResize = true;
                    ColumnIndex = index;
                    LinePosition = pos;
                    Cursor = Cursors.SizeWE;
                }
                else
                {
                    CanResize = false;
                    Cursor = Cursors.Default;
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (IsColumnResizing == false && CanResize)
                {
                    IsColumnResizing = true;
                    Capture = true;
                    Cursor = Cursors.SizeWE;

                    // The drag origin is the divider itself, and the cursor is moved there, so
                    // later X offsets are measured from the exact edge rather than from where the
                    // press landed.
                    MouseCoords = new Point(LinePosition, e.Y);
                    Cursor.Position = PointToScreen(MouseCoords);
                    Invalidate();
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (IsColumnResizing)
                {
                    IsColumnResizing = false;
                    Capture = false;
                    Cursor = Cursors.Default;

                    var col = Columns[ColumnIndex];
                    // The width grows by the horizontal distance from the drag origin to the
                    // release point, but never drops below the column minimum.
                    col.Width = Math.Max(col.MinimumWidth, col.Width + (e.X - MouseCoords.X));
                    Invalidate();
                }
            }
            base.OnMouseUp(e);
        }
    }
}
