/*
 * WPF user control whose constructor only loads the content declared in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorlaTo.Views
{
    public partial class PredictiveCenterUserControl : UserControl
    {
        public PredictiveCenterUserControl()
        {
            InitializeComponent();
        }
    }
}
