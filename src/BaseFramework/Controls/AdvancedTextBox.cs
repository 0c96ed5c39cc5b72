using System.Windows.Controls;

namespace BaseFramework.Controls
{
    /// <summary>
    /// The text box of the views' name, key and query fields. It behaves as a TextBox; handlers
    /// tell these fields from other text boxes by this type.
    /// </summary>
    public class AdvancedTextBox : TextBox
    {
    }
}
