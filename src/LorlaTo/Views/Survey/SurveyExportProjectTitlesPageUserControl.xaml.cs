/*
 * Code-behind for a WPF user control; its constructor only loads the layout defined in the XAML
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace LorlaTo.Views.Survey
{
    /// <summary>
    /// Interaction logic for SurveyExportProjectTitlesPageUserControl.xaml
    /// </summary>
    public partial class SurveyExportProjectTitlesPageUserControl : UserControl
    {
        public SurveyExportProjectTitlesPageUserControl()
        {
            InitializeComponent();
        }
    }
}
