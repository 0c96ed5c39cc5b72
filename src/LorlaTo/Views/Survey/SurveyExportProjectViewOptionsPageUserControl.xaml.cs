/*
 * Code-behind for a WPF user control for export view options; its constructor only loads its XAML
 * layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace LorlaTo.Views.Survey
{
    /// <summary>
    /// Interaction logic for SurveyExportProjectViewOptionsPageUserControl.xaml
    /// </summary>
    public partial class SurveyExportProjectViewOptionsPageUserControl : UserControl
    {
        public SurveyExportProjectViewOptionsPageUserControl()
        {
            InitializeComponent();
        }
    }
}
