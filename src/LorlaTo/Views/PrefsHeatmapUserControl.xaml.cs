/*
 * Code-behind for a preferences control that commits slider values to their binding source when a
 * keyboard or mouse adjustment ends; both handlers end in the same UpdateSource step.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PrefsHeatmapUserControl.xaml
    /// </summary>
    public partial class PrefsHeatmapUserControl : UserControl
    {
        public PrefsHeatmapUserControl()
        {
            InitializeComponent();
        }

        #region XAML features

        private void Slider_PreviewKeyUp(object sender, KeyEventArgs args)
        {
            var slider = sender as Slider;
            if (slider != null)
            {
                // Only keys that move a slider trigger a commit; other keys leave the source
                // untouched.
                switch (args.Key)
                {
                    case Key.Up:
                    case Key.Right:
                    case Key.PageUp:
                    case Key.End:
                    case Key.Down:
                    case Key.Left:
                    case Key.PageDown:
                    case Key.Home:
                        // The null-conditional skips sliders whose Value has no binding.
                        slider.GetBindingExpression(Slider.ValueProperty)?.UpdateSource();
                        break;
                }
            }
        }

        private void Slider_PreviewMouseUp(object sender, MouseButtonEventArgs args)
        {
            var slider = sender as Slider;
            if (slider != null)
            {
                // This handler fires for any mouse button, not just the left one.
                slider.GetBindingExpression(Slider.ValueProperty)?.UpdateSource();
            }
        }

        #endregion
    }
}
