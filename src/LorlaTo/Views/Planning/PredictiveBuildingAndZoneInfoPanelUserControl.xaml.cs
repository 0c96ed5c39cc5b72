/*
 * Code-behind for the building and zone info panel. Pressing Return in a text box moves focus to
 * the next control. When the grid's DataContext changes, a focused text box inside the grid has
 * its text pushed to its binding source right away.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for PredictiveBuildingAndZoneInfoPanelUserControl.xaml.
    /// </summary>
    public partial class PredictiveBuildingAndZoneInfoPanelUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveBuildingAndZoneInfoPanelUserControl"/> class.
        /// </summary>
        public PredictiveBuildingAndZoneInfoPanelUserControl()
        {
            InitializeComponent();
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs args)
        {
            if (sender is TextBox textBox)
            {
                if (args.Key == Key.Return)
                {
                    textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }

        private void Grid_DataContextChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // A TextBox Text binding by default writes back only when focus is lost, so this
            // commits the text the user is editing at the moment the context switches.
            if (Keyboard.FocusedElement is FrameworkElement focusedElement && focusedElement.IsDescendantOf((DependencyObject)sender))
            {
                BindingExpression be = BindingOperations.GetBindingExpression(focusedElement, TextBox.TextProperty);
                // GetBindingExpression returns null when the focused element has no binding on
                // TextProperty, which is why the null-conditional call is used.
                be?.UpdateSource();
            }
        }
    }
}
