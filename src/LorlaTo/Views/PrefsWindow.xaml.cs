using System.Windows;
using LorlaTo.ViewModels;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PrefsWindow.xaml
    /// </summary>
    public partial class PrefsWindow : Window
    {
        /// <summary>
        /// Only loads the XAML; no code-behind logic.
        /// </summary>
        public PrefsWindow()
        {
            InitializeComponent();
        }
    }
}
