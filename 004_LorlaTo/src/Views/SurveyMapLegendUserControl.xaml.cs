/*
 * Code-behind for the survey map legend control; it only loads the XAML-defined content.
 */
using BaseFramework.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.Views
{
	/// <summary>
	/// Interaction logic for SurveyMapLegendUserControl.xaml
	/// </summary>
	public partial class SurveyMapLegendUserControl : UserControl
	{
		public SurveyMapLegendUserControl()
		{
			InitializeComponent();
		}
	}
}
