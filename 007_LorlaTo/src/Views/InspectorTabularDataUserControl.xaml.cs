/*
 * Code-behind for the tabular data view. It only loads its XAML-defined content, so all behavior
 * comes from the markup.
 */
using System.Windows.Controls;

namespace LorlaTo.Views
{
    #region Documentation
    /// <summary>
    /// Interaction logic for InspectorTabularDataUserControl.xaml
    /// </summary>
    #endregion
    public partial class InspectorTabularDataUserControl : UserControl
    {
        #region Constructors

        public InspectorTabularDataUserControl()
        {
            InitializeComponent();
        }
        #endregion
    }
}
