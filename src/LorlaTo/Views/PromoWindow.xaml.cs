using System.Windows;

namespace LorlaTo.Views
{
    /// <summary>
    /// Interaction logic for PromoWindow.xaml
    /// </summary>
    public partial class PromoWindow : Window
    {
        /// <summary>
        /// All behaviour comes from the bound view model; the window itself holds no logic.
        /// </summary>
        public PromoWindow()
        {
            InitializeComponent();
        }
    }
}
