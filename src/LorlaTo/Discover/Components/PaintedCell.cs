/*
 * Gives custom grid cells one shared paint sequence: background, then border, then the subclass's
 * content, each step gated by the requested paint parts. Paint is sealed, so subclasses such as
 * GraphCell and MarkedTextCell draw only through PaintContent.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LorlaTo.Discover.Components
{
    internal abstract class PaintedCell : DataGridViewCell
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
        /// Receives the original arguments; cellBounds is in grid coordinates, so each
        /// implementation translates to it itself.
        /// </summary>
        protected abstract void PaintContent(Graphics gs, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts);

        #endregion
    }
}
