/*
 * Applies the same background, border and content sequence as PaintedCell to column header cells,
 * which derive from DataGridViewColumnHeaderCell and not DataGridViewCell. Paint is sealed, so
 * subclasses such as CheckBoxHeaderCell draw only through PaintContent. Nothing here draws the
 * header's own text or sort glyph.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LorlaTo.Discover.Components
{
    internal abstract class PaintedHeaderCell : DataGridViewColumnHeaderCell
    {
        #region Class methods

        protected sealed override void Paint(Graphics gs, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Get a temporary brush to reuse across painting calls
            using (var fill = new SolidBrush(Color.Empty))
            {
                // For active cells only
                if (cellState.HasFlag(DataGridViewElementStates.Displayed | DataGridViewElementStates.Visible))
                {
                    // Determine background color RGB as per cell state
                    if (cellState.HasFlag(DataGridViewElementStates.Selected) && paintParts.HasFlag(DataGridViewPaintParts.SelectionBackground))
                        fill.Color = cellStyle.SelectionBackColor;
                    else if (paintParts.HasFlag(DataGridViewPaintParts.Background))
                        fill.Color = cellStyle.BackColor;

                    // Paint background
                    gs.FillRectangle(fill, cellBounds);

                    // Draw a border around the cell?
                    if (paintParts.HasFlag(DataGridViewPaintParts.Border))
                        PaintBorder(gs, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

                    // Draw content?
                    if (paintParts.HasFlag(DataGridViewPaintParts.ContentBackground) || paintParts.HasFlag(DataGridViewPaintParts.ContentForeground))
                        PaintContent(gs, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                }
            }
        }

        /// <summary>
        /// Implementations get grid coordinates in cellBounds and must translate or offset their
        /// drawing themselves.
        /// </summary>
        protected abstract void PaintContent(Graphics gs, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts);

        #endregion
    }
}
