/*
 * Pushes a slider's value to its binding source when an arrow key or mouse button is released. It
 * also lets Return move focus out of a number box to the next control.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents an application parameter value editor user control.</para>
    /// </summary>
    public partial class AppParameterValueEditorUserControl : UserControl
    {
        /// <summary>
        /// <para>Initializes new instance of <see cref="AppParameterValueEditorUserControl"/> class.</para>
        /// </summary>
        public AppParameterValueEditorUserControl()
        {
            this.InitializeComponent();
        }
        
        private void Slider_PreviewKeyUp(Object sender, KeyEventArgs args)
        {
            if (sender is Slider slider)
            {
                switch (args.Key)
                {
                    case Key.Left:
                    case Key.Up:
                    case Key.Right:
                    case Key.Down:
                        // Arrow keys change the value in steps, so key release writes the current
                        // value back. The null-conditional skips sliders whose Value has no
                        // binding.
                        slider.GetBindingExpression(Slider.ValueProperty)?.UpdateSource();
                        break;
                    default:
                        break;
                }
            }
        }

        private void Slider_PreviewMouseUp(Object sender, MouseButtonEventArgs args)
        {
            if (sender is Slider slider)
            {
                // Any mouse release on the slider, such as the end of a thumb drag, commits its
                // current value to the source.
                slider.GetBindingExpression(Slider.ValueProperty)?.UpdateSource();
            }
        }

        private void NumberBox_KeyDown(Object sender, KeyEventArgs args)
        {
            if (sender is LorlaTo.Controls.NumberBox numberBox && args.Key == Key.Return)
            {
                // Moving to the next control in tab order makes Return act like Tab and takes
                // focus out of the number box.
                numberBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }
    }
}
