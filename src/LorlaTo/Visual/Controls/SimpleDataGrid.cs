using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LorlaTo.Core.Exceptions;

namespace LorlaTo.Visual.Controls
{
    /// <summary>
    /// Created to enable engine-level DPI scaling in RETAIL product.
    /// </summary>
    public class SimpleDataGrid : DataGridView
    {
        // DPI scaling factor that should be used to fix column width when row data grid is scaled.
        private SizeF m_DpiScale;

        // Whether user can drag a column border to resize a column.
        private bool m_IsDragPossible;

        // Whether user is currently dragging a column border to resize a column.
        private bool m_IsDragCaptured;

        // Position of a border being dragged to resize a column.
        private Point m_DragPosition;

        // Pixel size of a column border that makes possible to drag the border.
        private int m_ColumnDividerWidth;

        // Index of a column that is being resized.
        private int m_ColumnIndex;

        // Horizontal position of the vertical line that indicates potential column extention limit.
        private int m_LinePosition;

        // Pixel width of the vertical line that indicates potential column extention limit.
        private int m_LineWidth;

        // String rendering options when data grid is empty.
        private Color m_PlaceholderColor;
        private Font m_PlaceholderFont;
        private string m_Placeholder;

        /// <summary>
        /// Gets or sets a color that is used when rendering placeholder text.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        public Color PlaceholderColor
        {
            get { return m_PlaceholderColor; }
            // The grid is repainted only when the color actually changes.
            set { if (m_PlaceholderColor != value) { m_PlaceholderColor = value; Invalidate(); } }
        }

        /// <summary>
        /// Gets or sets a font that is used when rendering placeholder text.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        public Font PlaceholderFont
        {
            get { return m_PlaceholderFont; }
            // Null is rejected because OnPaint always draws the placeholder with this font.
            set { if (value == null) { throw new PropertyAssignmentException(value, "PlaceholderFont"); } if (m_PlaceholderFont != value) { m_PlaceholderFont = value; Invalidate(); } }
        }

        /// <summary>
        /// Gets or sets a string that should be displayed when there is no data to show.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.DefaultValue("")]
        public string Placeholder
        {
            get { return m_Placeholder; }
            // Null is rejected. An empty string turns the placeholder off, since OnPaint skips
            // drawing it.
            set { if (value == null) { throw new PropertyAssignmentException(value, "Placeholder"); } if (m_Placeholder != value) { m_Placeholder = value; Invalidate(); } }
        }

