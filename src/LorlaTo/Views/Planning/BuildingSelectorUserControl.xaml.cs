using System.Windows.Controls;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for BuildingSelectorUserControl.xaml
    /// </summary>
    public partial class BuildingSelectorUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BuildingSelectorUserControl"/> class.
        /// </summary>
        public BuildingSelectorUserControl()
        {
            // Loads the XAML layout; the selector has no code-behind logic.
            InitializeComponent();
        }
    }
}
