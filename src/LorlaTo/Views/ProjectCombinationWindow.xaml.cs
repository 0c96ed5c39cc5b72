/*
 * Code-behind for a window that only loads its XAML layout.
 */
using System.Windows;

namespace LorlaTo.Views
{
    public partial class ProjectCombinationWindow : Window
    {
        public ProjectCombinationWindow()
        {
            InitializeComponent();
        }
    }
}
