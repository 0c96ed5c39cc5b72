using System.Windows;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents the window that offers to install a downloaded update.</para>
    /// </summary>
    public partial class UpdateReadyWindow : Window
    {
        public UpdateReadyWindow()
        {
            InitializeComponent();
        }
    }
}
