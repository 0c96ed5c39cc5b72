namespace LorlaTo.Controls
{
    /// <summary>
    /// Label of the Windows Forms screens; it draws as the framework's label does.
    /// </summary>
    public class Label : System.Windows.Forms.Label
    {
    }
}
