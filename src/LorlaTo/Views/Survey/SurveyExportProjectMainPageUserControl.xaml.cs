using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LorlaTo.ViewModels.Survey;

namespace LorlaTo.Views.Survey
{
    /// <summary>
    /// Interaction logic for SurveyExportProjectMainPageUserControl.xaml
    /// </summary>
    public partial class SurveyExportProjectMainPageUserControl: UserControl
    {
        public SurveyExportProjectMainPageUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        ///  Handles MouseDoubleClick events.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event arguments.</param>
        private void RadioButton_MouseDoubleClick(object sender, MouseButtonEventArgs args)
        {
            RadioButton radioButton = sender as RadioButton;
            SurveyProjectExporter viewModel = radioButton?.DataContext as SurveyProjectExporter;
            // Only a left-button double-click on a radio button bound to SurveyProjectExporter
            // advances the wizard.
            if (viewModel == null || args.ChangedButton != MouseButton.Left)
            {
                return;
            }

            // Go up through parent controls tree until we find parent window
            DependencyObject parent = radioButton;
            // Walks up the visual tree to the hosting Window, which GoNextCommand receives as its
            // parameter.
            while (!(parent is Window))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            // Execute GoNextCommand with parent window as parameter
            viewModel.GoNextCommand.Execute(parent);
        }
    }
}
