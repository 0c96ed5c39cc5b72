using System.Windows;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents the details window of a project, building, zone or snapshot.</para>
    /// </summary>
    public partial class DetailsWindow : Window
    {
        public DetailsWindow()
        {
            InitializeComponent();
        }
    }
}
