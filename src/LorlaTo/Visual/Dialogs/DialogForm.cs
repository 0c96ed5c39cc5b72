using System.Windows.Forms;

namespace LorlaTo.Visual.Dialogs
{
    /// <summary>
    /// Base of the Windows Forms screens' dialogs: centred on its owner, without a task bar entry
    /// and without minimize and maximize boxes.
    /// </summary>
    public class DialogForm : Form
    {
        public DialogForm()
        {
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
        }
    }
}
