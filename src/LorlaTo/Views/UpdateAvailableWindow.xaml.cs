using System.Windows;

namespace LorlaTo.Views
{
    /// <summary>
    /// <para>Represents the window that offers an available update.</para>
    /// </summary>
    public partial class UpdateAvailableWindow : Window
    {
        public UpdateAvailableWindow()
        {
            InitializeComponent();
        }
    }
}
