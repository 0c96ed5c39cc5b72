namespace LorlaTo.Controls
{
    /// <summary>
    /// Text box of the Windows Forms screens; it behaves as the framework's text box does.
    /// </summary>
    public class TextBox : System.Windows.Forms.TextBox
    {
    }
}
