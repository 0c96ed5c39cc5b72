/*
 * Code-behind for the view that holds Chart_Band6Chart. After InitializeComponent builds the XAML
 * content, a left mouse-button release over the sender asks that chart to select whatever lies
 * under the pointer.
 */
using System.Runtime.Remoting.Messaging;
using System.Security.Policy;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using LorlaTo.Base;
using LorlaTo.ViewModels.Inspector;

namespace LorlaTo.Views.Inspector
{
	/// <summary>
	/// Interaction logic for InspectorBand6ChartUserControl.xaml
	/// </summary>
	public partial class InspectorBand6ChartUserControl : UserControl
	{
		public InspectorBand6ChartUserControl()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Other buttons are ignored, and so is a sender that is not an IInputElement; the point is
		/// taken relative to the sender.
		/// </summary>
		private void Band6Chart_MouseUp(object sender, MouseButtonEventArgs args)
		{
			var inputElement = sender as IInputElement;
			if (inputElement != null && args.ChangedButton == MouseButton.Left)
			{
				var pointInDestination = args.GetPosition(inputElement);
				Chart_Band6Chart.SelectInPoint(pointInDestination);
			}
		}

	}
}
