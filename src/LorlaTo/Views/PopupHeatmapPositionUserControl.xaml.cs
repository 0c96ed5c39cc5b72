/*
 * Code-behind for a user control that only loads its XAML layout and holds no logic of its own.
 */
using System.Windows.Controls;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PopupHeatmapPositionUserControl.xaml
    /// </summary>
    public partial class PopupHeatmapPositionUserControl : UserControl
    {
        public PopupHeatmapPositionUserControl()
        {
            InitializeComponent();
        }
    }
}
