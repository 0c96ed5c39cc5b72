/*
 * Code-behind for the charts view. It only loads the XAML-defined content in its constructor and
 * adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using LorlaTo.ViewModels;

namespace LorlaTo.Views
{
    #region Documentation
    /// <summary>
    /// Interaction logic for InspectorChartsUserControl.xaml
    /// </summary>
    #endregion
    public partial class InspectorChartsUserControl : UserControl
    {
        #region Constructors

        public InspectorChartsUserControl()
        {
            InitializeComponent();
        }
        #endregion
    }
}
