using System.Windows.Forms;

namespace LorlaTo.Controls
{
    /// <summary>
    /// Menu item of the Windows Forms screens' menus (MenuStrip, the buttons' menus).
    /// </summary>
    public class MenuItem : ToolStripMenuItem
    {
    }
}
