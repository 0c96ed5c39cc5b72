using System.Windows.Controls;
using System.Windows.Input;
using LorlaTo.Controls;

namespace LorlaTo.Views.Planning
{
    /// <summary>
    /// Interaction logic for PredictiveAntennaAngleEditorUserControl.xaml.
    /// </summary>
    public partial class PredictiveAntennaAngleEditorUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PredictiveAntennaAngleEditorUserControl"/> class.
        /// </summary>
        public PredictiveAntennaAngleEditorUserControl()
        {
            // Loads the XAML layout for the angle editor.
            InitializeComponent();
        }

        /// <summary>
        /// Enter in an angle number box moves focus to the next control, as Tab would.
        /// </summary>
        private void NumberBox_KeyDown(object sender, KeyEventArgs args)
        {
            if (sender is NumberBox numberBox)
            {
                if (args.Key == Key.Return)
                {
                    numberBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }
    }
}
