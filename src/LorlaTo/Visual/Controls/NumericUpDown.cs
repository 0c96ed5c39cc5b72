namespace LorlaTo.Controls
{
    /// <summary>
    /// Numeric up-down box of the Windows Forms screens; it behaves as the framework's one does.
    /// </summary>
    public class NumericUpDown : System.Windows.Forms.NumericUpDown
    {
    }
}
