/*
 * WPF window whose constructor just builds the layout declared in its XAML.
 */
using System.Windows;

namespace LorlaTo.Views
{
    public partial class PredictiveExportProjectWindow : Window
    {
        public PredictiveExportProjectWindow()
        {
            this.InitializeComponent();
        }
    }
}
