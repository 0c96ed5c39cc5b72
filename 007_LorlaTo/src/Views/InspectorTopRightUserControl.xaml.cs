/*
 * Code-behind for the top-right view. It forwards export button clicks to the InspectorViewModel
 * in the button's DataContext and runs its ExportCommand only when CanExecute allows.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using LorlaTo.ViewModels;

namespace LorlaTo.Views
{
    #region Documentation
    /// <summary>
    /// Interaction logic for InspectorTopRightUserControl.xaml
    /// </summary>
    #endregion
    public partial class InspectorTopRightUserControl : UserControl
    {
        #region Constructors

        public InspectorTopRightUserControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Event Handlers
        private void ExportButton_Click(object sender, RoutedEventArgs args)
        {
            // Send export data command to view model
            if (((sender as Button)?.DataContext as InspectorViewModel) is InspectorViewModel viewmodel)
            {
                // Holding only Control during the click passes true as the command parameter. Any
                // other modifier combination, including Control plus Shift, passes false.
                bool addpath = (Keyboard.Modifiers == ModifierKeys.Control);
                if (viewmodel.ExportCommand.CanExecute(addpath) == true)
                {
                    viewmodel.ExportCommand.Execute(addpath);
                }
            }
        }
        #endregion
    }
}
