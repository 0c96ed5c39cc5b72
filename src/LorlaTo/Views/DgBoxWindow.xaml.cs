using System.Windows;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents the window of a dialog box (a DgBoxViewModel).</para>
    /// </summary>
    public partial class DgBoxWindow : Window
    {
        public DgBoxWindow()
        {
            InitializeComponent();
        }
    }
}
