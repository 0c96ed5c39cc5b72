/*
 * Code-behind that puts off creating InspectorChartsUserControl until its hosting border first
 * becomes visible.
 */
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using LorlaTo.Base;
using LorlaTo.ViewModels.Inspector;

namespace LorlaTo.Views.Inspector
{
	/// <summary>
	/// Interaction logic for InspectorCenterUserControl.xaml
	/// </summary>
	public partial class InspectorCenterUserControl : UserControl
	{
		public InspectorCenterUserControl()
		{
			InitializeComponent();
		}


		/// <summary>
		/// This fires when the border is shown and when it is hidden. The Child == null check
		/// builds the content once and keeps it when the border is hidden again.
		/// </summary>
		private void ChartsBorder_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			var border = sender as Border;
			if (border != null && border.IsVisible == true && border.Child == null)
			{
				border.Child = new InspectorChartsUserControl();
			}
		}

	}
}
