/*
 * Code-behind that only loads this control's XAML layout.
 */
using System.Windows.Controls;

namespace LorlaTo.Views
{
    public partial class PrefsMapViewUserControl : UserControl
    {
        public PrefsMapViewUserControl()
        {
            InitializeComponent();
        }
    }
}
