using System.Windows;
using System.Windows.Input;
using LorlaTo.Controls;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for AutoSnapshotWindow.xaml
    /// </summary>
    public partial class AutoSnapshotWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoSnapshotWindow"/> class.
        /// </summary>
        public AutoSnapshotWindow()
        {
            // Loads the XAML layout for the snapshot settings window.
            InitializeComponent();
        }

        /// <summary>
        /// Enter in a number box acts like Tab, moving focus to the next control in tab order.
        /// </summary>
        private void NumberBox_KeyDown(object sender, KeyEventArgs args)
        {
            if (sender is NumberBox numberBox)
            {
                if (args.Key == Key.Return)
                {
                    numberBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }
    }
}
