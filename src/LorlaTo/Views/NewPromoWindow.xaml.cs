/*
 * Code-behind for a draggable window that tells its NewPromoViewModel when it closes.
 */
using System.Windows;
using System.Windows.Input;
using LorlaTo.ViewModels;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for NewPromoWindow.xaml
    /// </summary>
    public partial class NewPromoWindow : Window
    {
        public NewPromoWindow()
        {
            InitializeComponent();
        }

        #region XAML features

        private void Window_Closed(object sender, System.EventArgs args)
        {
            // A DataContext of any other type, or none, is skipped without error.
            NewPromoViewModel viewModel = DataContext as NewPromoViewModel;

            if (viewModel != null)
            {
                viewModel.OnClosed();
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs args)
        {
            // DragMove throws unless the left button is down, hence this check.
            if (args.ButtonState == MouseButtonState.Pressed)
            {
                // Allow to move window by dragging
                this.DragMove();
            }
        }

        #endregion
    }
}