        /// <summary>
        /// Created to enable engine-level DPI scaling in RETAIL product.
        /// </summary>
        public SimpleDataGrid()
        {
            m_DpiScale = SizeF.Empty;
            m_IsDragPossible = false;
            m_IsDragCaptured = false;
            m_DragPosition = Point.Empty;
            // Divider and line widths are in unscaled pixels. ScaleControl multiplies them by the
            // DPI factor.
            m_ColumnDividerWidth = 7;
            // A value of -1 means no column has been picked for resizing yet.
            m_ColumnIndex = -1;
            m_LinePosition = 0;
            m_LineWidth = 5;

            m_PlaceholderColor = Color.LightGray;
            m_PlaceholderFont = SystemFonts.DefaultFont;
            m_Placeholder = String.Empty;

            // Double buffering keeps the hatch line from flickering, since the grid is repainted
            // on every mouse move during a drag. ResizeRedraw keeps the placeholder centered after
            // a resize.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        }

        #region Private methods

        /// <summary>
        /// Returns true when the point lies in a column header within m_ColumnDividerWidth pixels
        /// of a border that may be dragged. index receives the column to the left of that border
        /// and line receives the border's x position. The left edge of the first column and the
        /// right edge of the last column are never reported.
        /// </summary>
        private bool IsOnDivider(Point position, out int index, out int line)
        {
            index = -1;
            line = 0;
            bool done = false;

            DataGridView.HitTestInfo info = HitTest(position.X, position.Y);
            if (info.Type == DataGridViewHitTestType.ColumnHeader)
            {
                DataGridViewColumn column = Columns[info.ColumnIndex];
                // Near the left edge, the border belongs to the previous column, so that column is
                // the one resized.
                if (column.Index != 0 && position.X - info.ColumnX < m_ColumnDividerWidth)
                {
                    index = column.Index - 1;
                    line = info.ColumnX;
                    done = true;
                }
                else if (column.Index != this.ColumnCount - 1 && (info.ColumnX + column.Width) - position.X < m_ColumnDividerWidth)
                {
                    // Near the right edge, the column under the pointer is resized.
                    index = column.Index;
                    line = info.ColumnX + column.Width;
                    done = true;
                }
            }

            return done;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Created to enable engine-level DPI scaling in RETAIL product.
        /// Be informed that this method is not to properly fix fonts when high-DPI setting is used.
        /// </summary>
        /// <param name="factor">DPI scaling factor.</param>
        /// <param name="specified">Implementation-specific.</param>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // Base scaling runs first. Sizes are multiplied only when the factor differs from the
            // last one seen. For example, a factor of 1.5 turns the divider width 7 into 10 and
            // the line width 5 into 7, because the cast truncates. Only the columns present at
            // this moment get their minimum widths scaled.
            base.ScaleControl(factor, specified);
            if (factor != m_DpiScale)
            {
                m_DpiScale = factor;
                m_ColumnDividerWidth = (int)(factor.Width * m_ColumnDividerWidth);
                m_LineWidth = (int)(factor.Width * m_LineWidth);
                foreach (DataGridViewColumn column in this.Columns)
                {
                    column.MinimumWidth = (int)(factor.Width * column.MinimumWidth);
                }
            }
        }

        /// <summary>
        /// Redraws the control.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnPaint(PaintEventArgs args)
        {
            if (args == null) { throw new ParameterException("args", args, null); }

            // The grid paints first, so the placeholder and the drag line are drawn over it.
            base.OnPaint(args);

            // Check if we're empty
            if (this.RowCount == 0 && !Object.Equals(m_Placeholder, String.Empty))
            {
                // The placeholder is drawn only when there are no rows and the text is not empty.
                // It is centered in the client rectangle.
                using (Brush brush = new SolidBrush(m_PlaceholderColor))
                {
                    using (var format = new StringFormat())
                    {
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Center;
                        args.Graphics.DrawString(m_Placeholder, m_PlaceholderFont, brush, ClientRectangle, format);
                    }
                }
            }

            // Draw 50% hatch line
            if (m_IsDragCaptured)
            {
                using (Brush brush = new HatchBrush(HatchStyle.Percent50, Color.DarkGray, Color.Transparent))
                {
                    // The line starts 2 pixels left of the border, so the unscaled 5-pixel line
                    // straddles it.
                    var rect = new Rectangle(m_LinePosition - 2, this.DisplayRectangle.Y, m_LineWidth, this.DisplayRectangle.Height);
                    args.Graphics.FillRectangle(brush, rect);
                }
            }
        }

        /// <summary>
        /// Starts dragging if left-click was done and positioned on a divider.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnMouseDown(MouseEventArgs args)
        {
            if (args == null) { throw new ParameterException("args", args, null); }

            // A drag starts only if the last mouse move found a divider and no drag is already
            // running.
            if (args.Button == MouseButtons.Left && m_IsDragPossible && !m_IsDragCaptured)
            {
                m_IsDragCaptured = true;
                // The anchor is the border's x, not the click's x. The cursor is moved onto the
                // border, so later offsets are measured from the border itself.
                m_DragPosition = new Point(m_LinePosition, args.Y);
                // Capturing the mouse keeps move and up events arriving when the pointer leaves
                // the control.
                this.Capture = true;
                Cursor.Position = PointToScreen(m_DragPosition);
                this.Invalidate();
            }

            base.OnMouseDown(args);
        }

        /// <summary>
        /// Acquires mouse coordinates.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnMouseMove(MouseEventArgs args)
        {
            if (args == null) { throw new ParameterException("args", args, null); }

            base.OnMouseMove(args);

            // Check for dragging
            if (m_IsDragCaptured)
            {
                DataGridViewColumn column = this.Columns[m_ColumnIndex];
                // The line is clamped between two limits. minX is the border minus how far this
                // column can shrink. maxX is the border plus the shrink room of every column to
                // its right. For example, with the border at 200, a column of width 120 with
                // minimum 20, and two columns to the right with 30 spare each, the range is 100 to
                // 260.
                int minX = m_DragPosition.X - (column.Width - column.MinimumWidth);
                int maxX = m_DragPosition.X;
                for (int i = m_ColumnIndex + 1; i < this.ColumnCount; ++i)
                {
                    maxX += this.Columns[i].Width - this.Columns[i].MinimumWidth;
                }

                m_LinePosition = Math.Max(minX, Math.Min(args.X, maxX));

                this.Invalidate();
            }
            else
            {
                int index, line;
                if (IsOnDivider(args.Location, out index, out line))
                {
                    // The resize cursor shows that pressing here starts a drag.
                    m_IsDragPossible = true;
                    m_ColumnIndex = index;
                    m_LinePosition = line;
                    this.Cursor = Cursors.SizeWE;
                }
                else
                {
                    m_IsDragPossible = false;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Stops dragging if left-click was released.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnMouseUp(MouseEventArgs args)
        {
            if (args == null) { throw new ParameterException("args", args, null); }

            if (args.Button == MouseButtons.Left && m_IsDragCaptured)
            {
                m_IsDragCaptured = false;
                // Capture is released before the width changes, so later mouse events go back to
                // normal routing.
                this.Capture = false;
                DataGridViewColumn column = this.Columns[m_ColumnIndex];
                // The new width is the old width plus the distance from the anchor to the release
                // point, never below the minimum. For example, an anchor at 200, a release at 250
                // and a width of 100 give 150.
                column.Width = Math.Max(column.MinimumWidth, column.Width + (args.X - m_DragPosition.X));
                this.Invalidate();
            }

            base.OnMouseUp(args);
        }

        #endregion
    }
}
