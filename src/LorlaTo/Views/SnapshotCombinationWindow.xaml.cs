/*
 * Code-behind for a window that moves keyboard focus away from text fields, either when a grid is
 * clicked or when Return is pressed in an AdvancedTextBox.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BaseFramework.Controls;
using LorlaTo.ViewModels;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for SnapshotCombinationWindow.xaml
    /// </summary>
    public partial class SnapshotCombinationWindow : Window
    {
        public SnapshotCombinationWindow()
        {
            InitializeComponent();
        }

        #region XAML features

        private void Grid_MouseDown(object sender, MouseButtonEventArgs args)
        {
            var grid = sender as Grid;
            if (grid != null)
            {
                grid.Focus();
            }
        }

        private void AdvancedTextBox_KeyDown(object sender, KeyEventArgs args)
        {
            if (sender is AdvancedTextBox && args.Key == Key.Return)
            {
                // Return in an AdvancedTextBox sends focus to MainGrid, the same end as clicking a
                // grid. Other keys are left alone.
                this.MainGrid.Focus();
            }
        }

        #endregion
    }
}
