/*
 * Code-behind for a view with no logic beyond InitializeComponent loading its XAML content.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace LorlaTo.Views.Inspector
{
	/// <summary>
	/// Interaction logic for InspectorTopLeftUserControl.xaml
	/// </summary>
	public partial class InspectorTopLeftUserControl : UserControl
	{
		public InspectorTopLeftUserControl()
		{
			InitializeComponent();
		}
	}
}
