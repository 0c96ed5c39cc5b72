using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.Views.Inspector
{
    /// <summary>
    /// Interaction logic for InspectorAccessPointTabularDataUserControl.xaml.
    /// </summary>
    public partial class InspectorAccessPointTabularDataUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorAccessPointTabularDataUserControl"/> class.
        /// </summary>
        public InspectorAccessPointTabularDataUserControl()
        {
            // Only loads the XAML. There is no code-behind logic.
            InitializeComponent();
        }
    }
}
