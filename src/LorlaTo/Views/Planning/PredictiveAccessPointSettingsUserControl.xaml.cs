using System.Windows.Controls;
using System.Windows.Input;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for PredictiveAccessPointSettingsUserControl.xaml.
    /// </summary>
    public partial class PredictiveAccessPointSettingsUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveAccessPointSettingsUserControl"/> class.
        /// </summary>
        public PredictiveAccessPointSettingsUserControl()
        {
            // Loads the XAML layout containing the SSID text box.
            InitializeComponent();
        }

        private void TextBoxSsid_KeyDown(object sender, KeyEventArgs args)
        {
            if (sender is TextBox && args.Key == Key.Return)
            {
                // The control must be focusable before Focus can take focus away from the SSID box
                // when Enter is pressed.
                this.Focusable = true;
                this.Focus();
            }
        }
    }
}
