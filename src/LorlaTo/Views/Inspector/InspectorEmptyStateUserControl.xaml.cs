/*
 * Code-behind for an empty-state view. It only loads its XAML content through InitializeComponent
 * and has no other logic.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace LorlaTo.Views.Inspector
{
	/// <summary>
	/// Interaction logic for InspectorEmptyStateUserControl.xaml
	/// </summary>
	public partial class InspectorEmptyStateUserControl : UserControl
	{
		public InspectorEmptyStateUserControl()
		{
			InitializeComponent();
		}
	}
}
