using System.Windows;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents the window that creates a zone or a building.</para>
    /// </summary>
    public partial class ZoneBuildingCreationWindow : Window
    {
        public ZoneBuildingCreationWindow()
        {
            InitializeComponent();
        }
    }
}
