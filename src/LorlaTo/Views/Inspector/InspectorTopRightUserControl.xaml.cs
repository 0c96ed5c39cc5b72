/*
 * Code-behind whose export button runs ExportCommand on the InspectorViewModel found in the
 * button's DataContext. It passes a flag that is true when Control is held. Nothing happens if the
 * DataContext is another type or CanExecute refuses.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using LorlaTo.Base;
using LorlaTo.ViewModels.Inspector;

namespace LorlaTo.Views.Inspector
{
	/// <summary>
	/// Interaction logic for InspectorTopRightUserControl.xaml
	/// </summary>
	public partial class InspectorTopRightUserControl : UserControl
	{
		public InspectorTopRightUserControl()
		{
			InitializeComponent();
		}


		private void ExportButton_Click(object sender, RoutedEventArgs args)
		{
			var button = sender as Button;
			if (button != null)
			{
				var viewModel = button.DataContext as InspectorViewModel;
				if (viewModel != null)
				{
					// This is an equality test, so holding Shift or Alt along with Ctrl gives
					// false.
					bool isMetric = (Keyboard.Modifiers == ModifierKeys.Control);
					if (viewModel.ExportCommand.CanExecute(isMetric) == true)
					{
						viewModel.ExportCommand.Execute(isMetric);
					}
				}
			}
		}

	}
}
