/*
 * Code-behind for a tree of predictive access point elements. A left click on a row's grid stores
 * that row's element as the highlighted element of the project's access point list, and keyboard
 * handling then acts on that highlighted element. Key handling looks up the tree item for the
 * highlighted element, so keys have no effect when no item matches it. Enter or Space toggle
 * levels, groups and group elements, and Delete or Backspace remove only groups.
 */
namespace LorlaTo.Views.Planning
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using LorlaTo.ViewModels.Planning;

    /// <summary>
    /// Interaction logic for PredictiveNetworksLayoutUserControl.xaml.
    /// </summary>
    public partial class PredictiveNetworksLayoutUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveNetworksLayoutUserControl"/> class.
        /// </summary>
        public PredictiveNetworksLayoutUserControl() => this.InitializeComponent();

        /// <summary>
        /// Handles selection.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Both handlers need the control's DataContext to be a ProjectViewModel, and they
            // ignore the event otherwise.
            if (this.DataContext is ProjectViewModel projectViewModel)
            {
                if (sender is Grid grid)
                {
                    if (grid.DataContext is TreeElementViewModel element)
                    {
                        // The highlighted element set here is what the key handler later looks up
                        // to decide which item to act on.
                        projectViewModel.AccessPointListViewModel.HighlightedElement = element;
                    }
                }
            }
        }

        /// <summary>
        /// Moves focus.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event arguments.</param>
        private void TreeView_KeyboardKeyDown(object sender, KeyEventArgs args)
        {
            // Keys typed into a text box inside the tree are left alone, so Space, Backspace and
            // Delete keep their editing meaning there.
            if (!(Keyboard.FocusedElement is TextBox))
            {
                if (this.DataContext is ProjectViewModel projectViewModel)
                {
                    if (sender is TreeView treeView)
                    {
                        var item = ContainerHelpers.FindTreeViewItem(treeView, projectViewModel.AccessPointListViewModel.HighlightedElement);

                        if (item != null)
                        {
                            switch (args.Key)
                            {
                                case Key.Enter:
                                case Key.Space:
                                    switch (item.DataContext)
                                    {
                                        case PredictiveAccessPointGroupElementViewModel groupElement:
                                            groupElement.ToggleCommand.Execute(null);
                                            break;
                                        case PredictiveAccessPointGroupViewModel group:
                                            group.ToggleCommand.Execute(null);
                                            break;
                                        case PredictiveAccessPointLevelViewModel level:
                                            level.ToggleCommand.Execute(null);
                                            break;
                                    }

                                    // The key is marked handled even when the item's data type has
                                    // no toggle, so the tree view does not process it as well.
                                    args.Handled = true;
                                    break;
                                case Key.Delete:
                                case Key.Back:
                                    // Only groups can be removed. For other element types, Delete
                                    // and Backspace are still consumed without any effect.
                                    if (item.DataContext is PredictiveAccessPointGroupViewModel removableGroup)
                                    {
                                        removableGroup.RemoveCommand.Execute(null);
                                    }

                                    args.Handled = true;
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
}
