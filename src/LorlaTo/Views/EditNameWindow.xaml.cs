using System.Windows;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents the window that edits a name.</para>
    /// </summary>
    public partial class EditNameWindow : Window
    {
        public EditNameWindow()
        {
            InitializeComponent();
        }
    }
}
