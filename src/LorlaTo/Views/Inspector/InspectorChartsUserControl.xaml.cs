/*
 * Code-behind for a view made of a scrollable list and four chart borders. Each border's chart
 * control is built the first time that border becomes visible and is then kept. The list keeps its
 * selected item in view.
 */
using System.Runtime.Remoting.Messaging;
using System.Security.Policy;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using LorlaTo.Base;
using LorlaTo.ViewModels.Inspector;

namespace LorlaTo.Views.Inspector
{
	/// <summary>
	/// Interaction logic for InspectorChartsUserControl.xaml
	/// </summary>
	public partial class InspectorChartsUserControl : UserControl
	{
		public InspectorChartsUserControl()
		{
			InitializeComponent();
		}


		/// <summary>
		/// This runs on every selection change, including changes made from code, so the newly
		/// selected item is scrolled into view.
		/// </summary>
		private void ListBoxScroll_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var listBox = sender as ListBox;
			if (listBox != null)
			{
				listBox.ScrollIntoView(listBox.SelectedItem);
			}
		}


		/// <summary>
		/// This handler and the three below it follow the same pattern. Each builds its chart only
		/// when the border is visible and still empty, so showing the border again reuses the
		/// existing chart.
		/// </summary>
		private void RssiChartBorder_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			var border = sender as Border;
			if (border != null && border.IsVisible == true && border.Child == null)
			{
				border.Child = new InspectorRssiNoiseChartUserControl();
			}
		}


		private void Band24ChartBorder_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			var border = sender as Border;
			if (border != null && border.IsVisible == true && border.Child == null)
			{
				border.Child = new InspectorBand24ChartUserControl();
			}
		}


		private void Band5ChartBorder_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			var border = sender as Border;
			if (border != null && border.IsVisible == true && border.Child == null)
			{
				border.Child = new InspectorBand5ChartUserControl();
			}
		}


		private void Band6ChartBorder_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			var border = sender as Border;
			if (border != null && border.IsVisible == true && border.Child == null)
			{
				border.Child = new InspectorBand6ChartUserControl();
			}
		}

	}
}
