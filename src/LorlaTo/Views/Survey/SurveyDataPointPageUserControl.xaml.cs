/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace LorlaTo.Views.Survey
{
    /// <summary>
    /// Interaction logic for SurveyDataPointPageUserControl.xaml
    /// </summary>
    public partial class SurveyDataPointPageUserControl : UserControl
    {
        public SurveyDataPointPageUserControl()
        {
            InitializeComponent();
        }
    }
}
