/*
 * Code-behind for the main window. It loads the XAML and lets the user drag the window by pressing
 * the left mouse button on any part that does not handle the press itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace LorlaTo.Deployment.Views
{
    public partial class MainWindow : Window
    {
        #region Ctor(s)

        public MainWindow()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Events

        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            this.DragMove();
        }

        #endregion
    }
}
