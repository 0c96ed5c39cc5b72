namespace LorlaTo.Views.Planning
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using LorlaTo.ViewModels.Planning;

    /// <summary>
    /// Interaction logic for PredictiveExportProjectMainPageUserControl.xaml.
    /// </summary>
    public partial class PredictiveExportProjectMainPageUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveExportProjectMainPageUserControl"/> class.
        /// </summary>
        public PredictiveExportProjectMainPageUserControl()
        {
            // Builds the wizard's first page from XAML, which attaches the RadioButton
            // double-click handler.
            this.InitializeComponent();
        }

        /// <summary>
        /// Handles RadioButton double click.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event arguments.</param>
        private void RadioButton_MouseDoubleClick(object sender, MouseButtonEventArgs args)
        {
            // Only a left double-click on a radio button bound to an exporter advances the wizard;
            // other buttons or data contexts are ignored.
            if (sender is RadioButton radioButton && radioButton.DataContext is PredictiveProjectExporter exporter && args.ChangedButton == MouseButton.Left)
            {
                var parent = radioButton as DependencyObject;
                // Walks up to the hosting Window so the command gets it as its parameter. If the
                // control is not inside a Window, GetParent eventually returns null and the next
                // step throws.
                while (!(parent is Window))
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }

                // A double-click both picks the option and moves to the next page, so the user
                // needs no separate Next click.
                exporter.GoNextCommand.Execute(parent);
            }
        }
    }
}
