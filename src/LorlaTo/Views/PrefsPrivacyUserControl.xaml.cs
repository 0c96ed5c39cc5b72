/*
 * Code-behind that only loads this control's XAML layout, with no logic.
 */
using System.Windows.Controls;

namespace LorlaTo.Views
{
    public partial class PrefsPrivacyUserControl : UserControl
    {
        public PrefsPrivacyUserControl()
        {
            InitializeComponent();
        }
    }
}
