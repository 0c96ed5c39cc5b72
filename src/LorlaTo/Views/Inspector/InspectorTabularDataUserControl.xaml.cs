/*
 * Code-behind that builds InspectorAccessPointTabularDataUserControl inside the details border
 * only once that border first becomes visible.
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
	/// Interaction logic for InspectorTabularDataUserControl.xaml
	/// </summary>
	public partial class InspectorTabularDataUserControl : UserControl
	{
		public InspectorTabularDataUserControl()
		{
			InitializeComponent();
		}


		/// <summary>
		/// This runs when the border is hidden as well as when it is shown. An existing child is
		/// kept, so the details are built at most once per border.
		/// </summary>
		private void DetailsBorder_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs args)
		{
			var border = sender as Border;
			if (border != null && border.IsVisible == true && border.Child == null)
			{
				border.Child = new InspectorAccessPointTabularDataUserControl();
			}
		}

	}
}
