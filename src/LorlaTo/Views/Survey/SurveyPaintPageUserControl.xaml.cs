using System.Windows.Controls;
using System.Windows.Input;
using BaseFramework.Controls;

namespace LorlaTo.Views.Survey
{
    /// <summary>
    /// Interaction logic for SurveyPaintPageUserControl.xaml
    /// </summary>
    public partial class SurveyPaintPageUserControl : UserControl
    {
        public SurveyPaintPageUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns focus to map when drop down button closed.
        /// </summary>
        /// <param name="sender">Obect sender.</param>
        /// <param name="args">Event arguments.</param>
        private void DropDownButton_MenuClosed(object sender, System.EventArgs args)
        {
            // Without this, keyboard focus stays wherever the closed menu left it, not on MapView.
            Keyboard.Focus(MapView);
        }
    }
}
