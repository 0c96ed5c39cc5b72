/*
 * Drives a DataGridView whose column headers are drawn, hit-tested and dragged by hand, and whose
 * column layout and sorting are kept between runs. OnLoad must run once after ColumnBehavior and
 * RowAppearance are set. It builds the gradient brushes, restores the saved configuration and
 * builds the header context menu; until it runs, OnPaint only fills the client area white. The
 * mouse handlers form a small state machine over shared fields: a left press starts either a
 * resize or a possible click or reorder, mouse moves advance it, and the release finishes it by
 * resizing, moving a column or sorting. Width, order, visibility and sort changes are written back
 * to the configuration only after restoration has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using LorlaTo.Controls;
using LorlaTo.Localization;
using LorlaTo.Properties;
using MenuItem = LorlaTo.Controls.MenuItem;

namespace LorlaTo.Discover.Components
{
    public sealed partial class CustomDataGridView : DataGridView
    {
        #region Construct/destruct

        public CustomDataGridView()
        {
            // Double buffering and redraw on resize keep the hand-drawn headers from flickering,
            // and AllPaintingInWmPaint does all painting, including the background, in the paint
            // message.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        #endregion Construct/destruct

        #region Public methods

        /// <summary>
        /// Prepares paint tools, restores saved columns configuration and creates column headers context menu
        /// </summary>
        public void OnLoad()
        {
            // Switches OnPaint from the plain white fill to full painting, which depends on the
            // brushes created below.
            m_IsRelease = true;

            // Covers the header row: the client width scaled by ScaleFactor.X, ColumnHeadersHeight
            // tall. It sets the vertical extent of the header gradients and is also the area
            // invalidated when the hover or click highlight changes.
            m_HeadersRectangle = new Rectangle(0, 0, (int)(DiscoverView.ScaleFactor.X * ClientRectangle.Width), ColumnHeadersHeight);

            // The colors stay empty here because OnCellPainting sets LinearColors before every
            // header cell fill; only the vertical extent taken from m_HeadersRectangle matters at
            // creation.
            m_HeaderBackgroundOverlayBrush = new LinearGradientBrush(m_HeadersRectangle, Color.Empty, Color.Empty, LinearGradientMode.Vertical);
            // The sorted header fill and border use the same header-row extent, so every sorted
            // header fades from its upper to its lower color over ColumnHeadersHeight.
            m_SortedHeaderBackgroundBrush = new LinearGradientBrush(m_HeadersRectangle, s_SortedHeaderBackgroundUpperColor, s_SortedHeaderBackgroundLowerColor, LinearGradientMode.Vertical);
            m_SortedHeaderBorderPen.Brush = new LinearGradientBrush(m_HeadersRectangle, s_SortedHeaderBorderUpperColor, s_SortedHeaderBorderLowerColor, LinearGradientMode.Vertical);

            // A diagonal gradient from (0,0) to the scaled stripe size whose blend jumps from the
            // odd to the even color at the midpoint, giving hard-edged diagonal stripes as the
            // pattern repeats. At scale 1 the vector is (10,10): the first half of each repeat is
            // the odd color and the second half the even one.
            m_GhostBackgroundStripedBrush = new LinearGradientBrush(PointF.Empty, new PointF(DiscoverView.ScaleFactor.X * GHOST_COLUMN_STRIPE_SIZE, DiscoverView.ScaleFactor.Y * GHOST_COLUMN_STRIPE_SIZE), Color.Empty, Color.Empty)
            {
                InterpolationColors = new ColorBlend
                {
                    Colors = new[]
                    {
                        s_GhostBackgroundOddStripeColor,
                        s_GhostBackgroundOddStripeColor,
                        s_GhostBackgroundEvenStripeColor,
                        s_GhostBackgroundEvenStripeColor
                    },
                    Positions = new[] { 0f, 0.49f, 0.5f, 1f }
                }
            };

            // Alpha 230 of the grid's own background lets discarded rows show through only faintly
            // when OnRowPostPaint lays this over them.
            m_DiscardedRowOverlayBrush.Color = Color.FromArgb(230, BackgroundColor);

            // Restoration comes first so the menu built next reads the restored Visible flags for
            // its check marks and visible-column counts.
            RestoreColumnConfiguration();
            CreateColumnHeadersContextMenu();
        }

        #endregion Public methods

        #region Events

        protected override void OnPaint(PaintEventArgs args)
        {
            if (m_IsRelease)
            {
                // The sort highlight and the reorder ghost are drawn after the base paint so they
                // sit on top of the cells and headers.
                base.OnPaint(args);

                // Skipped while no column is sorted (INVALID_INDEX) or when
                // ColumnBehavior.IsSortColumnVisible returns false.
                if (ColumnBehavior.IsSortColumnVisible() && m_SortedColumnIndex != INVALID_INDEX)
                {
                    PaintSelectedHeader(args);
                }

                if (m_IsColumnReordering)
                {
                    // The ghost is drawn only while a drag has passed the reorder threshold, not
                    // during a plain press.
                    PaintColumnGhost(args);
                }
            }
            else
            {
                // In designer mode GDI+ functions on gradient brushes do not work.
                // So we just fill background with white and pass next steps.
                args.Graphics.FillRectangle(Brushes.White, ClientRectangle);
            }
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs args)
        {
            // HEADER_INDEX (-1) is the row index DataGridView gives column header cells.
            if (args.RowIndex == HEADER_INDEX)
            {
                // The clicked state wins over hover, and hover over the normal look. Each branch
                // recolors the same solid and gradient brushes, which are reused for every header
                // cell.
                if (args.ColumnIndex == m_ClickedHeaderCellIndex)
                {
                    m_HeaderBackgroundBrush.Color = s_ClickedHeaderBackgroundColor;
                    m_HeaderBackgroundOverlayBrush.LinearColors = new[]
                    {
                        s_ClickedHeaderBackgroundOverlayUpperColor,
                        s_ClickedHeaderBackgroundOverlayLowerColor
                    };
                }
                else if (args.ColumnIndex == m_HoveredHeaderCellIndex)
                {
                    m_HeaderBackgroundBrush.Color = s_HoveredHeaderBackgroundColor;
                    m_HeaderBackgroundOverlayBrush.LinearColors = new[]
                    {
                        s_HoveredHeaderBackgroundOverlayUpperColor,
                        s_HoveredHeaderBackgroundOverlayLowerColor
                    };
                }
                else
                {
                    m_HeaderBackgroundBrush.Color = s_HeaderBackgroundColor;
                    m_HeaderBackgroundOverlayBrush.LinearColors = new[]
                    {
                        s_HeaderBackgroundOverlayUpperColor,
                        s_HeaderBackgroundOverlayLowerColor
                    };
                }
                args.Graphics.FillRectangle(m_HeaderBackgroundBrush, args.CellBounds);

                // The sorted header gets no overlay or white frame here, because
                // PaintSelectedHeader later draws its own fill, border and triangle over it.
                if (ColumnBehavior.IsSortColumnVisible() == false || args.ColumnIndex != m_SortedColumnIndex)
                {
                    // The overlay covers the lower half of the cell: top offset floor(h/2), height
                    // ceil(h/2). With h=23 it starts 11 pixels down and is 12 tall, so for odd
                    // heights too it ends exactly at the cell bottom.
                    args.Graphics.FillRectangle(m_HeaderBackgroundOverlayBrush, new Rectangle(args.CellBounds.Left, args.CellBounds.Top + (int)Math.Floor(0.5 * args.CellBounds.Height), args.CellBounds.Width, (int)Math.Ceiling(0.5 * args.CellBounds.Height)));

                    // When the column's DisplayIndex equals FirstDisplayedScrollingColumnIndex,
                    // the inner white frame starts one pixel further right and is one pixel
                    // narrower; otherwise it keeps the plain inset.
                    int widthDecrement = Columns[args.ColumnIndex].DisplayIndex == FirstDisplayedScrollingColumnIndex ? 1 : 0;
                    args.Graphics.DrawRectangle(m_HeaderBackgroundFramePen, args.CellBounds.Left + widthDecrement, args.CellBounds.Top + 1, args.CellBounds.Width - 2 - widthDecrement, args.CellBounds.Height - 3);
                }

                // XOR flips the Background flag. When the grid asked for background painting, the
                // cell painter then skips it and the custom fill above stays, while text, glyphs
                // and the other parts are still drawn.
                args.Paint(args.ClipBounds, args.PaintParts ^ DataGridViewPaintParts.Background);

                // A one-pixel border line along the bottom of each header cell.
                args.Graphics.DrawLine(m_HeaderBorderPen, args.CellBounds.Left, args.CellBounds.Bottom - 1, args.CellBounds.Right - 1, args.CellBounds.Bottom - 1);
            }
            else
            {
                // The row appearance provider may change a row's text color. The original is saved
                // and put back after painting so the changed color does not stay in the style
                // object.
                Color cellForegroundColor = args.CellStyle.ForeColor;
                args.CellStyle.ForeColor = RowAppearance.GetModifiedForegroundColorForRow(args.RowIndex, cellForegroundColor);
                args.Paint(args.ClipBounds, args.PaintParts);
                args.CellStyle.ForeColor = cellForegroundColor;
            }

            // Marking the event handled stops DataGridView from painting the cell again itself;
            // base.OnCellPainting still raises CellPainting for outside subscribers.
            args.Handled = true;

            base.OnCellPainting(args);
        }

        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs args)
        {
            // Discarded rows get the translucent background overlay. A kept row is underlined when
            // it is the last row or the next row is discarded, marking the boundary. The RowCount
            // - 1 test runs first, so RowIndex + 1 is never checked past the end.
            if (RowAppearance.IsRowDiscarded(args.RowIndex))
            {
                args.Graphics.FillRectangle(m_DiscardedRowOverlayBrush, args.RowBounds);
            }
            else if (args.RowIndex == RowCount - 1 || RowAppearance.IsRowDiscarded(args.RowIndex + 1))
            {
                args.Graphics.DrawLine(m_LastNotDiscardedRowBorderPen, args.RowBounds.Left, args.RowBounds.Bottom - 1, args.RowBounds.Right, args.RowBounds.Bottom - 1);
            }

            base.OnRowPostPaint(args);
        }

        protected override void OnMouseDown(MouseEventArgs args)
        {
            // For a left press, the resize hot zone is tested before the header body, so a press
            // near a column edge never starts sorting or reordering.
            int columnHeaderIndex;

            // Check mouse events from left button
            if (args.Button == MouseButtons.Left)
            {
                // Check mouse is on column resizing position
                if (HeaderCellResizeHitTest(args.X, args.Y, out columnHeaderIndex) && ColumnBehavior.CanResizeColumn(Columns[columnHeaderIndex].Name))
                {
                    // Keeps the column's width and the press point. OnMouseMove adds the
                    // horizontal mouse travel to that saved width, and OnMouseUp ends the resize.
                    m_IsColumnResizing = true;
                    m_ResizedColumnIndex = columnHeaderIndex;
                    m_SavedMouseCoords = args.Location;
                    m_SavedColumnWidth = Columns[columnHeaderIndex].Width;

                    // Capture keeps mouse moves and the release coming to the grid even if the
                    // pointer leaves it during the drag.
                    Capture = true;
                    Cursor = Cursors.SizeWE;
                }
                // Check mouse is on column header region
                else if (HeaderCellHitTest(args.X, args.Y, out columnHeaderIndex))
                {
                    // Save clicked column for sorting purposes
                    if (ColumnBehavior.CanSortByColumn(Columns[columnHeaderIndex].Name))
                    {
                        // This is only a pending click. OnMouseUp sorts by it unless a drag past
                        // REORDER_MIN_SHIFT turns the press into a reorder, which clears this
                        // index.
                        m_ClickedHeaderCellIndex = columnHeaderIndex;
                        Invalidate(m_HeadersRectangle);
                    }

                    // Save columns reordering parameters
                    if (ColumnBehavior.CanReorderColumn(Columns[columnHeaderIndex].Name))
                    {
                        // Arms a possible reorder without starting it. The ghost starts as the
                        // pressed column's visible header area, one pixel narrower than the
                        // column. The dragged and target indexes both point at the pressed column,
                        // so releasing without moving changes nothing.
                        m_MouseLeftButtonPressed = true;
                        m_MouseLeftButtonPressedCoords = args.Location;
                        m_ReorderedColumnIndex = columnHeaderIndex;
                        m_ReplacedColumnIndex = columnHeaderIndex;
                        m_ColumnGhostRectangle = GetColumnDisplayRectangle(columnHeaderIndex, true);
                        m_ColumnGhostRectangle.Width = Columns[columnHeaderIndex].Width - 1;
                        m_ColumnGhostGlueSide = Side.None;
                    }
                }
            }
            // Else check mouse events from right button
            else if (args.Button == MouseButtons.Right)
            {
                // Check context menu possibility
                if (HeaderCellHitTest(args.X, args.Y, out columnHeaderIndex) && ColumnBehavior.CanOpenContextMenuOnColumn(Columns[columnHeaderIndex].Name))
                {
                    // The column visibility menu opens at the click point, and only over headers
                    // whose behavior allows it.
                    m_ColumnHeadersMenu.Show(this, args.Location, ToolStripDropDownDirection.Default);
                }
            }

            base.OnMouseDown(args);
        }

        protected override void OnMouseMove(MouseEventArgs args)
        {
            // If column is resizing, we have to correctly resize it
            if (m_IsColumnResizing)
            {
                // The width follows horizontal travel since the press: saved width 120, pressed at
                // x=300, now at x=340 gives 160. Moving left of the press point shrinks the
                // column.
                Columns[m_ResizedColumnIndex].Width = m_SavedColumnWidth + (args.X - m_SavedMouseCoords.X);
            }
            else
            {
                int columnHeaderIndex;

                // If column is reordering, we have to calculate column, which will replace reordering column
                // and correct ghost parameters
                if (m_IsColumnReordering)
                {
                    // Check column is reorderind and headers counts miss
                    if (HeaderCellHitTest(args.X, 0, out columnHeaderIndex) && ColumnBehavior.CanReplaceColumn(Columns[columnHeaderIndex].Name) && columnHeaderIndex != m_ReplacedColumnIndex)
                    {
                        // Hit testing at y=0 keeps the target on the header row whatever the
                        // pointer's height. The ghost moves only back to the dragged column or
                        // onto a column whose header is fully shown (display width equals column
                        // width), so partly scrolled columns never become targets.
                        if (columnHeaderIndex == m_ReorderedColumnIndex || GetColumnDisplayRectangle(columnHeaderIndex, true).Width == Columns[columnHeaderIndex].Width)
                        {
                            m_ReplacedColumnIndex = columnHeaderIndex;

                            Rectangle headerCellRectangle = GetColumnDisplayRectangle(columnHeaderIndex, true);

                            // Back over the dragged column, the ghost returns home with no attach
                            // edge. A target earlier in display order aligns the ghost's left edge
                            // with the target's left; a later one aligns the ghost's right edge
                            // with the target's right.
                            if (columnHeaderIndex == m_ReorderedColumnIndex)
                            {
                                m_ColumnGhostRectangle.X = headerCellRectangle.X;
                                m_ColumnGhostGlueSide = Side.None;
                            }
                            else if (Columns[columnHeaderIndex].DisplayIndex < Columns[m_ReorderedColumnIndex].DisplayIndex) // Moving left
                            {
                                m_ColumnGhostRectangle.X = headerCellRectangle.Left;
                                m_ColumnGhostGlueSide = Side.Left;
                            }
                            else // Moving right
                            {
                                m_ColumnGhostRectangle.X = headerCellRectangle.Right - m_ColumnGhostRectangle.Width;
                                m_ColumnGhostGlueSide = Side.Right;
                            }

                            // The whole control is invalidated because the ghost can move anywhere
                            // along the header row and down the grid.
                            Invalidate();
                        }
                    }
                }
                else
                {
                    // Not check special situations
                    if (m_MouseLeftButtonPressed)
                    {
                        // Save column reordering performing and correct cursor
                        if (Math.Abs(args.X - m_MouseLeftButtonPressedCoords.X) >= REORDER_MIN_SHIFT)
                        {
                            m_IsColumnReordering = true;
                            // Clearing the clicked index cancels the pending sort, so releasing
                            // after a drag moves the column instead of sorting.
                            m_ClickedHeaderCellIndex= INVALID_INDEX;

                            Capture = true;
                            Invalidate();
                        }
                    }
                    else
                    {
                        // Highlight header region if resize position is detected
                        if (HeaderCellResizeHitTest(args.X, args.Y, out columnHeaderIndex) && ColumnBehavior.CanResizeColumn(Columns[columnHeaderIndex].Name))
                        {
                            // Hover over a resize zone shows the sizing cursor and highlights the
                            // header the zone belongs to.
                            Cursor = Cursors.SizeWE;

                            // Invalidating only when the hovered index changes keeps ordinary
                            // mouse moves from repainting the header row over and over.
                            if (m_HoveredHeaderCellIndex != columnHeaderIndex)
                            {
                                m_HoveredHeaderCellIndex = columnHeaderIndex;

                                Invalidate(m_HeadersRectangle);
                            }
                        }
                        // Highlight header region if header region is detected
                        else if (HeaderCellHitTest(args.X, args.Y, out columnHeaderIndex) && ColumnBehavior.CanSortByColumn(Columns[columnHeaderIndex].Name))
                        {
                            // Hover over a sortable header body restores the default cursor and
                            // highlights that header.
                            Cursor = Cursors.Default;

                            if (m_HoveredHeaderCellIndex != columnHeaderIndex)
                            {
                                m_HoveredHeaderCellIndex = columnHeaderIndex;

                                Invalidate(m_HeadersRectangle);
                            }
                        }
                        // If no regions are hovered, clear header cells highlightment
                        else if (m_HoveredHeaderCellIndex != INVALID_INDEX)
                        {
                            // Leaving every header region clears the highlight once; later moves
                            // skip this because the index is already INVALID_INDEX.
                            Cursor = Cursors.Default;

                            m_HoveredHeaderCellIndex = INVALID_INDEX;

                            Invalidate(m_HeadersRectangle);
                        }
                    }
                }
            }

            base.OnMouseMove(args);
        }

        protected override void OnMouseLeave(EventArgs args)
        {
            // Leaving the grid drops any header highlight and sizing cursor left from hovering.
            if (m_HoveredHeaderCellIndex != INVALID_INDEX)
            {
                Cursor = Cursors.Default;

                m_HoveredHeaderCellIndex = INVALID_INDEX;
                Invalidate(m_HeadersRectangle);
            }

            base.OnMouseLeave(args);
        }

        protected override void OnMouseUp(MouseEventArgs args)
        {
            // Check mouse events from left button
            if (args.Button == MouseButtons.Left)
            {
                // Cleared on every left release so later moves go back to hover handling.
                m_MouseLeftButtonPressed = false;

                // If column is resizing stop performing
                if (m_IsColumnResizing)
                {
                    // The width was already applied during the moves; OnColumnWidthChanged has
                    // saved it.
                    m_IsColumnResizing = false;
                    Capture = false;
                }
                // Else if column is reordering correct its index and Stop performing
                else if (m_IsColumnReordering)
                {
                    m_IsColumnReordering = false;
                    Capture = false;

                    // Setting DisplayIndex makes DataGridView shift the columns between the old
                    // and new place. The resulting change events reach
                    // OnColumnDisplayIndexChanged, which saves the new positions.
                    if (m_ReorderedColumnIndex != m_ReplacedColumnIndex)
                    {
                        Columns[m_ReorderedColumnIndex].DisplayIndex = Columns[m_ReplacedColumnIndex].DisplayIndex;
                    }

                    Invalidate();
                }
                // Else if header is clicked,sort this column
                else if (m_ClickedHeaderCellIndex != INVALID_INDEX)
                {
                    // Clicking the sorted column again flips the direction, and clicking another
                    // column keeps the current direction. For example: sorted by A descending, a
                    // click on A gives A ascending, then a click on B gives B ascending.
                    if (m_SortedColumnIndex == m_ClickedHeaderCellIndex)
                    {
                        switch (m_SortDirection)
                        {
                            case ListSortDirection.Ascending:
                                m_SortDirection = ListSortDirection.Descending;
                                break;

                            case ListSortDirection.Descending:
                                m_SortDirection = ListSortDirection.Ascending;
                                break;
                        }
                    }
                    else
                    {
                        m_SortedColumnIndex = m_ClickedHeaderCellIndex;
                    }

                    // The sort choice is persisted only once restoration has finished.
                    if (m_IsConfigurationRestored)
                    {
                        m_Configuration.SortColumn = Columns[m_SortedColumnIndex].Name;
                        m_Configuration.SortDirection = m_SortDirection;
                        m_Configuration.Save();
                    }

                    // The pending click is cleared before sorting so the next release cannot sort
                    // again without a new press.
                    m_ClickedHeaderCellIndex = INVALID_INDEX;
                    ColumnBehavior.SortByColumn(Columns[m_SortedColumnIndex].Name, m_SortDirection);
                }
            }

            base.OnMouseUp(args);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs args)
        {
            int columnHeaderIndex;

            if (args.Button == MouseButtons.Left)
            {
                // Check mouse is on column resizing position and resize column to display full text
                if (HeaderCellResizeHitTest(args.X, args.Y, out columnHeaderIndex) && ColumnBehavior.CanResizeColumn(Columns[columnHeaderIndex].Name))
                {
                    // A double click in a resize zone fits that column to its content using
                    // DataGridView's automatic sizing.
                    AutoResizeColumn(columnHeaderIndex);
                }
            }

            base.OnMouseDoubleClick(args);
        }

        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs args)
        {
            base.OnColumnDisplayIndexChanged(args);

            // The flag stays false while RestoreColumnConfiguration applies saved positions, so
            // the change events raised by that work do not overwrite saved positions of columns
            // not yet processed.
            if (m_IsConfigurationRestored)
            {
                m_Configuration.Columns[args.Column.Name].Position = args.Column.DisplayIndex;
                m_Configuration.Save();
            }
        }

        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs args)
        {
            base.OnColumnWidthChanged(args);

            // The same guard applies to widths: widths applied during restoration are not written
            // back mid-way.
            if (m_IsConfigurationRestored)
            {
                m_Configuration.Columns[args.Column.Name].Width = args.Column.Width;
                m_Configuration.Save();
            }
        }

        /// <summary>
        /// Handles enable/disable column headers displaying
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void ColumnHeadersMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs args)
        {
            // Check the properties menu item is clicked
            if (args.ClickedItem is MenuItem)
            {
                // Only menu items of this MenuItem type are handled; the separator and any other
                // entries are ignored.
                MenuItem menuItem = args.ClickedItem as MenuItem;

                // The All item shows every column listed in the menu and does nothing when all
                // hideable columns are already visible. Items of columns that cannot be hidden are
                // also checked and shown here.
                if (menuItem.Name == CONTEXT_MENU_ALL)
                {
                    // Check all menu items
                    if (m_VisibleColumnsCount != m_MaxVisibleColumnsCount)
                    {
                        foreach (MenuItem item in m_ColumnHeadersMenu.Items.OfType<MenuItem>())
                        {
                            if (Columns.Contains(item.Name))
                            {
                                item.Checked = true;
                                Columns[item.Name].Visible = item.Checked;
                                m_Configuration.Columns[item.Name].Visibility = item.Checked;
                            }
                        }

                        m_Configuration.Save();
                        // After the loop every hideable column is visible, so the count equals the
                        // maximum.
                        m_VisibleColumnsCount = m_MaxVisibleColumnsCount;
                    }
                }
                else if (Columns.Contains(menuItem.Name))
                {
                    // Invert checked state
                    if (menuItem.Checked)
                    {
                        // Checked is read as the state before this click: a checked item hides its
                        // column, an unchecked one shows it, and the saved visibility is the
                        // inverse of that state.
                        Columns[menuItem.Name].Visible = false;
                        m_VisibleColumnsCount--;

                        // Hiding the sorted column moves sorting to the provider's default column
                        // with the current direction, and that choice is saved.
                        if (Columns[menuItem.Name].Index == m_SortedColumnIndex) // Disable current sorted column
                        {
                            // Set default sorted column
                            string defaultSortColumn = ColumnBehavior.GetDefaultSortColumn();
                            m_SortedColumnIndex = Columns[defaultSortColumn].Index;
                            m_Configuration.SortColumn = defaultSortColumn;
                            m_Configuration.Save();

                            // Sort column
                            ColumnBehavior.SortByColumn(defaultSortColumn, m_SortDirection);
                        }
                    }
                    else
                    {
                        Columns[menuItem.Name].Visible = true;
                        m_VisibleColumnsCount++;
                    }

                    m_Configuration.Columns[menuItem.Name].Visibility = menuItem.Checked != true;
                    m_Configuration.Save();
                }

                // All stays disabled exactly while every hideable column is visible.
                m_ColumnHeadersMenu.Items[CONTEXT_MENU_ALL].Enabled = m_VisibleColumnsCount == m_MaxVisibleColumnsCount ? false : true;
            }
        }

        #endregion Events

        #region Private methods

        /// <summary>
        /// Restores saved columns configuration and applies it to the grid
        /// </summary>
        private void RestoreColumnConfiguration()
        {
            // The order matters. Saved data is first matched to the real columns, then applied,
            // then minimum widths are scaled. The flag is set only after saving, so change events
            // raised while applying are not written back.
            m_Configuration = new ConfigurationProvider();

            SynchronizeColumnConfiguration();
            ApplyColumnConfiguration();
            AdjustColumnStaticParameters();

            m_Configuration.Save();
            m_IsConfigurationRestored = true;
        }

        /// <summary>
        /// Brings saved columns configuration in accordance with existing grid columns
        /// </summary>
        private void SynchronizeColumnConfiguration()
        {
            // Saved entries of columns that still exist are keyed by saved position, which yields
            // them in saved order. Two entries with the same saved position make SortedList.Add
            // throw.
            SortedList<int, ConfigurationProvider.ColumnConfiguration> existingColumns = new SortedList<int, ConfigurationProvider.ColumnConfiguration>();
            List<ConfigurationProvider.ColumnConfiguration> absentColumns = new List<ConfigurationProvider.ColumnConfiguration>();

            // Split saved columns on existing and absent ones
            foreach (ConfigurationProvider.ColumnConfiguration columnConfiguration in m_Configuration.Columns.Select(o => o.Value))
            {
                bool isColumnFound = false;

                foreach (DataGridViewColumn column in Columns)
                {
                    if (column.Name == columnConfiguration.Name)
                    {
                        isColumnFound = true;
                    }
                }

                if (isColumnFound)
                {
                    existingColumns.Add(columnConfiguration.Position, columnConfiguration);
                }
                else
                {
                    absentColumns.Add(columnConfiguration);
                }
            }

            // Remove configuration of absent columns
            foreach (ConfigurationProvider.ColumnConfiguration columnConfiguration in absentColumns)
            {
                // Entries of columns the grid no longer has are dropped. A sort column that
                // pointed at one is cleared, so the default sort is chosen below.
                m_Configuration.RemoveColumnConfiguration(columnConfiguration.Name);

                if (m_Configuration.SortColumn == columnConfiguration.Name)
                {
                    m_Configuration.SortColumn = string.Empty;
                }
            }

            // Add configuration of new columns
            List<ConfigurationProvider.ColumnConfiguration> orderedColumns = existingColumns.Select(o => o.Value).ToList();

            foreach (DataGridViewColumn column in Columns)
            {
                if (orderedColumns.All(o => o.Name != column.Name))
                {
                    // New columns go into the saved order at their current DisplayIndex, so they
                    // appear where the designer placed them among the restored columns.
                    ConfigurationProvider.ColumnConfiguration columnConfiguration = m_Configuration.AddColumnConfiguration(column);
                    orderedColumns.Insert(columnConfiguration.Position, columnConfiguration);
                }
            }

            // Correct columns positions
            for (int index = 0; index < orderedColumns.Count; index++)
            {
                // Renumbers positions 0..n-1 in list order, closing gaps left by removed columns;
                // for example, saved positions 0, 2, 5 become 0, 1, 2. ApplyColumnConfiguration
                // relies on every index in that range being present.
                m_Configuration.Columns[orderedColumns[index].Name].Position = index;
            }

            // Scale columns widths if DPI is changed
            if (DiscoverView.CurrentDpi.X != m_Configuration.HorizontalDpi)
            {
                // Saved widths are in the pixels of the DPI they were stored at. A configuration
                // saved at 96 DPI and opened at 144 DPI gives scale 1.5, so a width of 100 becomes
                // 150. The stored DPI is then updated so the scaling is not applied again.
                float widthScale = DiscoverView.CurrentDpi.X / m_Configuration.HorizontalDpi;

                foreach (ConfigurationProvider.ColumnConfiguration columnConfiguration in m_Configuration.Columns.Select(o => o.Value))
                {
                    columnConfiguration.Width = (int)(widthScale * columnConfiguration.Width);
                }

                m_Configuration.HorizontalDpi = DiscoverView.CurrentDpi.X;
            }

            // Set default sorting if it is absent
            if (m_Configuration.SortColumn == string.Empty)
            {
                // An empty sort column, whether fresh or cleared above, falls back to the
                // provider's default column and direction.
                m_Configuration.SortColumn = ColumnBehavior.GetDefaultSortColumn();
                m_Configuration.SortDirection = ColumnBehavior.GetDefaultSortDirection();
            }
        }

        /// <summary>
        /// Applies columns configuration to the grid columns and sorts the grid
        /// </summary>
        private void ApplyColumnConfiguration()
        {
            for (int index = 0; index < Columns.Count; index++)
            {
                // Walks the positions in order and finds the entry holding each one; First throws
                // if a position is missing, which the renumbering prevents. Assigning DisplayIndex
                // in increasing order means placing a column never shifts the ones already placed
                // before it.
                ConfigurationProvider.ColumnConfiguration columnConfiguration = m_Configuration.Columns.First(o => o.Value.Position == index).Value;

                DataGridViewColumn column = Columns[columnConfiguration.Name];
                column.Visible = columnConfiguration.Visibility;
                column.DisplayIndex = columnConfiguration.Position;
                column.Width = columnConfiguration.Width;
            }

            // SortColumn is never empty here, because SynchronizeColumnConfiguration falls back to
            // the default sort column.
            m_SortedColumnIndex = Columns[m_Configuration.SortColumn].Index;
            m_SortDirection = m_Configuration.SortDirection;

            // The initial sort runs through the behavior provider, just like sorts triggered by
            // header clicks.
            ColumnBehavior.SortByColumn(Columns[m_SortedColumnIndex].Name, m_SortDirection);
        }

        /// <summary>
        /// Scales columns parameters which are not saved in configuration
        /// </summary>
        private void AdjustColumnStaticParameters()
        {
            foreach (DataGridViewColumn column in Columns)
            {
                // MinimumWidth is not stored in the configuration, so the designer value is scaled
                // here; for example, 40 at ScaleFactor.X 1.5 becomes 60. Each call multiplies the
                // current value again.
                column.MinimumWidth = (int)(DiscoverView.ScaleFactor.X * column.MinimumWidth);
            }
        }

        /// <summary>
        /// Creates context menu which enables/disables column headers displaying
        /// </summary>
        private void CreateColumnHeadersContextMenu()
        {
            m_ColumnHeadersMenu = new ContextMenuStrip
            {
                ShowCheckMargin = true,
                ShowImageMargin = false,
                BackColor = Color.White
            };

            // All never shows a check mark itself; it only triggers showing every column.
            MenuItem allMenuItem = new MenuItem
            {
                Name = CONTEXT_MENU_ALL,
                Text = Lang.DSCV_MI_FULL_ENABLE_COLUMNS,
                Font = new Font(CONTEXT_MENU_FONT_FAMILY, 9f, FontStyle.Regular),
                Checked = false,
                CheckOnClick = false,
                AutoSize = true,
                Padding = new Padding(2, 2, 2, 2)
            };
            m_ColumnHeadersMenu.Items.Add(allMenuItem);

            m_ColumnHeadersMenu.Items.Add(new MenuSeparator
            {
                ForeColor = Color.FromArgb(255, 230, 230, 230),
                Padding = new Padding(8, 1, 2, 1)
            });

            // Counts only columns that appear in the menu and may be hidden, plus how many of
            // those are visible. The pair drives the All item's enabled state here and in the
            // click handler.
            m_VisibleColumnsCount = 0;
            m_MaxVisibleColumnsCount = 0;

            foreach (DataGridViewColumn column in Columns)
            {
                if (ColumnBehavior.CanBeColumnShownInContextMenu(column.Name))
                {
                    bool canHideColumn = ColumnBehavior.CanHideColumn(column.Name);

                    if (canHideColumn)
                    {
                        m_MaxVisibleColumnsCount++;

                        if (column.Visible)
                        {
                            m_VisibleColumnsCount++;
                        }
                    }

                    // Items of columns that cannot be hidden are shown but disabled. CheckOnClick
                    // lets a click flip the check mark, and the click handler reads Checked to
                    // decide whether to hide or show the column.
                    MenuItem menuItem = new MenuItem
                    {
                        Name = column.Name,
                        Text = column.HeaderText,
                        Font = new Font(CONTEXT_MENU_FONT_FAMILY, 9f, FontStyle.Regular),
                        Enabled = canHideColumn,
                        Checked = column.Visible,
                        CheckOnClick = true,
                        AutoSize = true,
                        Padding = new Padding(2, 2, 2, 2)
                    };
                    m_ColumnHeadersMenu.Items.Add(menuItem);
                }
            }

            // With no hideable columns both counts are 0, so All starts disabled in that case too.
            if (m_VisibleColumnsCount == m_MaxVisibleColumnsCount)
            {
                allMenuItem.Enabled = false;
            }

            m_ColumnHeadersMenu.ItemClicked += ColumnHeadersMenu_ItemClicked;
        }

        /// <summary>
        /// Performs the hit test for the specified point location to get the column header region under this point
        /// </summary>
        /// <param name="x">The x-coordinate of point to hit test</param>
        /// <param name="y">The y-coordinate of point to hit test</param>
        /// <param name="index">The reference to the index of hit tested column header which contains this point</param>
        /// <returns>True if hit test result contains any info... otherwise false</returns>
        private bool HeaderCellHitTest(int x, int y, out int index)
        {
            // Only a hit on a regular column header counts; top-left, row header and cell hits
            // return false with INVALID_INDEX.
            HitTestInfo hitTest = HitTest(x, y);

            // If regular column header hitted return true with corresponding outgoing parameter
            if (hitTest.Type == DataGridViewHitTestType.ColumnHeader)
            {
                index = hitTest.ColumnIndex;
                return true;
            }

            index = INVALID_INDEX;
            return false;
        }

        /// <summary>
        /// Performs the special hit test for the specified point location to get the resize position in column header region under this point
        /// </summary>
        /// <param name="x">The x-coordinate of point to hit test</param>
        /// <param name="y">The y-coordinate of point to hit test</param>
        /// <param name="index">The reference to the index of hit tested column header which contains this resize position</param>
        /// <returns>True if hit test result contains any info... otherwise false</returns>
        private bool HeaderCellResizeHitTest(int x, int y, out int index)
        {
            // Shift x-coordinate on the size of resizing region, because the point where row header resizing begins
            // is the right pane of resizing region
            HitTestInfo hitTest = HitTest(x - (int)(DiscoverView.ScaleFactor.X * COLUMN_RISIZER_RADIUS), y);

            // If regular column header hitted check if x-coordinate is put at resizing region
            if (hitTest.Type == DataGridViewHitTestType.ColumnHeader)
            {
                // Example at scale 1, radius 6: a column with ColumnX 100 and Width 100 has its
                // right edge at 200. A press at x=203 hit-tests x=197, which falls inside that
                // column, and |200-203| = 3 ≤ 6, so its index is returned. The hot zone thus
                // straddles the right edge.
                DataGridViewColumn column = Columns[hitTest.ColumnIndex];

                // Check that resizing regions do not override each other
                if (column.DisplayIndex != ColumnCount - 1) // Not last column
                {
                    // The column last in display order gets no resize zone, so its right edge is
                    // never reported.
                    if (Math.Abs(hitTest.ColumnX + column.Width - x) <= DiscoverView.ScaleFactor.X * COLUMN_RISIZER_RADIUS) // Column header is hitted
                    {
                        index = hitTest.ColumnIndex;
                        return true;
                    }
                }
            }

            index = INVALID_INDEX;
            return false;
        }

        /// <summary>
        /// Paints column header of sorted column
        /// </summary>
        /// <param name="args">The paint event arguments</param>
        private void PaintSelectedHeader(PaintEventArgs args)
        {
            // cutOverflow false keeps the column's full rectangle even when it is partly scrolled
            // out. The height is then forced to the header row so only the header is painted.
            Rectangle sortedHeaderCellRectangle = GetColumnDisplayRectangle(m_SortedColumnIndex, false);
            sortedHeaderCellRectangle.Height = ColumnHeadersHeight;

            // We have to make a check to prevent designer mode errors (invalid drawing rectangle) when there is no data panel...
            if (sortedHeaderCellRectangle.Size != Size.Empty)
            {
                // Paint colored header background and bottom column header  border
                int rectangleShift = Columns[m_SortedColumnIndex].DisplayIndex == 0 ? 1 : 0;
                // For the first display column the fill and border start at the column's own left
                // edge and are one pixel narrower; other columns start one pixel to the left of
                // their rectangle.
                args.Graphics.FillRectangle(m_SortedHeaderBackgroundBrush, sortedHeaderCellRectangle.Left - 1 + rectangleShift, sortedHeaderCellRectangle.Top, sortedHeaderCellRectangle.Width + 1 - rectangleShift, sortedHeaderCellRectangle.Height);
                args.Graphics.DrawRectangle(m_SortedHeaderBorderPen, sortedHeaderCellRectangle.Left - 1 + rectangleShift, sortedHeaderCellRectangle.Top, sortedHeaderCellRectangle.Width - rectangleShift, sortedHeaderCellRectangle.Height - 1);

                // Create triangle vertices for drawing sorting triangle
                Point[] vertices = new Point[3];

                // Ascending draws an upward triangle and descending a downward one, both centred
                // on the header. Ascending at scale 1 with X=100, Width=80, Y=Top=0 gives apex
                // (140,1) and base corners (135,6) and (145,6).
                if (m_SortDirection == ListSortDirection.Ascending)
                {
                    vertices[0] = new Point(sortedHeaderCellRectangle.X + sortedHeaderCellRectangle.Width / 2, sortedHeaderCellRectangle.Y + 1 + sortedHeaderCellRectangle.Top);
                    vertices[1] = new Point(sortedHeaderCellRectangle.X + sortedHeaderCellRectangle.Width / 2 - (int)(DiscoverView.ScaleFactor.X * SORT_UP_TRIANGLE_SIZE), sortedHeaderCellRectangle.Y + 1 + sortedHeaderCellRectangle.Top + (int)(DiscoverView.ScaleFactor.Y * SORT_UP_TRIANGLE_SIZE));
                    vertices[2] = new Point(sortedHeaderCellRectangle.X + sortedHeaderCellRectangle.Width / 2 + (int)(DiscoverView.ScaleFactor.X * SORT_UP_TRIANGLE_SIZE), sortedHeaderCellRectangle.Y + 1 + sortedHeaderCellRectangle.Top + (int)(DiscoverView.ScaleFactor.Y * SORT_UP_TRIANGLE_SIZE));
                }
                else
                {
                    // Descending at the same numbers gives a top edge from (136,2) to (144,2) and
                    // a bottom apex at (140,6).
                    vertices[0] = new Point(sortedHeaderCellRectangle.X + sortedHeaderCellRectangle.Width / 2 - (int)(DiscoverView.ScaleFactor.X * SORT_DOWN_TRIANGLE_SIZE), sortedHeaderCellRectangle.Y + 2 + sortedHeaderCellRectangle.Top);
                    vertices[1] = new Point(sortedHeaderCellRectangle.X + sortedHeaderCellRectangle.Width / 2 + (int)(DiscoverView.ScaleFactor.X * SORT_DOWN_TRIANGLE_SIZE), sortedHeaderCellRectangle.Y + 2 + sortedHeaderCellRectangle.Top);
                    vertices[2] = new Point(sortedHeaderCellRectangle.X + sortedHeaderCellRectangle.Width / 2, sortedHeaderCellRectangle.Y + 2 + sortedHeaderCellRectangle.Top + (int)(DiscoverView.ScaleFactor.Y * SORT_DOWN_TRIANGLE_SIZE));
                }

                // Draw sorting triangle
                args.Graphics.FillPolygon(m_SortTriangleBrush, vertices);
            }
        }

        /// <summary>
        /// Paints column ghost
        /// </summary>
        /// <param name="args">The paint event arguments</param>
        private void PaintColumnGhost(PaintEventArgs args)
        {
            // Draw ghost rectangle
            args.Graphics.FillRectangle(m_GhostBackgroundStripedBrush, m_ColumnGhostRectangle);

            // Draw ghost glueing instance
            switch (m_ColumnGhostGlueSide)
            {
                // A 3-pixel line marks the edge where the column will attach: left of the ghost
                // when moving left, on its right edge when moving right. Side.None draws no line.
                case Side.Left:
                    args.Graphics.DrawLine(m_GhostThickBorderPen, m_ColumnGhostRectangle.Left - 1, m_ColumnGhostRectangle.Top, m_ColumnGhostRectangle.Left - 1, m_ColumnGhostRectangle.Bottom);
                    break;

                case Side.Right:
                    args.Graphics.DrawLine(m_GhostThickBorderPen, m_ColumnGhostRectangle.Right, m_ColumnGhostRectangle.Top, m_ColumnGhostRectangle.Right, m_ColumnGhostRectangle.Bottom);
                    break;
            }

            // Draw ghost borders
            args.Graphics.DrawLine(m_GhostBorderPen, m_ColumnGhostRectangle.Left - 1, m_ColumnGhostRectangle.Top, m_ColumnGhostRectangle.Left - 1, m_ColumnGhostRectangle.Bottom);
            // Thin borders sit just outside the ghost's left edge and on its right edge, framing
            // the striped fill.
            args.Graphics.DrawLine(m_GhostBorderPen, m_ColumnGhostRectangle.Right, m_ColumnGhostRectangle.Top, m_ColumnGhostRectangle.Right, m_ColumnGhostRectangle.Bottom);
        }

        #endregion Private methods
    }
}
