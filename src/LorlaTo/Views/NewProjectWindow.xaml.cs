using System.Windows;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents the window that creates a project.</para>
    /// </summary>
    public partial class NewProjectWindow : Window
    {
        public NewProjectWindow()
        {
            InitializeComponent();
        }
    }
}
