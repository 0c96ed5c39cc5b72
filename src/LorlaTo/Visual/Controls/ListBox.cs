using System.Drawing;
using System.Windows.Forms;

namespace LorlaTo.Controls
{
    /// <summary>
    /// List box of the Windows Forms screens (the discover export's network list): it draws its own
    /// items, as ItemHeight high rows of their text, selected ones in the highlight colours.
    /// </summary>
    public class ListBox : System.Windows.Forms.ListBox
    {
        protected override void OnMeasureItem(MeasureItemEventArgs args)
        {
            args.ItemHeight = ItemHeight;
            base.OnMeasureItem(args);
        }

        protected override void OnDrawItem(DrawItemEventArgs args)
        {
            args.DrawBackground();
            if (0 <= args.Index && args.Index < Items.Count)
            {
                bool selected = (args.State & DrawItemState.Selected) != 0;
                TextRenderer.DrawText(args.Graphics, GetItemText(Items[args.Index]), args.Font, args.Bounds,
                    selected ? SystemColors.HighlightText : args.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
            args.DrawFocusRectangle();
            base.OnDrawItem(args);
        }
    }
}
