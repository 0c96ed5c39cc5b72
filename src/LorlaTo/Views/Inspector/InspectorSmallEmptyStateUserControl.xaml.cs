/*
 * Code-behind for a small empty-state view that only loads its XAML content through
 * InitializeComponent.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace LorlaTo.Views.Inspector
{
	/// <summary>
	/// Interaction logic for InspectorSmallEmptyStateUserControl.xaml
	/// </summary>
	public partial class InspectorSmallEmptyStateUserControl : UserControl
	{
		public InspectorSmallEmptyStateUserControl()
		{
			InitializeComponent();
		}
	}
}
