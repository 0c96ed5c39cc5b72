/*
 * Code-behind for the survey tree. Clicking an item's grid makes that group or leaf the Current
 * item of its parent. Pressing Return on the tree acts on the item that matches the view model's
 * Current: a leaf has its check state flipped, and a group runs its toggle command.
 */
using System.Windows.Controls;
using System.Windows.Input;
using LorlaTo.ViewModels.Survey;

namespace LorlaTo.Views.Survey
{
    /// <summary>
    /// Interaction logic for SurveyTreeUserControl.xaml.
    /// </summary>
    public partial class SurveyTreeUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyTreeUserControl"/> class.
        /// </summary>
        public SurveyTreeUserControl()
        {
            InitializeComponent();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs args)
        {
            if (sender is Grid senderGrid)
            {
                // Groups and leaves each set themselves as Current on their own Parent, and any
                // other DataContext type is ignored.
                switch (senderGrid.DataContext)
                {
                    case TreeGroupViewModel group:
                        group.Parent.Current = group;
                        break;
                    case TreeLeafViewModel leaf:
                        leaf.Parent.Current = leaf;
                        break;
                }
            }
        }

        private void TreeView_KeyboardKeyDown(object sender, KeyEventArgs args)
        {
            if (this.DataContext is TreeViewModel viewModel && sender is TreeView tree)
            {
                // The container for viewModel.Current is looked up on every key press. If no
                // container is found, the result is null, so neither case below matches and the
                // key does nothing.
                var item = ContainerHelpers.FindTreeViewItem(tree, viewModel.Current);
                if (args.Key == Key.Return)
                {
                    switch (item?.DataContext)
                    {
                        case TreeLeafViewModel leaf:
                            leaf.SetIsChecked(!leaf.IsChecked);
                            break;
                        case TreeGroupViewModel group:
                            group.ToggleCommand.Execute(this);
                            break;
                    }
                }
            }
        }
    }
}
