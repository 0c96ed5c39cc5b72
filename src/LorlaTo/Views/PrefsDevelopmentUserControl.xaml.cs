/*
 * Code-behind for a preferences control whose slider handler commits the slider value to its
 * binding source when the left mouse button is released.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PrefsDevelopmentUserControl.xaml
    /// </summary>
    public partial class PrefsDevelopmentUserControl : UserControl
    {
        public PrefsDevelopmentUserControl()
        {
            InitializeComponent();
        }

        #region XAML features

        private void Slider_MouseLeftButtonUp(object sender, MouseButtonEventArgs args)
        {
            var slider = sender as Slider;
            if (slider != null)
            {
                // Pushes the slider's current value to the bound source at once.
                slider.GetBindingExpression(Slider.ValueProperty).UpdateSource();
            }
        }

        #endregion
    }
}
